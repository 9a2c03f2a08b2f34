using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game board. The local player always plays black, from point 24 down to 1, and collects into
/// slot 0; the opponent plays white. A finished turn goes to the opponent as gameLog cmd 2 with
/// hamlemat (legs "from/to " in the mover's own numbering, 25 being the hit area and 0 a collected
/// checker), t (the mover's time left) and e (the mover's collected checkers; 15 ends the hand).
/// </summary>
public class BoardScreenManager : MonoBehaviour
{
    public static BoardScreenManager Instance;

    public static event Action<string> ResignedClicked;
    public static event Action RematchAccepted;
    public static event Action OnGameStarted;
    public static event Action OnGameEnded;
    public static event Action<string, string> StartedGame;
    public static event Action GameEnded;

    public bool showComplete;
    public Slot[] slots;
    public Slot kirikArea_A;
    public Slot kirikArea_B;
    public Slot toplamaArea_A;
    public Slot toplamaArea_B;
    public BoardAssets boardAssets;
    public PashaStoreBoardItem pashaStoreBoardItem;
    public bool boardUsedFromstore;
    public bool opponentBoardChanged;

    public GameObject boardContainer;
    public GameObject pulArea;
    public GameObject chatContainer;
    public Button btn_swapzar;
    public Button btn_rollDice;
    public Button btn_resign;
    public Button btn_exit;
    public Button btn_store;
    public Button btn_buyCoins;
    public Button btn_opponent;
    public Button btn_sendChat;
    public InputField inp_chat;
    public KupButton kupButton;
    public Notification notification;
    public Text lbl_scoreA;
    public Text lbl_scoreB;
    public Text lbl_nameA;
    public Text lbl_nameB;
    public Text lbl_puanA;
    public Text lbl_puanB;
    public Text lbl_timeA;
    public Text lbl_timeB;
    public Image img_emojiA;
    public Image img_emojiB;

    int skorA, skorB;
    bool oyunSonu, paused;
    // Each turn has defhamleA seconds; after that the player's reserve of defhamleB runs down.
    float sureA, sureB, hamleSureA, hamleSureB;
    string hamlemat = "", kupSahibi = "";
    List<string> hamleler = new List<string>();
    List<int> zarlar = new List<int>();

    void Awake()
    {
        Instance = this;
        btn_swapzar.onClick.AddListener(() => DiceManager.Instance.swapDices());
        btn_rollDice.onClick.AddListener(rollDiceClicked);
        btn_resign.onClick.AddListener(resignClicked);
        btn_exit.onClick.AddListener(exitClicked);
        btn_store.onClick.AddListener(storeClicked);
        btn_buyCoins.onClick.AddListener(() => Utils.getProducts(null));
        btn_opponent.onClick.AddListener(opponentClicked);
        btn_sendChat.onClick.AddListener(sendChat);
        kupButton.AddListener(kupTiklandi);
    }

    void Start()
    {
        if (!Vars.Instance.board_initialized)
            gameObject.SetActive(false);
    }

    void Update()
    {
        if (!Vars.Instance.gameStarted || paused)
            return;
        if (Vars.Instance.myTurn)
        {
            hamleSureA -= Time.deltaTime;
            if (hamleSureA < 0) { sureA += hamleSureA; hamleSureA = 0; }
            if (sureA <= 0) { sureA = 0; eliKaybettim(true, true); }
        }
        else
        {
            hamleSureB -= Time.deltaTime;
            if (hamleSureB < 0) { sureB = Math.Max(0, sureB + hamleSureB); hamleSureB = 0; }
        }
        lbl_timeA.text = (int)hamleSureA + " + " + (int)sureA;
        lbl_timeB.text = (int)hamleSureB + " + " + (int)sureB;
    }

    Room oda { get { return GameManager.Instance.sfs.LastJoinedRoom; } }

    bool sahibim()
    {
        return oda.GetVariable(SfsVars.owner).GetStringValue() == Vars.Instance.username;
    }

