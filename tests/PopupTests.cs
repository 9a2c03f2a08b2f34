/*
 * Drives the game's popups through the shared harness. Each test logs in, opens or triggers
 * popups, and advances time with Run so their animations and timers play. It then checks the stack
 * in PopupManager.popups, the top popup and the log. Each key of Opens becomes one theory case, so
 * adding an entry adds a test. The close tests open two message popups whose onClose callbacks
 * append to one string, which shows which popups went and in what order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameHarness;

public class PopupTests
{
    static GameObject Main => MainScreenManager.Instance.gameObject;
    /// <summary>
    /// An empty callback for the button and close actions these tests never press.
    /// </summary>
    static void No() { }

    // Each PopupManager.popup_* that no job's test opens, called as its callers do.
    static readonly Dictionary<string, Func<object>> Opens = new Dictionary<string, Func<object>>
    {
        ["RegisterWithFacebook"] = () => PopupManager.popup_RegisterWithFacebook("m", Main),
        ["leaderboard"] = () =>
        {
            // Builds ten rows with puan 100 to 1000, such as name p3 with puan 300; the same text
            // feeds all three boards.
            string lb = "[" + string.Join(",", Enumerable.Range(1, 10).Select(i => "{\"name\":\"p" + i + "\",\"puan\":\"" + i * 100 + "\"}")) + "]";
            MainScreenManager.Instance.showLeaderboard(lb, lb, lb);
            return Popup<Popup_Leaderboard>();
        },
        ["TicketList"] = () => PopupManager.popup_TicketList(Main),
        ["assetsDownloading"] = () => PopupManager.popup_assetsDownloading(Main),
        ["messageWithoutExit"] = () => PopupManager.popup_messageWithoutExit("m", Main),
        ["messageWithTwoButton(overlay)"] = () => PopupManager.popup_messageWithTwoButton("m", No, No, Main, true),
        ["youlost"] = () => PopupManager.popup_youlost("m", No, No, Main, true),
        ["levelUp"] = () => PopupManager.popup_levelUp("3", "100", Main),
        ["youwinNew"] = () => PopupManager.popup_youwinNew(new GameResults { earnedXP = 10, coins = 100, message = "m" }, No, No, Main, true),
        ["youwin"] = () => PopupManager.popup_youwin("m", No, No, Main, true),
        ["settings"] = () => PopupManager.popup_settings(Main),
    };
    public static IEnumerable<object[]> OpenNames => Opens.Keys.Select(k => new object[] { k });

    [Theory, MemberData(nameof(OpenNames))]
    public void EveryPopupOpens(string which)
    {
        Login();
        Component com = null;
        // Log captures what is logged while the popup opens and 1.5 seconds pass, which gives its
        // opening animation time to set played.
        string log = Log(() => { com = (Component)Opens[which](); Run(1.5f); });
        // The returned component may sit below the popup's root, so its Popup parent is what gets
        // compared with the top of the stack.
        Assert.Same(com.GetComponentInParent<Popup>().gameObject, TopPopup);
        Assert.True(TopPopup.activeInHierarchy);
        Assert.True(TopPopup.GetComponent<Popup>().played);
        Assert.DoesNotContain("Exception", log);
    }

    /// <summary>
    /// Joins each open popup's message text in stack order, so "AB" means A is below B; it expects
    /// every open popup to be a Popup_NewBlack.
    /// </summary>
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
        // Each close call is followed by half a second so closing animations and onClose callbacks
        // finish before the checks.
        if (call == "last") PopupManager.closeLastPops(); else if (call == "first") PopupManager.closeFirstPops(); else PopupManager.closePops();
        Run(0.5f);
        Assert.Equal(left, Messages);
        Assert.Equal(onClose, closed);
        // activeGameObject must follow the newest popup still open; with none left, both sides are
        // null.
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
        // A count of 2 means closePops left A open under a mandatory update; with the optional
        // update only that popup remains.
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
        // Four seconds later it has hidden itself and been destroyed, which Unity's bool
        // conversion of a destroyed component reports as false.
        Run(4);
        Assert.False(n);
        Assert.False(BottomNotificationController.Instance.back.activeSelf);
    }

    [Fact]
    public void ASideMenuButtonClosesTheMenuAndRunsItsAction()
    {
        Login();
        SideMenu menu = MainScreenManager.Instance.sideMenu;
        Assert.Contains("[Flurry] SideMenuOpen", Log(() => menu.btn_menu.onClick.Invoke()));
        Assert.True(menu.isMenuOpen);
        // The button is matched by its localized, capitalized label, so Single fails if no label
        // or more than one label has that wording.
        menu.GetComponentsInChildren<SideMenuButton>().Single(b => b.label.text == LocalizedString.getText(Lang.Texts.leaderboard).capitalize()).button.onClick.Invoke();
        Run(0.5f);
        Assert.False(menu.isMenuOpen);
        Assert.Equal(LocalizedString.getText(Lang.Texts.notEnoughPlayForLeaderboard), Message);
    }
}
