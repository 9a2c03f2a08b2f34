/*
 * Shows the win popup. setup stores the results and fills the XP badge, and show opens the popup
 * and, when the results flag a level-up, opens the level-up popup one second later. Closing also
 * hides the rematch notification.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_YouWinNew : MonoBehaviour
{
	public Text textObject;
	public Button btn_replay;
	public Button btn_exit;
	public BadgeXP badgeXP;
	public LeaderboardNotification badgeLeaderboard;
	public BadgeRating badgeRating;

	private GameResults gr;
	public bool isLevelUp = true;

	public void showButtons(bool show)
	{
		btn_replay.gameObject.SetActive(show);
		btn_exit.gameObject.SetActive(show);
	}

	void Start()
	{
	}

	public void setup(GameResults gr)
	{
		this.gr = gr;
		badgeXP.setup(gr);
	}


	public void show()
	{
		GetComponent<Popup>().show();
		// This reads the flag from GameResults, not this component's isLevelUp field, and setup
		// must run first so gr is set.
		if (gr.isLevelUp)
		{
			Invoke("levelUp", 1f);
		}
	}

	private void levelUp()
	{
		PopupManager.popup_levelUp("44", "61000", BoardScreenManager.Instance.gameObject);
	}

	public void close()
	{
		PopupManager.closePops();
		BottomNotificationController.Instance.hideRematchNotification();
	}
}
