using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimpleJSON;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using UnityEngine;
using Xunit;
using static GameHarness;

public class PopupTests
{
    static GameObject Main => MainScreenManager.Instance.gameObject;
    static readonly GameResults Gr = new GameResults { earnedXP = 10, coins = 100, message = "m" };
    static void No() { }

    // Every PopupManager.popup_*, called as its callers do.
    static readonly Dictionary<string, Func<object>> Opens = new Dictionary<string, Func<object>>
    {
        ["RegisterWithFacebook"] = () => PopupManager.popup_RegisterWithFacebook("m", Main),
        ["newGame"] = () =>
        {
            MainScreenManager.Instance.roomButtonsContainer.lastClickedRoomButton = MainScreenManager.Instance.roomButtonsContainer.roomButtons[0];
            Popup_NewGame p = PopupManager.popup_newGame(Main);
            p.setSelectedGroup(new ItemGroup(null));
            return p;
        },
        ["vip"] = () => PopupManager.popup_vip(JSON.Parse("[]"), Main),
        ["infiteFriends"] = () => PopupManager.popup_infiteFriends(JSON.Parse("{\"data\":[]}"), ids => { }, No, Main),
        ["wheel"] = () => PopupManager.popup_wheel(false, No, 100, Main, "daily"),
        ["wheelRespin"] = () => PopupManager.popup_wheelRespin(false, No, 100, Main, "respin"),
        ["RespinSelector"] = () => PopupManager.popup_RespinSelector(Main),
        ["tournamentWaitingOpponent"] = () => PopupManager.popup_tournamentWaitingOpponent(Main),
        ["tournamentlastMatch"] = () => PopupManager.popup_tournamentlastMatch(Main),
        ["tournamentPassword"] = () => PopupManager.popup_tournamentPassword(p => { }, Main),
        ["leaderboard"] = () =>
        {
            string lb = "[" + string.Join(",", Enumerable.Range(1, 10).Select(i => "{\"name\":\"p" + i + "\",\"puan\":\"" + i * 100 + "\"}")) + "]";
            MainScreenManager.Instance.showLeaderboard(lb, lb, lb);
            return Popup<Popup_Leaderboard>();
        },
        ["update_optional"] = () => PopupManager.popup_update_optional("m", No, No, Main),
        ["userinfo"] = () => PopupManager.popup_userinfo(JSON.Parse("{\"username\":\"ali\",\"coins\":\"500\"}"), Main),
        ["update"] = () => PopupManager.popup_update("m", No, Main),
        ["message+onClose"] = () => PopupManager.popup_message("m", No, Main),
        ["TicketList"] = () => PopupManager.popup_TicketList(Main),
        ["message"] = () => PopupManager.popup_message("m", Main),
        ["advert"] = () => PopupManager.popup_advert(null, "http://127.0.0.1/", Main),
        ["bonus"] = () => PopupManager.popup_bonus("m", Main, true),
        ["loading(msg)"] = () => PopupManager.popup_loading("a|b", true, Main),
        ["assetsDownloading"] = () => PopupManager.popup_assetsDownloading(Main),
        ["loading"] = () => PopupManager.popup_loading(Main),
        ["loading(overlay)"] = () => PopupManager.popup_loading(Main, true),
        ["connectionLost"] = () => PopupManager.popup_connectionLost("m", No, Main),
        ["messageWithoutExit"] = () => PopupManager.popup_messageWithoutExit("m", Main),
        ["messageWithButton_noExitAnimation"] = () => PopupManager.popup_messageWithButton_noExitAnimation("m", No, No, Main),
        ["messageWithButton"] = () => PopupManager.popup_messageWithButton("m", No, No, Main),
        ["shareOnFacebook"] = () => PopupManager.popup_shareOnFacebook("m", No, No, Main),
        ["messageWithCancel"] = () => PopupManager.popup_messageWithCancel("m", No, Main),
        ["seasonRewards"] = () => PopupManager.popup_seasonRewards(Main),
        ["novip"] = () => PopupManager.popup_novip("m", No, No, Main),
        ["notEnoughCoins"] = () => PopupManager.popup_notEnoughCoins("m", No, No, Main),
        ["JoinRequest"] = () =>
        {
            User veli = SmartFox.AddUser("veli", new SFSUserVariable("mstatus", 1));
            SmartFox.JoinUser(veli, Sfs.LastJoinedRoom);
            Server("joinGameResponse", Obj(("cmd", 1), ("gameid", 5), ("senderId", ((SFSUser)veli).Id), ("senderName", "veli")));
            return TopPopup.GetComponent<Popup_NewBlack>();
        },
        ["messageWithTwoButton"] = () => PopupManager.popup_messageWithTwoButton("m", No, No, Main),
        ["messageWithTwoButton(overlay)"] = () => PopupManager.popup_messageWithTwoButton("m", No, No, Main, true),
        ["warningWithTwoButton"] = () => PopupManager.popup_warningWithTwoButton("m", No, No, Main, false),
        ["selectBoard"] = () => PopupManager.popup_selectBoard(Main),
        ["messageWithButton(overlay)"] = () => PopupManager.popup_messageWithButton("m", No, No, Main, true),
        ["RematchOffer"] = () => PopupManager.popup_RematchOffer("m", No, No, Main),
        ["Resign"] = () => PopupManager.popup_Resign(Main),
        ["gameResults"] = () => PopupManager.popup_gameResults(Gr, No, No, Main, true),
        ["youlost"] = () => PopupManager.popup_youlost("m", No, No, Main, true),
        ["tournamentWinner"] = () => PopupManager.popup_tournamentWinner("ali", "", SmartFox.AddRoom("T1", "tournaments", false, 8, new SFSRoomVariable("pr", 1000.0)), No, No, Main, true),
        ["levelUp"] = () => PopupManager.popup_levelUp("3", "100", Main),
        ["freeCoins"] = () => PopupManager.popup_freeCoins(Main),
        ["youwinNew"] = () => PopupManager.popup_youwinNew(Gr, No, No, Main, true),
        ["youwin"] = () => PopupManager.popup_youwin("m", No, No, Main, true),
        ["special_offer_3"] = () => PopupManager.popup_special_offer_3(JSON.Parse("[{\"productId\":\"coins_12_1\"}]"), No, Main),
        ["buyCoins"] = () => PopupManager.popup_buyCoins(JSON.Parse("[]"), No, Main),
        ["settings"] = () => PopupManager.popup_settings(Main),
        ["contactForm"] = () =>
        {
            Vars.Instance.info_member = JSON.Parse("{\"first_name\":\"Ali\",\"country\":\"TR\"}");
            return PopupManager.popup_contactForm(Main);
        },
        ["feedback"] = () => PopupManager.popup_feedback(f => { }, Main),
        ["double"] = () => PopupManager.popup_double("ok", "no", No, No, Main),
    };
    public static IEnumerable<object[]> OpenNames => Opens.Keys.Select(k => new object[] { k });

