/*
 * Shows a tier icon for a rating: Awake loads six sprites, changeIcon picks one at once, and
 * Update applies a rating stored while the sprite array was empty. Because rating starts at 0 and
 * ratingSetted at false, the first Update shows sprite 1 if changeIcon has not run yet.
 */
using UnityEngine;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities.Data;
using UnityEngine.UI;

/// <summary>
/// Shows the rating tier sprite. The sprite index is the first threshold the rating is below: under
/// 0 gives 0, 0 to 1498 gives 1, up to 1798 gives 4, and 1799 and above gives 5.
/// </summary>
public class RatingIcon : MonoBehaviour {

    public Image icon;
    public Sprite [] ratingIcons;

    int rating;
    bool ratingSetted;

    /// <summary>
    /// Five thresholds serve six sprites: index i is the first threshold above the rating, so 1650
    /// stops at 1699 and gets sprite 3.
    /// </summary>
    int[] ratings = new int[] { 0, 1499, 1599, 1699, 1799 };

    // Use this for initialization
    void Awake () {
        icon = GetComponent<Image>();
        ratingIcons = new Sprite[6];
        ratingIcons[0] = Utils.loadSprite("Profile_rating_icon_Grey");
        ratingIcons[1] = Utils.loadSprite("Profile_rating_icon_Green");
        ratingIcons[2] = Utils.loadSprite("Profile_rating_icon_Blue");
        ratingIcons[3] = Utils.loadSprite("Profile_rating_icon_Purple");
        ratingIcons[4] = Utils.loadSprite("Profile_rating_icon_Orange");
        ratingIcons[5] = Utils.loadSprite("Profile_rating_icon_Red");
        
    }


    public void changeIcon(int r)
    {
        // Cleared so that Update applies the stored rating when this call returns early.
        ratingSetted = false;
        if (ratingIcons.Length == 0)
        {
            rating = r;
            return;
        }

        // The loop finds no threshold above a rating of 1799 or more, so only this branch sets the
        // last sprite.
        if (r >= ratings[ratings.Length-1]) {
            icon.sprite = ratingIcons[ratingIcons.Length - 1];
        }


        for(int i=0; i<ratings.Length; i++)
        {
            if (r < ratings[i])
            {
                icon.sprite = ratingIcons[i];
                break;
            }
        }

        ratingSetted = true;
    }

    void Start () {
		
	}
    
    // Update is called once per frame
    void Update () {
	
        if(!ratingSetted)
        {

            if(ratingIcons.Length == 0)
            {
                return;
            }

            if (rating >= ratings[ratings.Length - 1])
            {
                icon.sprite = ratingIcons[ratingIcons.Length - 1];
            }
            for (int i = 0; i < ratings.Length; i++)
            {
                if (rating < ratings[i])
                {
                    icon.sprite = ratingIcons[i];
                    break;
                }
            }
            ratingSetted = true;
        }

    }
}
