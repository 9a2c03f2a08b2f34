using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ChartboostSDK;
using Facebook.Unity;
using Sfs2X.Entities.Data;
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

    // The game starts on a device (what it holds from before: saved prefs, a notification, the platform) and logs
    // in; the server's login data (dombili) carries the extra fields given.
    static void Enter(Action device = null, params (string, object)[] dombili)
    {
        Boot();
        device?.Invoke();
        Until(() => Vars.Instance.username != null);
        Run(1);
        Server("dombili", Obj(new (string, object)[] { ("tpw", 0), ("vp", "[]"), ("soi", ""), ("p", "[]"), ("tp", 0), ("ld", DateTime.Now.ToString()) }.Concat(dombili).ToArray()));
        Until(() => Sfs.LastExtension("productList") != null);
        Server("productList", Obj(("products", "[]")));
        Until(() => M.roomButtonsContainer.roomButtons.Count == 3);
        Run(1);
    }

    static ISFSObject Api(string cmd) => Sfs.Sent.OfType<ExtensionRequest>().Select(e => e.Parameters).LastOrDefault(p => p.GetUtfString("cmd") == cmd);

    // What the stand-ins log (analytics, local notifications, the device's Java calls) while a runs.
    static string Log(Action a)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { a(); }
        finally { Console.SetOut(console); console.Write(log); }
        return log.ToString();
    }

    static Popup_FreeCoins FreeCoins()
    {
        M.btn_RewardedVideo.onClick.Invoke();
        Run(0.5f);
        return Popup<Popup_FreeCoins>();
    }

    static Button SideMenu(Lang.Texts label) =>
        M.sideMenu.buttonContainer.GetComponentsInChildren<SideMenuButton>(true).SingleOrDefault(b => b.label.text.ToLower() == LocalizedString.getText(label).ToLower())?.button;

    static void Press(Popup_NewBlack p, int i = -1)
    {
        Button[] b = p.buttonArea.GetComponentsInChildren<Button>();
        b[i < 0 ? b.Length - 1 : i].onClick.Invoke();
        Run(0.5f);
    }

    const string Friends = "{\"data\":[{\"id\":\"f1\",\"name\":\"Ali\",\"picture\":{\"data\":{\"is_silhouette\":\"true\"}}},{\"id\":\"f2\",\"name\":\"Veli\",\"picture\":{\"data\":{\"is_silhouette\":\"true\"}}}]}";

    // ---- Free coins

    // The badge counts the offers that are ready: the collect, a daily bonus to spin, friends to invite, a video.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FreeCoinsPopupOffersWhatIsReadyAndTheBadgeCountsIt(bool ready)
    {
        Enter(() => { if (ready) { FB.TestLogin("fb1", "token"); FB.TestApiAnswer(Friends); Chartboost.TestMakeRewardedVideoReady(500); } }, ("db", ready ? 1000 : 0), ("db_day", 1), ("db_fb", 0));
        Vars.Instance.myLevel = ready ? 5 : 1;
        Run(0.1f);
        Assert.Equal(ready ? 4 : 1, Badge);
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
        Until(() => Popup<Popup_Message>() != null);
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

    // The daily wheel pays the prize it stops on (12 earlier draws stop it on its first slice), then offers the
    // respin; the day's spin is then done.
    [Theory]
    [InlineData(0)]
    [InlineData(12)]
    public void TheDailyWheelPaysItsPrizeAndTheSpinIsDone(int draws)
    {
        Enter(null, ("db", 1000), ("db_day", 1), ("db_fb", 0));
        for (int i = 0; i < draws; i++) UnityEngine.Random.Range(0, 2);
        FreeCoins().btn_daily.onClick.Invoke();
        Popup_Wheel w = Popup<Popup_Wheel>();
        Assert.True(w.titleDaily.activeSelf);
        Run(7.5f);
        int prize = Api("addcoins").GetInt("c");
        Assert.Equal((w.prizes[w.selected], (double)prize), (prize.ToString(), Vars.Instance.myCoins));
        Assert.NotNull(Popup<Popup_RespinSelector>());
        Run(3);
        Assert.Equal(1, Badge);
        Assert.False(FreeCoins().btn_daily.gameObject.activeSelf);
    }

    // The daily login bonus: the day's total from the settings' multipliers (day 3: x3) and friends (10 each); it waits
    // for its spin in the free coins popup. No bonus ("db" 0) counts nothing.
    [Theory]
    [InlineData(1000, 3, 4, 3040)]
    [InlineData(0, 0, 0, 0)]
    public void DailyLoginBonusWaitsForItsSpin(int db, int day, int friends, int total)
    {
        Enter(null, ("db", db), ("db_day", day), ("db_fb", friends));
        Assert.Equal((total, db, db > 0 ? 2 : 1), (Vars.Instance.totalDailyBonus, Vars.Instance.dailyBonus, Badge));
        Assert.Null(TopPopup);
    }

    // A ready video plays from level 5; below it the offer is locked; with none ready the button does nothing.
    [Theory]
    [InlineData(5, true, true)]
    [InlineData(4, true, false)]
    [InlineData(5, false, false)]
    public void RewardedVideoPlaysWhenReadyFromLevelFive(int level, bool ready, bool plays)
    {
        Enter(() => { if (ready) Chartboost.TestMakeRewardedVideoReady(500); });
        Vars.Instance.myLevel = level;
        Popup_FreeCoins p = FreeCoins();
        string log = Log(() => p.btn_watchVideo.onClick.Invoke());
        Run(0.1f);
        Assert.Equal(plays, log.Contains("event watchCoinVideo"));
        Assert.Equal(ready && !plays, Chartboost.hasRewardedVideo(CBLocation.Default));
        Assert.Equal(ready && !plays ? 2 : 1, Badge);
        Chartboost.showRewardedVideo(CBLocation.Default);
    }

    // Invite: a signed-in user's invitable friends, all selected, are sent an app request, which goes to the server
    // ("Api" invites) and is kept for a week; a guest has no invite.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void InviteFriendsSendsTheRequestToTheServer(bool signedIn)
    {
        Enter(() => { if (signedIn) { FB.TestLogin("fb1", "token"); FB.TestApiAnswer(Friends); } });
        Assert.Equal(signedIn, SideMenu(Lang.Texts.inviteFriends_menubtn).gameObject.activeSelf);
        FreeCoins().btn_inviteFriends.onClick.Invoke();
        Run(0.5f);
        Popup_InviteFriends p = Popup<Popup_InviteFriends>();
        Assert.Equal(signedIn, p != null);
        if (!signedIn) return;
        Assert.Equal("2 / 2", p.lbl_count.text);
        p.btn_send.onClick.Invoke();
        Run(0.5f);
        ISFSObject invites = Api("invites");
        SFSArray to = (SFSArray)((SFSObject)invites).GetSFSArray("to_ids");
        Assert.Equal(("request1", "f1,f2"), (invites.GetUtfString("r"), to.GetUtfString(0) + "," + to.GetUtfString(1)));
        Assert.Contains("f2", PlayerPrefs.GetString("invites"));
        Assert.Null(TopPopup);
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
        Assert.Equal(LocalizedString.getText(Lang.Texts.contactFormSubmitMessage), Popup<Popup_NewBlack>().txt_message.text);
        Press(Popup<Popup_NewBlack>());
        Run(0.5f);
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
        string log = Log(() => Enter(() => AndroidManager.Instance.gcmRegisterId(regId)));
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
        Enter(() => AndroidManager.Instance.fromNotification("{\"cameFromNotification\":\"true\",\"notificationMessage\":\"Come\",\"notificationRedirect\":\"" + redirect + "\"}"),
            ("p", "[\"leaderboard\"]"));
        Assert.Equal(redirected ? "Usta" : null, Vars.Instance.lobbyname);
        Assert.Equal(!redirected, Popup<Popup_NewBlack>()?.txt_message.text == LocalizedString.getText(Lang.Texts.notEnoughPlayForLeaderboard));
    }

    // A push while the game runs shows in the lobby's notification; a tournament's ("t_") or a too short one does not.
    [Theory]
    [InlineData("Bonus{|}Your coins wait", true)]
    [InlineData("Bonus{|}Your coins wait{|}Usta", true)]
    [InlineData("Cup{|}Your coins wait{|}t_12", false)]
    [InlineData("Bonus{|}Hi", false)]
    public void APushInTheGameShowsItsMessage(string push, bool shown)
    {
        Enter();
        AndroidManager.Instance.pushNotificationReceived(push);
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
        Assert.Equal(new[] { 28800, 86400, 259200, 604800 }.Select(s => "[Etcetera] notification in " + s + "s: Pasha Backgammon"),
            log.Substring(cancel).Split('\n').Where(l => l.Contains("notification in")).Select(l => l.Trim()));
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
}
