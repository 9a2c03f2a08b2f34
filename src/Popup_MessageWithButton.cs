/*
 * Shows a message with OK and cancel buttons. Each button stores its own listener as the popup's
 * onClose and then closes, either as an overlay or just this popup, depending on init.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Popup_MessageWithButton : MonoBehaviour {

    public Text textObject;
    public Button btn_ok;
    UnityAction onOk;
    UnityAction onCancel;
    public Button btn_cancel;

    bool overlay = false;
    /// <summary>
    /// Copied to the Popup in init, so it must be set before init is called.
    /// </summary>
    public bool disableExitAnimation=false;


	void Start () {
		btn_ok.onClick.AddListener(onOkClicked);
		btn_cancel.onClick.AddListener(close);
	}
    public void init(bool overlay = false)
    {
        this.overlay = overlay;
        GetComponent<Popup>().show(overlay);
        GetComponent<Popup>().disableExitAnimation = disableExitAnimation;
    }

    public void close()
    {
        // Setting onClose before closing lets both buttons share one close path while each leaves
        // a different callback on the popup.
        GetComponentInParent<Popup>().onClose = onCancel;
        Utils.Log("CLOSE CLICKED");
        if (overlay)
        {
            PopupManager.closeLastPops();
        }
        else
        {
            PopupManager.closeThis(GetComponent<Popup>());
        }
    }

	public void onOkClicked() {
		GetComponentInParent<Popup>().onClose = onOk;
        if (overlay)
        {
            PopupManager.closeLastPops();
        }
        else
        {
            PopupManager.closeThis(GetComponent<Popup>());
        }
	}

	public void AddListeners(UnityAction onOk, UnityAction onCancel) {
		this.onOk = onOk;
		this.onCancel = onCancel;
	}

}
