using System;
using System.Linq;
using System.Net;
using ChartboostSDK;
using Facebook.Unity;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

// Free coins, notifications, tutorials, analytics and the start-up popups (issue 12).
public class FreeCoinsTests
{
    static MainScreenManager M => MainScreenManager.Instance;
    static int Badge => M.btn_RewardedVideo.GetComponentInChildren<Badge>().number;

    // The game starts on a device that has seen the tutorials, and what else it holds from before (saved prefs, a
    // notification, the platform), and logs in; the server's login data (dombili) carries the extra fields given.
    static void Enter(Action device = null, params (string, object)[] dombili) => Login(() =>
    {
        PlayerPrefs.SetInt(Constants.PREFS_TUTORIAL_SHOWED, 1);
        PlayerPrefs.SetInt(Constants.PREFS_TUTORIAL_LEADERBOARD_SHOWED, 1);
        device?.Invoke();
        return dombili;
    });

    static Popup_FreeCoins FreeCoins()
    {
        M.btn_RewardedVideo.onClick.Invoke();
        Run(0.5f);
        return Popup<Popup_FreeCoins>();
    }

    static SideMenuButton SideMenu(Lang.Texts label) =>
        M.sideMenu.buttonContainer.GetComponentsInChildren<SideMenuButton>(true).SingleOrDefault(b => b.label.text.ToLower() == LocalizedString.getText(label).ToLower());

    const string Friends = "{\"data\":[{\"id\":\"f1\",\"name\":\"Ali\",\"picture\":{\"data\":{\"is_silhouette\":\"true\"}}},{\"id\":\"f2\",\"name\":\"Veli\",\"picture\":{\"data\":{\"is_silhouette\":\"true\"}}}]}";

    // ---- Free coins

    // The badge counts the offers that are ready: the collect, a daily bonus to spin, friends to invite, a video (from
    // level 5). The daily login bonus ("db"), the day's total from the settings' multipliers (day 3: x3) and friends
    // (10 each), waits for its spin in the free coins popup; no bonus ("db" 0) counts nothing.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FreeCoinsPopupOffersWhatIsReadyAndTheBadgeCountsIt(bool ready)
    {
        Enter(() => { if (ready) { FB.TestLogin("fb1", "token"); FB.TestApiAnswer(Friends); Chartboost.TestMakeRewardedVideoReady(500); } }, ("db", ready ? 1000 : 0), ("db_day", 3), ("db_fb", 4));
        Vars.Instance.myLevel = ready ? 5 : 4; // the level the played games gave
        Run(0.1f);
        Assert.Equal((ready ? 4 : 1, ready ? 3040 : 0, null), (Badge, Vars.Instance.totalDailyBonus, TopPopup));
        Popup_FreeCoins p = FreeCoins();
        Assert.Equal((ready, !ready), (p.btn_daily.gameObject.activeSelf, p.txt_lockedVideo.gameObject.activeSelf));
        string log = Log(() => { p.btn_watchVideo.onClick.Invoke(); p.btn_inviteFriends.onClick.Invoke(); Run(1); });
        Assert.Equal(ready, log.Contains("event watchCoinVideo"));
        Assert.Equal(ready, log.Contains("event inviteFriendsPressed"));
        Assert.Equal(ready ? 2 : 1, Badge);
    }

