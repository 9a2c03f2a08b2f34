/*
 * Shows a message with a cancel button that closes the popup and then runs the cancel listener set
 * through AddListeners. Depending on init, it closes either the last overlay popups or just this
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Popup_MessageWithCancel : MonoBehaviour {

	public Text textObject;
	MainDelegate onCancel;
	public Button btn_cancel;

	bool overlay = false;
	
	
	void Start () {
		btn_cancel.onClick.AddListener(close);
	}

	public void init(bool overlay) {
		this.overlay = overlay;
		GetComponent<Popup>().show(overlay);
	}
	
	public void close() {
		Utils.Log("CLOSE CLICKED");
		if (overlay) {
			PopupManager.closeLastPops();
		} else {
			PopupManager.closeThis(GetComponent<Popup>());
		}
		// The listener runs after the close request, not before it.
		if (onCancel != null) {
			onCancel();
		}

	}
	
	public void onOkClicked() {
		if (overlay) {
			PopupManager.closeLastPops();
		} else {
			PopupManager.closeThis(GetComponent<Popup>());
		}
	}
	
	public void AddListeners(MainDelegate onOk, MainDelegate onCancel) {
		this.onCancel = onCancel;
	}
}