    User rakip()
    {
        return oda.PlayerList.Find(u => !u.IsItMe);
    }

    void gameLog(int cmd, SFSObject o)
    {
        o.PutInt("cmd", cmd);
        Utils.sendExtRequest("gameLog", o);
    }

    void objeGonder(int cmd, SFSObject o)
    {
        o.PutInt("cmd", cmd);
        GameManager.Instance.sfs.Send(new ObjectMessageRequest(o));
    }

    void odaDegiskeni(string ad, object deger)
    {
        GameManager.Instance.sfs.Send(new SetRoomVariablesRequest(new List<RoomVariable> { new SFSRoomVariable(ad, deger) }));
    }

    string skorMetni()
    {
        return LocalizedString.getText(Lang.Texts.score) + " " + skorA + " - " + skorB;
    }

    #region Set up and start

    public void init()
    {
        showComplete = false;
        opponentBoardChanged = false;
        Vars.Instance.gameStarted = false;
        // The table's owner joined it alone, so onJoin did not read the match settings.
        Vars.Instance.gamepoint = Vars.Instance.room.GetVariable(SfsVars.gamepoint).GetIntValue();
        Vars.Instance.bet = Vars.Instance.room.GetVariable(SfsVars.bet).GetIntValue();
        Vars.Instance.betlimit = Vars.Instance.room.GetVariable(SfsVars.betlimit).GetIntValue();
        // The lobby to go back to when the board closes; a table's owner leaves its room now.
        Vars.Instance.lastGameLobby = Vars.Instance.lobbyname;
        MainScreenManager.Instance.exitMainRoom();
        boardAssets = Utils.addGameObject(Vars.Instance.activeBoard, boardContainer).GetComponent<BoardAssets>();
        pashaStoreBoardItem = Vars.Instance.inUseBoardItem > 0 ? tahta(PashaStore.Instance.actualItemPackage.getItemByID(Vars.Instance.inUseBoardItem)) : null;
        boardUsedFromstore = pashaStoreBoardItem != null;
        DiceManager.Instance.setRightDiceItem(PashaStore.Instance.actualItemPackage.getItemByID(Vars.Instance.inUseDiceItem));
        DiceManager.Instance.setLeftDiceItem(PashaStore.Instance.actualItemPackage.getItemByID(9999));
        resetScores();
    }

    PashaStoreBoardItem tahta(PashaStoreItem item)
    {
        return item.GetComponentsInChildren<PashaStoreBoardItem>().FirstOrDefault();
    }

    /// <summary>
    /// Runs once the bars have slid away. A player who entered meanwhile (game_owner_start) starts
    /// the game now.
    /// </summary>
    public void showBoard()
    {
        yeniEl();
        updatePlayerList();
        updatePuans();
        showComplete = true;
        if (Vars.Instance.game_owner_start)
        {
            Vars.Instance.game_owner_start = false;
            start_Game_with_false();
        }
    }

    void yeniEl()
    {
        PulManager.Instance.setupPuls();
        Vars.Instance.kupval = 0;
        kupSahibi = "";
        kupButton.setKup(0);
        kupButton.setKupLocation(kupSahibi);
        DiceManager.Instance.removeDices();
        sureA = sureB = Vars.Instance.defhamleB;
        hamleSureA = hamleSureB = Vars.Instance.defhamleA;
        paused = false;
        Vars.Instance.eli_kazandim = false;
    }

    public void start_Game_with_false()
    {
        start_Game(false);
    }