    // Collect: "Api" cb, the server's coins in the bonus popup, the timer until the next, the slots lit; pressed again
    // while counting down, it asks nothing.
    [Fact]
    public void CollectBonusShowsTheCoinsStartsTheTimerAndLightsTheSlots()
    {
        Enter(() => Children(M.collectNowLights, "Image", "1", "2", "3", "4", "5"));
        M.btn_collectNow.Button.onClick.Invoke();
        Assert.NotNull(Api("cb"));
        Server("Api", Obj(("cmd", "cb"), ("s", "ok"), ("b", 5000), ("cb", 3600), ("cb_cnt", 2)));
        Until(() => TopPopup?.name == "Popup_Bonus(Clone)");
        Assert.Equal("5000" + LocalizedString.getText(Lang.Texts.bonusAdded), Popup<Popup_Message>().textObject.text);
        Assert.StartsWith("0:59:", M.btn_collectNow.lbl_timer.text);
        Assert.Equal("Bonus_Counter_active,Bonus_Counter_active,Bonus_Counter_inactive,Bonus_Counter_inactive,Bonus_Counter_inactive",
            string.Join(",", M.collectNowLights.GetComponentsInChildren<Image>().Select(i => i.sprite.name)));
        Assert.Equal(0, Badge);
        M.btn_collectNow.Button.onClick.Invoke();
        Assert.Single(Sfs.Sent.OfType<ExtensionRequest>(), e => e.Parameters.GetUtfString("cmd") == "cb");
    }

    // After the fourth collect the wheel button replaces it; the fifth opens the mega wheel while "cb" goes out.
    [Fact]
    public void TheFifthCollectOpensTheMegaWheel()
    {
        Enter(null, ("cb", 0), ("cb_cnt", 5));
        Assert.True(M.btn_collectNow.btn_spin.gameObject.activeSelf);
        M.btn_collectNow.btn_spin.onClick.Invoke();
        Run(0.5f);
        Assert.True(Popup<Popup_Wheel>().titleMega.activeSelf);
        Assert.NotNull(Api("cb"));
    }

    // The daily wheel pays the prize it stops on (14 earlier draws stop it on its first slice, where the slice's index
    // wraps), then offers the respin; the day's spin is then done.
    [Fact]
    public void TheDailyWheelPaysItsPrizeAndTheSpinIsDone()
    {
        Enter(null, ("db", 1000), ("db_day", 1), ("db_fb", 0));
        for (int i = 0; i < 14; i++) UnityEngine.Random.Range(0, 2);
        FreeCoins().btn_daily.onClick.Invoke();
        Popup_Wheel w = Popup<Popup_Wheel>();
        Assert.True(w.titleDaily.activeSelf);
        Run(7.5f);
        int prize = Api("addcoins").GetInt("c");
        Assert.Equal((w.prizes[w.selected], (double)prize), (prize.ToString(), Vars.Instance.myCoins));
        Assert.Equal("Popup_RespinSelector(Clone)", TopPopup.name);
        Run(3);
        Assert.Equal(1, Badge);
        Assert.False(FreeCoins().btn_daily.gameObject.activeSelf);
    }

    // From level 5 (the offer unlocked) with no video ready, the button does nothing.
    [Fact]
    public void RewardedVideoDoesNothingWhenNoneIsReady()
    {
        Enter();
        Vars.Instance.myLevel = 5;
        Popup_FreeCoins p = FreeCoins();
        Assert.False(p.txt_lockedVideo.gameObject.activeSelf);
        string log = Log(() => { p.btn_watchVideo.onClick.Invoke(); Run(0.1f); });
        Assert.DoesNotContain("event watchCoinVideo", log);
        Assert.Equal(1, Badge);
    }

    // The login-days view (the game's code has no caller for it): today (day 3) is revealed after the days before it,
    // with its multiplier; the days after stay as they were; then it calls back.
    [Fact]
    public void LoginDaysRevealTheDaysUpToToday()
    {
        Boot();
        GameObject view = new GameObject();
        Image[] days = Enumerable.Range(0, 7).Select(i =>
        {
            GameObject d = new GameObject();
            d.transform.SetParent(view.transform, false);
            Image image = d.AddComponent<Image>();
            d.AddComponent<LoginBonusDay>();
            return image;
        }).ToArray();
        bool done = false;
        view.AddComponent<LoginDays>().setToday(3, () => done = true);
        Run(2);
        Sprite completed = Utils.loadSprite("Day_Completed"), current = Utils.loadSprite("Day_Current");
        Assert.Equal(new[] { completed, completed, current, null }, days.Take(4).Select(d => d.sprite));
        Assert.Equal(("3x", true, false, true), (days[2].GetComponent<LoginBonusDay>().txt_multiplier.text,
            days[2].GetComponent<LoginBonusDay>().txt_multiplier.gameObject.activeSelf, days[0].GetComponent<LoginBonusDay>().txt_multiplier.gameObject.activeSelf, done));
    }

