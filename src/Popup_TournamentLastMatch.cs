/*
 * Shows a tournament table popup; Start wires the close button, and close goes through
 * PopupManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_TournamentLastMatch : MonoBehaviour
{
	public TournamentTable tableObject;

	public Button btnClose;
	public Text lbl_title;

	void Start()
	{
		btnClose.onClick.AddListener(close);
	}

	public void show()
	{
		GetComponent<Popup>().show();
	}

	public void close()
	{
		PopupManager.closePops();
	}
}
