/*
 * Sets up the free-coins popup, where each reward button is either wired to a handler or made
 * inert. The rewards are the daily spin or respin, a timed collect bonus, a rewarded video that
 * unlocks at level 5, and friend invites for non-guests. Start shows the parent Popup, but the
 * buttons do nothing until init has run. The collect countdown does not keep its own clock: every
 * tick it reads the elapsed seconds of the shared "collectBonus" timer in GameManager, so the
 * label stays correct across reopenings.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Popup_FreeCoins : MonoBehaviour
{

	public Image panel_watchVideo;
	public Sprite lockedSprite;
	public Sprite unlockedSprite;
	public Text txt_lockedVideo;

	public Button btn_watchVideo;
	public Button btn_inviteFriends;


	public Button btn_collect;
	public Button btn_daily;
	public Button btn_respin;
	public GameObject btn_claimVideo;
	public Text txt_watchVideoCoins;
	public Text txt_watchVideoButton;


	public Text txt_freecoins;
	/// <summary>
	/// startTimer sets totalDuration once; duration is recomputed on every tick as totalDuration
	/// minus the shared timer's elapsed seconds.
	/// </summary>
	private TimeSpan totalDuration;
	private TimeSpan duration;

	public void close()
	{
		if(GetComponentInParent<Popup>() != null)
        {
			// close popup
			PopupManager.closePops();
		}
	}

	/// <summary>
	/// This needs a Popup on this object or a parent, because GetComponentInParent returns null
	/// otherwise and the assignment would throw.
	/// </summary>
	public void addListener(UnityAction onClose)
	{
		GetComponentInParent<Popup>().onClose = onClose;
	}

	private void Start()
	{
		GetComponent<Popup>().show();
	}


	/// <summary>
	/// Listeners are added, not replaced, so each call adds another handler to every button it
	/// enables.
	/// </summary>
	public void init()
	{
		txt_watchVideoCoins.text = string.Empty;
		txt_watchVideoButton.text = "CLAIM " + 5000 + " " + LocalizedString.getText(Lang.Texts.coins).ToUpper();
		if (Vars.Instance.dailySpinDone)
		{
			// When the daily spin has been used, the daily button is hidden and the respin button
			// is shown; only respin gets a listener in that case.
			switchButtons(btn_daily, btn_respin);
			btn_respin.onClick.AddListener(respinClicked);
		}
		else
		{
			btn_daily.onClick.AddListener(dailyBonusClicked);
		}


		//collect button
		if (MainScreenManager.Instance.btn_collectNow.isCountdown)
		{
			// The countdown starts from the full collectBonusSeconds, and onTick subtracts the
			// time that has already elapsed. The collect button is grayed and stripped of
			// listeners meanwhile.
			startTimer(TimeSpan.FromSeconds(Vars.Instance.collectBonusSeconds));
			disableButton(btn_collect);
		}
		else
		{
			txt_freecoins.text = Utils.toUpperCase(LocalizedString.getText(Lang.Texts.freeCoins));
			btn_collect.onClick.AddListener(collectClicked);
		}


		if (Vars.Instance.myLevel < 5)
		{
			panel_watchVideo.sprite = lockedSprite;
			// Below level 5 the button is not grayed, because the locked sprite and the lock text
			// mark it instead.
			disableButton(btn_watchVideo, false);									
			txt_lockedVideo.gameObject.SetActive(true);
			txt_watchVideoCoins.gameObject.SetActive(false);
			btn_claimVideo.gameObject.SetActive(false);
		}
		else
		{
			txt_lockedVideo.gameObject.SetActive(false);
			txt_watchVideoCoins.gameObject.SetActive(true);
			btn_claimVideo.gameObject.SetActive(true);


			panel_watchVideo.sprite = unlockedSprite;
			//watch video
			if (!Vars.Instance.hasRewardedVideo)
			{
				disableButton(btn_watchVideo);
			}
			else
			{
				btn_watchVideo.onClick.AddListener(watchVideoClicked);
			}
		}

		if (Utils.isGuest())
		{
			disableButton(btn_inviteFriends);
		}
		else
		{
			btn_inviteFriends.onClick.AddListener(inviteClicked);
		}
	}

	/// <summary>
	/// Hides the first button and shows the second.
	/// </summary>
	private void switchButtons(Button btn1, Button btn2)
	{
		btn1.gameObject.SetActive(false);
		btn2.gameObject.SetActive(true);
	}

	/// <summary>
	/// This never touches Button.interactable, so a disabled button can still be clicked; it stays
	/// inert only because all its listeners are removed.
	/// </summary>
	private void disableButton(Button btn, bool grayScale = true)
	{
		if (grayScale)
		{
			GrayScale.grayScaleWithChildren(btn.gameObject);
		}
		btn.onClick.RemoveAllListeners();
	}

	private void inviteClicked()
	{
		// The invite flag is set before the main screen handles the invite. The button is then
		// disabled, so it fires once per init.
		Vars.Instance.inviteCompleted = true;
		MainScreenManager.Instance.inviteFriendsClicked();
		disableButton(btn_inviteFriends);
	}

	private void watchVideoClicked()
	{
		MainScreenManager.Instance.showRewardedVideo();
		disableButton(btn_watchVideo);
	}

	private void collectClicked()
	{
		// The popup closes first, then the main screen runs the collect, and the button is emptied
		// last.
		close();
		MainScreenManager.Instance.collectNowClicked();
		disableButton(btn_collect);
	}

	public void startTimer(TimeSpan timeSpan)
	{
		totalDuration = timeSpan;
		// Ticks once a second starting now, until the countdown ends.
		InvokeRepeating("onTick", 0, 1f);
	}

	private void onTick()
	{
		// Example: collectBonusSeconds 3600 with 125 seconds elapsed gives 3475 seconds, shown as
		// "0:57:55".
		int secElapsed = GameManager.Instance.timer.getTimerElapsed("collectBonus");

		duration = totalDuration.Subtract(TimeSpan.FromSeconds(secElapsed));
		// Once the elapsed time passes the total, this briefly formats a negative span, but the
		// check below overwrites the label in the same tick.
		txt_freecoins.text = string.Format("{0:0}:{1:00}:{2:00}", duration.Hours, duration.Minutes, duration.Seconds);

		// Once time runs out the ticks stop, the shared timer is deleted and the label reverts, but
		// the collect button keeps no listener until init runs again.
		if (duration.TotalSeconds <= 0)
		{
			CancelInvoke("onTick");
			GameManager.Instance.timer.deleteTimer("collectBonus");
			txt_freecoins.text = Utils.toUpperCase(LocalizedString.getText(Lang.Texts.freeCoins));
		}
	}

	private void dailyBonusClicked()
	{
		disableButton(btn_daily);
		// The flag is read again at click time: when it is unset the wheel opens, and when it is
		// set the respin selector opens under the main screen object.
		if (!Vars.Instance.dailySpinDone) MainScreenManager.Instance.showWheel(true);
		else PopupManager.popup_RespinSelector(MainScreenManager.Instance.gameObject);
	}
	private void respinClicked()
	{
		// The respin button is never disabled, so the selector can be reopened any number of
		// times.
		PopupManager.popup_RespinSelector(MainScreenManager.Instance.gameObject);
	}

	private void Update()
	{
	}
}
