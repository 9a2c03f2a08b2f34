/*
 * Collects settings for a new game: a bet, a bet limit, the match length and two VIP-only options.
 * setSelectedGroup must run before Start, which uses the group's minimum as the starting bet and
 * limit. Plus and minus double or halve the limit, and checkBetLimit clamps both values to the
 * player's coins and the group's limits. The create callback from addListener runs after one last
 * clamp, so it reads corrected values through bet, betLimit, matchLength and the two checkbox
 * getters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Popup_NewGame : MonoBehaviour {

	public InputField inp_bet;
	public Text inp_betlimit;
	public Dropdown drp_matchLength;
	public CheckBox chk_private;
	public CheckBox chk_noSpectator;
	public Button btn_createNewGame;
	public Button btn_plusBetLimit;
	public Button btn_minusBetLimit;

	ItemGroup selectedGroup;
    public Image icon;

	// Use this for initialization
	void Start () {

        icon.sprite = MainScreenManager.Instance.roomButtonsContainer.lastClickedRoomButton.icon.sprite;

        string resultBetLimit = selectedGroup.betLimits.min.ToString();

        inp_bet.text=inp_betlimit.text =  resultBetLimit;

		if(!Utils.isVip()) {
			chk_private.GetComponent<CanvasGroup>().interactable=false;
			chk_noSpectator.GetComponent<CanvasGroup>().interactable=false;
			chk_private.GetComponent<CanvasGroup>().alpha=0.5f;
			chk_noSpectator.GetComponent<CanvasGroup>().alpha=0.5f;
		} else {
			chk_private.GetComponent<CanvasGroup>().interactable=true;
			chk_noSpectator.GetComponent<CanvasGroup>().interactable=true;
			chk_private.GetComponent<CanvasGroup>().alpha=1.0f;
			chk_noSpectator.GetComponent<CanvasGroup>().alpha=1.0f;
		}
 
		// Each edit of the bet overwrites the limit with the bet.
		inp_bet.onValueChanged.AddListener(delegate {
			onBetValueChanged();
		});

		btn_plusBetLimit.onClick.AddListener(delegate { 
			onPlusBetLimitClicked();
		});

		btn_minusBetLimit.onClick.AddListener(delegate { 
			onMinusBetLimitClicked();
		});

		drp_matchLength.onValueChanged.AddListener(delegate {
			onMatchLengthChanged();
		});

		GetComponent<Popup>().show();
	}

	public void addListener(System.Action<Popup_NewGame> onCreate) {
		// Clearing first keeps a single create handler when addListener is called again.
		btn_createNewGame.onClick.RemoveAllListeners();
		btn_createNewGame.onClick.AddListener(delegate {
			checkBetLimit();
            
			onCreate(this);
		});
	}

	void onMatchLengthChanged() {
		// Matches longer than one game lock the limit to the bet, dim it and disable its buttons.
		if(matchLength()>1){
			Color alpha_control = inp_betlimit.GetComponentInParent<Image>().color;
			alpha_control.a = 0.5f;
			inp_betlimit.GetComponentInParent<Image>().color = alpha_control;
			inp_betlimit.text=inp_bet.text;
			btn_plusBetLimit.interactable = false;
			btn_minusBetLimit.interactable = false;
		}else{
			Color alpha_control = inp_betlimit.GetComponentInParent<Image>().color;
			alpha_control.a = 1f;
			inp_betlimit.GetComponentInParent<Image>().color = alpha_control;
			btn_plusBetLimit.interactable = true;
			btn_minusBetLimit.interactable = true;
		}
	}

	void onBetValueChanged() {
		inp_betlimit.text=inp_bet.text;
	}

	void onPlusBetLimitClicked() {
		if(bet()>0)
			inp_betlimit.text = ((betLimit()*2)).ToString();
		checkBetLimit ();
	}

	void onMinusBetLimitClicked() {
		if(bet()>0)
			inp_betlimit.text = ((betLimit()/2)).ToString();
		checkBetLimit ();
	}

	/// <summary>
	/// Order matters. The bet is capped by coins, then by the group maximum, then raised to the
	/// group minimum, so the minimum wins if coins are below it. The limit is then raised to the
	/// bet and capped the same way, and a maximum of 0 means no cap. Example with bet 100, limit
	/// 100 and 150 coins: plus makes the limit 200, capped to 150; minus from 100 makes 50, raised
	/// back to 100.
	/// </summary>
	void checkBetLimit() {
		if (bet() > Vars.Instance.myCoins) {
			inp_bet.text = Vars.Instance.myCoins.ToString();
		}
		if (bet() > selectedGroup.betLimits.max && selectedGroup.betLimits.max!=0) {
			inp_bet.text = selectedGroup.betLimits.max.ToString();
		}
		if (bet() < selectedGroup.betLimits.min) {
			inp_bet.text = selectedGroup.betLimits.min.ToString();
		}

		if(betLimit () < bet()) {
			inp_betlimit.text=inp_bet.text;
		}

		if (betLimit() > selectedGroup.betLimits.max  && selectedGroup.betLimits.max!=0) {
			inp_betlimit.text = selectedGroup.betLimits.max.ToString();
		}
		if (betLimit() > Vars.Instance.myCoins) {
			inp_betlimit.text = Vars.Instance.myCoins.ToString();
		}
	}

	public void setSelectedGroup(ItemGroup group) {
		this.selectedGroup = group;
	}

	public void close() {
		PopupManager.closePops();
	}
	
	/// <summary>
	/// Empty text reads as 0; any other non-numeric text makes int.Parse throw.
	/// </summary>
	public int bet() {
		int value = 0;
		if (inp_bet.text!=null && (inp_bet.text!=string.Empty))
			value = int.Parse(inp_bet.text);
		return value;
	}
	
	public int betLimit() {
		int value = 0;
		if (inp_betlimit.text!=null && (inp_betlimit.text!=string.Empty))
			value = int.Parse(inp_betlimit.text);
		return value;
	}
	
	public int matchLength() {
		return int.Parse(drp_matchLength.captionText.text);
	}
	
	public bool isPrivate() {
		return chk_private.selected;
	}
	
	public bool isNoSpectator() {
		return chk_noSpectator.selected;
	}

}
