/*
 * Drives the leaderboard panel: it builds its UI from a prefab, slides it on and off screen, and
 * fills the podium and list of ranks from the JSON rows held in Vars.Instance. show builds the
 * panel the first time (prepareForShow), fills the player's own summary and the weekly milestone
 * bar, then slides in. showComplete clears the old list, and Update polls each frame until that
 * clearing has taken effect before it calls setupTop10. Tabs, season buttons and login store their
 * choice in Vars.Instance and hand off to MainScreenManager. close slides the panel out and
 * destroys the assets, so the next show rebuilds them from scratch.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using UnityEngine.UI;
using Sfs2X.Entities;
using Sfs2X.Core;
using UnityEngine.Networking;
using SimpleJSON;
using Sfs2X.Entities.Invitation;
using Sfs2X.Requests;
using DG.Tweening;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Facebook.Unity;
using System;
using UnityEngine.UI.Extensions;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Reached through the static Instance, which holds the component whose Awake ran last. The panel's
/// widgets all live on the assets object, which is null until show first runs prepareForShow.
/// </summary>
public class LeaderboardScreen : MonoBehaviour
{
    public delegate void LeaderboardView();
    /// <summary>
    /// Static hooks fired at the end of show and at the start of close; each call is skipped while
    /// nobody has subscribed.
    /// </summary>
    public static LeaderboardView OnLeaderboardShow, OnLeaderboardHide;

	public LeaderBoardAssets assets;
    /// <summary>
    /// Seconds left in the current weekly reset. prepareForShow loads it from Vars, and each tick
    /// decrements it by one.
    /// </summary>
    private long remainingSeconds;
    /// <summary>
    /// Text shown in place of the top-10 panel when canShowLeaderboard decides the selected tab is
    /// locked.
    /// </summary>
    private string unlockMessage;

    private Image mileStoneBadge;

    //SINGLETON
    private static LeaderboardScreen instance;
    public static LeaderboardScreen Instance { get { return instance; } }
    /// <summary>
    /// Invoked from setupMilestonePosition once the weekly match count reaches the last milestone's
    /// key.
    /// </summary>
    public static System.Action MileStoneCompleted;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Callback passed to show; showTop10 runs it once the top-10 panel has finished sliding into
    /// view.
    /// </summary>
    private TweenCallback onShowComplete;
    /// <summary>
    /// Set by showComplete after it queues the old list rows for destruction. Update then waits for
    /// the content and layout to settle before it calls setupTop10, and clears the flag so that
    /// setup runs only once.
    /// </summary>
    private bool waitForSetup;
    /// <summary>
    /// Cached by setupTop10 so that setupOver10 and setupUnder10 format their rows the same way; it
    /// is only valid after setupTop10 has run.
    /// </summary>
    private bool isRatingLeaderboard;

    /// <summary>
    /// One-time construction, run by show only while Vars marks the leaderboard as closed. It
    /// builds a new assets instance each time, which close destroys again.
    /// </summary>
    private void prepareForShow()
    {
        remainingSeconds = Vars.Instance.leaderboardResetRemaining;
        // Starts the countdown at once with a one-second period. Only close cancels it.
        InvokeRepeating("tick", 0, 1);

        gameObject.SetActive(false);

        // Parks the panel one full panel height below its anchor, so that startShowing can slide
        // it up to y = 0.
        transform.localPosition = new Vector3(transform.localPosition.x, -GetComponent<RectTransform>().rect.height);
        

        GameObject t = Instantiate(Utils.getResourceGO("LeaderboardAssets"));
        t.transform.SetParent(transform);
        t.transform.localPosition = new Vector3(0, 0, 0);
        assets = t.GetComponent<LeaderBoardAssets>();
        // Zero offsets stretch the instantiated prefab to fill this panel exactly.
        assets.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        assets.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        assets.transform.localScale = new Vector3(1, 1, 1);
        // Pushes the top-10 panel 1.5 screen heights below the bottom. showTop10 later moves it to
        // mid-screen.
        assets.top10_panel.transform.position = new Vector3(assets.top10_panel.transform.position.x, -(MainScreen.height * 1.5f));
        

        // The close listener is added without clearing first. Every assets object is new, so it
        // starts with no listeners.
        assets.btn_close.onClick.AddListener(close);

        //set button actions
        assets.btn_rewards.onClick.RemoveAllListeners();
        assets.btn_rewards.onClick.AddListener(rewardsClicked);

        assets.btn_currentSeason.onClick.RemoveAllListeners();
        assets.btn_currentSeason.onClick.AddListener(currentSeasonClicked);

        assets.btn_previousSeason.onClick.RemoveAllListeners();
        assets.btn_previousSeason.onClick.AddListener(previousSeasonClicked);

        // Restores the previously chosen season and tab from Vars, so reopening shows the same
        // view.
        seasonChanged(Vars.Instance.lastSelectedLeaderboardSeason == Constants.LEADERBOARD_CURRENT_SEASON);

        if (Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_FRIENDS)
        {
            assets.btn_friends.selected(true);
        }

        if (Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_COUNTRY)
        {
            assets.btn_country.selected(true);
        }

        if (Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_WORLD)
        {
            assets.btn_world.selected(true);
        }

        if (Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_RATING)
        {
            assets.btn_rating.selected(true);
        }

        assets.message.gameObject.SetActive(false);
    }

    /// <summary>
    /// Season toggling always offers the other season: while the current season is shown, the
    /// previous-season button and the current countdown appear. While the previous season is shown,
    /// it is the reverse.
    /// </summary>
    private void seasonChanged(bool current)
    {
        assets.btn_currentSeason.gameObject.SetActive(!current);
        assets.remainingCurrentSeason.gameObject.SetActive(current);
        assets.btn_previousSeason.gameObject.SetActive(current);
        assets.remainingPreviousSeason.gameObject.SetActive(!current);
    }

    /// <summary>
    /// Stores the current season while keeping the selected tab, then lets MainScreenManager
    /// reload. Unlike the tab handlers, it does not check canShowLeaderboard first.
    /// </summary>
    private void currentSeasonClicked()
    {
        hideTop10();
        seasonChanged(true);

        changeLeaderboardType(Vars.Instance.lastSelectedLeaderboardType, Constants.LEADERBOARD_CURRENT_SEASON);
        MainScreenManager.Instance.leaderboardClicked();
    }

    private void previousSeasonClicked()
    {
        seasonChanged(false);
        hideTop10();
        assets.btn_currentSeason.gameObject.SetActive(true);

        changeLeaderboardType(Vars.Instance.lastSelectedLeaderboardType, Constants.LEADERBOARD_PREVIOUS_SEASON);
        MainScreenManager.Instance.leaderboardClicked();
    }

    /// <summary>
    /// Opens the season rewards popup on the main screen manager's object.
    /// </summary>
    private void rewardsClicked()
    {
        PopupManager.popup_seasonRewards(MainScreenManager.Instance.gameObject);
    }

    /// <summary>
    /// Called every 5 seconds through the InvokeRepeating set up in setupMilestonePosition. It
    /// flips the milestone pager between pages 1 and 2, with animation.
    /// </summary>
    public void slideMilestone()
    {
        if(assets.milesconePages.actualPage == 1)
        {
            assets.milesconePages.scrollToPage(2, true);
        } else
        {
            assets.milesconePages.scrollToPage(1, true);
        }
    }

    /// <summary>
    /// Renders the milestone list and two bars for n weekly matches. It assumes settings.Milestones
    /// is ordered by ascending Key, and that the four text arrays on assets are no longer than that
    /// list.
    /// </summary>
    public void setupMilestonePosition(int n)
    {
        //setup texts
        for (int i = 0; i < assets.milestones.Length; i++)
        {
            // The texts are filled in reverse: index 0 in the UI gets the last milestone. For
            // example, with 3 texts, i = 0 reads Milestones[2].
            Text milestoneText = assets.milestones[i];
            Text rewardText = assets.milestoneRewards[i];

            Text greenMilestoneText = assets.green_milestones[i];
            Text greenRewardText = assets.green_milestoneRewards[i];

            milestoneText.text = "" + Vars.Instance.settings.Milestones[assets.milestones.Length - i - 1].Key;
            rewardText.text = "" + Vars.Instance.settings.Milestones[assets.milestones.Length - i - 1].Value;

            greenMilestoneText.text = "" + Vars.Instance.settings.Milestones[assets.milestones.Length - i - 1].Key;
            greenRewardText.text = "" + Vars.Instance.settings.Milestones[assets.milestones.Length - i - 1].Value;
        }

        //setup the bar
        assets.txt_matchToGo.gameObject.SetActive(true);

        // The last milestone's key is the cap. Values of n above it are clamped, so the bars never
        // overfill.
        int max = Vars.Instance.settings.Milestones[Vars.Instance.settings.Milestones.Count - 1].Key;

        if (n > max)
        {
            n = max;
        }

        // The two bar segments are resized further down so that they sum to this total again.
        // Repeated calls therefore keep the combined height constant.
        int totalHeight = (int)(assets.milestoneFull.GetComponent<RectTransform>().sizeDelta.y + assets.milestoneCompleted.GetComponent<RectTransform>().sizeDelta.y);

        float actualMilestone = 0;
        float nextMilestoneNumber = 0;
        float barMax = 0;
        float actualProgress = 0;
        float previousMax = 0;

        // Walks the milestones until n falls short of one, leaving actualMilestone as the count of
        // milestones reached and barMax as the milestone being worked toward. Example with keys 5,
        // 10, 20 and n = 12: i = 0 and i = 1 are passed (count 2), and i = 2 breaks with barMax 20
        // and previousMax 10.
        for (int i = 0; i < Vars.Instance.settings.Milestones.Count; i++)
        {
            previousMax = i == 0 ? 0 : Vars.Instance.settings.Milestones[i - 1].Key;

            barMax = Vars.Instance.settings.Milestones[i].Key;
            actualProgress = n - previousMax;

            if (i < Vars.Instance.settings.Milestones.Count - 1)
            {
                nextMilestoneNumber = Vars.Instance.settings.Milestones[i + 1].Key;
            } else
            {
                nextMilestoneNumber = Vars.Instance.settings.Milestones[i].Key;
            }

            if(n == (float)Vars.Instance.settings.Milestones[i].Key)
            {
                actualMilestone = i + 1;
                break;
            } else if(n >= (float)Vars.Instance.settings.Milestones[i].Key)
            {
                actualMilestone = i + 1;
            }

            if(n < (float)Vars.Instance.settings.Milestones[i].Key){
                break;
            }
        }
        
        // Share of the tall bar shown as completed, in whole milestones. With 2 of 3 reached and a
        // total height of 300, divide is 200, so the full part becomes 100 and the completed part
        // 200.
        int divide = (int)(actualMilestone * totalHeight / Vars.Instance.settings.Milestones.Count);

        RectTransform t = assets.milestoneFull.GetComponent<RectTransform>();
        t.sizeDelta = new Vector2(t.sizeDelta.x, totalHeight - divide);

        t = assets.milestoneCompleted.GetComponent<RectTransform>();
        t.sizeDelta = new Vector2(t.sizeDelta.x, divide);

        // For example, 2 of 3 reached renders the reached count in green, followed by "/3".
        assets.currentMilestone.text = "<color=\"#00FF00\">" + ((int)Math.Floor(actualMilestone)).ToString() + "</color>" + "/" + Vars.Instance.settings.Milestones.Count;
        assets.currentMilestoneBarText.text = n + " / " + (int)barMax;
        assets.milestoneMatchCount.text = "" + (((int)barMax) - n);

        float barMaxForSetup = actualProgress * 1 / (barMax - previousMax);
        // The small bar's width is n over the target's full value, not progress within the step.
        // For example, n = 12 toward 20 fills 60% of the track, and the remaining count text reads
        // 8.
        float progress = (n) * assets.currentMilestoneBarFull.GetComponent<RectTransform>().sizeDelta.x / barMax;
        t = assets.currentMilestoneBarProgress.GetComponent<RectTransform>();
        t.sizeDelta = new Vector2(progress, t.sizeDelta.y);

        // With n exactly on a milestone, the bar is measured against the next milestone. For
        // example, n = 10 with keys 5, 10, 20 gives "10 / 20", 50% width and 10 to go. On the last
        // milestone the next key equals barMax, so the bar stays full.
        if(n == barMax)
        {
            progress = (n) * assets.currentMilestoneBarFull.GetComponent<RectTransform>().sizeDelta.x / nextMilestoneNumber;
            t = assets.currentMilestoneBarProgress.GetComponent<RectTransform>();
            t.sizeDelta = new Vector2(progress, t.sizeDelta.y);

            assets.currentMilestoneBarText.text = n + " / " + (int)nextMilestoneNumber;
            assets.milestoneMatchCount.text = "" + (((int)nextMilestoneNumber) - n);
        }

        // Reaching the cap fires the static completion action, shows the main screen badge and
        // replaces the count with "Completed".
        if (n == max)
        {
            MileStoneCompleted();
            MainScreenManager.Instance.mileStoneBadge.gameObject.SetActive(true);
            assets.milestoneMatchCount.text = "Completed";
            assets.txt_matchToGo.gameObject.SetActive(false);
            
        }

        // Cancelling first keeps repeated calls from stacking several paging timers. The first
        // page flip comes after 5 seconds.
        CancelInvoke("slideMilestone");
        InvokeRepeating("slideMilestone", 5, 5); 
    }

	/// <summary>
	/// Reverses show. Main screen elements return and the hide hook fires immediately, while
	/// teardown waits for the slide-out to finish. Clearing isLeaderboardOpen there makes the next
	/// show call prepareForShow again.
	/// </summary>
	public void close()
    {
        MainScreenManager.Instance.showMainScreenElements(true);
        if(OnLeaderboardHide != null)
        {
            OnLeaderboardHide();
        }

        CancelInvoke("tick");
		// Slides down by the panel's own height over 0.3 s, mirroring the start position set in
		// prepareForShow.
		transform.DOLocalMoveY(-GetComponent<RectTransform>().rect.height, 0.3f).OnComplete(() => {
            CancelInvoke("slideMilestone");
            Vars.Instance.isLeaderboardOpen = false;
            Destroy(assets.gameObject);
        });
    }

    private void closeCompleted()
    {

    }

    /// <summary>
    /// True replaces the top-10 panel with unlockMessage; false shows the panel and hides the
    /// message.
    /// </summary>
    private void showUnlockMessage(bool b)
    {
        assets.message.text = unlockMessage;
        assets.top10_panel.gameObject.SetActive(!b);
        assets.message.gameObject.SetActive(b);
    }

    /// <summary>
    /// Runs once per second from prepareForShow until close. Negative values are clamped to 0
    /// before display, so the readout stops at zero.
    /// </summary>
    private void tick()
    {
        if (remainingSeconds < 0)
        {
            remainingSeconds = 0;
        }
        
        TimeSpan t = TimeSpan.FromSeconds(remainingSeconds);
        // Shows whole days left out of a 7-day season. For example, 302400 seconds gives 3 days
        // and 12:00:00.
        assets.remainingDays.text = "" + t.Days + "/7";
        assets.remainingTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds) ;

        long totalRemaining = 7 * 24 * 60 * 60;
        
        // The thumb width is the fraction of a 7-day span (604800 s) still remaining. At 302400 s
        // it is half the track width.
        float p = (remainingSeconds) * assets.remainingProgressTrack.GetComponent<RectTransform>().rect.width / totalRemaining;
        assets.remainingProgressThumb.GetComponent<RectTransform>().sizeDelta = new Vector2(p, assets.remainingProgressTrack.GetComponent<RectTransform>().rect.height);

        remainingSeconds--;
    }

    /// <summary>
    /// A placeholder sprite is set first, so the image is never blank while GameManager fetches the
    /// picture into it.
    /// </summary>
    private void downloadImage(string url, Image image)
    {
        image.sprite = Utils.loadSprite("noPicture");
        GameManager.Instance.downloadImage(url, image, false, true);
    }

    /// <summary>
    /// Entry point for opening or refreshing the panel. On a first open it builds and slides in.
    /// While already open it only refills data and goes straight to showComplete. Both paths end in
    /// setupTop10 via Update.
    /// </summary>
    public void show(TweenCallback complete)
    {
        if (! Vars.Instance.isLeaderboardOpen){
            prepareForShow();
        }

        // Assignment replaces any earlier handler, so calling show repeatedly does not stack tab
        // callbacks.
        assets.btn_friends.onClick = new UnityEngine.Events.UnityAction(friendsClicked);
        assets.btn_country.onClick = new UnityEngine.Events.UnityAction(countryClicked);
        assets.btn_world.onClick = new UnityEngine.Events.UnityAction(worldClicked);
        assets.btn_rating.onClick = new UnityEngine.Events.UnityAction(ratingClicked);

        // "0" stays when no reward threshold covers the player's world rank.
        assets.my_Reward.text = "0";

        // The first entry whose key is at or above the player's world rank wins, so keys act as
        // rank ceilings read in enumeration order. For example, with 10:5000 then 100:1000, rank
        // 42 gets 1000.
        foreach (KeyValuePair<int, int> item in Vars.Instance.settings.SeasonRewards)
        {
            if(Vars.Instance.leaderboardMyWorldRank <= item.Key)
            {
                assets.my_Reward.text = Utils.numberFormat(item.Value);
                break;
            }
        }

        checkLockedButtons();

        downloadImage(Utils.profilePictureUrl(GameManager.Instance.sfs.MySelf, 180), assets.my_picture);
        assets.my_username.text = Vars.Instance.myName;
        assets.my_coins.text = Utils.numberFormat((int) Vars.Instance.myCoins);

        // The country code comes from the player's "c" user variable on the SmartFox connection,
        // lowercased for the flag and name lookups.
        string country = GameManager.Instance.sfs.MySelf.GetVariable("c").GetStringValue().ToLower();

        assets.my_flag.setFlagImage(country);
        assets.btn_country_flag.setFlagImage(country);
        assets.btn_country.label.text = Utils.countryNameByCode(country);

        //my_cell
        assets.my_cell.gameObject.SetActive(true);
        assets.my_cell.flag.setFlagImage(country);
        assets.my_cell.username.text = Vars.Instance.myName;
        assets.my_cell.rank.text = Utils.thousandSeperator(Vars.Instance.leaderboardMyRank);
        downloadImage(Utils.profilePictureUrl(GameManager.Instance.sfs.MySelf, 180), assets.my_cell.userpicture);

        // The pinned own-row shows the rating icon on the rating tab and the coin icon otherwise.
        // The displayed value is filled later, if setupTop10, setupOver10 or setupUnder10 finds
        // the player's row.
        if (Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_RATING)
        {
            assets.my_cell.iconRating.changeIcon(Vars.Instance.leaderboardMyRating);
            assets.my_cell.iconCoins.gameObject.SetActive(false);
            assets.my_cell.iconRating.gameObject.SetActive(true);
        }
        else
        {
            assets.my_cell.iconCoins.gameObject.SetActive(true);
            assets.my_cell.iconRating.gameObject.SetActive(false);
        }

        setupMilestonePosition(Vars.Instance.totalPlayedInWeek);
        // Drops the link to a row from an earlier list, whose object showComplete is about to
        // destroy, so Update stops tracking it.
        myRealCell = null;

        assets.myRank.text = Utils.thousandSeperator(Vars.Instance.leaderboardMyRank);


        gameObject.SetActive(true);
        onShowComplete = complete;

        if(!Vars.Instance.isLeaderboardOpen)
        {
            Invoke("startShowing", 0.5f);
        }
        else
        {
            Invoke("showComplete", 0.5f);
        }

        if(OnLeaderboardShow != null)
        {
            OnLeaderboardShow();
        }

        Vars.Instance.isLeaderboardOpen = true;
    }

    /// <summary>
    /// Slides the panel up to its anchor in 0.3 s, then waits another 0.5 s before loading the
    /// list.
    /// </summary>
    private void startShowing()
    {
        waitForSetup = false; 
        transform.DOLocalMoveY(0, 0.3f).OnComplete(() =>
        {
            Invoke("showComplete", 0.5f); 
        });
    }

    /// <summary>
    /// Hides the main screen behind the panel and, when the selected tab may be shown, clears the
    /// list and arms Update to rebuild it.
    /// </summary>
    private void showComplete()
    {
        MainScreenManager.Instance.showMainScreenElements(false);

        if (canShowLeaderboard())
        {
            // Starts at 1, so the first child of the scroll content is kept. Destroy is deferred
            // to the end of the frame, so SetActive hides each row at once while childCount only
            // drops in a later frame.
            for (int i = 1; i < assets.top10_scrollContent.transform.childCount; i++)
            {
                Transform t = assets.top10_scrollContent.transform.GetChild(i);
                t.gameObject.SetActive(false);
                Destroy(t.gameObject);
            }

            // Update watches for the cleared content before calling setupTop10.
            waitForSetup = true;
            removeScrollOcclusion();
        }
    }

    /// <summary>
    /// Puts the list back into normal layout mode and scrolls it to the top. The occlusion
    /// component's removal is also deferred, which is one of the conditions Update waits on.
    /// </summary>
    private void removeScrollOcclusion()
    {
        UI_ScrollRectOcclusion t = assets.top10_scrollRect.GetComponent<UI_ScrollRectOcclusion>();
        if(t != null)
        {
            Destroy(t);
        }

        assets.top10_scrollContent.GetComponent<ContentSizeFitter>().enabled = true;
        assets.top10_scrollContent.GetComponent<VerticalLayoutGroup>().enabled = true;
        assets.top10_scrollRect.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Jumps the list to the bottom after rows are added; showTop10 scrolls back to the top half a
    /// second later.
    /// </summary>
    private void addScrollOcclusion()
    {
        assets.top10_scrollRect.verticalNormalizedPosition = 0;
    }

    /// <summary>
    /// Country, world and rating tabs are always shown unlocked here. Only the friends tab is
    /// locked, and only for guests.
    /// </summary>
    private void checkLockedButtons()
    {
        int n = 0;

        n = Vars.Instance.settings.RankUnlocks[Constants.LEADERBOARD_COUNTRY];
        assets.btn_country.locked(false);

        n = Vars.Instance.settings.RankUnlocks[Constants.LEADERBOARD_WORLD];
        assets.btn_world.locked(false);

        n = Vars.Instance.settings.RankUnlocks[Constants.LEADERBOARD_RATING];
        assets.btn_rating.locked(false);

        if (Utils.isGuest())
        {
            assets.btn_friends.locked(true);
        }
    }

    /// <summary>
    /// Decides whether the selected tab's list may be shown and, as a side effect, swaps in the
    /// lock message and login button. While the leaderboard tutorial flag is set, it returns true
    /// at once without touching the message or buttons.
    /// </summary>
    private bool canShowLeaderboard()
    {
        if (Vars.Instance.showTutorials_leaderboard)
        {
            return true;
        }

        bool isUnlocked = true;
        int n = Vars.Instance.settings.RankUnlocks[Vars.Instance.lastSelectedLeaderboardType];
        // Clears any message and login button from an earlier check before the current tab is
        // judged.
        unlockMessage = "";
        assets.btn_login.gameObject.SetActive(false);

        if (!isUnlocked)
        {
            if (Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_FRIENDS)
            {
                unlockMessage = "Friends Leaderboard is Locked.\nYou need to login with facebook to unlock";
            }

            if (Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_COUNTRY)
            {
                unlockMessage = "Country Leaderboard will unlock after " + (n - Vars.Instance.totalPlayedMatchCount) + " games.";
            }

            if (Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_WORLD)
            {
                unlockMessage = "World Leaderboard will unlock after " + (n - Vars.Instance.totalPlayedMatchCount) + " games.";
            }

            if(Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_RATING)
            {
                unlockMessage = "Rating Leaderboard will unlock after " + (n - Vars.Instance.totalPlayedMatchCount) + " games.";
            }
        }

        // Guests cannot see the friends tab. They get the message plus a login button whose
        // listener is reset so that repeated checks add only one handler.
        if (Utils.isGuest() && (Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_FRIENDS))
        {
            isUnlocked = false;
            unlockMessage = "Friends Leaderboard is Locked.\nYou need to login with facebook to unlock";
            assets.btn_login.gameObject.SetActive(true); 
            assets.btn_login.onClick.RemoveAllListeners();
            assets.btn_login.onClick.AddListener(loginClicked);
        }

        // The top-10 panel or the message is shown according to the result, and the tab lock
        // states are refreshed each time.
        showUnlockMessage(!isUnlocked);
        checkLockedButtons();

        return isUnlocked;
    }

    /// <summary>
    /// Shows the loading popup, slides the panel down by the screen height, deactivates it and
    /// marks it closed, then asks MainScreenManager to log out and log in again.
    /// </summary>
    private void loginClicked()
    {
        PopupManager.popup_loading(MainScreenManager.Instance.gameObject);
        transform.DOLocalMoveY(-MainScreen.height, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            Vars.Instance.isLeaderboardOpen = false;
            MainScreenManager.Instance.logoutAndLogin();
        }); 
    }

    /// <summary>
    /// Common reset before any tab switch: the scroll layout is restored, all four tabs are
    /// unselected and the top-10 panel moves off-screen.
    /// </summary>
    private void deselectButtons()
    {
        removeScrollOcclusion();
        assets.btn_country.selected(false);
        assets.btn_world.selected(false);
        assets.btn_friends.selected(false);
        assets.btn_rating.selected(false);

        hideTop10();
    }

    /// <summary>
    /// Places the top-10 panel at minus half the screen height in world space, below the visible
    /// area; showTop10 brings it back to plus half the height.
    /// </summary>
    private void hideTop10()
    {
        assets.top10_panel.transform.position = new Vector3(assets.top10_panel.transform.position.x, -(MainScreen.height / 2));
    }
    
    /// <summary>
    /// Each tab handler stores its type code with the current season, then asks MainScreenManager
    /// for a reload only if canShowLeaderboard allows that tab. Otherwise the lock message stays
    /// up.
    /// </summary>
    private void friendsClicked()
    {
        deselectButtons();
        changeLeaderboardType("f", Vars.Instance.lastSelectedLeaderboardSeason);

        if (canShowLeaderboard())
        {
            MainScreenManager.Instance.leaderboardClicked();
        }
    }

    private void countryClicked()
    {
        deselectButtons();
        changeLeaderboardType("c", Vars.Instance.lastSelectedLeaderboardSeason);

        if (canShowLeaderboard())
        {
            MainScreenManager.Instance.leaderboardClicked();
        }
    }

    private void worldClicked()
    {
        deselectButtons();
        changeLeaderboardType("w", Vars.Instance.lastSelectedLeaderboardSeason);

        if (canShowLeaderboard())
        {
            MainScreenManager.Instance.leaderboardClicked();
        }
    }

    private void ratingClicked()
    {
        deselectButtons();
        changeLeaderboardType("r", Vars.Instance.lastSelectedLeaderboardSeason);

        if (canShowLeaderboard())
        {
            MainScreenManager.Instance.leaderboardClicked();
        }
    }

    /// <summary>
    /// The stored season and type are what prepareForShow, canShowLeaderboard and setupTop10 read
    /// back later.
    /// </summary>
    private void changeLeaderboardType(string type, string season)
    {
        Vars.Instance.lastSelectedLeaderboardSeason = season;
        Vars.Instance.lastSelectedLeaderboardType = type;
    }

    /// <summary>
    /// Fills the three podium slots and one cell per further row from Vars.Instance.leaderboard.
    /// Each row must hold "name", "puan", "country", "ut" and "username", and "rating" on the
    /// rating tab. int.Parse throws if "puan" or "rating" is not an integer.
    /// </summary>
    private void setupTop10()
    {
        isRatingLeaderboard = Vars.Instance.lastSelectedLeaderboardType == Constants.LEADERBOARD_RATING;

        assets.second.gameObject.SetActive(true);
        assets.third.gameObject.SetActive(true);

        // Podium slots without a row are hidden. For example, a single-entry list shows only first
        // place.
        if(Vars.Instance.leaderboard.Count < 2)
        {
            assets.second.gameObject.SetActive(false);
        }

        if (Vars.Instance.leaderboard.Count < 3)
        {
            assets.third.gameObject.SetActive(false);
        }

        for (int i = 0; i < Vars.Instance.leaderboard.Count; i++)
        {
            JSONNode user = Vars.Instance.leaderboard[i];

            Debug.Log(user.ToString());

            // Rows 0 to 2 go to the podium. On the rating tab, the value text is the raw rating
            // string, replacing the formatted points.
            if(i == 0)//first
            {
                assets.first_username.text = user["name"].Value;
                assets.first_coins.text = Utils.numberFormat(int.Parse(user["puan"].Value));
                assets.first_flag.setFlagImage(user["country"].Value);
                downloadImage(Utils.profilePictureUrl(user["ut"], user["username"], 180), assets.first_userpicture);
                assets.first_coin_icon.gameObject.SetActive(true);
                assets.first_coin_icon.gameObject.SetActive(false);

                if(isRatingLeaderboard)
                {
                    assets.first_coins.text = user["rating"].Value;
                    assets.first_rating_icon.changeIcon(int.Parse(user["rating"].Value));
                    assets.first_coin_icon.gameObject.SetActive(false);
                    assets.first_rating_icon.gameObject.SetActive(true);
                }
                else
                {
                    assets.first_coin_icon.gameObject.SetActive(true);
                    assets.first_rating_icon.gameObject.SetActive(false);
                }
            }

            if (i == 1)//second
            {
                assets.second_username.text = user["name"].Value;
                assets.second_coins.text = Utils.numberFormat(int.Parse(user["puan"].Value));
                assets.second_flag.setFlagImage(user["country"].Value);
                downloadImage(Utils.profilePictureUrl(user["ut"], user["username"], 180), assets.second_userpicture);

                if (isRatingLeaderboard)
                {
                    assets.second_coins.text = user["rating"].Value;
                    assets.second_rating_icon.changeIcon(int.Parse(user["rating"].Value));
                    assets.second_coin_icon.gameObject.SetActive(false);
                    assets.second_rating_icon.gameObject.SetActive(true);
                }
                else
                {
                    assets.second_coin_icon.gameObject.SetActive(true);
                    assets.second_rating_icon.gameObject.SetActive(false);
                }
            }

            if (i == 2)//third
            {
                assets.third_username.text = user["name"].Value;
                assets.third_coins.text = Utils.numberFormat(int.Parse(user["puan"].Value));
                assets.third_flag.setFlagImage(user["country"].Value);
                downloadImage(Utils.profilePictureUrl(user["ut"], user["username"], 180), assets.third_userpicture);

                if (isRatingLeaderboard)
                {
                    assets.third_coins.text = user["rating"].Value;
                    assets.third_rating_icon.changeIcon(int.Parse(user["rating"].Value));
                    assets.third_coin_icon.gameObject.SetActive(false);
                    assets.third_rating_icon.gameObject.SetActive(true);
                }
                else
                {
                    assets.third_coin_icon.gameObject.SetActive(true);
                    assets.third_rating_icon.gameObject.SetActive(false);
                }
            }

            // Rows from index 3 become list cells ranked i + 1, so the fourth row shows rank 4.
            if (i > 2)
            {
                GameObject t = Instantiate(assets.cellPrefab, assets.top10_scrollContent.transform);
                LeaderboardNewCell cell = t.GetComponent<LeaderboardNewCell>();

                cell.rank.text = "" + (i + 1);
                cell.username.text = user["name"].Value;
                cell.coins.text = Utils.numberFormat(int.Parse(user["puan"].Value));
                cell.flag.setFlagImage(user["country"].Value);
                downloadImage(Utils.profilePictureUrl(user["ut"], user["username"], 180), cell.userpicture);
                if (isRatingLeaderboard)
                {
                    cell.coins.text = user["rating"].Value;
                    cell.iconRating.changeIcon(int.Parse(user["rating"].Value));
                    cell.iconCoins.gameObject.SetActive(false);
                    cell.iconRating.gameObject.SetActive(true);
                }
                else
                {
                    cell.iconCoins.gameObject.SetActive(true);
                    cell.iconRating.gameObject.SetActive(false);
                }

                // The player's own row gets the highlight background, becomes myRealCell for
                // Update to track, and copies its score into the pinned own-row.
                if (i + 1 == Vars.Instance.leaderboardMyRank)
                {
                    cell.GetComponent<Image>().sprite = Utils.loadSprite("My_user_ranking_bg");
                    myRealCell = cell;

                    if (isRatingLeaderboard)
                    {
                        int rating = int.Parse(user["rating"].Value);
                        assets.my_cell.coins.text = Utils.numberFormat(rating);
                        assets.my_cell.iconRating.changeIcon(rating);
                        assets.my_cell.iconCoins.gameObject.SetActive(false);
                        assets.my_cell.iconRating.gameObject.SetActive(true);
                    }
                    else
                    {
                        int puan = int.Parse(user["puan"].Value);
                        assets.my_cell.coins.text = Utils.numberFormat(puan);
                        assets.my_cell.iconCoins.gameObject.SetActive(true);
                        assets.my_cell.iconRating.gameObject.SetActive(false);
                    }
                }
            }
        }

        // Players ranked beyond 11 get extra rows around their own position appended after the top
        // rows. This is skipped on the friends tab.
        if (Vars.Instance.leaderboardMyRank > 11 && Vars.Instance.lastSelectedLeaderboardType != Constants.LEADERBOARD_FRIENDS)
        {
            setupOver10();
            setupUnder10();
        }

        // The list then jumps to the bottom, and after 0.5 s showTop10 scrolls to the top and
        // slides the panel in.
        addScrollOcclusion();

        Invoke("showTop10", 0.5f);
    }

    /// <summary>
    /// Final step of the show sequence: the loading popup closes, the panel moves to mid-screen
    /// over 0.3 s, and the callback passed to show runs.
    /// </summary>
    private void showTop10()
    {
        assets.top10_scrollRect.verticalNormalizedPosition = 1;
        PopupManager.closeLoading();
        assets.top10_panel.transform.DOMoveY(MainScreen.height / 2, 0.3f).OnComplete(() =>
        {
            onShowComplete();
        });
    }

    /// <summary>
    /// Appends the rows ranked just above the player. Rank is myRank minus the rows left; for
    /// example, myRank 50 with 3 rows gives 47, 48 and 49.
    /// </summary>
    private void setupOver10()
    {
        for (int i = 0; i < Vars.Instance.leaderboardOver.Count; i++)
        {
            JSONNode user = Vars.Instance.leaderboardOver[i];

            GameObject t = Instantiate(assets.cellPrefab, assets.top10_scrollContent.transform);
            LeaderboardNewCell cell = t.GetComponent<LeaderboardNewCell>();

            cell.rank.text = Utils.thousandSeperator(Vars.Instance.leaderboardMyRank - (Vars.Instance.leaderboardOver.Count - i));
            cell.username.text = user["name"].Value;
            cell.coins.text = Utils.numberFormat(int.Parse(user["puan"].Value));
            cell.flag.setFlagImage(user["country"].Value);
            downloadImage(Utils.profilePictureUrl(user["ut"], user["username"], 180), cell.userpicture);

            if (isRatingLeaderboard)
            {
                cell.coins.text = user["rating"].Value;
                cell.iconRating.changeIcon(int.Parse(user["rating"].Value));
                cell.iconCoins.gameObject.SetActive(false);
                cell.iconRating.gameObject.SetActive(true);
            }
            else
            {
                cell.iconCoins.gameObject.SetActive(true);
                cell.iconRating.gameObject.SetActive(false);
            }

            if (Vars.Instance.leaderboardMyRank - (Vars.Instance.leaderboardOver.Count - i) == Vars.Instance.leaderboardMyRank)
            {
                cell.GetComponent<Image>().sprite = Utils.loadSprite("My_user_ranking_bg");
                myRealCell = cell;
                if (isRatingLeaderboard)
                {
                    int rating = int.Parse(user["rating"].Value);
                    assets.my_cell.coins.text = Utils.numberFormat(rating);
                    assets.my_cell.iconRating.changeIcon(rating);
                    assets.my_cell.iconCoins.gameObject.SetActive(false);
                    assets.my_cell.iconRating.gameObject.SetActive(true);
                }
                else
                {
                    int puan = int.Parse(user["puan"].Value);
                    assets.my_cell.coins.text = Utils.numberFormat(puan);
                    assets.my_cell.iconCoins.gameObject.SetActive(true);
                    assets.my_cell.iconRating.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Appends rows starting at the player's own rank. The first row (i = 0) carries rank myRank
    /// and gets the highlight, so with myRank 50 the ranks read 50, 51, 52.
    /// </summary>
    private void setupUnder10()
    {
        for (int i = 0; i < Vars.Instance.leaderboardUnder.Count; i++)
        {
            JSONNode user = Vars.Instance.leaderboardUnder[i];

            GameObject t = Instantiate(assets.cellPrefab, assets.top10_scrollContent.transform);
            LeaderboardNewCell cell = t.GetComponent<LeaderboardNewCell>();

            cell.rank.text = Utils.thousandSeperator(Vars.Instance.leaderboardMyRank + i); 
            cell.username.text = user["name"].Value;
            cell.coins.text = Utils.numberFormat(int.Parse(user["puan"].Value));
            cell.flag.setFlagImage(user["country"].Value);
            downloadImage(Utils.profilePictureUrl(user["ut"], user["username"], 180), cell.userpicture);

            if (isRatingLeaderboard)
            {
                cell.coins.text = user["rating"].Value;
                cell.iconRating.changeIcon(int.Parse(user["rating"].Value));
                cell.iconCoins.gameObject.SetActive(false);
                cell.iconRating.gameObject.SetActive(true);
            }
            else
            {
                cell.iconCoins.gameObject.SetActive(true);
                cell.iconRating.gameObject.SetActive(false);
            }

            if (Vars.Instance.leaderboardMyRank + i == Vars.Instance.leaderboardMyRank)
            {
                cell.GetComponent<Image>().sprite = Utils.loadSprite("My_user_ranking_bg");
                myRealCell = cell;
                if (isRatingLeaderboard)
                {
                    int rating = int.Parse(user["rating"].Value);
                    assets.my_cell.coins.text = Utils.numberFormat(rating);
                    assets.my_cell.iconRating.changeIcon(rating);
                    assets.my_cell.iconCoins.gameObject.SetActive(false);
                    assets.my_cell.iconRating.gameObject.SetActive(true);
                }
                else
                {
                    int puan = int.Parse(user["puan"].Value);
                    assets.my_cell.coins.text = Utils.numberFormat(puan);
                    assets.my_cell.iconCoins.gameObject.SetActive(true);
                    assets.my_cell.iconRating.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// The player's row inside the scrolling list, if one was built. Update compares its position
    /// with the pinned own-row.
    /// </summary>
    private LeaderboardNewCell myRealCell;

    /// <summary>
    /// Runs every frame even while the panel is hidden; assets is checked only for the rank test.
    /// </summary>
    private void Update()
    {
        // Players ranked below 8 are visible on the podium or at the top of the list, so the
        // pinned own-row is hidden and tracking stops.
        if(Vars.Instance.leaderboardMyRank < 8 && assets != null)
        {
            myRealCell = null;
            assets.my_cell.gameObject.SetActive(false);
        }

        if(myRealCell != null)
        {
            // World y grows upward. While the real row sits above the pinned row it is on screen
            // and the pin hides; once it scrolls below, the pin shows again.
            if(myRealCell.transform.position.y > assets.my_cell.transform.position.y)
            {
                assets.my_cell.gameObject.SetActive(false);
            } else
            {
                assets.my_cell.gameObject.SetActive(true);
            }
        }

        // Waits until showComplete's deferred destroys have left only the first child and
        // removeScrollOcclusion's changes are in effect, then builds the list once.
        if (waitForSetup && assets.top10_scrollContent.transform.childCount == 1 && assets.top10_scrollRect.GetComponent<UI_ScrollRectOcclusion>() == null && assets.top10_scrollContent.GetComponent<ContentSizeFitter>().enabled && assets.top10_scrollContent.GetComponent<VerticalLayoutGroup>().enabled)
        {
            waitForSetup = false;
            setupTop10();
        }
    }
}
