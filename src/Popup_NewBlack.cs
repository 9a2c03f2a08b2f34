/*
 * Generic message dialog built on Popup, with a title, a message, an optional icon and header, and
 * a button row cloned from a prefab. A content prefab loaded from Resources can replace the
 * message. Awake makes the background transparent and wires any child named "btn_close"; Start
 * shows the dialog and wires btn_close to close.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Popup_NewBlack : Popup
{
	public Button btn_close;
	public Text txt_title;
	public Text txt_message;

	public GameObject content;
	public GameObject buttonArea;
	public GameObject buttonPrefab;

	public Image icon;
	public Image iconContainer;
	public GameObject header;
	public Button btn_facebook;

	private bool overlay;
	private MainDelegate closeListener;

	/// <summary>
	/// The overlay flag is passed to show here, while Start later calls show with no argument.
	/// </summary>
	public void init(bool b = false)
	{
		overlay = b;
		show(b);
	}

	public void removeButtons()
	{
		buttonArea.SetActive(false);
	}

	/// <summary>
	/// typ picks the icon background: "warning" and "normal" are recognised, and any other value
	/// leaves the current container sprite unchanged.
	/// </summary>
	public void setIcon(string typ, string icon)
	{
		this.icon.sprite = Utils.loadSprite(icon);

		if (typ == "warning")
		{
			iconContainer.sprite = Utils.loadSprite("Negative_massage_bg");
		}
		else if (typ == "normal")
		{
			iconContainer.sprite = Utils.loadSprite("Neutral_massage_bg");
		}
	}

	private void Awake()
	{
		isNewBlack = true;

		transform.localScale = new Vector3(1f, 1f, 1f);
		// A zero duration makes the root Image transparent at once, ignoring time scale.
		GetComponent<Image>().CrossFadeAlpha(0f, 0f, true);
		played = false;

		// The button is found by object name, and its handler closes through PopupManager without
		// calling closeListener.
		Button btn = GetComponentsInChildren<Button>().FirstOrDefault(obj =>
												   obj.name == "btn_close");
		if (btn != null)
		{
			btn.onClick.AddListener(() =>
			{
				PopupManager.closePops();
			});
		}

	}

	public void close()
	{
		if (closeListener != null) closeListener();
		PopupManager.closePops();
	}

	/// <summary>
	/// The callback goes into the onClose field inherited from Popup, which is a separate field
	/// from closeListener, the one close invokes.
	/// </summary>
	public void addCloseListener(UnityEngine.Events.UnityAction onClose)
	{
		this.onClose = onClose;
	}

	private void Start()
	{
		show();
		btn_close.onClick.AddListener(close);
	}

	public void showHeader(bool b)
	{
		header.SetActive(b);
	}

	public void showFacebookButton(UnityEngine.Events.UnityAction onClick)
	{
		buttonPrefab.gameObject.SetActive(false);
		btn_facebook.gameObject.SetActive(true);
		btn_facebook.onClick.AddListener(onClick);
	}
	public void addButton(string txt, UnityEngine.Events.UnityAction listener)
	{
		// The prefab needs a Button, a Text and at least two Images. Index 1 is the child Image
		// after the button's own, and it is destroyed to leave a text-only button. The clone is
		// activated and the prefab hidden, so the template never shows as an extra button.
		Button btn = Instantiate<GameObject>(buttonPrefab, buttonArea.transform).GetComponent<Button>();
		btn.GetComponentInChildren<Text>().text = txt;
		Destroy(btn.GetComponentsInChildren<Image>()[1].gameObject);
		btn.transform.localScale = Vector3.one;
		btn.onClick.AddListener(listener);
		btn.gameObject.SetActive(true);
		buttonPrefab.SetActive(false);
	}

	public void addButton(Sprite sprite, UnityEngine.Events.UnityAction listener)
	{
		Button btn = Instantiate<GameObject>(buttonPrefab, buttonArea.transform).GetComponent<Button>();
		// The mirror of the text variant: the Text is removed and the sprite goes into the child
		// Image, keeping its aspect.
		Destroy(btn.GetComponentInChildren<Text>().gameObject);
		Image image = btn.GetComponentsInChildren<Image>()[1];
		image.sprite = sprite;
		image.preserveAspect = true;
		btn.transform.localScale = Vector3.one;
		btn.onClick.AddListener(listener);
		btn.gameObject.SetActive(true);
		buttonPrefab.SetActive(false);
	}

	public void hideContent()
	{
		for (int i = 0; i < content.transform.childCount; i++)
		{
			content.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public T setContent<T>(string objName, bool removeButtons) where T : Component
	{
		txt_message.gameObject.SetActive(false);
		buttonArea.gameObject.SetActive(!removeButtons);

		// The prefab must exist at Resources/Popups/objName as type T; if it does not, Load
		// returns null and Instantiate throws.
		T prefab = (T)Resources.Load("Popups/" + objName, typeof(T));
		buttonArea.SetActive(!removeButtons);

		T instantiate = Instantiate(prefab, content.transform);
		instantiate.transform.localScale = Vector3.one;
		return instantiate;
	}
}
