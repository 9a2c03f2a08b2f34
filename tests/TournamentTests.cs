/*
 * Tests the tournament lobby, registration and the bracket against a fake server. Tour builds a
 * tournament room from default variables, Bracket builds its players and round results, and Lobby
 * logs in and opens the tournament lobby with one tournament. Started goes on to register me in a
 * four-player tournament and start it. Tests act through cells, popups and keys, then read what
 * the client sent through Turnuva, the last "turnuva" extension's parameters, and LastJoin. They
 * also read the cells, bracket tables and popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

// Tournaments (jobs.md §1.7): the list, registering, passwords, tickets, unregister and exit, the bracket, start, winner.
public class TournamentTests
{
    static MainScreenManager Main => MainScreenManager.Instance;
    /// <summary>
    /// Null while no turnuva command has been sent, which the refusal tests assert.
    /// </summary>
    static SFSObject Turnuva => (SFSObject)Sfs.LastExtension("turnuva")?.Parameters;
    /// <summary>
    /// Last throws if no room was joined.
    /// </summary>
    static object LastJoin => ((JoinRoomRequest)Sfs.Sent.Last(q => q is JoinRoomRequest)).Id;
    /// <summary>
    /// The lobby cell showing room r; First throws if none does.
    /// </summary>
    static TournamentCell Cell(Room r) => Main.tournamentRoomCells.First(c => c.room == r);

    /// <summary>
    /// Turns key/value pairs into room variables for AddRoom and SetRoomVariables.
    /// </summary>
    static RoomVariable[] RV(IEnumerable<(string key, object value)> vars) => vars.Select(v => (RoomVariable)new SFSRoomVariable(v.key, v.value)).ToArray();

    static SFSArray Arr(IEnumerable<ISFSObject> items)
    {
        var a = new SFSArray();
        // Objects keep the order given, which Bracket's seats and tables rely on.
        foreach (var o in items) a.AddSFSObject(o);
        return a;
    }

    // A tournament room as the server lists it: named "T" + id, in group "tournaments".
    static Room Tour(string name, int ts, double prize, params (string key, object value)[] extra)
    {
        // Defaults the tests rely on: m 8 and ps 3 show as "3/8" players, pr as prize, e 100 as
        // fee and gp 5 as length. cr true lets registration open.
        var vars = new Dictionary<string, object> { ["n"] = name, ["m"] = 8, ["ts"] = ts, ["pr"] = prize, ["os"] = 2, ["pn"] = false, ["t"] = 1,
            ["ep"] = 0.0, ["cr"] = true, ["s"] = "2030-01-01 20:00:00", ["v"] = 0, ["ps"] = 3, ["gp"] = 5, ["e"] = 100.0 };
        // Extra pairs override defaults by key.
        foreach (var (k, v) in extra) vars[k] = v;
        // Added to group "tournaments" as a non-game room with room for 64 users.
        var r = (SFSRoom)SmartFox.AddRoom("T", "tournaments", false, 64, RV(vars.Select(kv => (kv.Key, kv.Value))));
        // The Id exists only once the room is added, so the name is set afterwards: room 5 would
        // be "T5".
        r.Name = "T" + r.Id;
        return r;
    }

    // Players P1..Pn (user names u1..un, me in seat mine) and each round's results {t, a, b, s}.
    static (string, object)[] Bracket(int players, int mine, params int[][][] rounds)
    {
        var vars = new List<(string, object)> { ("m", players),
            ("p", Arr(Enumerable.Range(1, players).Select(i => Obj(("n", "P" + i), ("u", i == mine ? Vars.Instance.username : "u" + i), ("c", "TR"))))) };
        for (int r = 0; r < rounds.Length; r++)
            vars.Add(("r_" + (r + 1), Arr(rounds[r].Select((x, t) => Obj(("t", t + 1), ("a", x[0]), ("b", x[1]), ("s", x[2]))))));
        return vars.ToArray();
    }

    /// <summary>
    /// Splits a flat list into triples: Round(3, 0, 2, 0, 3, 2) gives tables {3, 0, 2} and {0, 3,
    /// 2}.
    /// </summary>
    static int[][] Round(params int[] results) => results.Chunk(3).ToArray();

    // The lobby's "Turnuva" button; first runs before any frame (the server's messages on joining).
    static void OpenLobby(Action first = null)
    {
        // The lobby's tournaments button, found by the tournament room constant.
        Main.roomButtonsContainer.roomButtonByName(Constants.ROOM_TOURNAMENTS).button.onClick.Invoke();
        first?.Invoke();
        // Two seconds let the lobby join and build its cells.
        Run(2);
    }

    // Logged in with coins, a ticket for the tournament ("tt") and a Facebook sign-in when asked, then the
    // tournament lobby with that one tournament.
    static Room Lobby(double coins, bool ticket, bool facebook, params (string key, object value)[] vars)
    {
        Room t = null;
        // The callback's pairs are handed to Login. The room is added there so its Id can go into
        // tt, which lists one ticket as {"tid": id} or none as "[]".
        Login(() =>
        {
            if (facebook) FB.TestLogin("fb42", "token42");
            t = Tour("Cup A", 0, 500, vars);
            return new (string, object)[] { ("tt", ticket ? "[{\"tid\":" + t.Id + "}]" : "[]") };
        });
        // puan holds my coins, checked against a tournament's fee.
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("puan", coins));
        OpenLobby();
        return t;
    }

    /// <summary>
    /// The usual case: 1000 coins, no ticket, no Facebook sign-in.
    /// </summary>
    static Room Lobby(params (string key, object value)[] vars) => Lobby(1000, false, false, vars);

    // Registered (last_tid) for a 4-player tournament, seat 1, that the server starts (ts 1).
    static Room Started(bool facebook = false)
    {
        var t = Lobby(1000, false, facebook);
        // last_tid set to this tournament marks me registered.
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", t.Id));
        // Four players with me in seat 1, two round-1 tables and a final, all zero, and ts 1.
        SmartFox.SetRoomVariables(t, RV(Bracket(4, 1, Round(0, 0, 0, 0, 0, 0), Round(0, 0, 0)).Append(("ts", 1))));
        Run(2);
        return t;
    }

    [Fact]
    public void ListShowsTheTournamentsSortedWithTheirCountdown()
    {
        Login();
        // v 1 shows Cup A's VIP icon.
        var a = Tour("Cup A", 0, 500, ("v", 1));
        // pn true locks Cup B, and ep 2.0 shows its fee as "2 USD".
        Tour("Cup B", 0, 1000, ("pn", true), ("ep", 2.0));
        // Cup C has ts 1 and shows View in place of Register.
        Tour("Cup C", 1, 2000, ("t", 2), ("so", 1), ("ic", "tablet"));
        // os 1 keeps Hidden out of the list.
        Tour("Hidden", 0, 9000, ("os", 1));
        // The server sends the seconds left when the lobby is joined.
        OpenLobby(() => Sfs.DeliverExtension("tsecs", Obj(("l", Arr(new[] { Obj(("t", a.Id), ("s", 3661)) })))));
        // Opening the lobby subscribes to the tournaments room group.
        Assert.Equal("tournaments", Sfs.Sent.OfType<SubscribeRoomGroupRequest>().Last().GroupId);
        Assert.Equal(new[] { "Cup B", "Cup A", "Cup C" }, Main.tournamentRoomCells.Select(c => c.lbl_name.text));
        TournamentCell ca = Cell(a), cb = Main.tournamentRoomCells[0], cc = Main.tournamentRoomCells[2];
        Assert.Equal(("3/8", "500", "100", "5"), (ca.lbl_players.text, ca.lbl_prize.text, ca.lbl_fee.text, ca.lbl_length.text));
        Assert.Equal((true, false, true), (ca.vipIcon.gameObject.activeSelf, ca.icon_lock.gameObject.activeSelf, cb.icon_lock.gameObject.activeSelf));
        Assert.Equal((true, false, true), (ca.btn_register.gameObject.activeSelf, cc.btn_register.gameObject.activeSelf, cc.btn_view.gameObject.activeSelf));
        Assert.Equal(("2 USD", true, false, true, "2"), (cb.lbl_fee.text, cb.priceIcon.gameObject.activeSelf, ca.giftIcon.gameObject.activeSelf, cc.giftIcon.gameObject.activeSelf, cc.lbl_players.text));
        // 3661 seconds less the two seconds OpenLobby ran is 3659, shown as 1:00:59.
        Assert.Equal("Start: 1:00:59", ca.lbl_name_div2.text);
        // Raising ps refreshes the row's "4/8".
        SmartFox.SetRoomVariables(a, new SFSRoomVariable("ps", 4));
        Run(3);
        Assert.Equal("4/8", ca.lbl_players.text);
        // Three more seconds bring it to 3656, shown as 1:00:56.
        Assert.Equal("Start: 1:00:56", ca.lbl_name_div2.text);
        Assert.False(cb.lbl_name_div2_container.activeSelf);
        // The refresh restarts the row's countdown timer rather than adding a second one.
        Assert.Single(GameManager.Instance.timer.timers, x => x.timerName == a.Id.ToString());
        // Registered in another tournament, the countdown keeps this row's register button off.
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", cb.room.Id));
        Run(2);
        Assert.False(Cell(a).btn_register.interactable);
    }

    // Registered (last_tid), the cell offers unregister; unregistered (last_tid 0), register again.
    [Fact]
    public void RegisterSendsRegAndUnregisterSendsUnreg()
    {
        var t = Lobby();
        // Cup A is neither locked nor paid, so reg goes out at once with no pass.
        Cell(t).btn_register.onClick.Invoke();
        Run(1);
        Assert.Equal(("reg", t.Id, false), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("id"), Turnuva.ContainsKey("pass")));
        // The server confirms registration through last_tid.
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", t.Id));
        Run(1);
        // Registered, the cell swaps Register for Unregister.
        Assert.Equal((true, false), (Cell(t).btn_unregister.gameObject.activeSelf, Cell(t).btn_register.gameObject.activeSelf));
        Cell(t).btn_unregister.onClick.Invoke();
        Run(1);
        Assert.Equal(("unreg", t.Id), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("id")));
        // last_tid 0 means registered nowhere.
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", 0));
        Run(1);
        Assert.True(Cell(t).btn_register.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(50, 0, true, "You don't have enough coins!")]
    [InlineData(1000, 1, true, "You are not a VIP member!\nOnly VIP members can login here...")]
    [InlineData(1000, 0, false, "Registration will activate in last 10 minutes")]
    public void RegisterIsRefusedWithoutCoinsVipOrOpenRegistration(double coins, int vip, bool open, string message)
    {
        // 50 coins fall short of the fee of 100; v 1 with no VIP refuses; cr false keeps
        // registration closed.
        var t = Lobby(coins, false, false, ("v", vip), ("cr", open));
        Cell(t).btn_register.onClick.Invoke();
        Run(1);
        // A refused registration sends no turnuva command.
        Assert.Null(Turnuva);
        Assert.Contains(message, TopPopup.GetComponentsInChildren<Text>().Select(x => x.text));
    }

    [Fact]
    public void TregRefusalEnablesRegisterAgain()
    {
        var t = Lobby();
        Cell(t).btn_register.onClick.Invoke();
        Run(1);
        // The button stays disabled while the server's answer is awaited.
        Assert.False(Cell(t).btn_register.interactable);
        // treg with r false is the server's refusal.
        Server("treg", Obj(("r", false)));
        Assert.True(Cell(t).btn_register.interactable);
    }

    // A protected paid tournament, its ticket held: the password is checked (checkpas -> jtp), then sent with reg.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PasswordIsCheckedBeforeRegistering(bool verified)
    {
        // Locked by pn, paid by ep and with the ticket held, Register opens the password popup.
        var t = Lobby(1000, true, false, ("pn", true), ("ep", 2.0));
        Cell(t).btn_register.onClick.Invoke();
        Run(1);
        var pw = Popup<Popup_TournamentPassword>();
        pw.inp_password.text = "1234";
        pw.btn_ok.onClick.Invoke();
        Run(1);
        // The typed text goes out as the integer pass.
        Assert.Equal(("checkpas", t.Id, 1234), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("id"), Turnuva.GetInt("pass")));
        Server("jtp", Obj(("verified", verified)));
        // Verified, reg follows with the same pass; refused, checkpas stays the last command sent
        // and the message shows.
        if (verified) Assert.Equal(("reg", t.Id, 1234), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("id"), Turnuva.GetInt("pass")));
        else Assert.Equal(("checkpas", "You entered an incorrect password"), (Turnuva.GetUtfString("cmd"), Message));
    }

    [Fact]
    public void PaidTournamentWithoutTicketBuysOneThenRegisters()
    {
        // A paid tournament without a ticket; pi 3 is the product id of the ticket bought.
        var t = Lobby(("ep", 2.0), ("pi", 3));
        Cell(t).btn_register.onClick.Invoke();
        Run(1);
        Server("productList", Obj(("products", "[{\"id\":3,\"grup\":\"ticket\",\"isoffer\":\"0\",\"status\":1,\"coins\":0}]")));
        // The device lists the product, then the store's receipt comes back.
        Device.productListResponse("[{\"productId\":\"ticket_3_0\",\"price\":\"$1.99\",\"price_currency_code\":\"USD\"}]");
        Device.purchaseResponse("{\"id\":3,\"orderId\":\"o1\",\"productId\":\"ticket_3_0\"}{|}sig");
        Run(1);
        var pay = Api("payment");
        // The payment carries product 3, the receipt's orderId as request_id and the text after
        // "{|}" as s.
        Assert.Equal((3, "o1", "sig"), (pay.GetInt("p"), pay.GetUtfString("request_id"), pay.GetUtfString("s")));
        // reg waits for the server to accept the payment.
        Assert.Null(Turnuva);
        Server("Api", Obj(("cmd", "payment"), ("payment", "ok")));
        Assert.Equal(("reg", t.Id), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("id")));
    }

    // Registered (on an earlier run) for a tournament not started: the back key offers unregistering, and the room
    // buttons return once last_tid is 0.
    [Fact]
    public void BackWithMyTournamentNotStartedUnregisters()
    {
        var t = Lobby();
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", t.Id));
        Run(1);
        // The Escape key acts as the back key.
        Input.PressKey(KeyCode.Escape);
        Run(1);
        Assert.Equal("Are you sure you want to leave the tournament?", Message);
        // The first popup button confirms leaving.
        PressPopup(0);
        Assert.Equal(("unreg", t.Id), (Turnuva.GetUtfString("cmd"), Turnuva.GetInt("id")));
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", 0));
        Run(2);
        // Back to the room buttons, the tournament room list hidden.
        Assert.Equal((true, false), (Main.roomButtonsContainer.gameObject.activeSelf, Main.roomListContainer.activeSelf));
    }

    [Fact]
    public void BackFromMyStartedTournamentSendsExitAndReturnsToTheList()
    {
        var t = Started();
        // Started shows the bracket container.
        Assert.True(TournamentContainer.Instance.gameObject.activeSelf);
        TournamentContainer.Instance.btn_close.onClick.Invoke();
        Run(1);
        Assert.Equal("Are you sure you want to leave the tournament?", Message);
        // The server clears last_tid as the exit goes.
        Popup<Popup_NewBlack>().buttonArea.GetComponentsInChildren<Button>()[0].onClick.Invoke();
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("last_tid", 0));
        Run(2);
        // exit is sent and the client joins the tournaments lobby room.
        Assert.Equal(("exit", Constants.ROOM_TOURNAMENTS), (Turnuva.GetUtfString("cmd"), LastJoin));
        Assert.False(Main.isTournamentShown);
        Assert.True(Cell(t).isActive());
    }

    /// <summary>
    /// Tables are named by round and table, as r2t1, which the assertions read.
    /// </summary>
    static TournamentTable Table(string name) => TournamentContainer.Instance.tableObjects.First(t => t.name == name);

    [Fact]
    public void ViewBuildsTheBracketFromTheRoomVariables()
    {
        Login();
        // Eight players, none of them me, with three rounds of results.
        var t = Tour("Cup A", 1, 500, Bracket(8, 0, Round(5, 2, 2, 1, 5, 2, 2, 1, 1, 0, 0, 0), Round(1, 0, 1, 0, 0, 0), Round(0, 0, 0)));
        OpenLobby();
        Cell(t).btn_view.onClick.Invoke();
        Run(2);
        // Viewing joins the tournament room itself.
        Assert.Equal(t.Name, LastJoin);
        Assert.Equal((true, "Cup A\nFINAL"), (TournamentContainer.Instance.gameObject.activeSelf, TournamentContainer.Instance.lbl_tournament_roomName.text));
        // Each string is "playera-playerb message" for one table.
        var rows = new[] { "r1t1", "r1t2", "r1t4", "r2t1", "r2t2", "r3t1" }.Select(n => Table(n)).Select(x => x._playera + "-" + x._playerb + " " + x.lbl_message.text);
        Assert.Equal(new[] { "P1-P2 Match Completed", "P3-P4 Match Completed", "P7-P8 Playing...", "P1-P4 Match Completed", "- Waiting Players", "- Waiting Players" }, rows);
        // Both players of r2t1 are known, so its unknown marker for B hides.
        Assert.False(Table("r2t1").unknownB.activeSelf);
        // A result coming in while the bracket shows moves its winner on at the next refresh.
        SmartFox.SetRoomVariables(t, RV(Bracket(8, 0, Round(5, 2, 2, 1, 5, 2, 2, 1, 1, 3, 0, 2), Round(1, 0, 1, 0, 0, 0), Round(0, 0, 0))));
        Run(2);
        Assert.Equal(("P7", "Waiting Opponent"), (Table("r2t2")._playerb, Table("r2t2").lbl_message.text));
    }

    static Room JoinGame(Room t)
    {
        // The game room links back to the tournament through tid; its opponent u2 is put in before
        // the client joins.
        var g = SmartFox.AddRoom("G" + t.Id, "games_Turnuva", true, 2, new SFSRoomVariable("tid", t.Id), new SFSRoomVariable("gp", 5),
            new SFSRoomVariable("b", 0), new SFSRoomVariable("bl", 0), new SFSRoomVariable("o", "u2"));
        SmartFox.JoinUser(SmartFox.AddUser("u2"), g);
        // jtg names the game room the server sends the client to.
        Server("jtg", Obj(("t", g.Name)));
        Run(2);
        return g;
    }

    [Fact]
    public void MyTournamentStartsAndJoinsItsGame()
    {
        var t = Started();
        // Started has already joined the tournament room.
        Assert.Equal(t.Name, LastJoin);
        var g = JoinGame(t);
        // In the game, lobbyname keeps the tournament room's name.
        Assert.Equal((g.Name, "T" + t.Id, true), (LastJoin, Vars.Instance.lobbyname, BoardScreenManager.Instance.gameObject.activeSelf));
    }

    // After the won final the board's exit returns to the bracket, which shows the winner popup.
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void WinningTheFinalShowsThePrizeWithShareOrClaim(int needsAddress)
    {
        // Started with a Facebook sign-in.
        var t = Started(true);
        JoinGame(t);
        // P1, in my seat, wins both rounds; ts 2, the prize od and the na flag follow.
        SmartFox.SetRoomVariables(t, RV(Bracket(4, 1, Round(3, 0, 2, 0, 3, 2), Round(3, 1, 2)).Concat(new (string, object)[] { ("ts", 2), ("od", "Tablet"), ("na", needsAddress) })));
        Server("gameLog", Obj(("cmd", 10), ("r", 1500), ("w", 0), ("wpc", 0)));
        BoardScreenManager.Instance.btn_exit.onClick.Invoke();
        Run(2);
        var w = Popup<Popup_TournamentWinner>();
        // The prize text joins od with the 500 coins of pr.
        Assert.Equal(("P1", "Tablet\n+ 500 Coins"), (w.lbl_name.text, w.lbl_prize.text));
        // na 0 offers Share; na 1 offers Claim.
        Assert.Equal((needsAddress == 0, needsAddress == 1), (w.btn_share.gameObject.activeSelf, w.btn_claim.gameObject.activeSelf));
        (needsAddress == 0 ? w.btn_share : w.btn_claim).onClick.Invoke();
        Run(1);
        if (needsAddress == 0)
        {
            // Share posts a TOURNAMENT_WINNER FbPost.
            Assert.Equal("TOURNAMENT_WINNER", ((SFSObject)Sfs.LastExtension("FbPost").Parameters).GetUtfString("type"));
            return;
        }
        // Claim asks the server for info first; the contact form opens after the answer.
        Assert.Equal("info", ((SFSObject)Sfs.LastExtension("Api").Parameters).GetUtfString("cmd"));
        Server("Api", Obj(("cmd", "info"), ("member", "[{\"name\":\"Me\"}]"), ("games", "[]"), ("dicestats", "[{}]")));
        Assert.NotNull(Popup<Popup_ContactForm>());
    }

    // Beyond MAX_TOURNAMENT_ROUNDS the early rounds are tiers: my round-1 win (tier "PASSED") opens the last match,
    // my round-2 table, opponent unknown, opens the waiting popup with the tables that lead to it.
    [Fact]
    public void BigTournamentShowsMyTiersAndTheirPopups()
    {
        Login();
        int players = 64, rounds = 6;
        // Round r holds 64 >> r tables (32, 16, 8, 4, 2, 1); only round 1's first table, my seat
        // against P2, has a result.
        var results = Enumerable.Range(1, rounds).Select(r => Enumerable.Range(0, players >> r).Select(j => r == 1 && j == 0 ? new[] { 5, 0, 2 } : new[] { 0, 0, 0 }).ToArray()).ToArray();
        var t = Tour("Big", 1, 500, Bracket(players, 1, results));
        OpenLobby();
        Cell(t).btn_view.onClick.Invoke();
        Run(2);
        var tiers = TournamentContainer.Instance.tierObjects;
        // 6 − (6 − 3) = 3, so the three tier rounds are read from index 3 of the tier objects.
        int first = 6 - (rounds - 3);
        Assert.True(TournamentContainer.Instance.tierPage.activeSelf);
        // Each tier shows its round's player count: 64, 32 and 16.
        Assert.Equal("64,32,16", string.Join(",", tiers.Skip(first).Take(rounds - 3).Select(x => x.lbl_playerCount.text)));
        Assert.Equal(("Round 1", "PASSED", "Round 2", "WAITING FOR OPPONENT"), (tiers[first].lbl_tier.text, tiers[first].lbl_msg.text, tiers[first + 1].lbl_tier.text, tiers[first + 1].lbl_msg.text));
        tiers[first].btn.onClick.Invoke();
        Run(1);
        var last = Popup<Popup_TournamentLastMatch>();
        // The PASSED tier's popup shows my round-1 table, P1 against P2.
        Assert.Equal(("PASSED", "P1", "P2"), (last.lbl_title.text, last.tableObject._playera, last.tableObject._playerb));
        last.btnClose.onClick.Invoke();
        tiers[first + 1].btn.onClick.Invoke();
        Run(1);
        var waiting = Popup<Popup_TournamentWaitingOpponent>().tableObjects.Take(3).Select(x => x._playera + "-" + x._playerb);
        // The waiting popup lists the two round-1 tables feeding my round-2 table, then that table
        // with its opponent empty.
        Assert.Equal(new[] { "P1-P2", "P3-P4", "P1-" }, waiting);
    }
}
