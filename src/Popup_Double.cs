/*
 * Shows the popup on start with its background image instantly faded to 0.4 alpha; close calls
 * PopupManager.closePops.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_Double : MonoBehaviour {

	public Text textOk;
	public Text textCancel;

	public Button btn_ok;
	public Button btn_cancel;

	// Use this for initialization
	void Start () {
			GetComponent<Popup>().show();
		GetComponent<Popup>().GetComponent<Image>().CrossFadeAlpha(0.4f,0f,true);
	}

	public void close(){
		PopupManager.closePops();
	}
}