    /// <summary>
    /// Only the room owner starts, and only with both players in: it throws one die for each player,
    /// never equal, into "d" with "sg". start_Game_Dices follows when the change comes back.
    /// </summary>
    public void start_Game(bool rematch)
    {
        if (rematch && RematchAccepted != null)
            RematchAccepted();
        if (!sahibim() || oda.PlayerList.Count < 2)
            return;
        int a = UnityEngine.Random.Range(1, 7), b = a;
        while (b == a)
            b = UnityEngine.Random.Range(1, 7);
        Vars.Instance.game_starter = true;
        GameManager.Instance.sfs.Send(new SetRoomVariablesRequest(new List<RoomVariable> { new SFSRoomVariable("d", "" + a + b), new SFSRoomVariable("sg", true) }));
    }

    /// <summary>
    /// The starter's dice are "d": its own die first. The opponent gets them as object message cmd 1,
    /// its own die first too, and whether it moves first.
    /// </summary>
    public void start_Game_Dices()
    {
        DiceManager.Instance.randomDice();
        int ben = Vars.Instance.dice1, o = Vars.Instance.dice2;
        SFSObject obj = new SFSObject();
        obj.PutInt("1", ben);
        obj.PutInt("2", o);
        obj.PutBool("myTurn", o > ben);
        objeGonder(1, obj);
        Vars.Instance.dice1 = o;
        Vars.Instance.dice2 = ben;
        Vars.Instance.myTurn = ben > o;
        startDices();
    }

    /// <summary>
    /// dice1 is the opponent's die, shown on the left, and dice2 ours; the higher one moves first,
    /// playing both.
    /// </summary>
    public void startDices()
    {
        PopupManager.closePops();
        yeniEl();
        Vars.Instance.gameStarted = true;
        if (skorA + skorB == 0 && StartedGame != null)
            StartedGame(Vars.Instance.lobbyname, Utils.getUserFlagVariable(GameManager.Instance.sfs.MySelf));
        if (OnGameStarted != null)
            OnGameStarted();
        DiceManager.Instance.playFirstDices(Vars.Instance.dice1, Vars.Instance.dice2, ilkZarlar);
    }

    void ilkZarlar()
    {
        if (Vars.Instance.myTurn)
            hamleleriBul(Vars.Instance.dice2, Vars.Instance.dice1);
    }

    public void updatePlayerList()
    {
        User r = rakip();
        Vars.Instance.oppname = r == null ? "" : r.Name;
        lbl_nameA.text = Vars.Instance.username;
        lbl_nameB.text = Vars.Instance.oppname;
    }

    public void updatePuans()
    {
        User r = rakip();
        lbl_puanA.text = Utils.numberFormat(Utils.getPuanVariable(GameManager.Instance.sfs.MySelf));
        if (r != null)
            lbl_puanB.text = Utils.numberFormat(Utils.getPuanVariable(r));
    }

    /// <summary>
    /// lp is "owner|c0,...,c27": checker counts by slot in the owner's numbering, its own checkers
    /// positive. The player named in "do" moves next.
    /// </summary>
    public void setPosition(string lp)
    {
        string[] p = lp.Split('|');
        string[] c = p[1].Split(',');
        bool ben = p[0] == Vars.Instance.username;
        PulManager.Instance.clearAllPuls();
        for (int s = 0; s < 28; s++)
        {
            int v = ben ? int.Parse(c[s]) : -int.Parse(c[s == 0 ? 25 : s == 25 ? 0 : s > 25 ? 53 - s : 25 - s]);
            if (v != 0)
                PulManager.Instance.spawnPul(s, v > 0 ? Constants.PUL_BLACK : Constants.PUL_WHITE, Math.Abs(v));
        }
        PulManager.Instance.reArrangeAllSlots(false);
        Vars.Instance.gameStarted = true;
        Vars.Instance.myTurn = false;
        if (Vars.Instance.dice_owner == Vars.Instance.username)
            activateMyTurnStart(Vars.Instance.dice_owner);
    }

    #endregion

    #region Dice and my turn

    public void rollDiceClicked()
    {
        btn_rollDice.gameObject.SetActive(false);
        kupButton.setEnabled(false);
        // The turn number keeps "d" changing when the same numbers come again.
        odaDegiskeni("d", "" + UnityEngine.Random.Range(1, 7) + UnityEngine.Random.Range(1, 7) + Vars.Instance.turnNumber);
    }

