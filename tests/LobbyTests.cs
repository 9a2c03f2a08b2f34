using System.Linq;
using System.Net;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Requests.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class LobbyTests
{
    static MainScreenManager M => MainScreenManager.Instance;

    // Logged in, in the lobby with coins.
    static void Lobby(double coins = 5000)
    {
        // With no extra lobbies, EnterLobby waits for the three buttons Boot always adds: Acemi,
        // Usta and the tournaments room.
        Login();
        // Qualified because the class's own Lobby(double) is found before the statically imported
        // one, so an unqualified call would recurse.
        GameHarness.Lobby(coins);
    }

    static RoomButton Button(string room) => M.roomButtonsContainer.roomButtonByName(room);

    /// <summary>
    /// First throws when no child Text has the name; the harness gives each table cell Text
    /// children named PlayerA, PlayerB, MatchTo, Bet and BetLimit.
    /// </summary>
    static string Label(Component c, string name) => c.GetComponentsInChildren<Text>().First(t => t.name == name).text;

    // A table row as the server lists it in "arooms" and "r".
    static SFSObject Row(int id, string owner, int gs = 0, bool pg = false, string pb = null, int b = 100, int bl = 200, int gp = 5)
    {
        // The defaults describe a table with only its owner, who fills both "o" and "pa"; "msp" 50
        // matches the spectator count a created table asks for.
        SFSObject o = Obj(("id", id), ("msp", 50), ("gs", gs), ("o", owner), ("pg", pg), ("pa", owner), ("ca", "TR"), ("cta", "g"), ("gp", gp), ("b", b), ("bl", bl));
        // A second player goes in both "pb" and "pbu", with his own "cb" and "ctb" beside the
        // owner's "ca" and "cta".
        if (pb != null) { o.PutUtfString("pb", pb); o.PutUtfString("pbu", pb); o.PutUtfString("cb", "DE"); o.PutUtfString("ctb", "g"); }
        return o;
    }

    // "r": cmd 1 adds a row, 2 changes it, 3 removes it.
    static void R(int cmd, SFSObject row)
    {
        // Mutates the given row, so the message is the row plus its "cmd"; a removal needs only
        // the "id".
        row.PutInt("cmd", cmd);
        Server("r", row);
    }

    /// <summary>
    /// Wraps the rows in a "list" array, the shape "arooms" carries.
    /// </summary>
    static SFSObject Rows(params SFSObject[] rows)
    {
        SFSArray a = new SFSArray();
        foreach (var r in rows) a.AddSFSObject(r);
        return Obj(("list", a));
    }

    // Another player's waiting table on the server, with its owner seated, listed in the lobby.
    static Room Table(string owner, bool pg = false)
    {
        User u = SmartFox.AddUser(owner);
        // The group "games_Acemi" is the one the lobby subscribes to, and gp 5, b 100, bl 200
        // match Row's defaults, so the listed cell and the joined board agree.
        Room r = SmartFox.AddRoom("t_" + owner + "_1200", "games_Acemi", true, 2, new SFSRoomVariable("gs", 0), new SFSRoomVariable("o", owner),
            new SFSRoomVariable("pg", pg), new SFSRoomVariable("gp", 5), new SFSRoomVariable("b", 100), new SFSRoomVariable("bl", 200));
        // The owner takes one of the two seats, leaving one for the joining player.
        SmartFox.JoinUser(u, r);
        Server("arooms", Rows(Row(r.Id, owner, pg: pg)));
        return r;
    }

    static int Id(User u) => ((SFSUser)u).Id;

    /// <summary>
    /// Throws when no listed cell has the id.
    /// </summary>
    static RoomCell Cell(int id) => M.roomCells.First(c => c.getId() == id);

    static void Press(RoomCell c) { c.button.onClick.Invoke(); Run(0.5f); }

    /// <summary>
    /// Null when no extension with that command was sent, which RequesterCancelsTheJoinRequest
    /// relies on.
    /// </summary>
    static ISFSObject Ext(string cmd) => Sfs.LastExtension(cmd)?.Parameters;

    // "Acemi"'s art, at version 3 in the settings' assets, is downloaded (the bundle's button with its named parts); "Usta" at
    // version 1 keeps the bundled art. The downloaded button shows and joins its lobby.
    [Fact]
    public void RoomButtonJoinsItsLobby()
    {
        // Set from the listener's thread; the |= keeps it true once "/Acemi" was requested,
        // whatever paths follow.
        bool asked = false;
        using HttpListener http = Web(out int port, path => { asked |= path == "/Acemi"; return path == "/Acemi" ? new byte[1] : null; });
        // The callback runs after Boot and before the login completes, so the settings it writes
        // are in place when the lobby builds its buttons.
        Login(() =>
        {
            Vars.Instance.settings.assets = "Acemi:3,Usta:1";
            Vars.Instance.settings.assets_url = "http://127.0.0.1:" + port + "/";
            // Loaded by the same URL the web server answers for, then given the RoomName,
            // BetLimits and PlayersCount children that Prefabs adds to the bundled buttons.
            RoomButton art = ((GameObject)Resources.Load(Vars.Instance.settings.assets_url + "Acemi", typeof(GameObject))).GetComponent<RoomButton>();
            Children(art.gameObject, "Text", "RoomName", "BetLimits");
            // The first Text found is RoomName, the first child added.
            art.GetComponentInChildren<Text>().text = "Acemi";
            Children(art.button.gameObject, "Text", "PlayersCount");
            // Null adds no extra fields to the post-login data.
            return null;
        });
        GameHarness.Lobby();
        // Version 3 for Acemi yields the downloaded "RoomButton_Acemi(Clone)", shown at alpha 1;
        // Usta at version 1 stays the bundled "Usta(Clone)".
        Assert.Equal((true, "RoomButton_Acemi(Clone)", 1f, "Usta(Clone)"), (asked, Button("Acemi").name, Button("Acemi").GetComponent<CanvasGroup>().alpha, Button("Usta").name));
        Assert.Equal("Acemi", Sfs.Sent.OfType<JoinRoomRequest>().Last().Id);
        Assert.Equal(("Acemi", "games_Acemi", "Acemi"), (Vars.Instance.lobbyname, M.selectedGroup.subscribedGroup, M.roomTitleBar.title.text));
        // 30 and 12 are the "ta" and "tb" variables that AddLobby gives every lobby.
        Assert.Equal((30, 12), (Vars.Instance.defhamleA, Vars.Instance.defhamleB));
        Assert.True(M.btn_newgame_container.activeSelf);
        Assert.Null(TopPopup);
    }

    [Fact]
    public void VipLobbyIsRefusedToNonVip()
    {
        // One extra lobby makes four buttons; VIP gets order 4.
        Login("VIP");
        GameHarness.Lobby(5000, "VIP");
        Assert.Equal("Popup_novip(Clone)", TopPopup.name);
        Assert.DoesNotContain(Sfs.Sent.OfType<JoinRoomRequest>(), j => (string)j.Id == "VIP");
        // Closed first so the second press is not judged against the refusal popup.
        PopupManager.closePops();
        Run(1);
        // With "mstatus" 2 the same button joins the VIP lobby.
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("mstatus", 2));
        Button("VIP").button.onClick.Invoke();
        Run(2);
        Assert.Equal("VIP", Vars.Instance.lobbyname);
    }

    [Fact]
    public void TableListFillsAndFollowsTheServer()
    {
        Lobby();
        // Three rows: ali at bet 1500, limit 3000 and 7 points; veli's private table; and the
        // player's own.
        Server("arooms", Rows(Row(50, "ali", b: 1500, bl: 3000, gp: 7), Row(51, "veli", pg: true), Row(52, Vars.Instance.username)));
        RoomCell a = Cell(50), v = Cell(51), mine = Cell(52);
        // Numbers show thousands separators, and PlayerB stays empty without "pb".
        Assert.Equal(("ali", "", "1,500", "3,000", "7"), (Label(a, "PlayerA"), Label(a, "PlayerB"), Label(a, "Bet"), Label(a, "BetLimit"), Label(a, "MatchTo")));
        // The player's own table is captioned "Close" instead of "Play".
        Assert.Equal(("Play", "Play", "Close"), (Caption(a), Caption(v), Caption(mine)));
        // The lock shows (alpha 1) only on the private table.
        Assert.Equal((0f, 1f), (Lock(a), Lock(v)));
        // The own table is moved to the top of the scroller although it was listed last.
        Assert.Same(mine.cell.transform, M.roomListScroller.transform.GetChild(0));
        R(1, Row(53, "can"));
        Assert.Equal("can", Label(Cell(53), "PlayerA"));
        // A change with gs 1 and a second player names him and hides the row's button.
        R(2, Row(50, "ali", gs: 1, pb: "cem"));
        Assert.Equal("cem", Label(a, "PlayerB"));
        Assert.False(a.button.gameObject.activeSelf);
        // Removal keeps the cell, marks it closed and fades it to alpha 0.3.
        R(3, Obj(("id", 51)));
        Assert.True(v.isClosed);
        Assert.Equal(0.3f, v.cell.GetComponent<CanvasGroup>().alpha);
    }

    static string Caption(RoomCell c) => c.button.GetComponentInChildren<Text>().text;

    /// <summary>
    /// LockIcon is the image that the harness's Rows adds under the table row's button.
    /// </summary>
    static float Lock(RoomCell c) => c.button.GetComponentsInChildren<Image>().First(i => i.name == "LockIcon").color.a;

    [Fact]
    public void SfsRoomEventsUpdateTheLists()
    {
        Lobby();
        Room mine = MyListedTable();
        // Removing the room on the server closes its cell without any "r" message.
        SmartFox.RemoveRoom(mine);
        Run(1);
        Assert.True(Cell(mine.Id).isClosed);
        M.backClicked(0);
        Run(2);
        // The button named "Turnuva" opens the tournament list.
        Button("Turnuva").button.onClick.Invoke();
        Run(2);
        var vars = new (string, object)[] { ("n", "Cup"), ("m", 8), ("ts", 0), ("pr", 500.0), ("os", 2), ("pn", false), ("t", 1), ("ep", 0.0), ("cr", true),
            ("s", "2030-01-01 20:00:00"), ("v", 0), ("ps", 3), ("gp", 5), ("e", 100.0) };
        // A room added to the "tournaments" group appears as a single cell, labelled by its "n"
        // variable.
        SmartFox.AddRoom("T99", "tournaments", false, 64, vars.Select(v => (RoomVariable)new SFSRoomVariable(v.Item1, v.Item2)).ToArray());
        Run(1);
        Assert.Equal("Cup", M.tournamentRoomCells.Single().lbl_name.text);
    }

    [Fact]
    public void TableListHoldsTenAndReusesClosedCells()
    {
        Lobby();
        Server("arooms", Rows(Enumerable.Range(1, 10).Select(i => Row(i, "p" + i)).ToArray()));
        // Id 4's cell is closed but kept, so ten cells remain.
        R(3, Obj(("id", 4)));
        // 11 reuses the closed cell at index 3; 12 finds no closed cell and is dropped, since ten
        // are held, giving 1, 2, 3, 11, 5 … 10.
        R(1, Row(11, "q"));
        R(1, Row(12, "z"));
        Assert.Equal(10, M.roomCells.Count);
        Assert.Equal(new[] { 1, 2, 3, 11, 5, 6, 7, 8, 9, 10 }, M.roomCells.Select(c => c.getId()));
        Assert.Equal("q", Label(M.roomCells[3], "PlayerA"));
    }

    [Fact]
    public void BackLeavesTheLobby()
    {
        Lobby();
        Server("arooms", Rows(Row(50, "ali")));
        M.backClicked(0);
        Run(2);
        // The leave request comes just before the group's unsubscribe, the last one sent.
        Assert.IsType<LeaveRoomRequest>(Sfs.Sent[^2]);
        Assert.Equal("games_Acemi", ((UnsubscribeRoomGroupRequest)Sfs.Sent.Last()).GroupId);
        // Leaving resets the lobby name to "def".
        Assert.Equal("def", Vars.Instance.lobbyname);
        Assert.Null(Sfs.LastJoinedRoom);
        Assert.True(M.roomButtonsContainer.gameObject.activeSelf);
        // After leaving, another lobby can be joined from the room buttons.
        Button("Usta").button.onClick.Invoke();
        Run(2);
        Assert.Equal("Usta", Vars.Instance.lobbyname);
    }

    // The room variables of a created table: gp b bl pg n o.
    static string Settings(Room r) => string.Join(" ", r.GetVariable("gp").GetIntValue(), r.GetVariable("b").GetIntValue(), r.GetVariable("bl").GetIntValue(),
        r.GetVariable("pg").GetBoolValue(), r.GetVariable("n").GetBoolValue(), r.GetVariable("o").GetStringValue());

    /// <summary>
    /// Looked up by its scene name, so this works without a popup opening.
    /// </summary>
    static void NewGameButton()
    {
        GameObject.Find("btn_newGame").GetComponent<Button>().onClick.Invoke();
        Run(1);
    }

    static Popup_NewGame NewGame()
    {
        NewGameButton();
        // Null when the button opened another popup, as when coins are short.
        return Popup<Popup_NewGame>();
    }

    // My new table, created from the popup and listed by the server.
    static Room MyListedTable()
    {
        // Created with the popup's defaults; the create joins the new room, read back as
        // LastJoinedRoom.
        NewGame().btn_createNewGame.onClick.Invoke();
        Run(1);
        Room mine = Sfs.LastJoinedRoom;
        R(1, Row(mine.Id, Vars.Instance.username));
        return mine;
    }

    [Fact]
    public void NewGamePopupCreatesATable()
    {
        Lobby();
        Popup_NewGame p = NewGame();
        // Both start at the lobby's min_bet of 100.
        Assert.Equal(("100", "100"), (p.inp_bet.text, p.inp_betlimit.text));
        p.inp_bet.text = "300";
        // One press sets the limit to twice the bet: 300 gives 600.
        p.btn_plusBetLimit.onClick.Invoke();
        p.btn_createNewGame.onClick.Invoke();
        Run(1);
        SFSGameSettings s = Sfs.Sent.OfType<CreateSFSGameRequest>().Single().Settings;
        // Two players and 50 spectators, matching the "msp" of listed rows.
        Assert.Equal(("games_Acemi", 2, 50, true), (s.GroupId, (int)s.MaxUsers, (int)s.MaxSpectators, s.IsGame));
        Room mine = Sfs.LastJoinedRoom;
        // gp 1 comes from the dropdown caption "1" set by Prefabs; pg False and n True for a
        // public table.
        Assert.Equal("1 300 600 False True " + Vars.Instance.username, Settings(mine));
        Assert.StartsWith("t_" + Vars.Instance.username + "_", mine.Name);
        Assert.Null(TopPopup);
        R(1, Row(mine.Id, Vars.Instance.username, b: 300, bl: 600, gp: 1));
        Assert.Equal("Close", Caption(Cell(mine.Id)));
    }

    [Fact]
    public void VipCreatesAPrivateTable()
    {
        Lobby();
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("mstatus", 2));
        Popup_NewGame p = NewGame();
        // Caption and change event are set together, as a user's pick would; the created table
        // gets gp 5.
        p.drp_matchLength.captionText.text = "5";
        p.drp_matchLength.onValueChanged.Invoke(2);
        p.inp_bet.text = "200";
        // Private is allowed for the VIP, so the table gets pg True.
        p.chk_private.GetComponent<Button>().onClick.Invoke();
        p.btn_createNewGame.onClick.Invoke();
        Run(1);
        Assert.StartsWith("5 200 200 True", Settings(Sfs.LastJoinedRoom));
    }

    [Fact]
    public void TooFewCoinsForATable()
    {
        // 50 coins are below the lobby's minimum bet of 100, so no table can be made.
        Lobby(coins: 50);
        NewGameButton();
        Assert.Equal("Popup_notEnoughCoins(Clone)", TopPopup.name);
        Assert.Empty(Sfs.Sent.OfType<CreateSFSGameRequest>());
    }

    // The popup keeps the bet within the lobby's limits (100 - 1000) and the coins, and the limit at least the bet and
    // at most the maximum and the coins.
    [Theory]
    [InlineData(5000, "50", 0, "100 100")]
    [InlineData(5000, "2000", 0, "1000 1000")]
    [InlineData(5000, "400", 1, "400 800")]
    [InlineData(5000, "800", 1, "800 1000")]
    [InlineData(300, "200", 1, "200 300")]
    [InlineData(150, "500", 0, "150 150")]
    [InlineData(5000, "400", -1, "400 400")]
    public void NewGamePopupKeepsTheBetInLimits(double coins, string bet, int limitPresses, string created)
    {
        // For example, 300 coins, bet 200 and one plus press give 400, capped to 300; 150 coins
        // cut a bet of 500 to 150.
        Lobby(coins: coins);
        Popup_NewGame p = NewGame();
        p.inp_bet.text = bet;
        // The sign picks plus or minus, the magnitude the press count.
        for (int i = 0; i < System.Math.Abs(limitPresses); i++)
            (limitPresses > 0 ? p.btn_plusBetLimit : p.btn_minusBetLimit).onClick.Invoke();
        p.btn_createNewGame.onClick.Invoke();
        Run(1);
        Assert.StartsWith("1 " + created, Settings(Sfs.LastJoinedRoom));
    }

    [Fact]
    public void PublicTableIsJoinedAndTheBoardOpens()
    {
        Lobby();
        Room t = Table("ali");
        Press(Cell(t.Id));
        Assert.Equal(t.Id, Sfs.Sent.OfType<JoinRoomRequest>().Last().Id);
        Assert.True(Vars.Instance.board_initialized);
        Assert.Same(t, Vars.Instance.room);
        // These come from the room variables Table sets.
        Assert.Equal((5, 100, 200), (Vars.Instance.gamepoint, Vars.Instance.bet, Vars.Instance.betlimit));
        Assert.True(BoardScreenManager.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void PublicTableNeedsTheBetLimitInCoins()
    {
        // 150 coins cover the bet of 100 but not the limit of 200, so joining is refused.
        Lobby(coins: 150);
        Room t = Table("ali");
        Press(Cell(t.Id));
        Assert.Equal("Popup_notEnoughCoins(Clone)", TopPopup.name);
        Assert.False(Vars.Instance.board_initialized);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void PrivateTableSendsAJoinRequest(int answer)
    {
        Lobby();
        Room t = Table("veli", pg: true);
        Press(Cell(t.Id));
        // A private table asks the owner first: cmd 1 with the table's id.
        Assert.Equal("1 " + t.Id, Ext("joinGame").GetInt("cmd") + " " + Ext("joinGame").GetInt("gameid"));
        Assert.Equal(LocalizedString.getText(Lang.Texts.waitinOpponentResponse), Message);
        // Answer 4 is the requester's own cancel: the waiting popup's last button sends cmd 4 and
        // closes it.
        if (answer == 4)
        {
            PressPopup();
            Assert.Equal("4 " + t.Id, Ext("joinGame").GetInt("cmd") + " " + Ext("joinGame").GetInt("gameid"));
            Assert.Null(TopPopup);
            return;
        }
        // The owner's answer: 2 opens the board, 3 shows the owner's refusal.
        Server("joinGameResponse", Obj(("cmd", answer), ("gameid", t.Id)));
        Run(1);
        if (answer == 2)
            Assert.True(Vars.Instance.board_initialized);
        else
            Assert.Equal(LocalizedString.getText(Lang.Texts.gameOwnerCanceled), Message);
    }

    [Fact]
    public void OnlyOneJoinRequestAtATime()
    {
        Lobby();
        Room a = Table("veli", pg: true), b = Table("can", pg: true);
        Press(Cell(a.Id));
        // A second request while the first is waiting is refused on the client.
        Press(Cell(b.Id));
        Assert.Equal(LocalizedString.getText(Lang.Texts.youHaveAnActiveRequest), Message);
        Assert.Single(Sfs.Sent.OfType<ExtensionRequest>(), e => e.Command == "joinGame");
    }

    // The owner's lobby hears of a request from cem, who sits in the same lobby.
    static User Request(int gameid, string name = "cem")
    {
        // Coins of 2500 show as "2.5K" in the request popup.
        User cem = SmartFox.AddUser(name, new SFSUserVariable("puan", 2500.0), new SFSUserVariable("mstatus", 0), new SFSUserVariable("c", "DE"));
        SmartFox.JoinUser(cem, Sfs.GetRoomByName("Acemi"));
        // cmd 1 tells the owner who asks, by user id and name.
        Server("joinGameResponse", Obj(("cmd", 1), ("gameid", gameid), ("senderId", Id(cem)), ("senderName", name)));
        Run(1);
        return cem;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OwnerApprovesOrDeclinesAJoinRequest(bool approve)
    {
        Lobby();
        User cem = Request(77);
        Popup_JoinRequest p = Popup<Popup_JoinRequest>();
        Assert.Equal(("cem", "2.5K"), (p.username.text, p.coins.text));
        (approve ? p.btn_ok : p.btn_cancel).onClick.Invoke();
        Run(1);
        ISFSObject o = Ext("joinGame");
        Assert.Equal((approve ? 2 : 3, 77, Id(cem)), (o.GetInt("cmd"), o.GetInt("gameid"), o.GetInt("senderId")));
        Assert.Null(TopPopup);
    }

    [Fact]
    public void QueuedJoinRequestsShowOneAfterAnother()
    {
        Lobby();
        User cem = Request(77);
        // The second request waits behind the first; the popup counts it.
        Request(77, "naz");
        Popup_JoinRequest p = Popup<Popup_JoinRequest>();
        Assert.Equal(("cem", "1 Player is waiting on the queue"), (p.username.text, p.requestCountText.text));
        p.btn_cancel.onClick.Invoke();
        Run(1);
        // Declining cem answers him and brings up naz's request.
        Assert.Equal((3, Id(cem)), (Ext("joinGame").GetInt("cmd"), Ext("joinGame").GetInt("senderId")));
        Assert.Equal("naz", Popup<Popup_JoinRequest>().username.text);
    }

    [Fact]
    public void RequesterCancelsTheJoinRequest()
    {
        Lobby();
        User cem = Request(77);
        // The requester's cancel carries only the sender: the popup closes, the queue empties and
        // no answer is sent.
        Server("joinGameResponse", Obj(("cmd", 4), ("senderId", Id(cem))));
        Run(1);
        Assert.Null(TopPopup);
        Assert.Empty(Vars.Instance.joinRequests);
        Assert.Null(Ext("joinGame"));
    }

    [Fact]
    public void RequestOnTheBoardIsDeclined()
    {
        Lobby();
        // On the board, a new request is declined with cmd 3 without a popup.
        Press(Cell(Table("ali").Id));
        User cem = Request(77);
        ISFSObject o = Ext("joinGame");
        Assert.Equal((3, 77, Id(cem)), (o.GetInt("cmd"), o.GetInt("gameid"), o.GetInt("senderId")));
        Assert.Empty(Vars.Instance.joinRequests);
    }

    [Fact]
    public void OwnerClosesTheirTable()
    {
        Lobby();
        Room mine = MyListedTable();
        // Pressing the own table's cell, captioned "Close", sends ExitGame.
        Press(Cell(mine.Id));
        Assert.Equal("ExitGame", Sfs.LastExtension().Command);
        // "eg" with r 1 makes the client leave the table, drop its cell and return to Acemi with
        // joined_gameid 0.
        Server("eg", Obj(("r", 1)));
        Assert.IsType<LeaveRoomRequest>(Sfs.Sent.Last());
        Assert.DoesNotContain(M.roomCells, c => c.getId() == mine.Id);
        Assert.Equal("Acemi", Sfs.LastJoinedRoom.Name);
        Assert.Equal(0, Vars.Instance.joined_gameid);
    }
}
