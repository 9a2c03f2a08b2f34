/*
 * Shows a waiting popup that flips two dice images every 0.3 seconds, using sprites from the
 * player's equipped dice item, and closes itself after seven seconds. init starts the cycle and
 * the timer; close stops the cycle and closes all popups.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Popup_Loading : MonoBehaviour {

	public Image dice1;
	public Image dice2;
	public Text message;
        PashaStoreItem defaultDice;
        int diceId = 9999;

    void Start() {
        // An unset dice item, read as 0, falls back to item id 9999.
        diceId = Vars.Instance.inUseDiceItem;
        if (diceId == 0)
            diceId = 9999;
        
        defaultDice = PashaStore.Instance.actualItemPackage.getItemByID(diceId);
    }

	public void setMessage(string msg) {
		message.text = msg;
	}

	public void init(bool overlay = false) {
		InvokeRepeating("randomDice", 0, 0.3f);
		GetComponent<Popup>().show(overlay);
		Invoke("timeout", 7);
	}

	void timeout() {
		close();
	}

	void randomDice() {
        diceId = Vars.Instance.inUseDiceItem;
        if (diceId == 0)
            diceId = 9999;
        
        // Resolves the item here as well if Start has not set it yet.
        if (defaultDice == null) {
            defaultDice = PashaStore.Instance.actualItemPackage.getItemByID(diceId);
        }
        
        // Random.Range with integers excludes the upper bound, so face1 and face2 fall in 1 to 5.
        // lastImages must hold at least 6 entries.
        int face1 = UnityEngine.Random.Range(1, 6);
        int face2 = UnityEngine.Random.Range(1, 6);
        DiceNew[] dices = defaultDice.gameObject.GetComponentsInChildren<DiceNew>();
        foreach (DiceNew dice in dices) {
            // Dice children whose names contain "_A" feed the first image and those with "_B" the
            // second.
            if (dice.name.Contains("_A")) {
                dice1.sprite = dice.lastImages[face1];
            }
            if (dice.name.Contains("_B")) {
                dice2.sprite = dice.lastImages[face2];
            }
        }
	}

	public void close () {
		CancelInvoke("randomDice");
		PopupManager.closePops();
	}
}
