/*
 * Shows a prompt whose button starts a Facebook login through GameManager. Only when the component
 * sits under a Popup, close runs the listener given to onClose and then closes all popups.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Popup_RegisterWithFacebook : MonoBehaviour {

	public Text textObject;
    public Button btn_facebook;

	UnityAction closeListener = null;

	public void close () {
		if(GetComponentInParent<Popup>()!=null){
			if(closeListener!=null){
				closeListener();
			}
			PopupManager.closePops();
		}
	}

	public void onClose(UnityAction onClose) {
		this.closeListener = onClose;
	}

	void Start () {
		GetComponent<Popup>().show();

        btn_facebook.onClick.RemoveAllListeners();
        btn_facebook.onClick.AddListener(btnFacebook_clicked);
	}

    void btnFacebook_clicked()
    {
        GameManager.Instance.loginWithFacebook();
    }
}
