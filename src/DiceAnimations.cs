/*
 * Animates the two dice of a roll across the board. playFirstDices, playRight and playLeft store
 * the face values, the side and an optional callback, then call playAnimation. playAnimation
 * places the dice at "start" markers, tweens them through "turn" to "end" markers and starts
 * DiceNew's frame animation. When die B arrives, OnAnimationEnd runs. It is guarded by
 * animationPlayed, so it acts once per roll and invokes the callback after a short delay. The
 * played-flag methods record which face value has been used, dim that die and show or hide the
 * swap button. Instance is set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class DiceAnimations : MonoBehaviour {
	public DiceNew diceA;
	public DiceNew diceB;
	public GameObject positionsRightContainer;
	public GameObject positionsLeftContainer;
	public GameObject positionsCenterContainer;
	RectTransform[] positionsRight;
	RectTransform[] positionsLeft;
	RectTransform[] positionsCenter;
	/// <summary>
	/// Marker numbers used in the lookup names. All three start at 1.
	/// </summary>
	int startPositionNo = 1;
	int turnPositionNo = 1;
	int endPositionNO = 1;

	/// <summary>
	/// Selects the marker set and supplies the name letter, taken from its first character
	/// uppercased: C, R or L.
	/// </summary>
	string side="center";
	private static DiceAnimations instance;

	public static DiceAnimations Instance
	{
		get {return instance;}
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The three marker arrays are filled on first use and cached. GetComponentsInChildren also
	/// returns the container itself, which simply fails the name match.
	/// </summary>
	RectTransform findPosition(string type,string AB){		
		if (positionsRight == null) {
			positionsRight = positionsRightContainer.GetComponentsInChildren<RectTransform> ();
		}
		if (positionsLeft == null) {
			positionsLeft = positionsLeftContainer.GetComponentsInChildren<RectTransform> ();
		}
		if (positionsCenter == null) {
			positionsCenter = positionsCenterContainer.GetComponentsInChildren<RectTransform> ();
		}
		int positionNo = 1;
		if (type == "start") {
			positionNo = startPositionNo;
		}
		if (type == "end") {
			positionNo = endPositionNO;
		}
		if (type == "turn") {
			positionNo = turnPositionNo;
		}				
		// Example: type "turn", side "right", AB "b" and positionNo 1 give "turn_R_B_1".
		string aranacak=type.ToLower()+"_"+side.Substring(0,1).ToUpper()+"_"+AB.ToUpper()+"_"+positionNo.ToString();
		RectTransform found =null;
		RectTransform[] looking=null;
		if (side == "right") {
			looking = positionsRight;
		}
		if (side == "left") {
			looking = positionsLeft;
		}
		if (side == "center") {
			looking = positionsCenter;
		}
		// The first marker with that exact name wins. Returns null when no marker in the chosen
		// side's set matches.
		foreach(RectTransform tr in looking){
			if (tr.name == aranacak) {
				found = tr;
				break;
			}
		}			
		return found;
	}

	void Start () {
		
		diceA.gameObject.SetActive (false);
		diceB.gameObject.SetActive (false);
		// The swap button exchanges the two dice's end positions through swapDices.
		btn_swap.onClick.AddListener(()=> { swapClicked(); });

		
	}

	void swapClicked(){
		
		swapDices ();
	}
	public AudioClip sound_zarA;
	public AudioClip sound_zarB;
	public void playAnimationWithSoundA(){
		playAnimation ();
		Utils.playSound (sound_zarA);
	}
	public void playAnimationWithSoundB(){
		playAnimation ();
		Utils.playSound (sound_zarB);
	}
	public void playAnimation(){				
		// Both flags are reset for the new roll. This lets swapDices start from the unswapped
		// layout and lets OnAnimationEnd act once again.
		swapped = false;
		animationPlayed = false;
		diceA.gameObject.SetActive (true);
		diceB.gameObject.SetActive (true);	
			
		diceA.gameObject.rectTransform().anchoredPosition = findPosition ("start", "a").anchoredPosition;
		diceB.gameObject.rectTransform().anchoredPosition = findPosition ("start", "b").anchoredPosition;


		// Each die moves linearly to its turn marker in 0.4 s, then eases out to its end marker in
		// 0.5 s. Only die B's arrival triggers OnAnimationEnd.
		diceA.gameObject.rectTransform().DOAnchorPos(findPosition("turn","a").anchoredPosition, 0.4f, false).SetEase(Ease.Linear).OnComplete(()=>{
			diceA.gameObject.rectTransform().DOAnchorPos(findPosition ("end", "a").anchoredPosition, 0.5f, false).SetEase (Ease.OutSine);
		});
			
		diceB.gameObject.rectTransform().DOAnchorPos(findPosition("turn","b").anchoredPosition, 0.4f, false).SetEase(Ease.Linear).OnComplete(()=>{
			diceB.gameObject.rectTransform().DOAnchorPos(findPosition ("end", "b").anchoredPosition, 0.5f, false).SetEase (Ease.OutSine).OnComplete (()=>{
				OnAnimationEnd ();
			});
		});

		// The frame animation starts at the same moment as the tweens and ends on the stored face
		// values.
		diceA.play(dice1Value);
		diceB.play(dice2Value);
	}

	/// <summary>
	/// Plays the named Animator state, waits for the clip of that name, then shows face last. It
	/// needs a clip with that exact name to get a length.
	/// </summary>
	IEnumerator playAnimation(DiceNew dice,string state,int last){
		dice.image.overrideSprite = null;
		AnimationClip []acs = dice.GetComponent<Animator> ().runtimeAnimatorController.animationClips;
		AnimationClip clip = null;
		foreach (AnimationClip ac in acs) {
			if (ac.name == state) {
				clip = ac;
				break;
			}
		}
		dice.GetComponent<Animator> ().Play (state, -1,0f);
		yield return new WaitForSeconds (clip.length);
		dice.changeImage (last);
	}
	public bool swapped=false;
	/// <summary>
	/// Moves the dice according to the current flag, then flips it. A false flag sends A to B's end
	/// marker and B to A's. playAnimation clears the flag for each roll.
	/// </summary>
	public void swapDices(){		
		if (!swapped) {
			diceA.gameObject.rectTransform().DOAnchorPos(findPosition("end","b").anchoredPosition, 0.3f, false).SetEase (Ease.OutSine);
			diceB.gameObject.rectTransform().DOAnchorPos(findPosition("end","a").anchoredPosition, 0.3f, false).SetEase (Ease.OutSine);

		} else {
			diceA.gameObject.rectTransform().DOAnchorPos(findPosition("end","a").anchoredPosition, 0.3f, false).SetEase (Ease.OutSine);
			diceB.gameObject.rectTransform().DOAnchorPos(findPosition("end","b").anchoredPosition, 0.3f, false).SetEase (Ease.OutSine);
		}


		swapped = !swapped;
	}
	public int dice1Value;
	public int dice2Value;
	/// <summary>
	/// Rolls in the center marker set. The callback runs after the dice land.
	/// </summary>
	public void playFirstDices(int z1,int z2,MainDelegate callback){		
		this.callback = callback;
		dice1Value = z1;
		dice2Value = z2;
		side = "center";
		playAnimation ();
	}
	bool startDiceRolling=false;
	bool firstDicePlayed=false;
	Animator animator;
	public bool animationPlayed = false;
	MainDelegate callback;
	public void playRight(int z1,int z2,MainDelegate callback){		
		this.callback = callback;

		dice1Value = z1;
		dice2Value = z2;
		side = "right";
		playAnimation ();		
	}
	/// <summary>
	/// The left-side roll clears the callback, so callCallback does nothing afterwards.
	/// </summary>
	public void playLeft(int z1,int z2){
		
		callback = null;

		dice1Value = z1;
		dice2Value = z2;
		side = "left";
		playAnimation ();		
	}

	public bool dice1Played=false;
	public bool dice2Played=false;
	public Button btn_swap;

	/// <summary>
	/// Example with doubles 4-4: if only dice2Played is set, dicePlayed(4) still returns true
	/// because the second check matches.
	/// </summary>
	public bool dicePlayed(int z){
		if (z == dice1Value) {
			if (dice1Played) {
				return true;
			}
		}
		if (z == dice2Value) {
			if (dice2Played) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Bitmiş zarı ortadan siler
	/// </summary>
	public void removeDices(){
		diceA.gameObject.SetActive (false);
		diceB.gameObject.SetActive (false);
	}

	public void diceAnimationRightEnd(){
	
		OnAnimationEnd ();
	}
	/// <summary>
	/// reclickEnable is restored on every call. The rest runs only while animationPlayed is false,
	/// which playAnimation resets for each roll.
	/// </summary>
	public void OnAnimationEnd(){
		Vars.Instance.reclickEnable = true;

		if (animationPlayed == true)
			return;
		
		// Calling SetAsFirstSibling on A and then on B leaves B first and A second, behind their
		// other siblings.
		Utils.gc ();
		animationPlayed = true;
		diceA.transform.SetAsFirstSibling ();
		diceB.transform.SetAsFirstSibling ();

		// Starting rolls invoke firstDicesPlayed after 0.5 s. All other rolls invoke callCallback
		// after 0.3 s.
		if (startDiceRolling) {
			startDiceRolling = false;
			Invoke ("firstDicesPlayed", 0.5f);
		} else {
			Invoke ("callCallback", 0.3f);
		}
	}

	void callCallback(){
		if (callback != null) {
			callback ();
		}
	}

	public void setDicesPlayed(){
		dice1Played = true;
		dice2Played = true;
		btn_swap.gameObject.SetActive (false);
		diceA.setAsPlayed (true);
		diceB.setAsPlayed (true);
	}
	public void setDicesNotPlayed(){
		dice1Played = false;
		dice2Played = false;
		btn_swap.gameObject.SetActive (true);
		diceA.setAsPlayed (false);
		diceB.setAsPlayed (false);
	}
	/// <summary>
	/// A value that does not match dice1Value always marks die B. With doubles, the first call
	/// marks A and a second call marks A again.
	/// </summary>
	public void setDicePlayed(int i){				
		btn_swap.gameObject.SetActive (false);
		if (i == dice1Value) {
			diceA.setAsPlayed (true);
			dice1Played = true;
		} else {
			diceB.setAsPlayed (true);
			dice2Played = true;
		}
	}
	public void setDiceNotPlayed(int i){		
		if (i == dice1Value) {			
			diceA.setAsPlayed (false); 
			dice1Played = false;
		} else {
			diceB.setAsPlayed (false); 
			dice2Played = false;
		}
	}
}