    // Invite: a signed-in user's invitable friends, all selected, are sent an app request, which goes to the server
    // ("Api" invites) and is kept for a week; then none left to invite says so; a guest has no invite.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void InviteFriendsSendsTheRequestToTheServer(bool signedIn)
    {
        Enter(() => { if (signedIn) { FB.TestLogin("fb1", "token"); FB.TestApiAnswer(Friends); } });
        Assert.Equal(signedIn, SideMenu(Lang.Texts.inviteFriends_menubtn).gameObject.activeSelf);
        FreeCoins().btn_inviteFriends.onClick.Invoke();
        Run(0.5f);
        Assert.Equal(signedIn ? "Popup_InviteFriends(Clone)" : "Popup_FreeCoins(Clone)", TopPopup.name);
        if (!signedIn) return;
        Popup_InviteFriends p = Popup<Popup_InviteFriends>();
        Assert.Equal("2 / 2", p.lbl_count.text);
        p.btn_send.onClick.Invoke();
        Run(0.5f);
        ISFSObject invites = Api("invites");
        SFSArray to = (SFSArray)((SFSObject)invites).GetSFSArray("to_ids");
        Assert.Equal(("request1", "f1,f2"), (invites.GetUtfString("r"), to.GetUtfString(0) + "," + to.GetUtfString(1)));
        Assert.Contains("f2", PlayerPrefs.GetString("invites"));
        Assert.Null(TopPopup);
        FB.TestApiAnswer("{\"data\":[]}");
        SideMenu(Lang.Texts.inviteFriends_menubtn).button.onClick.Invoke();
        Run(0.5f);
        Assert.Equal(LocalizedString.getText(Lang.Texts.youHaveNoInvitableFriends), Popup<Popup_InviteFriends>().lbl_message.text);
    }

    // Share: after the prize claim's form the winner shares on Facebook ("FbPost" with the share link), once; a guest
    // is not offered the share.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ShareOnFacebookPostsOnce(bool signedIn)
    {
        Enter(() => { if (signedIn) FB.TestLogin("fb1", "token"); }, ("sl", "http://127.0.0.1/share"));
        Server("Api", Obj(("cmd", "tw")));
        Assert.Equal(LocalizedString.getText(Lang.Texts.contactFormSubmitMessage), Message);
        PressPopup();
        Popup_NewBlack share = Popup<Popup_NewBlack>();
        Assert.Equal(signedIn, share != null && share.txt_message.text == LocalizedString.getText(Lang.Texts.shareForBonus));
        if (!signedIn) return;
        share.btn_facebook.onClick.Invoke();
        share.btn_facebook.onClick.Invoke();
        ISFSObject post = Sfs.LastExtension("FbPost").Parameters;
        Assert.Equal(("TOURNAMENT_WINNER", "http://127.0.0.1/share"), (post.GetUtfString("type"), post.GetUtfString("link")));
        Assert.Single(Sfs.Sent.OfType<ExtensionRequest>(), e => e.Command == "FbPost");
    }

    // ---- Notifications

    // Android push: the device's registration id goes to the server with the login; an empty one is not sent.
    [Theory]
    [InlineData("reg42", true)]
    [InlineData("", false)]
    public void PushRegistrationIdGoesToTheServer(string regId, bool sent)
    {
        string log = Log(() => Enter(() => Device.gcmRegisterId(regId)));
        Assert.Contains("[Android] getGcmRegisterId()", log);
        Assert.Equal(sent, Sfs.Sent.OfType<ExtensionRequest>().Any(e => e.Command == "setUserVar" && e.Parameters.GetUtfString("regid") == regId));
    }