    public void rollDiceAct()
    {
        DiceManager.Instance.randomDice();
        DiceManager.Instance.setDicesNotPlayed();
        DiceManager.Instance.playRight(Vars.Instance.dice1, Vars.Instance.dice2, () => hamleleriBul(Vars.Instance.dice1, Vars.Instance.dice2));
    }

    public void setrakipDices_new()
    {
        DiceManager.Instance.randomDice();
        DiceManager.Instance.playLeft(Vars.Instance.dice1, Vars.Instance.dice2);
    }

    public void activateMyTurn(string sender, int movesCount)
    {
        Vars.Instance.myTurn = true;
        btn_rollDice.gameObject.SetActive(true);
        kupButton.setEnabled(Vars.Instance.kupval < 6 && (kupSahibi == "" || kupSahibi == Vars.Instance.username));
    }

    public void activateMyTurnStart(string sender)
    {
        hamleSureA = Vars.Instance.defhamleA;
        activateMyTurn(sender, 0);
    }

    public void activateMyTurnKup(string sender)
    {
        hamleSureA = Vars.Instance.defhamleA;
        Vars.Instance.myTurn = true;
    }

    /// <summary>
    /// Movements works on the mover's board: index 0 is our hit area, 1 to 24 our points counted
    /// from our far end, positive for our checkers. Its moves come back in our slot numbering.
    /// </summary>
    void hamleleriBul(int z1, int z2)
    {
        Vars.Instance.automove_rurnning = false;
        string[] b = Enumerable.Repeat("0", 28).ToArray();
        foreach (Pul p in PulManager.Instance.puls)
        {
            int i = p.slotNo == 27 ? 0 : p.slotNo > 0 && p.slotNo < 25 ? 25 - p.slotNo : -1;
            if (i >= 0)
                b[i] = (int.Parse(b[i]) + (p.color == Constants.PUL_BLACK ? 1 : -1)).ToString();
        }
        hamleler = new Movements().play(b, new[] { z1, z2 }).ToList();
        zarlar = z1 == z2 ? new List<int> { z1, z1, z1, z1 } : new List<int> { z1, z2 };
        hamlemat = "";
        Vars.Instance.turnNumber++;
        if (hamleler.Count == 0)
            siraBitti(3);
    }

    List<int> hedefler(int from)
    {
        return hamleler.SelectMany(h => h.Split(' ')).Where(l => l.StartsWith(from + "/")).Select(l => int.Parse(l.Split('/')[1])).Distinct().ToList();
    }

    /// <summary>
    /// Marks in green the slots the dragged checker may go to.
    /// </summary>
    public void startMovingPul(Pul pul, int slotNo)
    {
        foreach (int to in hedefler(slotNo == 27 ? 25 : slotNo))
            PulManager.Instance.getSlot(to).gameObject.GetComponentInChildren<Text>().color = Color.green;
    }

    /// <summary>
    /// A tap (not dragged) plays the checker with the larger die it can use. An illegal target sends
    /// it back. A white blot on the target goes to the hit area 26.
    /// </summary>
    public void pieceMove(Pul pul, int from, int to, bool dragged, bool auto)
    {
        int f = from == 27 ? 25 : from;
        List<int> h = hedefler(f);
        if (!dragged)
            to = h.Count > 0 ? h.Min() : from;
        if (!h.Contains(to))
        {
            PulManager.Instance.movePulToSlot(pul, from, true);
            PulManager.Instance.normalizeSlotTextColors();
            return;
        }
        Pul vurulan = to > 0 ? PulManager.Instance.getLastPiece(to) : null;
        if (vurulan != null && vurulan.color == Constants.PUL_WHITE)
            PulManager.Instance.movePulToSlot(vurulan, 26, true);
        PulManager.Instance.movePulToSlot(pul, to, true);
        PulManager.Instance.normalizeSlotTextColors();
        string leg = f + "/" + to;
        hamlemat += leg + " ";
        hamleler = hamleler.Where(x => x.Split(' ').Contains(leg)).Select(x => { List<string> l = x.Split(' ').ToList(); l.Remove(leg); return string.Join(" ", l); }).ToList();
        int z = zarlar.Contains(f - to) ? f - to : zarlar.Max();
        zarlar.Remove(z);
        DiceManager.Instance.setDicePlayed(z);
        if (hamleler.All(x => x == ""))
            siraBitti(2);
    }

