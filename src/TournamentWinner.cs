/*
 * A winner panel for a tournament: clear dims it to half opacity and shows a placeholder, and
 * showWinner reveals the winner's name and downloads their profile picture. On iPhone the picture
 * is hidden by zeroing its CanvasGroup alpha instead of loading the "noPicture" sprite, and
 * showWinner restores that alpha. When the winner is the local user and showPopup is set, it also
 * opens the winner popup and plays applause.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TournamentWinner : MonoBehaviour {
    public Text lbl_who;
    public Image winnerPicture;
    public Text lbl_prize;
    public Text lbl_winner;

	public void clear() {
        lbl_winner.gameObject.SetActive(false);
        lbl_who.gameObject.SetActive(true);
        GetComponent<CanvasGroup>().alpha = 0.5f;
        if (Application.platform != RuntimePlatform.IPhonePlayer) {
            Sprite sprite = Utils.loadSprite("noPicture");
            winnerPicture.sprite = sprite;
        } else {
            winnerPicture.GetComponent<CanvasGroup>().alpha = 0f;
        }
    }

    public void setPrize(double prize) {
        // The prize is cut to an int before formatting, so 1234.9 shows as 1234 in the number
        // format.
        lbl_prize.text = LocalizedString.getText(Lang.Texts.tournament_prize) + ": " + Utils.numberFormat((int)prize);
    }

    public void showWinner(string winnerName, string winnerUsername, bool showPopup) {
        // The first-show flag is cleared on every call, whether or not a popup follows.
        Vars.Instance.tournamentFirstShow = false;
        winnerPicture.gameObject.SetActive(true);
        lbl_winner.gameObject.SetActive(true);
        lbl_who.gameObject.SetActive(false);
        GetComponent<CanvasGroup>().alpha = 1f;
        if (Application.platform == RuntimePlatform.IPhonePlayer) { winnerPicture.GetComponent<CanvasGroup>().alpha = 1f; }             
        // The Image gets a new unique name on each call, before the download for it starts.
        winnerPicture.name = Guid.NewGuid().ToString(); 
        lbl_winner.text = winnerName;
        GameManager.Instance.downloadImage(Utils.profilePictureUrl("", winnerUsername, 180), winnerPicture, false, false);
        if (winnerUsername == Vars.Instance.username && showPopup) {
            PopupManager.popup_tournamentWinner(winnerName, winnerUsername, Vars.Instance.tournament_room, MainScreenManager.Instance.onTournamentShare, MainScreenManager.Instance.onTournamentClaim, MainScreenManager.Instance.gameObject, true);
            Utils.playSound(GameManager.Instance.sound_applause);
        }
    }


}
