/*
 * Animates a pair of backgammon-style dice images and tracks their values and played state. Each
 * roll tweens diceA and diceB from a start anchor through a turn anchor to an end anchor. The
 * anchors are found by child name inside the left, right or center container chosen by the current
 * side. The end of diceB's tween calls OnAnimationEnd. For the opening roll played in the center,
 * that picks the side from the two values; otherwise it invokes the stored callback. Dice skins
 * come from store items through setLeftDiceItem and setRightDiceItem, and should be set before a
 * roll uses them.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DiceManager : MonoBehaviour {

    public DiceNew diceA;
    public DiceNew diceB;
    public GameObject positionsRightContainer;
    public GameObject positionsLeftContainer;
    public GameObject positionsCenterContainer;

    private RectTransform[] positionsRight;
    private RectTransform[] positionsLeft;
    private RectTransform[] positionsCenter;

    /// <summary>
    /// Set by the most recent Awake and null before any has run.
    /// </summary>
    private static DiceManager instance;

    public AudioClip sound_zarA;
    public AudioClip sound_zarB;

    /// <summary>
    /// True while the dice sit in each other's end positions after swapDices. Reset at every roll.
    /// </summary>
    public bool swapped;

    public int dice1Value;
    public int dice2Value;

    /// <summary>
    /// True only during the opening roll, from playFirstDices until OnAnimationEnd consumes it.
    /// </summary>
    private bool startDiceRolling;
    private bool firstDicePlayed;

    /// <summary>
    /// Only ever 1 within this class, so every anchor name ends in "_1".
    /// </summary>
    private int startPositionNo = 1;
    private int turnPositionNo = 1;
    private int endPositionNO = 1;

    private Animator animator;
    /// <summary>
    /// Guards OnAnimationEnd so it acts once per roll. playAnimation resets it.
    /// </summary>
    public bool animationPlayed;
    private MainDelegate callback;

    public bool dice1Played;
    public bool dice2Played;

    public Button btn_swap;

    /// <summary>
    /// One of "left", "right" or "center". It picks both the container and the side letter in
    /// anchor names.
    /// </summary>
    private string side = "center";

    public bool readyToSwitch;

    public static DiceManager Instance {
        get { return instance; }
    }

    private void Awake() {
        instance = this;
    }

    /// <summary>
    /// Takes the child DiceNew whose name contains "_A" or "_B" as the left skins. A name
    /// containing both fills both fields, and a missing one keeps the previous skin. The dice are
    /// reskinned at once only if the left side is active.
    /// </summary>
    public void setLeftDiceItem(PashaStoreItem item) {
        DiceNew[] dices = item.GetComponentsInChildren<DiceNew>();
        foreach (DiceNew d in dices) {
            if (d.name.Contains("_A")) {
                leftItemA = d;
            }
            if (d.name.Contains("_B")) {
                leftItemB = d;
            }
        }

        if (side == "left") {
            diceA.changeItem(leftItemA);
            diceB.changeItem(leftItemB);
        }
    }
    public void setRightDiceItem(PashaStoreItem item) {
        DiceNew[] dices = item.GetComponentsInChildren<DiceNew>();
        foreach (DiceNew d in dices) {
            if (d.name.Contains("_A")) {
                rightItemA = d;
            }
            if (d.name.Contains("_B")) {
                rightItemB = d;
            }
        }

        if (side == "right") {
            diceA.changeItem(rightItemA);
            diceB.changeItem(rightItemB);
        }
    }

    /// <summary>
    /// Lazily caches each container's RectTransforms. GetComponentsInChildren includes the
    /// container itself. For example, type "start", side "right" and AB "a" build "start_R_A_1".
    /// Returns null when no child has that exact name.
    /// </summary>
    RectTransform findPosition(string type, string AB) {
        if (positionsRight == null) {
            positionsRight = positionsRightContainer.GetComponentsInChildren<RectTransform>();
        }
        if (positionsLeft == null) {
            positionsLeft = positionsLeftContainer.GetComponentsInChildren<RectTransform>();
        }
        if (positionsCenter == null) {
            positionsCenter = positionsCenterContainer.GetComponentsInChildren<RectTransform>();
        }

        int no = 1;
        if (type == "start") {
            no = startPositionNo;
        }
        if (type == "end") {
            no = endPositionNO;
        }
        if (type == "turn") {
            no = turnPositionNo;
        }
        string name = type.ToLower() + "_" + side.Substring(0, 1).ToUpper() + "_" + AB.ToUpper() + "_" + no.ToString();

        RectTransform rt = null;

        RectTransform[] transforms = null;
        if (side == "right") {
            transforms = positionsRight;
        }
        if (side == "left") {
            transforms = positionsLeft;
        }
        if (side == "center") {
            transforms = positionsCenter;
        }
        foreach (RectTransform t in transforms) {
            if (t.name == name) {
                rt = t;
                break;
            }
        }
        return rt;
    }

    private DiceNew leftItemA;
    private DiceNew leftItemB;
    private DiceNew rightItemA;
    private DiceNew rightItemB;

    /// <summary>
    /// Hides both dice and the swap button until the first roll.
    /// </summary>
    void Start() {
        diceA.gameObject.SetActive(false);
        diceB.gameObject.SetActive(false);

        btn_swap.gameObject.SetActive(false);
    }

    void swapClicked() {
        swapDices();
    }

    /// <summary>
    /// Plays the shared roll sound from playAnimation, then an additional clip.
    /// </summary>
    public void playAnimationWithSoundA() {
        playAnimation();
        Utils.playSound(sound_zarA);
    }
    public void playAnimationWithSoundB() {
        playAnimation();
        Utils.playSound(sound_zarB);
    }

    /// <summary>
    /// Sequence per roll: reset the flags, snap both dice to their start anchors, then tween each
    /// to the turn anchor (0.4 s, linear) and on to the end anchor (0.5 s, OutSine). Only diceB's
    /// final tween calls OnAnimationEnd, so roll completion follows diceB at about 0.9 s.
    /// </summary>
    public void playAnimation() {
        Utils.playSound(GameManager.Instance.sound_zar);

        readyToSwitch = false;

        swapped = false;
        animationPlayed = false;
        showDices();

        diceA.gameObject.rectTransform().anchoredPosition = findPosition("start", "a").anchoredPosition;
        diceB.gameObject.rectTransform().anchoredPosition = findPosition("start", "b").anchoredPosition;

        diceA.gameObject.rectTransform().DOAnchorPos(findPosition("turn", "a").anchoredPosition, 0.4f).SetEase(Ease.Linear).OnComplete(() => {
            diceA.gameObject.rectTransform().DOAnchorPos(findPosition("end", "a").anchoredPosition, 0.5f).SetEase(Ease.OutSine);

            // Re-activates the dice when the tween finishes, so a removeDices call during the
            // tween is undone.
            showDices();
        });

        diceB.gameObject.rectTransform().DOAnchorPos(findPosition("turn", "b").anchoredPosition, 0.4f).SetEase(Ease.Linear).OnComplete(() => {
            diceB.gameObject.rectTransform().DOAnchorPos(findPosition("end", "b").anchoredPosition, 0.5f).SetEase(Ease.OutSine).OnComplete(() => {
                OnAnimationEnd();

                showDices();
            });
        });

        // Starts the face animations alongside the movement tweens, using the values stored by the
        // play methods.
        diceA.play(dice1Value);
        diceB.play(dice2Value);
    }

    /// <summary>
    /// Expects a runtime clip whose name equals the state. With none, clip stays null and reading
    /// its length throws. The state is replayed from time 0, and the face is set to last once the
    /// clip length has elapsed.
    /// </summary>
    IEnumerator playAnimation(DiceNew dice, string state, int last) {
        dice.image.overrideSprite = null;
        AnimationClip[] acs = dice.GetComponent<Animator>().runtimeAnimatorController.animationClips;
        AnimationClip clip = null;
        foreach (AnimationClip c in acs) {
            if (c.name == state) {
                clip = c;
                break;
            }
        }
        dice.GetComponent<Animator>().Play(state, -1, 0);
        yield return new WaitForSeconds(clip.length);
        dice.changeImage(last);
    }

    /// <summary>
    /// Toggles the end anchors: when not swapped, diceA moves to B's end and diceB to A's, in 0.3
    /// s.
    /// </summary>
    public void swapDices() {
        if (swapped) {
            diceA.gameObject.rectTransform().DOAnchorPos(findPosition("end", "a").anchoredPosition, 0.3f).SetEase(Ease.OutSine);
            diceB.gameObject.rectTransform().DOAnchorPos(findPosition("end", "b").anchoredPosition, 0.3f).SetEase(Ease.OutSine);
        } else {
            diceA.gameObject.rectTransform().DOAnchorPos(findPosition("end", "b").anchoredPosition, 0.3f).SetEase(Ease.OutSine);
            diceB.gameObject.rectTransform().DOAnchorPos(findPosition("end", "a").anchoredPosition, 0.3f).SetEase(Ease.OutSine);
        }

        swapped = !swapped;
    }

    /// <summary>
    /// The opening roll pairs the left A skin with the right B skin in the center. The callback
    /// runs from firstDicesPlayed rather than callCallback.
    /// </summary>
    public void playFirstDices(int z1, int z2, MainDelegate callback) {
        showDices();

        diceA.changeItem(leftItemA);
        diceB.changeItem(rightItemB);

        this.callback = callback;

        this.dice1Value = z1;
        this.dice2Value = z2;

        startDiceRolling = true;
        firstDicePlayed = false;
        side = "center";
        playAnimation();
    }

    private void showDices() {
        diceA.gameObject.SetActive(true);
        diceB.gameObject.SetActive(true);
    }

    /// <summary>
    /// A right-side roll stores the callback and raises Vars' automove flag before animating.
    /// </summary>
    public void playRight(int z1, int z2, MainDelegate callback) {
        showDices();

        diceA.changeItem(rightItemA);
        diceB.changeItem(rightItemB);

        firstDicePlayed = true;
        this.callback = callback;

        this.dice1Value = z1;
        this.dice2Value = z2;

        side = "right";

        Vars.Instance.automove_rurnning = true;

        playAnimation();
    }

    public void playLeft(int z1, int z2) {
        showDices();

        diceA.changeItem(leftItemA);
        diceB.changeItem(leftItemB);

        firstDicePlayed = true;
        // Clearing the callback makes callCallback do nothing after a left-side roll.
        callback = null;

        this.dice1Value = z1;
        this.dice2Value = z2;

        side = "left";

        Vars.Instance.automove_rurnning = true;

        playAnimation();
    }

    /// <summary>
    /// True when some die showing z is played. With doubles such as 4 and 4 where only dice2 is
    /// played, the first test fails and the second returns true.
    /// </summary>
    public bool dicePlayed(int z) {
        if (z == this.dice1Value && dice1Played) {
            return true;
        }
        if (z == this.dice2Value && dice2Played) {
            return true;
        }
        return false;
    }

    public void removeDices() {
        diceA.gameObject.SetActive(false);
        diceB.gameObject.SetActive(false);
    }

    public void diceAnimationRightEnd() {
        OnAnimationEnd();
    }

    /// <summary>
    /// reclickEnable is set on every call, even when the guard below returns early.
    /// </summary>
    public void OnAnimationEnd() {
        Vars.Instance.reclickEnable = true;

        if (animationPlayed) {
            return;
        }
        animationPlayed = true;

        // Both dice move to the start of the sibling list, diceB ending first, so they render
        // behind later UI siblings.
        diceA.transform.SetAsFirstSibling();
        diceB.transform.SetAsFirstSibling();

        if (startDiceRolling) {
            startDiceRolling = false;
            // The delays are passed to Invoke by method name, so renaming firstDicesPlayed or
            // callCallback breaks these calls silently.
            Invoke("firstDicesPlayed", 0.5f);
        } else {
            Invoke("callCallback", 0.3f);
        }

        readyToSwitch = true;
    }

    private void callCallback() {
        if (callback != null) {
            callback();
        }
    }

    /// <summary>
    /// The higher first die selects the left side; a tie selects the right. For example, 5 and 3
    /// give "left". The dice then tween to that side's end anchors before the callback runs.
    /// </summary>
    void firstDicesPlayed() {
        if (dice1Value > dice2Value) {
            side = "left";
        } else {
            side = "right";
        }

        diceA.gameObject.rectTransform().DOAnchorPos(findPosition("end", "a").anchoredPosition, 0.3f).SetEase(Ease.OutSine);
        diceB.gameObject.rectTransform().DOAnchorPos(findPosition("end", "b").anchoredPosition, 0.3f).SetEase(Ease.OutSine);

        if (callback != null) {
            callback();
        }
    }

    /// <summary>
    /// Marks both dice as played and hides the board's swap button.
    /// </summary>
    public void setDicesPlayed() {
        dice1Played = true;
        dice2Played = true;

        BoardScreenManager.Instance.btn_swapzar.gameObject.SetActive(false);

        diceA.setAsPlayed(true);
        diceB.setAsPlayed(true);
    }

    public void setDicesNotPlayed() {
        dice1Played = false;
        dice2Played = false;

        BoardScreenManager.Instance.btn_swapzar.gameObject.SetActive(true);

        diceA.setAsPlayed(false);
        diceB.setAsPlayed(false);
    }

    /// <summary>
    /// The value is matched against dice1Value first. With doubles, every call marks diceA, and
    /// diceB is marked only when i differs from dice1Value.
    /// </summary>
    public void setDicePlayed(int i) {
        BoardScreenManager.Instance.btn_swapzar.gameObject.SetActive(false);
        if (i == dice1Value) {
            diceA.setAsPlayed(true);
            dice1Played = true;
        } else {
            diceB.setAsPlayed(true);
            dice2Played = true;
        }
    }

    public void setDiceNotPlayed(int i) {
        if (i == dice1Value) {
            diceA.setAsPlayed(false);
            dice1Played = false;
        } else {
            diceB.setAsPlayed(false);
            dice2Played = false;
        }
    }

    /// <summary>
    /// Reads the room variable "d" as a two-digit string, e.g. "52" gives 5 and 2, and writes the
    /// values to Vars rather than to dice1Value and dice2Value. Nothing happens without a
    /// connection, a joined room or the variable. A shorter string or a non-digit character throws.
    /// </summary>
    public void randomDice() {
        if (GameManager.Instance.sfs != null && GameManager.Instance.sfs.LastJoinedRoom != null && GameManager.Instance.sfs.LastJoinedRoom.ContainsVariable("d")) {
            string dices = GameManager.Instance.sfs.LastJoinedRoom.GetVariable("d").GetStringValue();
            Vars.Instance.dice1 = int.Parse(dices.Substring(0, 1));
            Vars.Instance.dice2 = int.Parse(dices.Substring(1, 1));
        }
    }
}
