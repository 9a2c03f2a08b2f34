/*
 * Sends the chosen resign type to the board manager after a one-second delay. Meanwhile it
 * replaces the parent Popup_NewBlack's content with a waiting message and hides its close button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Popup_Resign : MonoBehaviour {

	public Button btn_singleGame;
	public Button btn_gammon;
	public Button btn_backgammon;
	public Button btn_entireMatch;

	string resignValue;

	public void close () {
		PopupManager.closePops();
	}

	void Start () {
	}

	public void sendResign(string str) {
		// Stored because the delayed resignAgain call takes no argument.
		this.resignValue = str;
		Popup_NewBlack po = GetComponentInParent<Popup_NewBlack>();
		po.hideContent();
		po.txt_message.text = LocalizedString.getText(Lang.Texts.waitinOpponentResponseForResign);
		po.txt_message.gameObject.SetActive(true);
		po.btn_close.gameObject.SetActive(false);
		Invoke("resignAgain", 1f);
	}

	void resignAgain() {
		BoardScreenManager.Instance.sendResign(resignValue);
	}
}
