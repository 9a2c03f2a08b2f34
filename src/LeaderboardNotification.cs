/*
 * Shows a bottom notification with the player's new rank and an arrow for the change since the old
 * rank.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;
using SandboxNetwork;
using UnityEngine.Events;

public class LeaderboardNotification : BottomNotification {

    public Text txt_movedUp;
    public Text txt_position;
    public Image img_arrow;

    public Sprite spr_up;
    public Sprite spr_down;
    public Sprite spr_same;

    public void setup(int position, int oldPosition) {
        // The rank is shown with thousands separators after the localized "new rank" text.
        txt_position.text = LocalizedString.getText(Lang.Texts.newRank) + " #" + Utils.thousandSeperator(position);
        // A smaller number is a better rank. Going from 15 to 12 counts as moved up, and 12 to 15
        // counts as moved down. An equal rank shows "-" with the neutral arrow.
        if (position > oldPosition)
        {
            txt_movedUp.text = LocalizedString.getText(Lang.Texts.movedDown);
            img_arrow.sprite = spr_down;
        }
        if (position < oldPosition)
        {
            txt_movedUp.text = LocalizedString.getText(Lang.Texts.movedUp);
            img_arrow.sprite = spr_up;
        }
        if (position == oldPosition)
        {
            txt_movedUp.text = "-";
            img_arrow.sprite = spr_same;
        }
    }
}