    // Opened from a notification, the game goes to its lobby instead of the start-up popups; a one-letter redirect
    // counts as none.
    [Theory]
    [InlineData("Usta", true)]
    [InlineData("U", false)]
    public void OpeningFromANotificationGoesToItsLobby(string redirect, bool redirected)
    {
        Enter(() => Device.fromNotification("{\"cameFromNotification\":\"true\",\"notificationMessage\":\"Come\",\"notificationRedirect\":\"" + redirect + "\"}"),
            ("p", "[\"leaderboard\"]"));
        Assert.Equal(redirected ? "Usta" : null, Vars.Instance.lobbyname);
        Assert.Equal(!redirected, Message == LocalizedString.getText(Lang.Texts.notEnoughPlayForLeaderboard));
    }

    // A push while the game runs shows in the lobby's notification; a tournament's ("t_") or a too short one does not.
    [Theory]
    [InlineData("Bonus{|}Your coins wait", true)]
    [InlineData("Cup{|}Your coins wait{|}t_12", false)]
    [InlineData("Bonus{|}Hi", false)]
    public void APushInTheGameShowsItsMessage(string push, bool shown)
    {
        Enter();
        Device.pushNotificationReceived(push);
        Run(1);
        Assert.Equal(shown, M.notification.gameObject.activeSelf);
        Assert.Equal(shown ? "Your coins wait" : "", M.notification.message.text);
    }

    // Each login schedules the reminders anew: in 8 hours, 1, 3 and 7 days.
    [Fact]
    public void LoginSchedulesTheLocalReminders()
    {
        string log = Log(() => Enter());
        int cancel = log.LastIndexOf("[Etcetera] cancel all notifications");
        Assert.Equal(new[] { 28800, 86400, 259200, 604800 }.Select(s => "[Etcetera] notification in " + s + "s"),
            log.Substring(cancel).Split('\n').Where(l => l.Contains("notification in")).Select(l => l.Substring(0, l.IndexOf(':'))));
    }

    // On Android the login sets the daily alarm and one for each tournament date of the settings; elsewhere none.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LoginSetsTheAlarmsOnAndroid(bool android)
    {
        string log = Log(() => Enter(() =>
        {
            Vars.Instance.settings.tournaments = new[] { "2030-01-01 20:00" };
            Vars.Instance.settings.tournament_msg_en = "The cup starts";
            if (!android) Application.platform = RuntimePlatform.IPhonePlayer;
        }));
        Assert.Equal(android, log.Contains("[Android] setDailyAlarm()"));
        Assert.Equal(android, log.Contains("[Android] setAlarm(2030-01-01 20:00, The cup starts, tournament, 0, Turnuva)"));
    }

    // ---- Tutorials

    // The scene's tutorial as it carries its pages, named <part>_<page>, each with its next and skip buttons.
    static void TutorialPages()
    {
        GameObject t = new GameObject();
        t.AddComponent<CanvasGroup>();
        foreach (string name in new[] { "main_MainRoom", "main_MainRoom2", "main_NewGame", "main_JoinGame", "main_Tournaments", "main_Profile",
            "leaderboard_showbutton", "leaderboard_myinfo", "leaderboard_tabs", "leaderboard_header", "leaderboard_milestone", "leaderboard_top10" })
        {
            GameObject page = new GameObject();
            page.name = name;
            page.transform.SetParent(t.transform, false);
            page.AddComponent<CanvasGroup>();
            Children(page, "", "btn_next", "btn_skip");
            foreach (Transform b in page.transform) { b.gameObject.AddComponent<Button>(); Children(b.gameObject, "Text", "Text"); }
            page.AddComponent<TutorialPage>();
        }
        GameManager.Instance.tutorials = t.AddComponent<Tutorials>();
        t.SetActive(false);
    }

    static TutorialPage Page(string name) => GameManager.Instance.tutorials.pages.Single(p => p.name == name);

