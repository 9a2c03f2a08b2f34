using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class TournamentTests
{
    static MainScreenManager Main => MainScreenManager.Instance;

    // A tournament room as the server lists it: named "T" + id, in group "tournaments".
    static Room Tour(string name, int ts, double prize, params (string key, object value)[] extra)
    {
        var vars = new Dictionary<string, object> { ["n"] = name, ["m"] = 8, ["ts"] = ts, ["pr"] = prize, ["os"] = 2, ["pn"] = false, ["t"] = 1,
            ["ep"] = 0.0, ["cr"] = true, ["s"] = "2030-01-01 20:00:00", ["v"] = 0, ["ps"] = 3, ["gp"] = 5, ["e"] = 100.0 };
        foreach (var (k, v) in extra) vars[k] = v;
        var r = (SFSRoom)SmartFox.AddRoom("T", "tournaments", false, 64, vars.Select(kv => (RoomVariable)new SFSRoomVariable(kv.Key, kv.Value)).ToArray());
        r.Name = "T" + r.Id;
        return r;
    }

    // The tournament cell prefab's named stripes (TournamentCell.setUp looks them up by name).
    static void OpenLobby(Action first = null)
    {
        Children(Main.tournamentCell.GetComponent<TournamentCell>().cell, "Image", "PlayerA", "PlayerB", "MatchTo", "Bet", "BetLimit", "Prize", "View");
        Main.roomButtonsContainer.roomButtons.First(b => b.roomName == Constants.ROOM_TOURNAMENTS).button.onClick.Invoke();
        first?.Invoke();
        Run(2);
    }

    static SFSArray Arr(params ISFSObject[] items)
    {
        var a = new SFSArray();
        foreach (var o in items) a.AddSFSObject(o);
        return a;
    }

    static TournamentCell Cell(Room r) => Main.tournamentRoomCells.First(c => c.room == r);

    [Fact]
    public void ListShowsTheTournamentsSortedWithTheirCountdown()
    {
        Login();
        var a = Tour("Cup A", 0, 500, ("v", 1));
        Tour("Cup B", 0, 1000, ("pn", true));
        Tour("Cup C", 1, 2000);
        Tour("Hidden", 0, 9000, ("os", 1));
        // The server sends the seconds left when the lobby is joined.
        OpenLobby(() => Sfs.DeliverExtension("tsecs", Obj(("l", Arr(Obj(("t", a.Id), ("s", 3661)))))));
        Assert.Equal(new[] { "Cup B", "Cup A", "Cup C" }, Main.tournamentRoomCells.Select(c => c.lbl_name.text));
        var ca = Cell(a);
        foreach (var q in Sfs.Sent) Console.WriteLine("SENT " + q.GetType().Name + " " + (q as JoinRoomRequest)?.Id); Assert.Equal(("3/8", "500", "100", "5"), (ca.lbl_players.text, ca.lbl_prize.text, ca.lbl_fee.text, ca.lbl_length.text));
        Assert.True(ca.vipIcon.gameObject.activeSelf);
        Assert.True(Main.tournamentRoomCells[0].icon_lock.gameObject.activeSelf);
        Assert.True(ca.btn_register.gameObject.activeSelf);
        Assert.True(Main.tournamentRoomCells[2].btn_view.gameObject.activeSelf);
        Console.WriteLine(ca.lbl_name_div2.text);
        Run(3);
        Console.WriteLine(ca.lbl_name_div2.text);
    }

    // Players P1..Pn (user names u1..un; "me" in seat mine), and each round's results {t, a, b, s}.
    static (string, object)[] Bracket(int players, int mine, params int[][][] rounds)
    {
        var p = Arr(Enumerable.Range(1, players).Select(i => (ISFSObject)Obj(("n", "P" + i), ("u", i == mine ? Vars.Instance.username : "u" + i), ("c", "TR"))).ToArray());
        var vars = new List<(string, object)> { ("p", p), ("m", players) };
        for (int r = 0; r < rounds.Length; r++)
            vars.Add(("r_" + (r + 1), Arr(rounds[r].Select((x, t) => (ISFSObject)Obj(("t", t + 1), ("a", x[0]), ("b", x[1]), ("s", x[2]))).ToArray())));
        return vars.ToArray();
    }

    static TournamentTable Table(string name) => TournamentContainer.Instance.tableObjects.First(t => t.name == name);

    [Fact]
    public void ViewBuildsTheBracketFromTheRoomVariables()
    {
        Login();
        var t = Tour("Cup A", 1, 500, Bracket(8, 0, new[] { new[] { 5, 2, 2 }, new[] { 1, 5, 2 }, new[] { 2, 1, 1 }, new[] { 0, 0, 0 } },
            new[] { new[] { 1, 0, 1 }, new[] { 0, 0, 0 } }, new[] { new[] { 0, 0, 0 } }));
        OpenLobby();
        Cell(t).btn_view.onClick.Invoke();
        Run(2);
        Assert.Equal(t.Name, ((JoinRoomRequest)Sfs.Sent.Last(q => q is JoinRoomRequest)).Id);
        foreach (var tb in TournamentContainer.Instance.tableObjects) Console.WriteLine(tb.name + " " + tb._playera + " " + tb._playerb + " " + tb.lbl_message.text);
        Console.WriteLine(TournamentContainer.Instance.gameObject.activeSelf + " " + TournamentContainer.Instance.lbl_tournament_roomName.text);
    }

    // Logged in (as GameHarness.Login, holding a ticket for the tournament when asked) with coins, in the
    // tournament lobby with one tournament.
    static Room Lobby(double coins, bool ticket, params (string key, object value)[] vars)
    {
        Boot();
        Until(() => Vars.Instance.username != null);
        var t = Tour("Cup A", 0, 500, vars);
        Run(1);
        Server("dombili", Obj(("tpw", 0), ("vp", "[]"), ("soi", ""), ("p", "[]"), ("tp", 0), ("ld", DateTime.Now.ToString()), ("tt", ticket ? "[{\"tid\":" + t.Id + "}]" : "[]")));
        Until(() => Sfs.LastExtension("productList") != null);
        Server("productList", Obj(("products", "[]")));
        Until(() => Main.roomButtonsContainer.roomButtons.Count == 3);
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("puan", coins));
        OpenLobby();
        return t;
    }

    static SFSObject Turnuva => (SFSObject)Sfs.LastExtension("turnuva")?.Parameters;

    [Fact]
    public void RegisterSendsRegAndLastTidShowsUnregister()
    {
        var t = Lobby(1000, false);
        Cell(t).btn_register.onClick.Invoke();
        Run(1);
        Assert.Equal(("reg", t.Id, false), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("id"), Turnuva.ContainsKey("pass")));
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", t.Id));
        Run(1);
        Assert.Equal(t.Id, Vars.Instance.joined_tournament);
        Assert.True(Cell(t).btn_unregister.gameObject.activeSelf);
        Assert.False(Cell(t).btn_register.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(50, 0, "You don't have enough coins!")]
    [InlineData(1000, 1, "You are not a VIP member!\nOnly VIP members can login here...")]
    public void RegisterIsRefusedWithoutCoinsOrVip(double coins, int vip, string message)
    {
        var t = Lobby(coins, false, ("v", vip));
        Cell(t).btn_register.onClick.Invoke();
        Run(1);
        Assert.Null(Turnuva);
        Assert.Equal(message, TopPopup.GetComponentsInChildren<Text>().First(x => x.text != null && x.text.StartsWith("You")).text);
    }

    [Fact]
    public void TregRefusalEnablesRegisterAgain()
    {
        var t = Lobby(1000, false);
        Cell(t).btn_register.onClick.Invoke();
        Run(1);
        Assert.False(Cell(t).btn_register.interactable);
        Server("treg", Obj(("r", false)));
        Assert.True(Cell(t).btn_register.interactable);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PasswordIsCheckedBeforeRegistering(bool verified)
    {
        var t = Lobby(1000, true, ("pn", true), ("ep", 2.0));
        Cell(t).btn_register.onClick.Invoke();
        Run(1);
        var pw = Popup<Popup_TournamentPassword>();
        pw.inp_password.text = "1234";
        pw.btn_ok.onClick.Invoke();
        Run(1);
        Assert.Equal(("checkpas", t.Id, 1234), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("id"), Turnuva.GetInt("pass")));
        Server("jtp", Obj(("verified", verified)));
        if (verified) Assert.Equal(("reg", 1234), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("pass")));
        else Assert.Equal("You entered an incorrect password", Popup<Popup_NewBlack>().txt_message.text);
    }

    [Fact]
    public void PaidTournamentWithoutTicketBuysOneThenRegisters()
    {
        var t = Lobby(1000, false, ("ep", 2.0), ("pi", 3));
        Cell(t).btn_register.onClick.Invoke();
        Run(1);
        Server("productList", Obj(("products", "[{\"id\":3,\"grup\":\"ticket\",\"isoffer\":\"0\",\"status\":1,\"coins\":0}]")));
        AndroidManager.Instance.productListResponse("[{\"productId\":\"ticket_3_0\",\"price\":\"$1.99\",\"price_currency_code\":\"USD\"}]");   // the device's product list
        AndroidManager.Instance.purchaseResponse("{\"id\":3,\"orderId\":\"o1\",\"productId\":\"ticket_3_0\"}{|}sig");  // the device's receipt
        Run(1);
        var pay = (SFSObject)Sfs.LastExtension("Api").Parameters;
        Assert.Equal(("payment", 3, "sig"), (pay.GetUtfString("cmd"), pay.GetInt("p"), pay.GetUtfString("s")));
        Assert.Null(Turnuva);
        Server("Api", Obj(("cmd", "payment"), ("payment", "ok")));
        Assert.Equal(("reg", t.Id), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("id")));
    }

    [Fact]
    public void UnregisterSendsUnreg()
    {
        var t = Lobby(1000, false);
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", t.Id));
        Run(1);
        Cell(t).btn_unregister.onClick.Invoke();
        Run(1);
        Assert.Equal(("unreg", t.Id), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("id")));
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", 0));
        Run(1);
        Assert.True(Cell(t).btn_register.gameObject.activeSelf);
    }

    [Fact]
    public void BackFromMyStartedTournamentSendsExitAndReturnsToTheList()
    {
        var t = Lobby(1000, false, Bracket(4, 1, new[] { new[] { 0, 0, 0 }, new[] { 0, 0, 0 } }, new[] { new[] { 0, 0, 0 } }));
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", t.Id));
        SmartFox.SetRoomVariables(t, new SFSRoomVariable("ts", 1));
        Run(2);
        Assert.Equal(t.Name, ((JoinRoomRequest)Sfs.Sent.Last(q => q is JoinRoomRequest)).Id);
        Assert.True(TournamentContainer.Instance.gameObject.activeSelf);
        TournamentContainer.Instance.btn_close.onClick.Invoke();
        Run(1);
        var popup = Popup<Popup_NewBlack>();
        Assert.Equal("Are you sure you want to leave the tournament?", popup.txt_message.text);
        popup.buttonArea.GetComponentsInChildren<Button>()[0].onClick.Invoke();
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", 0));
        Run(2);
        Assert.Equal("exit", Turnuva.GetUtfString("cmd"));
        Assert.Equal(Constants.ROOM_TOURNAMENTS, ((JoinRoomRequest)Sfs.Sent.Last(q => q is JoinRoomRequest)).Id);
        Assert.False(Main.isTournamentShown);
        Assert.True(Cell(t).isActive());
    }

    // Registered for a 4-player tournament (seat 1) that the server then starts: the client joins its room.
    static Room Started()
    {
        var t = Lobby(1000, false, Bracket(4, 1, new[] { new[] { 0, 0, 0 }, new[] { 0, 0, 0 } }, new[] { new[] { 0, 0, 0 } }));
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", t.Id));
        SmartFox.SetRoomVariables(t, new SFSRoomVariable("ts", 1));
        Run(2);
        return t;
    }

    [Fact]
    public void MyTournamentStartsAndJoinsItsGame()
    {
        var t = Started();
        Assert.Equal(t.Name, ((JoinRoomRequest)Sfs.Sent.Last(q => q is JoinRoomRequest)).Id);
        var g = SmartFox.AddRoom("G" + t.Id, "games_Turnuva", true, 2, new SFSRoomVariable("tid", t.Id), new SFSRoomVariable("gp", 5),
            new SFSRoomVariable("b", 0), new SFSRoomVariable("bl", 0), new SFSRoomVariable("o", "u2"));
        SmartFox.JoinUser(SmartFox.AddUser("u2"), g);
        Server("jtg", Obj(("t", g.Name)));
        Run(2);
        Assert.Equal(g.Name, ((JoinRoomRequest)Sfs.Sent.Last(q => q is JoinRoomRequest)).Id);
        Assert.Equal(("T" + t.Id, true), (Vars.Instance.lobbyname, BoardScreenManager.Instance.gameObject.activeSelf));
    }
}
