/*
 * Shows the local player's rating as a tier icon plus text, read from Vars.Instance only when
 * setup is called. Icon and text references that are missing are found among the children, and
 * missing sprites are loaded by name.
 */
using UnityEngine;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities.Data;
using UnityEngine.UI;

public class RatingIndicator : MonoBehaviour {

    public Image icon;
    public Text txt;
    public Sprite [] ratingIcons;

    int rating;
    bool ratingSetted;

    int[] ratings = new int[] { 0, 1499, 1599, 1699, 1799 };

    // Use this for initialization

    public void setup()
    {
        if (icon == null)
        {
            icon = GetComponentInChildren<Image>();
        }
        
        if (txt == null)
        {
            txt = GetComponentInChildren<Text>();
        }

        if (ratingIcons == null || ratingIcons.Length == 0)
        {
            ratingIcons = new Sprite[6];
            ratingIcons[0] = Utils.loadSprite("Profile_rating_icon_Grey");
            ratingIcons[1] = Utils.loadSprite("Profile_rating_icon_Green");
            ratingIcons[2] = Utils.loadSprite("Profile_rating_icon_Blue");
            ratingIcons[3] = Utils.loadSprite("Profile_rating_icon_Purple");
            ratingIcons[4] = Utils.loadSprite("Profile_rating_icon_Orange");
            ratingIcons[5] = Utils.loadSprite("Profile_rating_icon_Red");
        }

        int r = Vars.Instance.myRating;
        int totalPlayedCount = Vars.Instance.totalPlayedMatchCount;
        // With fewer than 10 played matches the rating is hidden, and the grey sprite and the
        // localized rookie text show instead.
        if(totalPlayedCount < 10)
        {
            icon.sprite = ratingIcons[0];
            txt.text = LocalizedString.getText(Lang.Texts.rookie);
            return;
        }

        txt.text = "" + Vars.Instance.myRating;
        
        if (ratingIcons.Length == 0)
        {
            rating = r;
            return;
        }

        // Uses the same thresholds as RatingIcon: 1500 stops at 1599 and gets the blue sprite at
        // index 2, and a negative rating gets grey.
        if (r >= ratings[ratings.Length - 1])
        {
            icon.sprite = ratingIcons[ratingIcons.Length - 1];
        }


        for (int i = 0; i < ratings.Length; i++)
        {
            if (r < ratings[i])
            {
                icon.sprite = ratingIcons[i];
                break;
            }
        }
    }

    // Update is called once per frame
    void Update () {
	
        
    }
}
