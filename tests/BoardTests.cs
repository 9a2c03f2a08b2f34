/*
 * Plays the backgammon client end to end through GameHarness. Each test logs in and sits at a
 * table with the user Rakip. It then plays by calling the checkers' drag handlers and the buttons'
 * onClick events, injects server messages and room variables, and advances the player loop with
 * Run. Assertions read what the client sent (Message for object messages, Sent for the last
 * extension request of a command), where the checkers stand in PulManager, and the board screen's
 * labels and notifications. The static rakip and room are set by each test and read by the
 * helpers, and AssemblyInfo turns off parallel runs so that tests never share this state at once.
 */
using System;
using System.Linq;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class BoardTests
{
    static BoardScreenManager B => BoardScreenManager.Instance;
    static User rakip;
    static Room room;

    // At Rakip's table, the game started with the opening dice.
    static void Game(int his, int mine)
    {
        Login();
        Lobby();
        room = RakipsTable();
        rakip = room.PlayerList.First(u => u.Name == "Rakip");
        Opening(room, his, mine);
    }

    /// <summary>
    /// Sorted point numbers of every checker of one color; the starting black position gives five
    /// 6s, three 8s, five 13s and two 24s, as the first test asserts.
    /// </summary>
    static int[] Slots(string color) => PulManager.Instance.puls.Where(p => p.color == color).Select(p => p.slotNo).OrderBy(n => n).ToArray();

    static Pul Top(int slot) => PulManager.Instance.getLastPiece(slot);

    /// <summary>
    /// The tests read a point whose Text child is green as a legal destination for the checker
    /// being held.
    /// </summary>
    static Color Mark(int slot) => PulManager.Instance.getSlot(slot).GetComponentInChildren<Text>().color;

    static PointerEventData At(Vector3 v) => new PointerEventData { position = new Vector2(v.x, v.y) };

    // Picks up the top checker of a point, as the pointer's drag begins.
    static Pul Pick(int slot)
    {
        Pul p = Top(slot);
        // The drag starts at the checker's own position, so the pick is of that checker and not of
        // a point under the pointer.
        p.OnBeginDrag(At(p.transform.position));
        return p;
    }

    // Drags it over a point and lets it go there.
    static void Drop(Pul p, int slot)
    {
        p.OnDrag(At(PulManager.Instance.getSlot(slot).transform.position));
        p.OnEndDrag(At(PulManager.Instance.getSlot(slot).transform.position));
        // One second of loop time lets the move finish before the next assertion or pick.
        Run(1);
    }

    /// <summary>
    /// Enumerable.Last throws if no object message has been sent yet, so a test calling this also
    /// asserts that one went out.
    /// </summary>
    static ISFSObject Message() => Sfs.Sent.OfType<ObjectMessageRequest>().Last().Message;

    static void Notified(string title, string message) => Assert.Equal((title, message), (B.notification.title.text, B.notification.message.text));

    /// <summary>
    /// The cast throws if the last extension request of that command did not carry an SFSObject.
    /// </summary>
    static SFSObject Sent(string cmd) => (SFSObject)Sfs.LastExtension(cmd).Parameters;

    // The opponent's move as the server relays it, after "lh", the time of his move.
    static void HisMove(string hamlemat)
    {
        SmartFox.SetRoomVariables(room, new SFSRoomVariable("lh", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
        // Same fields (cmd 2, hamlemat, t, e) that MyMove asserts the client sends for its own
        // move, here arriving with Rakip as sender.
        Server("gameLog", Obj(("cmd", 2), ("senderName", "Rakip"), ("hamlemat", hamlemat), ("t", 10), ("e", 0)));
        Run(1);
    }

    [Fact]
    public void TheOpponentEntersAndTheFirstDiceAreThrown()
    {
        Login();
        Lobby();
        rakip = SmartFox.AddUser("Rakip", new SFSUserVariable("puan", 3000.0));
        GameObject.Find("btn_newGame").GetComponent<Button>().onClick.Invoke();
        Run(1);
        Popup_NewGame p = Popup<Popup_NewGame>();
        p.drp_matchLength.captionText.text = "3";
        p.btn_createNewGame.onClick.Invoke();
        Run(1);
        room = Sfs.LastJoinedRoom;
        // The room name up to its last underscore must be "t_" plus my name; a room "t_me_42"
        // gives "t_me".
        Assert.Equal("t_" + Sfs.MySelf.Name, room.Name.Substring(0, room.Name.LastIndexOf('_')));
        SmartFox.JoinUser(rakip, room);
        Run(3);
        Assert.True(B.isActiveAndEnabled);
        Assert.Equal(("Rakip", 3), (B.lbl_nameB.text, Vars.Instance.gamepoint));
        ISFSObject o = Message();
        Assert.Equal(1, o.GetInt("cmd"));
        // Room variable d must equal the two opening dice of the cmd 1 message written one after
        // the other, e.g. dice 4 and 2 give "42".
        Assert.Equal(room.GetVariable("d").GetStringValue(), "" + o.GetInt("1") + o.GetInt("2"));
        Assert.Equal(o.GetInt("1") > o.GetInt("2"), Vars.Instance.myTurn);
        Assert.True(DiceManager.Instance.diceA.gameObject.activeSelf);
        Assert.Equal(new[] { o.GetInt("2"), o.GetInt("1") }, new[] { DiceManager.Instance.dice1Value, DiceManager.Instance.dice2Value });
        Assert.Equal(new[] { 6, 6, 6, 6, 6, 8, 8, 8, 13, 13, 13, 13, 13, 24, 24 }, Slots(Constants.PUL_BLACK));
    }

    [Fact]
    public void MyMove()
    {
        Game(3, 6);
        Pul p = Pick(24);
        // Game(3, 6) gives me a 6 and a 3, so from 24 the legal points are 24-6 = 18 and 24-3 =
        // 21.
        Assert.Equal(new[] { 18, 21 }, Enumerable.Range(1, 24).Where(n => Mark(n) == Color.green));
        Drop(p, 18);
        Assert.Equal(18, p.slotNo);
        Drop(Pick(13), 10);
        Assert.Equal(new[] { 6, 6, 6, 6, 6, 8, 8, 8, 10, 13, 13, 13, 13, 18, 24 }, Slots(Constants.PUL_BLACK));
        SFSObject o = Sent("gameLog");
        // Both moves arrive as one hamlemat, each move "from/to" followed by a space, sent only
        // after the second checker lands, and then my turn is over.
        Assert.Equal((2, "24/18 13/10 ", 0), (o.GetInt("cmd"), o.GetUtfString("hamlemat"), o.GetInt("e")));
        Assert.InRange(o.GetInt("t"), 1, 12);
        Assert.False(Vars.Instance.myTurn);
    }

    // He changes his board while I hold a checker: it drops where I take it. Lifting a point's lone checker leaves the point no one's.
    [Fact]
    public void ACheckerHeldWhileHisBoardChanges()
    {
        Game(3, 6);
        // A board item with id 13 is placed under the store's item package so that the vp message
        // for pid 13 has an item to switch to while the checker is held.
        new GameObject().AddComponent<PashaStoreBoardItem>().transform.SetParent(PashaStore.Instance.actualItemPackage.getItemByID(13).transform, false);
        Pul p = Pick(24);
        Server("vp", Obj(("c", "u"), ("pid", 13), ("s", "Rakip")));
        Drop(p, 18);
        // The held checker still lands on 18 at normal scale after his board changes.
        Assert.Equal((18, 1f), (p.slotNo, p.transform.localScale.y));
        Pick(18);
        // Lifting the only checker on 18 must clear the point's owner, or a drop back there would
        // be judged against a stale color.
        Assert.Equal("none", PulManager.Instance.getSlotColor(18));
    }

    // Each right roll calls back once, the left roll not; the swap button swaps the dice at its first press after each roll; a die marked played reads played.
    [Fact]
    public void TheDiceOfTheOlderAnimator()
    {
        Boot();
        DiceAnimations d = new GameObject().AddComponent<DiceAnimations>();
        foreach (var (side, container) in new[] { ("L", d.positionsLeftContainer), ("R", d.positionsRightContainer) })
            foreach (string t in new[] { "start_", "turn_", "end_" })
                Children(container, "", t + side + "_A_1", t + side + "_B_1");
        // On the right side only the B_1 positions sit at x 100; the others sit at 0, so diceA at
        // x 100 shows the swap took place.
        foreach (RectTransform r in d.positionsRightContainer.GetComponentsInChildren<RectTransform>())
            r.anchoredPosition = new Vector2(r.name.EndsWith("B_1") ? 100 : 0, 0);
        Run(0.1f);
        int calls = 0;
        // Two rolls in a row, each followed by one swap press, check that the swap works again
        // after each new roll and not only the first time.
        for (int i = 0; i < 2; i++)
        {
            d.playRight(2, 4, () => calls++);
            Run(2);
            d.btn_swap.onClick.Invoke();
            Run(1);
            Assert.Equal(100f, d.diceA.gameObject.rectTransform().anchoredPosition.x);
        }
        d.setDicePlayed(4);
        Assert.Equal((false, true), (d.dicePlayed(2), d.dicePlayed(4)));
        d.playLeft(2, 4);
        Run(2);
        // Two right rolls raise calls to 2; the left roll, which takes no callback, leaves it
        // there.
        Assert.Equal(2, calls);
    }

    [Fact]
    public void TheOpponentsMove()
    {
        Game(3, 6);
        Drop(Pick(24), 18);
        Drop(Pick(13), 10);
        // His points are mirrored as 25 minus n: his 13/7 8/7 is 12 to 18 and 17 to 18, which
        // lands on my lone checker at 18.
        HisMove("13/7 8/7 ");
        // From white 1,1, five 12s, three 17s and five 19s, the move leaves four 12s, two 17s and
        // two 18s.
        Assert.Equal(new[] { 1, 1, 12, 12, 12, 12, 17, 17, 18, 18, 19, 19, 19, 19, 19 }, Slots(Constants.PUL_WHITE));
        // My hit checker is on point 27, which is where a hit black checker waits.
        Assert.Equal(27, Slots(Constants.PUL_BLACK).Last());
        Assert.True(Vars.Instance.myTurn);
        Assert.True(B.btn_rollDice.gameObject.activeSelf);
        B.btn_rollDice.onClick.Invoke();
        Run(2);
        int[] dice = { DiceManager.Instance.dice1Value, DiceManager.Instance.dice2Value };
        Assert.StartsWith("" + dice[0] + dice[1], room.GetVariable("d").GetStringValue());
        Pick(27);
        // Entering from 27 a die d reaches 25-d; point 19 holds five white checkers and is closed,
        // so a die of 6 marks nothing, and a double marks one point.
        Assert.Equal(dice.Select(d => 25 - d).Where(n => n != 19).Distinct().OrderBy(n => n), Enumerable.Range(1, 24).Where(n => Mark(n) == Color.green));
    }

    [Theory, InlineData(true), InlineData(false)]
    public void MyDoubleIsTakenOrDropped(bool taken)
    {
        Game(6, 3);
        HisMove("24/18 13/10 ");
        B.kupButton.GetComponent<Button>().onClick.Invoke();
        // Pressing the cube sends gameLog cmd 5; Rakip then answers with 51 to take or 52 to drop.
        Assert.Equal(5, Sent("gameLog").GetInt("cmd"));
        Server("gameLog", Obj(("cmd", taken ? 51 : 52), ("senderName", "Rakip")));
        Run(2);
        if (taken)
        {
            // A taken double shows 2 on the cube, and my turn continues with a roll recorded in
            // room variable d.
            Assert.Equal(("2", true), (B.kupButton.text.text, Vars.Instance.myTurn));
            Assert.StartsWith("" + DiceManager.Instance.dice1Value + DiceManager.Instance.dice2Value, room.GetVariable("d").GetStringValue());
            return;
        }
        SFSObject o = Sent("gameLog");
        // A dropped double makes the client itself send cmd 7 and show the one-point win.
        Assert.Equal((7, 0, 1, false), (o.GetInt("cmd"), o.GetInt("a"), o.GetInt("b"), o.GetBool("c")));
        Notified("YOU WIN", "Score 1 - 0");
    }

    [Theory, InlineData(true), InlineData(false)]
    public void TheOpponentDoubles(bool take)
    {
        Game(3, 6);
        Drop(Pick(24), 18);
        Drop(Pick(13), 10);
        Server("gameLog", Obj(("cmd", 5), ("senderName", "Rakip")));
        Popup_Double p = Popup<Popup_Double>();
        (take ? p.btn_ok : p.btn_cancel).onClick.Invoke();
        Run(1);
        Assert.Equal(take ? 51 : 52, Sent("gameLog").GetInt("cmd"));
        if (take)
        {
            Assert.Equal(("2", false), (B.kupButton.text.text, B.kupButton.isEnabled()));
            return;
        }
        Server("gameLog", Obj(("cmd", 7), ("senderName", "Rakip"), ("a", 0), ("b", 1), ("c", false)));
        Notified("YOU LOST", "Score 0 - 1");
    }

    [Fact]
    public void IResignAGammon()
    {
        Game(6, 3);
        B.btn_resign.onClick.Invoke();
        Run(1);
        Popup<Popup_Resign>().btn_gammon.onClick.Invoke();
        // The gammon choice appears as room variable r equal to 2; the result itself comes only
        // with the server's cmd 7.
        Run(1.5f);
        Assert.Equal(2, room.GetVariable("r").GetIntValue());
        Server("gameLog", Obj(("cmd", 7), ("senderName", "Rakip"), ("a", 0), ("b", 2), ("c", false)));
        Notified("YOU LOST", "Score 0 - 2");
        Assert.False(Vars.Instance.gameStarted);
    }

    [Theory, InlineData(true), InlineData(false)]
    public void TheOpponentResigns(bool accept)
    {
        Game(3, 6);
        SmartFox.SetRoomVariables(room, new SFSRoomVariable("r", 1));
        Run(1);
        // Popup button 0 accepts his resignation, which makes the client send cmd 7 and score the
        // hand; button 1 turns it down, setting r back to 0 and leaving the game running.
        PressPopup(accept ? 0 : 1);
        if (accept)
        {
            SFSObject o = Sent("gameLog");
            Assert.Equal((7, 0, 1), (o.GetInt("cmd"), o.GetInt("a"), o.GetInt("b")));
            Notified("YOU WIN", "Score 1 - 0");
        }
        else
            Assert.Equal((0, true), (room.GetVariable("r").GetIntValue(), Vars.Instance.gameStarted));
    }

    [Fact]
    public void TheEndOfAHand()
    {
        Game(6, 3);
        string me = Sfs.MySelf.Name;
        int[] lp = new int[28];
        (lp[0], lp[1], lp[24], lp[25]) = (14, 1, -1, -14);
        Server("lp", Obj(("lp", me + "|" + string.Join(",", lp)), ("do", me), ("ld", DateTime.Now.ToString())));
        B.btn_rollDice.onClick.Invoke();
        Run(2);
        // With one checker left on point 1, pressing it bears it off, so 0 holds all 15 and
        // hamlemat reads "1/0 " with e 15.
        Top(1).GetComponent<Button>().onClick.Invoke();
        Run(1);
        Assert.Equal(15, PulManager.Instance.getPulsOfSlot(0).Count);
        Assert.Equal((2, "1/0 ", 15), (Sent("gameLog").GetInt("cmd"), Sent("gameLog").GetUtfString("hamlemat"), Sent("gameLog").GetInt("e")));
        // Only when room variable e reaches 15 does the client send cmd 7 and show the win.
        SmartFox.SetRoomVariables(room, new SFSRoomVariable("e", 15));
        Run(1);
        SFSObject o = Sent("gameLog");
        Assert.Equal((7, 0, 1, false), (o.GetInt("cmd"), o.GetInt("a"), o.GetInt("b"), o.GetBool("c")));
        Notified("YOU WIN", "Score 1 - 0");
    }

    // He wins the last hand: the hand's score, then the match's result from the server.
    static void ILoseTheMatch()
    {
        Server("gameLog", Obj(("cmd", 7), ("senderName", "Rakip"), ("a", 0), ("b", 3), ("c", true)));
        // cmd 9 ends the match: r becomes my rating (1490) and l the coins lost (100), as
        // TheEndOfTheMatch asserts.
        Server("gameLog", Obj(("cmd", 9), ("senderName", "Rakip"), ("r", 1490), ("a", 0), ("b", 3), ("l", 100), ("wpc", 0)));
        Run(1);
    }

    // The lobby, the board and the lobby again show without an exception; back in the lobby, the coins follow the server.
    [Fact]
    public void TheEndOfTheMatch()
    {
        // Output is gathered for the whole game and for the return to the lobby, so the search for
        // NullReferenceException covers both screens.
        string log = Log(() => Game(6, 3));
        ILoseTheMatch();
        Popup_GameResults p = Popup<Popup_GameResults>();
        Assert.Equal(("YOU LOST", "You lost 100 coins!"), (p.txt_title.text, p.txt_message.text));
        Assert.Equal(("0", "3", 1490), (B.lbl_scoreA.text, B.lbl_scoreB.text, Vars.Instance.myRating));
        log += Log(() => { p.btn_exit.onClick.Invoke(); Run(3); });
        // Leaving the results takes the client back to the room Acemi, with the room list shown.
        Assert.Equal((false, "Acemi", true), (B.gameObject.activeSelf, Sfs.LastJoinedRoom.Name, MainScreenManager.Instance.roomListContainer.activeSelf));
        Assert.DoesNotContain("NullReferenceException", log);
        // My coins follow a later change to my puan user variable, not only the figure from the
        // match result.
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("puan", 5500.0));
        Run(0.5f);
        Assert.Equal(5500, Vars.Instance.myCoins);
    }

    // He leaves a game under way (gs 5): it ends as his resignation.
    [Fact]
    public void TheOpponentLeaves()
    {
        Game(3, 6);
        // gs 5 is set before he leaves, so the departure is read as a resignation during a game.
        SmartFox.SetRoomVariables(room, new SFSRoomVariable("gs", 5));
        SmartFox.LeaveUser(rakip, room);
        Run(1);
        Assert.Equal(LocalizedString.getText(Lang.Texts.opponentResigned), GameHarness.Message);
        Assert.False(Vars.Instance.gameStarted);
    }

    [Theory, InlineData(true), InlineData(false)]
    public void ARematch(bool iOffer)
    {
        Game(6, 3);
        ILoseTheMatch();
        if (iOffer)
        {
            Popup<Popup_GameResults>().btn_replay.onClick.Invoke();
            Run(1);
            // The replay button sends cmd 91; Rakip's cmd 92 accepts it. In the other branch Rakip
            // offers 91 and popup button 0 answers 92.
            Assert.Equal(91, Message().GetInt("cmd"));
            Sfs.DeliverObjectMessage(rakip, Obj(("cmd", 92)));
        }
        else
        {
            Sfs.DeliverObjectMessage(rakip, Obj(("cmd", 91)));
            Run(1);
            PressPopup(0);
            Assert.Equal(92, Message().GetInt("cmd"));
        }
        Run(1);
        Assert.Equal(("0", "0"), (B.lbl_scoreA.text, B.lbl_scoreB.text));
        // The new match starts like a first game: room variable d, sg set to true, then Rakip's
        // cmd 1 with the dice and myTurn.
        SmartFox.SetRoomVariables(room, new SFSRoomVariable("d", "25"), new SFSRoomVariable("sg", true));
        Sfs.DeliverObjectMessage(rakip, Obj(("cmd", 1), ("1", 2), ("2", 5), ("myTurn", true)));
        Run(2);
        Assert.True(Vars.Instance.gameStarted && Vars.Instance.myTurn);
        Assert.Equal(new[] { 6, 6, 6, 6, 6, 8, 8, 8, 13, 13, 13, 13, 13, 24, 24 }, Slots(Constants.PUL_BLACK));
    }

    [Fact]
    public void AChatMessageIsShown()
    {
        Game(6, 3);
        B.inp_chat.text = "merhaba";
        B.btn_sendChat.onClick.Invoke();
        Run(0.5f);
        Chat_Cell c = B.chatContainer.GetComponentsInChildren<Chat_Cell>().Last();
        Assert.Equal((Sfs.MySelf.Name, "merhaba"), (c.lbl_name.text, c.text.text));
        Sprite[] emojis = PashaStore.Instance.actualItemPackage.getEmojiPackages()[0].emojis;
        // Emojis are renamed so that the chat text emoji_3 can be matched to the fourth sprite by
        // name.
        for (int i = 0; i < emojis.Length; i++)
            emojis[i].name = "emoji_" + i;
        Sfs.DeliverPublicMessage(rakip, room, "emoji_3");
        Run(0.5f);
        Assert.Same(emojis[3], B.img_emojiB.sprite);
        LocalizedTextSwitcher[] phrases = PashaStore.Instance.actualItemPackage.getPharses();
        // Phrases are renamed the same way and given English texts, so pharse_1 shows as its EN
        // text.
        for (int i = 0; i < phrases.Length; i++)
            (phrases[i].name, phrases[i].EN) = ("pharse_" + i, "Good luck " + i);
        Sfs.DeliverPublicMessage(rakip, room, "pharse_1");
        Run(0.5f);
        Assert.Equal("Good luck 1", B.chatContainer.GetComponentsInChildren<Chat_Cell>().Last().text.text);
    }

    [Fact]
    public void MyTimeRunsOut()
    {
        Game(3, 6);
        // 43 seconds pass without my moving, enough for my time to run out; the client then sends
        // cmd 8 and ends the game without changing the score.
        Run(30 + 12 + 1);
        Assert.Equal(8, Message().GetInt("cmd"));
        Assert.False(Vars.Instance.gameStarted);
        Notified("YOU LOST", "Score 0 - 0");
        // His cmd 53 then brings the hand's result, putting 3 on his side.
        Sfs.DeliverObjectMessage(rakip, Obj(("cmd", 53), ("a", 0), ("b", 3), ("c", true)));
        Run(0.5f);
        Assert.Equal("3", B.lbl_scoreB.text);
    }

    [Fact]
    public void HisTimeRunsOut()
    {
        Game(6, 3);
        Sfs.DeliverObjectMessage(rakip, Obj(("cmd", 8)));
        Run(0.5f);
        ISFSObject o = Message();
        // His cmd 8 makes me reply with 53, ending the hand 0 to 3 with c true.
        Assert.Equal((53, 0, 3, true), (o.GetInt("cmd"), o.GetInt("a"), o.GetInt("b"), o.GetBool("c")));
        // cmd 10 carries my winnings in w, which the results popup writes out in coins.
        Server("gameLog", Obj(("cmd", 10), ("senderName", "Rakip"), ("r", 1510), ("w", 200), ("wpc", 0)));
        Assert.Equal("Congratulations you win 200 coins!", Popup<Popup_GameResults>().txt_message.text);
    }

    // Resumed ("lp") with my checker on the bar and all six entry points closed: my roll has no move.
    [Fact]
    public void ATurnWithoutAMove()
    {
        Game(6, 3);
        string me = Sfs.MySelf.Name;
        int[] lp = new int[28];
        (lp[1], lp[6], lp[27]) = (-3, 14, 1);
        for (int n = 19; n <= 24; n++)
            lp[n] = -2;
        Server("lp", Obj(("lp", me + "|" + string.Join(",", lp)), ("do", me), ("ld", DateTime.Now.ToString())));
        Assert.Equal(new[] { 1, 1, 1, 19, 19, 20, 20, 21, 21, 22, 22, 23, 23, 24, 24 }, Slots(Constants.PUL_WHITE));
        B.btn_rollDice.onClick.Invoke();
        Run(2);
        // With no legal move, my roll sends cmd 3 and passes the turn; his cmd 3 gives it back to
        // me with the roll button showing.
        Assert.Equal(3, Sent("gameLog").GetInt("cmd"));
        Assert.False(Vars.Instance.myTurn);
        Server("gameLog", Obj(("cmd", 3), ("senderName", "Rakip"), ("t", 9)));
        Assert.True(Vars.Instance.myTurn && B.btn_rollDice.gameObject.activeSelf);
    }
}