    /// <summary>
    /// cmd 2 is a played turn, cmd 3 a turn without a legal move.
    /// </summary>
    void siraBitti(int cmd)
    {
        Vars.Instance.myTurn = false;
        hamleSureB = Vars.Instance.defhamleA;
        int e = PulManager.Instance.getPulsOfSlot(0).Count;
        SFSObject o = new SFSObject();
        o.PutInt("t", (int)sureA);
        if (cmd == 2)
        {
            o.PutUtfString("hamlemat", hamlemat);
            o.PutInt("e", e);
        }
        gameLog(cmd, o);
        DiceManager.Instance.setDicesPlayed();
        Vars.Instance.eli_kazandim = e == 15;
    }

    public bool toplayabilirmi()
    {
        return PulManager.Instance.getAllBlackPuls().All(p => p.slotNo < 7);
    }

    public Color colorForSlotNumber()
    {
        return Color.white;
    }

    #endregion

    #region The opponent's move

    public void setRakipTime(int t, string sender)
    {
        sureB = t;
    }

    /// <summary>
    /// The legs come in the opponent's numbering: its point n is our 25 - n, its 25 (hit area) our
    /// 26 and its 0 (collected) our 25. A black blot on the target goes to our hit area 27.
    /// </summary>
    public void rakipHamleNew(string sender, string hamlemat, int secondsPassed)
    {
        foreach (string leg in hamlemat.Split(' '))
        {
            if (leg == "")
                continue;
            string[] p = leg.Split('/');
            int f = int.Parse(p[0]), t = int.Parse(p[1]);
            int to = t == 0 ? 25 : 25 - t;
            Pul vurulan = to < 25 ? PulManager.Instance.getLastPiece(to) : null;
            if (vurulan != null && vurulan.color == Constants.PUL_BLACK)
                PulManager.Instance.movePulToSlot(vurulan, 27, true);
            PulManager.Instance.movePulToSlot(PulManager.Instance.getLastPiece(f == 25 ? 26 : 25 - f), to, true);
        }
        hamleSureA = Vars.Instance.defhamleA - secondsPassed;
    }

    public void doGameUpdate(Room room, int gamecmd)
    {
        if (gamecmd == 2)
            rakipHamleNew(room.GetVariable(SfsVars.senderName).GetStringValue(), room.GetVariable(SfsVars.hamlemat).GetStringValue(), 0);
    }

    #endregion

    #region Doubling cube

    void kupTiklandi()
    {
        kupButton.setEnabled(false);
        btn_rollDice.gameObject.SetActive(false);
        kupCevap(5);
    }

    public void popUp_Kup()
    {
        PopupManager.popup_double(LocalizedString.getText(Lang.Texts.doubleMessage), LocalizedString.getText(Lang.Texts.resign), kupKabul, kupRed, gameObject);
    }

    void kupKabul()
    {
        PopupManager.closePops();
        setKup(Vars.Instance.username);
        kupCevap(51);
    }

    void kupRed()
    {
        PopupManager.closePops();
        kupCevap(52);
    }

    void kupCevap(int cmd)
    {
        Vars.Instance.myTurn = false;
        hamleSureB = Vars.Instance.defhamleA;
        gameLog(cmd, new SFSObject());
    }

