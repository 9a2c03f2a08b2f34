/*
 * Animates a strip of login-bonus days. Awake labels each child day. setToday positions the bonus
 * text and calls setDay every 0.3 s. Each tick marks one earlier day completed. At today's tick it
 * marks the current day, plays the bonus text animation, stops repeating and calls the completion
 * action 0.5 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoginDays : MonoBehaviour {
	LoginBonusDay[] days;

	public AudioClip snd_complete;
	public AudioClip snd_current;

	public int[] multipliers = {1,2,3,4,5,6,7};

	public Text bonus;

	public int today;
	int totalBonus = 0;

	int current = 0;

	UnityEngine.Events.UnityAction onComplete = null;
	// Use this for initialization
	void Awake () {
		bonus.gameObject.SetActive(false);
		days = GetComponentsInChildren<LoginBonusDay>();
		for (int i = 0; i < days.Length; i++) {
            // The title is the localized day word with "{s}" removed and capitalised, followed by
            // the 1-based position. The multiplier label also comes from the position, as "1x",
            // "2x" and so on.
            days[i].txt_title.text = LocalizedString.getText(Lang.Texts.day).Replace("{s}", string.Empty).capitalize() + " " + (i + 1);
            days[i].txt_multiplier.text = (i + 1) + "x";
		}
	}

	public void setMultipliers(){
	}

	/// <summary>
	/// day is 1-based; 0 or more than the child count makes days[today] throw.
	/// </summary>
	public void setToday(int day, UnityEngine.Events.UnityAction complete){
		snd_complete = Utils.loadSound("coins");
		onComplete = complete;
		today = day-1;

		// Places the bonus text half its width to the left of today's day, at the same height.
		bonus.transform.localPosition = new Vector2(days[today].transform.localPosition.x-bonus.GetComponent<RectTransform>().rect.width/2,days[today].transform.localPosition.y);
		current = 0;
		InvokeRepeating("setDay",0.3f,0.3f);
	}
	
	public void setDay(){
		if(current == days.Length){
			CancelInvoke("setDay");
			Invoke("completed",0.5f);
		}else{
			// With today 2, the ticks at 0.3 and 0.6 s mark days 0 and 1 completed with
			// snd_current. The tick at 0.9 s marks day 2 current and plays the coin sound loaded
			// in setToday.
			if(current < today){
				days[current].changeState(LoginBonusDay.LoginDayState.COMPLETED);
				Utils.playSound(snd_current);
			}
			if(current == today){
				days[current].changeState(LoginBonusDay.LoginDayState.CURRENT);
				Utils.playSound(snd_complete);
				// Alpha is reset to full at once, then the text fades out with a cubic ease while
				// rising 50 units over 2 seconds.
				bonus.DOFade(1,0);
				bonus.gameObject.SetActive(true);
				bonus.DOFade(0,2).SetEase(Ease.InCubic);
				bonus.transform.DOLocalMoveY(bonus.transform.localPosition.y+50,2);
				CancelInvoke("setDay");
				Invoke("completed",0.5f);
				return;
			}
			current++;
		}
	}

	void completed(){
		// The repeat is cancelled again before the callback, covering both paths that schedule
		// completed.
		CancelInvoke("setDay");
		if(onComplete!=null) onComplete();
	}
}
