/*
 * A tournament bracket tier cell that shows the local player's status for one round and opens a
 * match popup when tapped. setEnabled resets the cell to a neutral look and sets whether it can be
 * pressed. setHighlight then chooses the sprite, message and click handler from a colour keyword.
 * The three MatchTemp fields are set from outside and read only when a popup opens: red and green
 * show currentMatch, and orange shows lastMatch, opponentMatch and currentMatch side by side.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentTier : MonoBehaviour {
    public Sprite highlight_normal; 
    public Sprite highlight_orange;
    public Sprite highlight_red;
    public Sprite highlight_green;
    public Image highlight;
    public Text lbl_name;
    public Text lbl_tier;
    public Text lbl_msg;
    public Text lbl_playerCount;
    public Image userPicture;
    public GameObject userUnknown;
    public GameObject pictureGroup;
    public Button btn;
    public MatchTemp currentMatch;
    public MatchTemp lastMatch;
    public MatchTemp opponentMatch;

    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Name and message go back to "-" whatever b is; when disabled, tier and player count are also
    /// cleared and the picture group is hidden.
    /// </summary>
    public void setEnabled(bool b) {
        btn.interactable = b;
        highlight.sprite = highlight_normal;
        userUnknown.SetActive(true);
        lbl_name.text = "-";
        lbl_msg.text = "-";
        pictureGroup.SetActive(b);
        if (!b) {
            lbl_name.text = "-";
            lbl_tier.text = "-";
            lbl_msg.text = "-";
            lbl_playerCount.text = "-";
        }
    }

    public void setHighlight(string color) {
        // Listeners are cleared first so repeated calls leave at most one handler; "dark",
        // "normal" or an unknown keyword leave the button with no click handler, and an unknown
        // keyword also leaves sprite and labels as they were.
        btn.onClick.RemoveAllListeners();
        // Orange, red and green each show the local player's name and hide the unknown-user
        // placeholder; they differ only in sprite, message and handler.
        if (color == "orange") {
            highlight.sprite = highlight_orange;
            lbl_msg.text = LocalizedString.getText(Lang.Texts.tournamentTier_waitingOpponent);
            userUnknown.SetActive(false);
            lbl_name.text = Vars.Instance.myName;
            btn.onClick.AddListener(showWaitingOpponent);
        }

        if (color == "red") {
            highlight.sprite = highlight_red;
            lbl_msg.text = LocalizedString.getText(Lang.Texts.tournamentTier_eliminated);
            userUnknown.SetActive(false);
            lbl_name.text = Vars.Instance.myName;
            btn.onClick.AddListener(showLastMatch);
        }

        if (color == "green") {
            highlight.sprite = highlight_green;
            lbl_msg.text = LocalizedString.getText(Lang.Texts.tournamentTier_passed);
            userUnknown.SetActive(false);
            lbl_name.text = Vars.Instance.myName;
            btn.onClick.AddListener(showLastMatch);
        }

        // "dark" and "normal" give identical results.
        if (color == "dark") {
            highlight.sprite = highlight_normal;
            lbl_msg.text = string.Empty;
            userUnknown.SetActive(true);
            lbl_name.text = string.Empty;
        }

        if (color == "normal") {
            highlight.sprite = highlight_normal;
            lbl_msg.text = string.Empty;
            userUnknown.SetActive(true);
            lbl_name.text = string.Empty;
        }
    }

    void showLastMatch() {
        Popup_TournamentLastMatch popup = PopupManager.popup_tournamentlastMatch(MainScreenManager.Instance.gameObject);
        // currentMatch is read at tap time, so it has to be assigned by then; the popup title
        // copies this cell's current message.
        MatchTemp match = currentMatch; 
        popup.tableObject.setPlayer(match.playera, match.playerb, match.flagnamea, match.flagnameb, match.scorea, match.scoreb);
        popup.tableObject.setUserName("a", match.usernamea);
        popup.tableObject.setUserName("b", match.usernameb);
        popup.tableObject.lbl_tableNo.text = string.Empty;
        popup.lbl_title.text = lbl_msg.text;
    }

    void showWaitingOpponent() {
        Popup_TournamentWaitingOpponent popup = PopupManager.popup_tournamentWaitingOpponent(MainScreenManager.Instance.gameObject);
        MatchTemp match = lastMatch;
        // Slots 0, 1 and 2 take lastMatch, opponentMatch and currentMatch in that order; a slot
        // past 2 keeps the match from the previous pass, which is currentMatch.
        for (int i = 0; i < popup.tableObjects.Length; i++) {
            switch (i) {
                case 0:
                    match = lastMatch;
                    break;
                case 1:
                    match = opponentMatch;
                    break;
                case 2:
                    match = currentMatch;
                    break;
                
            }
            popup.tableObjects[i].setPlayer(match.playera, match.playerb, match.flagnamea, match.flagnameb, match.scorea, match.scoreb);
            popup.tableObjects[i].setUserName("a", match.usernamea);
            popup.tableObjects[i].setUserName("b", match.usernameb);
            popup.tableObjects[i].lbl_tableNo.text = string.Empty;
        }
        
    }
    // Update is called once per frame
    void Update () {
	
	}
}