    /// <summary>
    /// The player who took the double owns the cube, and only the owner may double again.
    /// </summary>
    public void setKup(string owner)
    {
        kupSahibi = owner;
        kupButton.setKup(++Vars.Instance.kupval);
        kupButton.setKupLocation(owner);
    }

    #endregion

    #region Score and end

    public void set_Score(int a, int b, string sender, bool c)
    {
        skorA = a;
        skorB = b;
        oyunSonu = c;
        lbl_scoreA.text = a.ToString();
        lbl_scoreB.text = b.ToString();
    }

    public void resetScores()
    {
        set_Score(0, 0, Vars.Instance.username, false);
    }

    /// <summary>
    /// A declined double wins the cube's value. Otherwise a gammon (no white checker collected)
    /// doubles it, and a backgammon (a white checker still hit or in our home) triples it.
    /// </summary>
    public void eli_Kazandim(bool kupRed)
    {
        Vars.Instance.eli_kazandim = false;
        int kat = 1;
        if (!kupRed && PulManager.Instance.getPulsOfSlot(25).Count == 0)
            kat = PulManager.Instance.getAllWhitePuls().Any(p => p.slotNo < 7 || p.slotNo == 26) ? 3 : 2;
        eliBitti(kat << Vars.Instance.kupval, false);
    }

    public void sure_Bitti_Kazandim()
    {
        eliBitti(Math.Max(1, Vars.Instance.gamepoint - skorA), true);
    }

    /// <summary>
    /// The winner sends the new score, the loser's first: as gameLog cmd 7, or as object message 53
    /// when the loser's time ran out. c ends the match.
    /// </summary>
    void eliBitti(int puan, bool sureBitti)
    {
        bool son = skorA + puan >= Vars.Instance.gamepoint;
        SFSObject o = new SFSObject();
        o.PutInt("a", skorB);
        o.PutInt("b", skorA + puan);
        o.PutBool("c", son);
        if (sureBitti)
            objeGonder(53, o);
        else
            gameLog(7, o);
        set_Score(skorA + puan, skorB, Vars.Instance.username, son);
        endGame();
        notification.show(LocalizedString.getText(Lang.Texts.youWin), skorMetni(), "right");
        sonrakiEl();
    }

    /// <summary>
    /// sureBitti: our own time ran out, which loses the match; the opponent hears it as object
    /// message 8.
    /// </summary>
    public void eliKaybettim(bool showMessage, bool sureBitti)
    {
        if (sureBitti)
        {
            oyunSonu = true;
            objeGonder(8, new SFSObject());
        }
        endGame();
        if (showMessage)
            notification.show(LocalizedString.getText(Lang.Texts.youLost), skorMetni(), "right");
        sonrakiEl();
    }

    void sonrakiEl()
    {
        if (!oyunSonu && sahibim())
            Invoke("start_Game_with_false", 3f);
    }

    public void endGame()
    {
        Vars.Instance.gameStarted = false;
        Vars.Instance.myTurn = false;
        Vars.Instance.turnNumber = 0;
        Vars.Instance.resign_sended = false;
        btn_rollDice.gameObject.SetActive(false);
        kupButton.setEnabled(false);
        if (OnGameEnded != null)
            OnGameEnded();
    }

    public void oyunBitti()
    {
        oyunSonu = true;
        if (GameEnded != null)
            GameEnded();
    }

    public void popUp_Won(int w)
    {
        oyunBitti();
        sonuc(true, w, LocalizedString.getText(Lang.Texts.youWinXCoins));
    }

    public void popUp_Lost(int l)
    {
        sonuc(false, l, LocalizedString.getText(Lang.Texts.youLostXCoins));
    }

    void sonuc(bool kazandi, int coins, string mesaj)
    {
        GameResults gr = new GameResults();
        gr.isWinner = kazandi;
        gr.coins = coins;
        gr.message = mesaj.Replace("{x}", Utils.thousandSeperator(coins));
        PopupManager.popup_gameResults(gr, rematchClicked, exitClicked, gameObject, Vars.Instance.tournament_room == null);
    }