    static string Shown => string.Join(",", GameManager.Instance.tutorials.pages.Where(p => p.gameObject.activeInHierarchy).Select(p => p.name));

    static void Tap(string page, string button)
    {
        Page(page).GetComponentsInChildren<Button>().First(b => b.name == button).onClick.Invoke();
        Run(1);
    }

    static bool RoomButtonsEnabled => M.roomButtonsContainer.roomButtons[0].button.interactable;

    // The first run (no saved "shown" flag) starts the lobby tutorial, which leads into the first lobby's new-game page;
    // skip ends it. A device that saw it shows none.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheLobbyTutorialRunsOnTheFirstRunUntilSkipped(bool firstRun)
    {
        Enter(() => { TutorialPages(); if (firstRun) { PlayerPrefs.DeleteKey(Constants.PREFS_TUTORIAL_SHOWED); PlayerPrefs.DeleteKey(Constants.PREFS_TUTORIAL_LEADERBOARD_SHOWED); } });
        Assert.Equal((firstRun ? "main_MainRoom" : "", 1, !firstRun), (Shown, PlayerPrefs.GetInt(Constants.PREFS_TUTORIAL_SHOWED), RoomButtonsEnabled));
        if (firstRun)
        {
            Tap("main_MainRoom", "btn_next");
            Assert.Equal("main_MainRoom2", Shown);
            Page("main_MainRoom2").GetComponentsInChildren<RoomButton>()[0].button.onClick.Invoke();
        }
        else
            M.roomButtonsContainer.roomButtons[0].button.onClick.Invoke();
        Run(3);
        Assert.Equal((firstRun ? "main_NewGame" : "", "Acemi"), (Shown, Vars.Instance.lobbyname));
        if (!firstRun) return;
        Tap("main_NewGame", "btn_next");
        Assert.Equal("main_JoinGame", Shown);
        Tap("main_JoinGame", "btn_skip");
        Assert.Equal(("", false, true), (Shown, Vars.Instance.showTutorials, RoomButtonsEnabled));
    }