    [Theory, MemberData(nameof(OpenNames))]
    public void EveryPopupOpens(string which)
    {
        Login();
        if (which == "special_offer_3")
            Server("productList", Obj(("products", "[{\"id\":\"12\",\"isoffer\":\"1\",\"grup\":\"coins\",\"status\":\"1\"}]")));
        if (which == "JoinRequest")
        {
            MainScreenManager.Instance.roomButtonsContainer.roomButtons[0].button.onClick.Invoke();
            Until(() => Sfs.LastJoinedRoom != null);
            Run(2);
        }
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Component com = (Component)Opens[which]();
            Run(1.5f);
            Assert.NotNull(com);
            Assert.Same(com.GetComponentInParent<Popup>().gameObject, TopPopup);
            Assert.True(TopPopup.activeInHierarchy);
            Assert.True(TopPopup.GetComponent<Popup>().played);
        }
        finally { Console.SetOut(console); console.Write(log); }
        Assert.DoesNotContain("Exception", log.ToString());
    }

    static string Messages => string.Concat(PopupManager.popups.Select(p => p.GetComponent<Popup_NewBlack>().txt_message.text));

    // closeLastPops closes the newest, closeFirstPops the oldest, closePops all; each runs its popup's onClose.
    [Theory]
    [InlineData("last", "A", "B")]
    [InlineData("first", "B", "A")]
    [InlineData("all", "", "AB")]
    public void PopupsCloseAsTheirCloseCallSays(string call, string left, string onClose)
    {
        Login();
        string closed = "";
        PopupManager.popup_message("A", () => closed += "A", Main);
        PopupManager.popup_message("B", () => closed += "B", Main);
        Run(0.5f);
        Assert.Equal("AB", Messages);
        if (call == "last") PopupManager.closeLastPops(); else if (call == "first") PopupManager.closeFirstPops(); else PopupManager.closePops();
        Run(0.5f);
        Assert.Equal(left, Messages);
        Assert.Equal(onClose, closed);
        Assert.Equal(PopupManager.popups.LastOrDefault(), PopupManager.activeGameObject);
    }

    // Neither update popup goes with closeLastPops or closePops; closePops still closes the others unless the update is mandatory.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheUpdatePopupIsNotClosedByCloseLastPops(bool mandatory)
    {
        Login();
        PopupManager.popup_message("A", Main);
        if (mandatory) PopupManager.popup_update("new version", No, Main); else PopupManager.popup_update_optional("new version", No, No, Main);
        Run(0.5f);
        PopupManager.closeLastPops();
        Run(0.5f);
        Assert.Equal(PopupManager.POPUP_UPDATE, TopPopup.name);
        PopupManager.closePops();
        Run(0.5f);
        Assert.Equal(PopupManager.POPUP_UPDATE, TopPopup.name);
        Assert.Equal(mandatory ? 2 : 1, PopupManager.popups.Count);
    }

    [Theory]
    [InlineData("nr", "Moved Up|New Rank #5")]
    [InlineData("milestone", "Reward coin <color=\"#FFFF00\">2500</color>|<color='#00ff00'>2</color>/4")]
    public void ABottomNotificationShowsAndHidesItself(string how, string text)
    {
        Login();
        if (how == "nr") Server("nr", Obj(("mr_w", 5L), ("mr_wo", 9L))); else MainScreenManager.Instance.checkForMilestone(25);
        BottomNotification n = BottomNotificationController.Instance.GetComponentInChildren<BottomNotification>();
        Run(1);
        Assert.Equal(110, n.GetComponent<RectTransform>().anchoredPosition.y);
        Assert.Equal(text, string.Join("|", n.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).Where(t => t != "")));
        Assert.True(BottomNotificationController.Instance.back.activeSelf);
        Run(4);
        Assert.False(n);
        Assert.False(BottomNotificationController.Instance.back.activeSelf);
    }

    [Theory]
    [InlineData(Lang.Texts.leaderboard)]
    [InlineData(Lang.Texts.feedback)]
    public void ASideMenuButtonClosesTheMenuAndRunsItsAction(Lang.Texts label)
    {
        Login();
        SideMenu menu = MainScreenManager.Instance.sideMenu;
        menu.btn_menu.onClick.Invoke();
        Assert.True(menu.isMenuOpen);
        menu.GetComponentsInChildren<SideMenuButton>().Single(b => b.label.text == LocalizedString.getText(label).capitalize()).button.onClick.Invoke();
        Run(0.5f);
        Assert.False(menu.isMenuOpen);
        if (label == Lang.Texts.feedback) Assert.NotNull(Popup<Popup_Feedback>());
        else Assert.Equal(LocalizedString.getText(Lang.Texts.notEnoughPlayForLeaderboard), Popup<Popup_NewBlack>().txt_message.text);
    }

    // The board selector: pages are 1-based, onPageChanged's index 0-based, so page n is "board" + n; it stops at the ends.
    [Fact]
    public void TheBoardSelectorStepsThroughTheBoards()
    {
        Login();
        Popup_SelectBoard p = PopupManager.popup_selectBoard(Main);
        Run(1);
        Assert.Equal("board1", Vars.Instance.activeBoard);
        p.btn_next.onClick.Invoke();
        p.btn_next.onClick.Invoke();
        Run(0.5f);
        Assert.Equal(("board3", 3, 1f), (Vars.Instance.activeBoard, PlayerPrefs.GetInt("selectedBoard"), p.boardSelecScroller.scrollRect.horizontalNormalizedPosition));
        p.btn_next.onClick.Invoke();
        p.btn_prev.onClick.Invoke();
        Run(0.5f);
        Assert.Equal(("board2", 2, 0.5f), (Vars.Instance.activeBoard, PlayerPrefs.GetInt("selectedBoard"), p.boardSelecScroller.scrollRect.horizontalNormalizedPosition));
    }
}
