/*
 * Shows a message popup on Start, optionally playing a coin burst scaled to the last added bonus,
 * and closes all popups when close is called inside a Popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;

public class Popup_Message : MonoBehaviour {

	public bool showCoins=false;
	public CoinsParticles coinsParticles;

	public Text textObject;

	MainDelegate closeListener = null;

	public void close() {
		if (GetComponentInParent<Popup>() != null) {

			if (closeListener != null) {
				closeListener();
			}

			PopupManager.closePops();
		}
	}

	public void addListener(UnityAction onClose) {
		GetComponentInParent<Popup>().onClose=onClose;
	}

    void Start () {
        GetComponent<Popup>().show();

        if(coinsParticles != null && showCoins)
            coinsParticles.run (Vars.Instance.added_bonus / 500);
    }
}