    // The first leaderboard (the world's) shows its tutorial page by page and saves its flag; its end gives the lobby back.
    [Fact]
    public void TheLeaderboardTutorialShowsOnTheFirstLeaderboard()
    {
        Enter(() => { TutorialPages(); PlayerPrefs.DeleteKey(Constants.PREFS_TUTORIAL_LEADERBOARD_SHOWED); }, ("tpw", 5));
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("c", "TR"));
        M.btn_leaderboard.onClick.Invoke();
        Assert.Equal("w", Api("lb").GetUtfString("t"));
        Server("Api", Obj(("cmd", "lb"), ("tpw", 5), ("tp", 40), ("rd", 3600L), ("mr", 5L), ("mr_w", 2L), ("p", 990.0), ("r", 1500), ("lb", "[]")));
        Run(3);
        Assert.Equal(("leaderboard_myinfo", 1, false), (Shown, PlayerPrefs.GetInt(Constants.PREFS_TUTORIAL_LEADERBOARD_SHOWED), RoomButtonsEnabled));
        foreach (string page in new[] { "leaderboard_myinfo", "leaderboard_tabs", "leaderboard_header", "leaderboard_milestone" })
            Tap(page, "btn_next");
        Assert.Equal("leaderboard_top10", Shown);
        Tap("leaderboard_top10", "btn_next");
        Assert.False(GameManager.Instance.tutorials);
        Assert.True(RoomButtonsEnabled);
    }

    // ---- Analytics

    // The analytics the game hooks reach their stand-ins: the login's (DeltaDNA's start, Answers, Flurry, Google
    // Analytics), the free coins' and the popups' events, and a game's start and resign.
    [Fact]
    public void AnalyticsReachTheirServices()
    {
        string log = Log(() =>
        {
            Enter(null, ("db", 1000), ("db_day", 1), ("db_fb", 0));
            FreeCoins().btn_daily.onClick.Invoke();
            M.btn_collectNow.Button.onClick.Invoke();
            Run(8);
            PopupManager.closePops();
            Lobby();
            Opening(RakipsTable(), 5, 2);
            BoardScreenManager.Instance.btn_resign.onClick.Invoke();
            Run(0.5f);
            Popup<Popup_Resign>().btn_singleGame.onClick.Invoke();
            Run(1.5f);
        });
        foreach (string e in new[] { "[DeltaDNA] start", "[Answers] login Guest", "[Answers] App Start", "[Answers] First Login", "[Flurry] Login",
            "[GoogleAnalytics] screen Lobby", "[GoogleAnalytics] event App / Login / Guest", "event freeCoinsScreenSeen", "event dailyLoginSpinPressed", "event collectBonus",
            "[Answers] Popups", "[GoogleAnalytics] event Popups / Show Popup / Popup_Wheel", "event gameStarted", "event resigned" })
            Assert.Contains(e, log);
    }

    // ---- Start-up popups

    static void DeviceProducts()
    {
        Server("productList", Obj(("products", "[]")));
        Device.productListResponse("[]");
        Run(0.5f);
    }

    // The server's start-up list (dombili "p") shows one popup after the other, each once the last is closed; a guest's
    // invite and a special offer without offers are passed over.
    [Fact]
    public void StartupPopupsShowOneAfterAnother()
    {
        Enter(null, ("p", "[\"buycoins\",\"invitefriends\",\"buyvip\",\"specialoffer\",\"leaderboard\"]"));
        DeviceProducts();
        Assert.Equal("Popup_BuyCoins(Clone)", TopPopup.name);
        Popup<Popup_BuyCoins>().btn_close.onClick.Invoke();
        Run(0.5f);
        DeviceProducts();
        Assert.Equal("Popup_Vip(Clone)", TopPopup.name);
        PopupManager.closePops();
        Run(0.5f);
        Assert.Equal(LocalizedString.getText(Lang.Texts.notEnoughPlayForLeaderboard), Message);
        Assert.Single(PopupManager.popups);
    }

    // The server's bonus joins the start-up list: its popup, or with last week's rank ("wb") the rank reward's notice.
    [Theory]
    [InlineData(0)]
    [InlineData(3)]
    public void ABonusFromTheServerShows(int rank)
    {
        Enter();
        Server("bonus", rank > 0 ? Obj(("bonus", 2500), ("wb", rank)) : Obj(("bonus", 2500)));
        Run(0.5f);
        Assert.Equal(rank > 0 ? null : "2500" + LocalizedString.getText(Lang.Texts.bonusAdded), Popup<Popup_Message>()?.textObject.text);
        Assert.Equal(rank > 0, BottomNotificationController.Instance.GetComponentInChildren<LeaderboardRewardNotification>() != null);
    }

    // From the tenth open the device's rate dialog asks once: rate (to the store) and no end it for good, later starts
    // the count again.
    [Theory]
    [InlineData(9, "1", 90, true)]
    [InlineData(9, "0", 90, false)]
    [InlineData(9, "2", 0, false)]
    [InlineData(8, null, 9, false)]
    public void TheRateDialogAsksFromTheTenthOpen(int opened, string answer, int count, bool market)
    {
        string log = Log(() => { Enter(() => PlayerPrefs.SetInt("openAppCount", opened)); Run(1); });
        Assert.Equal(answer != null, log.Contains("[Android] showRateUsDialog(Rate us"));
        if (answer != null) Device.rateDialogClicked(answer);
        Assert.Equal(market, Log(() => Run(1.5f)).Contains("[Android] openMarket()"));
        Assert.Equal(count, PlayerPrefs.GetInt("openAppCount"));
    }

    // "pr" 1 offers an update (later or update), anything else forces it (update only); nothing else closes it: later
    // closes the offer, update opens the store and quits.
    [Theory]
    [InlineData(1, "Later,Update")]
    [InlineData(0, "Update")]
    public void ANewVersionOffersTheUpdate(int r, string buttons)
    {
        Enter();
        Server("pr", Obj(("r", r)));
        Popup_NewBlack u = Popup<Popup_NewBlack>();
        Assert.Equal((PopupManager.POPUP_UPDATE, LocalizedString.getText(Lang.Texts.newVersionAvailable)), (u.name, u.txt_message.text));
        Assert.Equal(buttons, string.Join(",", u.buttonArea.GetComponentsInChildren<Button>().Select(b => b.GetComponentInChildren<Text>().text)));
        PopupManager.closePops();
        Run(0.5f);
        Assert.Same(u.gameObject, TopPopup);
        if (r == 1)
        {
            PressPopup(0);
            Assert.Equal((false, null), (Vars.Instance.newVersionAvailable, TopPopup));
            return;
        }
        Assert.True(Vars.Instance.newVersionAvailable);
        Assert.Contains("[Android] openMarket()", Log(() => PressPopup()));
        Assert.True(PlayerLoop.QuitRequested);
    }

    // The server's advert (its picture, link and title) shows in its turn, unless put off: "don't show" for good,
    // "later" for a day. A missing picture shows none; the list goes on.
    [Theory]
    [InlineData("", "btn_later", true)]
    [InlineData("", "btn_dontShow", true)]
    [InlineData("", "btn_open", true)]
    [InlineData("dontshow", null, false)]
    [InlineData("later", null, false)]
    [InlineData("later2", "btn_close", true)]
    [InlineData("missing", null, false)]
    public void TheAdvertShowsUnlessPutOff(string saved, string press, bool shows)
    {
        // The advert's picture, served on this machine; any other path is missing.
        using HttpListener http = Web(out int port, path => path == "/advert.png" ? new byte[] { 137, 80, 78, 71 } : null);
        string au = "http://127.0.0.1:" + port + "/" + (saved == "missing" ? "missing.png" : "advert.png");
        Enter(() =>
        {
            if (saved == "dontshow") PlayerPrefs.SetInt("dontshow:" + au, 1);
            if (saved.StartsWith("later")) PlayerPrefs.SetString("showLater:" + au, DateTime.UtcNow.AddDays(saved == "later" ? 0 : -2).ToString());
        }, ("au", au), ("aul", "market"), ("aut", "Big Cup"), ("p", "[\"advert\",\"leaderboard\"]"));
        Assert.Equal(shows, TopPopup?.name == "Popup_Advert(Clone)");
        if (shows)
        {
            Popup_Advert a = Popup<Popup_Advert>();
            Assert.Equal("Big Cup", a.lbl_title.text);
            string log = Log(() => { ((Button)typeof(Popup_Advert).GetField(press).GetValue(a)).onClick.Invoke(); Run(0.5f); });
            Assert.Equal(press == "btn_open", log.Contains("[Android] openMarket()"));
            Assert.Equal(press == "btn_dontShow", PlayerPrefs.GetInt("dontshow:" + au) == 1);
            Assert.Equal(press == "btn_later", PlayerPrefs.GetString("showLater:" + au) is string later && later != "" && DateTime.UtcNow.Subtract(DateTime.Parse(later)).TotalDays < 1);
        }
        Assert.Equal(LocalizedString.getText(Lang.Texts.notEnoughPlayForLeaderboard), Message);
    }

    // Quit is in the side menu on Android only; it asks first.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void QuitFromTheSideMenuOnAndroid(bool android)
    {
        Enter(() => { if (!android) Application.platform = RuntimePlatform.IPhonePlayer; });
        SideMenuButton quit = SideMenu(Lang.Texts.quitGame);
        Assert.Equal(android, quit != null);
        if (!android) return;
        quit.button.onClick.Invoke();
        Run(0.5f);
        Assert.Equal(LocalizedString.getText(Lang.Texts.quitRequest), Message);
        Assert.False(PlayerLoop.QuitRequested);
        PressPopup();
        Assert.True(PlayerLoop.QuitRequested);
    }
}
