/*
 * Resizes and shifts a UI element by the device type in GameManager.Instance.tablet, and shows or
 * hides it with showOnTablet and showOnPhone. Awake records the RectTransform's size and offsets
 * once. Each later refresh call rebuilds the offsets from those stored values and the current
 * scale and shift settings. Awake must run before refresh, or the stored base values are still
 * zero.
 */
using UnityEngine;

public class TabletResize : MonoBehaviour {

	private float originalWidth;
	private float originalHeight;
	private float originalLeft;
	private float originalRight;
	private float originalTop;
	private float originalBottom;

	public int tabletLeft;
	public int tabletTop;

	public int phoneLeft;
	public int phoneTop;

	public bool ali;

	// Use this for initialization
	void Awake () {

		originalWidth = GetComponent<RectTransform>().rect.width * Screen.width / 1920;
		originalHeight = GetComponent<RectTransform>().rect.height * Screen.height / 1080;

		// refresh scales from these raw rect sizes as laid out at Awake.
		originalWidth = GetComponent<RectTransform>().rect.width;
		originalHeight = GetComponent<RectTransform>().rect.height;

		// Offsets are captured once at Awake, so refresh always works from these base values and
		// repeated calls do not add up.
		originalLeft = GetComponent<RectTransform>().offsetMin.x;
		originalRight = GetComponent<RectTransform>().offsetMax.x;
		originalTop = GetComponent<RectTransform>().offsetMin.y;
		originalBottom = GetComponent<RectTransform>().offsetMax.y;

	}

	/// <summary>
	/// A scale of 1 keeps the stored size. Values above 1 grow the element evenly around its
	/// centre, and values below 1 shrink it.
	/// </summary>
	public float tabletScale = 1;
	public float phoneScale = 1;

	public bool showOnTablet = true;
	public bool showOnPhone = true;

	/// <summary>
	/// Activation is decided first, so a hidden element keeps its old offsets. The tablet and phone
	/// branches use the same formula with their own scale and shift values.
	/// </summary>
	public void refresh ()
	{

		if (GameManager.Instance.tablet)
		{
			gameObject.SetActive(showOnTablet);
		}
		
		if (!GameManager.Instance.tablet)
		{
			gameObject.SetActive(showOnPhone);
		}

		// A hidden element returns here, before its layout is touched.
		if (!gameObject.activeSelf) return;

		// Half of the size change goes to each side. For example, width 200 at scale 1.5 gives
		// (300 - 200) / 2 = 50, so the element widens by 50 on the left and 50 on the right.
		float widthDifferenceTablet = (originalWidth * tabletScale - originalWidth)/2;
		float heightDifferenceTablet =  (originalHeight * tabletScale - originalHeight)/2;

		float widthDifferencePhone = (originalWidth * phoneScale - originalWidth)/2;
		float heightDifferencePhone =  (originalHeight * phoneScale - originalHeight)/2;


		if (GameManager.Instance.tablet)
		{
			// The X shift is added to both edges, which moves the element right. The Y shift is
			// subtracted, so a positive tabletTop or phoneTop moves the element down.
			GetComponent<RectTransform>().offsetMin = new Vector2(originalLeft - widthDifferenceTablet + tabletLeft, originalTop - heightDifferenceTablet - tabletTop);
			GetComponent<RectTransform>().offsetMax = new Vector2(originalRight + widthDifferenceTablet + tabletLeft, originalBottom + heightDifferenceTablet - tabletTop);
		}
		else
		{
			GetComponent<RectTransform>().offsetMin = new Vector2(originalLeft - widthDifferencePhone + phoneLeft, originalTop - heightDifferencePhone - phoneTop);
			GetComponent<RectTransform>().offsetMax = new Vector2(originalRight + widthDifferencePhone + phoneLeft, originalBottom + heightDifferencePhone - phoneTop);
		}
	}


	

}