    void exitClicked()
    {
        Vars.Instance.exit_clicked = true;
        GameManager.Instance.sfs.Send(new LeaveRoomRequest());
        // initGame stopped hearing user variables for the game.
        GameManager.Instance.sfs.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, SmartFoxEvents.Instance.onUserVarsUpdate);
        // The lobby is joined afresh, its table list shown again.
        if (Vars.Instance.tournament_room == null)
            MainScreenManager.Instance.unsubscribeGroup(false);
        MainScreenManager.Instance.boardClosed();
    }

    #endregion

    #region Resign

    void resignClicked()
    {
        Popup_Resign p = PopupManager.popup_Resign(gameObject);
        // The prefab's buttons, for resign values 1 to 4.
        Button[] b = { p.btn_singleGame, p.btn_gammon, p.btn_backgammon, p.btn_entireMatch };
        for (int i = 0; i < 4; i++)
        {
            string v = (i + 1).ToString();
            b[i].onClick.AddListener(() => p.sendResign(v));
        }
    }

    /// <summary>
    /// The offer goes to the opponent as room variable "r"; it sets it back to 0 to decline.
    /// </summary>
    public void sendResign(string resignValue)
    {
        if (ResignedClicked != null)
            ResignedClicked(resignValue);
        Vars.Instance.resign_sended = true;
        pause_Game();
        odaDegiskeni(SfsVars.resignval, int.Parse(resignValue));
    }

    public void opponentWantsToResign()
    {
        Lang.Texts[] t = { Lang.Texts.singleGame, Lang.Texts.gammonX2, Lang.Texts.backgammonX3, Lang.Texts.entireMatch };
        PopupManager.popup_warningWithTwoButton(LocalizedString.getText(Lang.Texts.opponentWantingToResign) + "\n" + LocalizedString.getText(t[Vars.Instance.resign_val - 1]), teslimKabul, teslimRed, gameObject, true);
    }

    void teslimKabul()
    {
        PopupManager.closePops();
        int v = Vars.Instance.resign_val;
        eliBitti(v == 4 ? Math.Max(1, Vars.Instance.gamepoint - skorA) : v << Vars.Instance.kupval, false);
    }

    void teslimRed()
    {
        PopupManager.closePops();
        odaDegiskeni(SfsVars.resignval, 0);
        resume_Game();
    }

    #endregion

    #region Rematch

    void rematchClicked()
    {
        PopupManager.closePops();
        Vars.Instance.rematch_sended = true;
        objeGonder(91, new SFSObject());
        PopupManager.popup_message(LocalizedString.getText(Lang.Texts.waitinOpponet), gameObject);
    }

    public void popup_RematchOffer()
    {
        PopupManager.popup_RematchOffer(LocalizedString.getText(Lang.Texts.opponentOffersNewGame), rematchKabul, PopupManager.closePops, gameObject);
    }

    void rematchKabul()
    {
        objeGonder(92, new SFSObject());
        PopupManager.closePops();
        resetScores();
        Vars.Instance.rematch_sended = false;
        if (sahibim())
            start_Game(true);
        else
            onRematchAccept();
    }

    public void CancelRematch()
    {
        PopupManager.closePops();
        PopupManager.popup_message(LocalizedString.getText(Lang.Texts.youDontHaveCoins), gameObject);
    }

    public void onRematchAccept()
    {
        if (RematchAccepted != null)
            RematchAccepted();
    }

    #endregion

    #region Also

    public void pause_Game()
    {
        paused = true;
    }

    public void resume_Game()
    {
        paused = false;
    }

    public void connectionLost()
    {
        pause_Game();
        PopupManager.popup_connectionLost(LocalizedString.getText(Lang.Texts.connectionLost), GameManager.Instance.connectionLostResume, gameObject);
    }

    public void opponentLeave()
    {
        endGame();
        PopupManager.popup_message(LocalizedString.getText(Lang.Texts.opponentResigned), gameObject);
    }

    /// <summary>
    /// Emoji show by the sender's picture; text and phrases go to the chat list.
    /// </summary>
    public void addChat(User sender, string msg)
    {
        Sprite emoji = MainScreenManager.Instance.emoticonForChatMessage(msg);
        Image img = sender.IsItMe ? img_emojiA : img_emojiB;
        img.sprite = emoji;
        img.gameObject.SetActive(emoji != null);
        if (emoji != null)
            return;
        Chat_Cell cell = Utils.addGameObject("Chat_Cell", chatContainer).GetComponent<Chat_Cell>();
        cell.lbl_name.text = sender.Name;
        cell.setText(MainScreenManager.Instance.pharsesForChatMessage(msg) ?? msg);
    }

    void sendChat()
    {
        if (inp_chat.text != "")
            GameManager.Instance.sfs.Send(new PublicMessageRequest(inp_chat.text));
        inp_chat.text = "";
    }

    /// <summary>
    /// The room owner's board and dice items (room variables bid and did), or an item the opponent
    /// used: dice go to the left side, a board item dresses the checkers.
    /// </summary>
    public void changeOpponentAsset(int itemId)
    {
        PashaStoreItem item = PashaStore.Instance.actualItemPackage.getItemByID(itemId);
        DiceManager.Instance.setLeftDiceItem(item);
        if (tahta(item) == null)
            return;
        pashaStoreBoardItem = tahta(item);
        boardUsedFromstore = true;
        PulManager.Instance.reArrangeAllSlots(false);
    }

    void opponentClicked()
    {
        SFSObject o = new SFSObject();
        o.PutUtfString("cmd", "userinfo");
        o.PutUtfString("username", Vars.Instance.oppname);
        o.PutUtfString("format", "json");
        Utils.sendExtRequest("Api", o);
    }

    public void userInfoResponse(string member)
    {
        PopupManager.popup_userinfo(JSON.Parse(member), gameObject);
    }

    /// <summary>
    /// The coin packs need the store's own list, as on the main screen: on Android the device's
    /// billing answers for the active products ('grup_id_isoffer'); on iOS Unity IAP is set up first.
    /// </summary>
    public void productsResponse(string products)
    {
        Vars.Instance.products = JSON.Parse(products);
        if (Utils.isAndroid())
        {
            List<string> skus = new List<string>();
            for (int i = 0; i < Vars.Instance.products.Count; i++)
            {
                JSONNode p = Vars.Instance.products[i];
                if (p["status"].AsInt == 1)
                    skus.Add("'" + p["grup"].Value + "_" + p["id"].Value + "_" + p["isoffer"].Value + "'");
            }
            AndroidManager.Instance.getProducts("[" + string.Join(",", skus) + "]", showBuyCoins);
        }
        if (Utils.isIos())
        {
            if (Vars.Instance.purchaser == null)
                Vars.Instance.purchaser = new Purchaser();
            Vars.Instance.systemProducts = Vars.Instance.products;
            Vars.Instance.purchaser.initWithProducts(() => showBuyCoins(Vars.Instance.products));
        }
    }

    void showBuyCoins(JSONNode products)
    {
        Vars.Instance.systemProducts = products;
        PopupManager.popup_buyCoins(products, null, gameObject);
    }

    void storeClicked()
    {
        if (Vars.Instance.storePrices != null)
        {
            showStore();
            return;
        }
        SFSObject o = new SFSObject();
        o.PutUtfString("c", "l");
        Utils.sendExtRequest("vp", o);
    }

    public void showStore()
    {
        PashaStore.Instance.show(gameObject);
    }

    public void pushNotificationReceived(string title, string message, string lobby)
    {
        notification.show(title, message, "right");
    }

    #endregion
}
