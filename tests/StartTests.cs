/*
 * Tests the game's start-up: booting or logging in, the lobby's room buttons, the login popup, a
 * lost connection, a rejoined game and pings. Each test sets up the fake server through
 * GameHarness (Server, SmartFox, FB). It moves time with Run or Until, then reads singletons such
 * as MainScreenManager, GameManager and Vars. What the client sent is read from the harness
 * client's Sent list, mostly the latest LoginRequest or extension command.
 */
using System.Linq;
using Facebook.Unity;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class StartTests
{
    /// <summary>
    /// Looks a lobby room button up by its room name; the label checks below read its child texts.
    /// </summary>
    static RoomButton Button(string room) => MainScreenManager.Instance.roomButtonsContainer.roomButtonByName(room);

    /// <summary>
    /// First throws when no child Text has that name, so a renamed label fails the test rather than
    /// reading an empty string.
    /// </summary>
    static string Label(Component c, string name) => c.GetComponentsInChildren<Text>().First(t => t.name == name).text;

    // The lobby's room buttons show their names, bets and, as the server counts them, players.
    [Fact]
    public void GuestLoginReachesTheLobby()
    {
        GameHarness.Login();
        Assert.Equal(new[] { "Acemi", "Usta", "Turnuva" }, MainScreenManager.Instance.roomButtonsContainer.roomButtons.Select(b => b.roomName));
        // Before any userCounts message, each count reads "0 Players".
        Assert.Equal(("100 - 1K", "0 Players"), (Label(Button("Usta"), "BetLimits"), Label(Button("Usta"), "PlayersCount")));
        // userCounts maps room names to player counts; Turnuva is left out of this message.
        Server("userCounts", Obj(("Acemi", 12), ("Usta", 3)));
        Assert.Equal(("12 Players", "3 Players"), (Label(Button("Acemi"), "PlayersCount"), Label(Button("Usta"), "PlayersCount")));
    }

    /// <summary>
    /// A null popup casts to null, so Until can poll this before the popup exists.
    /// </summary>
    static Popup_NewBlack LoginPopup => (Popup_NewBlack)GameManager.Instance.loginPopup;
    /// <summary>
    /// Null when no LoginRequest was sent, which the cancelled Facebook case expects.
    /// </summary>
    static LoginRequest LastLogin => Sfs.Sent.OfType<LoginRequest>().LastOrDefault();

    // The side menu's logout button: the login popup shows on a fresh, unconnected client.
    static string LogoutFromSideMenu()
    {
        GameHarness.Login();
        string guest = Vars.Instance.username;
        Popup first = GameManager.Instance.loginPopup;
        // The button is found by its shown text, the localized logout word capitalized; Single
        // fails if no button or two buttons carry it.
        string logout = Utils.capitalize(LocalizedString.getText(Lang.Texts.logout));
        MainScreenManager.Instance.sideMenu.buttonContainer.GetComponentsInChildren<SideMenuButton>().Single(b => b.label.text == logout).button.onClick.Invoke();
        // Waits for loginPopup to hold a different object than before the press, which marks the
        // popup the logout opened.
        Until(() => !ReferenceEquals(GameManager.Instance.loginPopup, first));
        // The guest name from before logout, so callers can check that the next login reuses it.
        return guest;
    }

    // At the first start the game logs in by itself while the login popup shows: its guest button then waits for the
    // lobby, and its Facebook button switches the guest to the Facebook user.
    [Fact]
    public void FirstStartLoginPopupSendsNoSecondLoginAndFacebookSwitchesTheGuest()
    {
        Boot();
        // The automatic login and the login popup come up together, so both are awaited before
        // pressing.
        Until(() => Sfs.MySelf != null && LoginPopup != null);
        // The first button of the popup's button area is the guest button.
        LoginPopup.buttonArea.GetComponentsInChildren<Button>()[0].onClick.Invoke();
        Run(1);
        // Only the automatic login was sent; pressing guest adds none.
        Assert.Single(Sfs.Sent.OfType<LoginRequest>());
        Assert.Equal(LoginPopup.gameObject, TopPopup);
        // Signs in a test Facebook user so the button's login succeeds.
        FB.TestLogin("fb42", "token42");
        LoginPopup.btn_facebook.onClick.Invoke();
        Until(() => Sfs.MySelf?.Name == "fb42");
        // The Facebook token goes out as the login password.
        Assert.Equal("token42", LastLogin.Password);
        Run(2);
        EnterLobby(3);
        Assert.Null(TopPopup);
    }

    [Fact]
    public void ConnectionLostPopupResumesAndLogsInAgain()
    {
        GameHarness.Login();
        string guest = Vars.Instance.username;
        SmartFox old = Sfs;
        Sfs.LoseConnection(ClientDisconnectionReason.IDLE);
        // Gives the disconnection half a second to open its popup.
        Run(0.5f);
        Popup_NewBlack lost = Popup<Popup_NewBlack>();
        Assert.Equal("Popup_ConnectionLost", lost.name);
        // EndsWith, since the message may carry text before the localized idle notice.
        Assert.EndsWith(LocalizedString.getText(Lang.Texts.youHaveExceededIdleTime), lost.txt_message.text);
        PressPopup();
        // A new client object replaces old; the wait ends once it is logged in.
        Until(() => Sfs != old && Sfs.MySelf != null);
        Run(0.5f);
        Assert.Equal(guest, LastLogin.UserName);
        // The p && check skips popups Unity has already destroyed.
        Assert.DoesNotContain(PopupManager.popups, p => p && p.name == "Popup_ConnectionLost");
    }

    [Fact]
    public void LogoutShowsTheLoginPopupAndTheGuestLogsInWithTheKeptId()
    {
        string guest = LogoutFromSideMenu();
        Assert.Equal(LoginPopup.gameObject, TopPopup);
        Assert.Equal(LocalizedString.getText(Lang.Texts.welcomeMessage), LoginPopup.txt_message.text);
        // After logout the client is left disconnected until the popup is pressed.
        Assert.False(Sfs.IsConnected);
        PressPopup();
        Until(() => Sfs.MySelf != null);
        Assert.Equal(guest, LastLogin.UserName);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FacebookLoginCancelledStaysAtTheLoginPopupSignedInSendsTheToken(bool signedIn)
    {
        LogoutFromSideMenu();
        // Without a test sign-in, the Facebook login ends cancelled.
        if (signedIn) FB.TestLogin("fb42", "token42");
        LoginPopup.btn_facebook.onClick.Invoke();
        Run(0.5f);
        Assert.Equal(signedIn, Sfs.MySelf != null);
        // Signed in, the request carries "fb42/token42"; cancelled, the client sent no
        // LoginRequest at all since the logout.
        Assert.Equal(signedIn ? "fb42/token42" : null, LastLogin == null ? null : LastLogin.UserName + "/" + LastLogin.Password);
        Assert.Equal(signedIn ? "Popup_Loading(Clone)" : LoginPopup.name, TopPopup.name);
    }

    [Fact]
    public void LoginErrorShowsItsMessageOverTheLoginPopup()
    {
        Boot();
        // Makes the fake server refuse the login with this text.
        SmartFox.LoginError = "User is banned";
        Until(() => Message == "User is banned");
        Popup<Popup_NewBlack>().btn_close.onClick.Invoke();
        Run(0.5f);
        Assert.Equal(LoginPopup.gameObject, TopPopup);
    }

    // The server asks me back to my unfinished game before the lobby shows: the start rejoins it and the startup popups
    // run on without an exception.
    [Fact]
    public void UnfinishedGameAtTheStartIsRejoined()
    {
        Boot();
        // Waits for the login before the opponent's room is set up.
        Until(() => Vars.Instance.username != null);
        User rakip = SmartFox.AddUser("Rakip");
        Room g = SmartFox.AddRoom("t_Rakip_1200", Constants.GROUP_PREFIX + "Acemi", true, 2, new SFSRoomVariable("gp", 3), new SFSRoomVariable("b", 100),
            new SFSRoomVariable("bl", 400), new SFSRoomVariable("o", "Rakip"), new SFSRoomVariable("gs", 0));
        SmartFox.JoinUser(rakip, g);
        // jg names the room the server asks the client to rejoin.
        Server("jg", Obj(("t", g.Name)));
        // Log collects the output while the lobby and board come up, so any NullReferenceException
        // shows in it.
        string log = Log(() => { EnterLobby(3); Until(() => BoardScreenManager.Instance.showComplete); });
        Assert.Same(g, Vars.Instance.room);
        Assert.DoesNotContain("NullReferenceException", log);
    }

    [Fact]
    public void PingsKeepTheConnectionAliveAfterTheIdleTime()
    {
        GameHarness.Login();
        // Counts the ping extension requests the client has sent.
        int pings() => Sfs.Sent.Count(r => r is ExtensionRequest e && e.Command == "ping");
        Assert.Equal(1, pings()); // after dombili
        Server("pingresponse", Obj());
        // If IdleTime were 60, Run(59) keeps the count at 1 and the next Run(1.5) reaches 60.5
        // seconds, where the second ping goes out.
        Run(Vars.Instance.settings.IdleTime - 1);
        Assert.Equal(1, pings());
        Run(1.5f);
        Assert.Equal(2, pings());
    }
}
