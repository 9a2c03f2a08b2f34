/*
 * Fills the profile panel (picture, VIP icon, rating, level bar, flag, coins and name) from
 * Vars.Instance and the sfs user. myVarsUpdated does all the work. Start registers it with
 * MainScreenManager, and Update also calls it each frame until it has run once.
 */
using UnityEngine;
using UnityEngine.UI;
public class UserProfileInfo : MonoBehaviour
{
    public UserPicture picture;
    public RatingIcon ratingIcon;
    public Text txt_rating;
    public UnityEngine.UI.Extensions.TextPic txt_coins;
    public LevelProgress levelProgress;
    public Text txt_username;
    public UserFlag flag;
    public RatingIndicator ratingIndicator;
    public bool isAdded = false;
    bool firstUpdateComplete = false;


    // Use this for initialization
    void Start()
    {
        isAdded = true;
        MainScreenManager.Instance.addMyVarsUpdateListener(this.gameObject, myVarsUpdated);
    }


    public void downloadPicture()
    {
        picture.downloadPicture();
    }

    public void checkVip()
    {
        picture.checkVip();
    }


    public void checkRatingLevel()
    {
        ratingIcon.changeIcon(Vars.Instance.myRating);
        txt_rating.text = "" + Vars.Instance.myRating;
    }

    void myVarsUpdated()
    {
        firstUpdateComplete = true;
        downloadPicture();
        checkVip();
        checkRatingLevel();
        updateLevelXP();
        if (ratingIndicator != null)
            ratingIndicator.setup();
        // This is the fallback when reading the user's "c" variable throws for any reason. A value
        // that is read is lowercased before it goes to setFlagImage.
        var country = "pasha";
        try
        {
            country = GameManager.Instance.sfs.MySelf.GetVariable("c").GetStringValue().ToLower();
        }
        catch (System.Exception)
        {
        }
        flag.setFlagImage(country);
        txt_coins.text = Utils.numberFormat(Vars.Instance.myCoins) + "   coin";
        txt_username.text = Vars.Instance.myName;
    }

    public void updateLevelXP()
    {
        levelProgress.updateProgress();
    }


    void Update()
    {
        // Makes myVarsUpdated run at least once even if no update event arrives. The flag is set
        // first, so later frames skip the call.
        if (!firstUpdateComplete)
            myVarsUpdated();
    }
}
