/*
 * Shows the popup on start and removes its parent popup when OK is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_ConnectionLost : Popup_NewBlack
{
	public Text textObject;
	public Button btn_ok;

	public void close ()
	{
		GetComponentInParent<Popup> ().remove ();

	}

	void Start ()
	{
		GetComponent<Popup> ().show ();
		btn_ok.onClick.AddListener (close);
	}
}
