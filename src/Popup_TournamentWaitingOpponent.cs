/*
 * Shows tournament tables while waiting for an opponent; Start wires the close button to
 * PopupManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_TournamentWaitingOpponent : MonoBehaviour
{
	public TournamentTable[] tableObjects;
	public Button btnClose;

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
