/*
 * Shows the end-of-game result popup. setup picks win or loss visuals and the message, then awards
 * XP: 2 for a win and 1 for a loss. The award is written back into GameResults and added to the
 * player's XP. If that raises the level, a level-up popup follows one second later, and the XP and
 * rating badges are filled last.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_GameResults : MonoBehaviour
{

	public Text txt_message;
	public Button btn_replay;
	public Button btn_exit;
	public BadgeXP badgeXP;
	public LeaderboardNotification badgeLeaderboard;
	public BadgeRating badgeRating;

	public Image titleBackground;
	public Text txt_title;
	public Image icon;
	public Sprite titleBack_win;
	public Sprite titleBack_lost;
	public Sprite icon_win;
	public Sprite icon_lost;
	public GameObject backgroundRed;
	public GameObject backgroundGreen;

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

		backgroundGreen.gameObject.SetActive(gr.isWinner);
		backgroundRed.gameObject.SetActive(!gr.isWinner);


		if (gr.isWinner)
		{
			titleBackground.sprite = titleBack_win;
			icon.sprite = icon_win;
			txt_title.text = LocalizedString.getText(Lang.Texts.youWin);


			txt_message.text = gr.message;
			// earnedXP is set before badgeXP.setup so the badge shows the amount awarded here.
			gr.earnedXP = 2;
		}
		else
		{
			titleBackground.sprite = titleBack_lost;
			icon.sprite = icon_lost;
			txt_title.text = LocalizedString.getText(Lang.Texts.youLost);

			txt_message.text = gr.message;
			gr.earnedXP = 1;
		}
		// The level is read before and after the XP is added. For example, if the added XP moves
		// the level from 4 to 5, levelUp runs one second later through Invoke by name.
		int lvl = LevelCalculator.getMyLevel().level;
		Vars.Instance.myXp += gr.earnedXP;
		if (lvl < LevelCalculator.getMyLevel().level)
		{
			Invoke("levelUp", 1f);
		}
		badgeXP.setup(gr);
		badgeRating.setup();
	}

	public void show()
	{
		GetComponent<Popup>().show();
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
