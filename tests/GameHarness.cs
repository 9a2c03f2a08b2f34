using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using com.amazon.device.iap.cpt;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;

// Starts the game as host/ does, and plays the server's part through the SmartFox stand-in.
public static class GameHarness
{
    public static SmartFox Sfs => GameManager.Instance.sfs;

    // The device answers the scene's AndroidManager, found by its name.
    public static AndroidManager Device => GameObject.Find("AndroidManager").GetComponent<AndroidManager>();

    // A fresh scene, server and game state; the lobby rooms are on the server before the start.
    public static void Boot(params string[] lobbies)
    {
        PlayerLoop.Reset();
        SmartFox.ResetServer();
        Facebook.Unity.FB.TestLogin(null, null);
        Facebook.Unity.FB.TestApiAnswer(null);
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && !t.ContainsGenericParameters)
                    f.SetValue(null, null);
        // The Amazon plugin outlives the scene: the last scene's AmazonManager stops listening.
        foreach (FieldInfo f in typeof(AmazonIapV2Impl).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(AmazonIapV2Impl.Instance, null);
        Vars.Instance = new Vars();
        PopupManager.popups = null;
        PopupManager.activeGameObject = null;
        PopupManager.forceUpdate = false;
        AddLobby("Acemi", 1);
        AddLobby("Usta", 2);
        SmartFox.AddRoom(Constants.ROOM_TOURNAMENTS, "default", false, 500, new SFSRoomVariable("lo", 3), new SFSRoomVariable("ta", 30), new SFSRoomVariable("tb", 12));
        for (int i = 0; i < lobbies.Length; i++) AddLobby(lobbies[i], 4 + i);
        Prefabs();
        Scene.Build();
        Board();
        Rows();
    }

    public static Room AddLobby(string name, int order) =>
        SmartFox.AddRoom(name, "default", false, 500, new SFSRoomVariable("lo", order), new SFSRoomVariable("min_bet", 100),
            new SFSRoomVariable("max_bet", 1000), new SFSRoomVariable("ta", 30), new SFSRoomVariable("tb", 12));

    // Boot, then the guest login: the device's part (device, run before the login, gives extra fields of the server's
    // post-login data), then the lobby.
    public static void Login(params string[] lobbies) => Login(null, lobbies);

    public static void Login(Func<(string, object)[]> device, params string[] lobbies)
    {
        Boot(lobbies);
        var extra = device?.Invoke() ?? new (string, object)[0];
        Until(() => Vars.Instance.username != null);
        Run(1);
        EnterLobby(3 + lobbies.Length, extra);
    }

    // The server's post-login data and product list, until the lobby shows its rooms.
    public static void EnterLobby(int rooms, params (string, object)[] extra)
    {
        Server("dombili", Obj(new (string, object)[] { ("tpw", 0), ("vp", "[]"), ("soi", ""), ("p", "[]"), ("tp", 0), ("ld", DateTime.Now.ToString()) }.Concat(extra).ToArray()));
        Until(() => Sfs.LastExtension("productList") != null);
        Server("productList", Obj(("products", "[]")));
        Until(() => MainScreenManager.Instance.roomButtonsContainer.roomButtons.Count == rooms);
        Run(1);
    }

    // In a lobby (its room button pressed) with the coins given, past the tutorials.
    public static void Lobby(double coins = 5000, string room = "Acemi")
    {
        Vars.Instance.showTutorials = false;
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("puan", coins));
        MainScreenManager.Instance.roomButtonsContainer.roomButtonByName(room).button.onClick.Invoke();
        Run(2);
    }

    // Rakip waits at his 3-point table in "Acemi" (with his extra room variables); I join it from the lobby's list, until
    // the board shows.
    public static Room RakipsTable(params RoomVariable[] his)
    {
        User rakip = SmartFox.AddUser("Rakip", new SFSUserVariable("puan", 3000.0));
        Room room = SmartFox.AddRoom("t_Rakip_1200", Constants.GROUP_PREFIX + "Acemi", true, 2, new RoomVariable[] { new SFSRoomVariable("gp", 3),
            new SFSRoomVariable("b", 100), new SFSRoomVariable("bl", 400), new SFSRoomVariable("pg", false), new SFSRoomVariable("o", "Rakip"),
            new SFSRoomVariable("gs", 0) }.Concat(his).ToArray());
        SmartFox.JoinUser(rakip, room);
        SFSArray list = new SFSArray();
        list.AddSFSObject(Obj(("id", room.Id), ("msp", 50), ("gs", 0), ("o", "Rakip"), ("pa", "Rakip"), ("pg", false), ("gp", 3), ("b", 100), ("bl", 400)));
        Server("arooms", Obj(("list", list)));
        MainScreenManager.Instance.roomCells[0].button.onClick.Invoke();
        Until(() => BoardScreenManager.Instance.showComplete);
        return room;
    }

    // He, the owner, starts: the opening dice, his first, in "d" with "sg", then as object message 1 to me.
    public static void Opening(Room room, int his, int mine)
    {
        SmartFox.SetRoomVariables(room, new SFSRoomVariable("d", "" + his + mine), new SFSRoomVariable("sg", true));
        Sfs.DeliverObjectMessage(room.PlayerList.First(u => u.Name == "Rakip"), Obj(("cmd", 1), ("1", his), ("2", mine), ("myTurn", mine > his)));
        Run(2);
    }

    public static void Server(string cmd, ISFSObject data, Room room = null)
    {
        Sfs.DeliverExtension(cmd, data, room);
        Run(0.2f);
    }

    public static SFSObject Obj(params (string key, object value)[] fields)
    {
        SFSObject o = new SFSObject();
        foreach (var (key, value) in fields)
        {
            switch (value)
            {
                case int i: o.PutInt(key, i); break;
                case long l: o.PutLong(key, l); break;
                case bool b: o.PutBool(key, b); break;
                case double d: o.PutDouble(key, d); break;
                case ISFSArray a: o.PutSFSArray(key, a); break;
                default: o.PutUtfString(key, (string)value); break;
            }
        }
        return o;
    }

    public static void Run(float seconds) => PlayerLoop.Run(seconds);

    public static void Until(Func<bool> done, float maxSeconds = 30)
    {
        if (!PlayerLoop.RunUntil(done, maxSeconds))
            throw new TimeoutException("the game did not get there");
    }

    public static GameObject TopPopup => PopupManager.popups?.LastOrDefault();

    public static string Message => Popup<Popup_NewBlack>()?.txt_message.text;

    // Presses a button of the newest message popup: 0 the first (approve), -1 the last.
    public static void PressPopup(int i = -1)
    {
        Button[] b = Popup<Popup_NewBlack>().buttonArea.GetComponentsInChildren<Button>();
        b[i < 0 ? b.Length + i : i].onClick.Invoke();
        Run(1);
    }

    // The client's last extension request whose "cmd" is cmd (as "Api" and "payment" carry it).
    public static ISFSObject Api(string cmd) => Sfs.Sent.OfType<ExtensionRequest>().Select(e => e.Parameters).LastOrDefault(p => p.GetUtfString("cmd") == cmd);

    // What the game and the stand-ins log (analytics, notifications, the device's Java calls, caught exceptions) while a runs.
    public static string Log(Action a)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { a(); }
        finally { Console.SetOut(console); console.Write(log); }
        return log.ToString();
    }

    // A web server on this machine: answer gives the body for a request's path and query (null: 404).
    public static HttpListener Web(out int port, Func<string, byte[]> answer)
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        HttpListener http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        http.Start();
        Task.Run(async () =>
        {
            while (http.IsListening)
            {
                HttpListenerContext c = await http.GetContextAsync();
                byte[] b = answer(c.Request.Url.PathAndQuery);
                c.Response.StatusCode = b == null ? 404 : 200;
                if (b != null) c.Response.OutputStream.Write(b, 0, b.Length);
                c.Response.Close();
            }
        });
        return http;
    }

    // The newest popup's T; a lookup that adds no blank T to a placeholder popup (as GetComponentInChildren would).
    public static T Popup<T>() where T : Component => PopupManager.popups?.Select(p => p ? p.GetComponentsInChildren<T>().FirstOrDefault() : null).LastOrDefault(c => c != null);

    // The prefab contents that the code looks up by name, as the prefab assets carry them.
    static void Prefabs()
    {
        foreach (Room room in SmartFox.Rooms)
        {
            RoomButton btn = Utils.GetRoomAssets(room.Name);
            Children(btn.gameObject, "Text", "RoomName", "BetLimits");
            btn.GetComponentsInChildren<Text>().First(t => t.name == "RoomName").text = room.Name;
            Children(btn.button.gameObject, "Text", "PlayersCount");
        }
        Children(Utils.getResourceGO("Popups/Popup_NewBlack").GetComponent<Popup_NewBlack>().buttonPrefab, "Image", "Background", "Icon");
        Children(Utils.getResourceGO("Popups/Popup_NewBlack").GetComponent<Popup_NewBlack>().buttonPrefab, "Text", "Text");
        Utils.getResourceGO("Popups/Popup_NewGame").GetComponent<Popup_NewGame>().drp_matchLength.captionText.text = "1";
        Utils.getResourceGO("Popups/Popup_Wheel").GetComponent<Popup_Wheel>().circles = new Sprite[10];
        Utils.getResourceGO("Popups/Popup_WheelRespin").GetComponent<Popup_WheelRespin>().circles = new Sprite[10];
        // The paged scrollers' page row (a layout group); the board selectors hold a page for each board.
        foreach (var (s, boards) in new[] { (Utils.getResourceGO("Popups/Popup_SelectBoard").GetComponent<Popup_SelectBoard>().boardSelecScroller, 3),
            (Utils.getResourceGO("Popups/Popup_Settings").GetComponent<Popup_Settings>().boardSelecScroller, 3),
            (Utils.getResourceGO("Popups/Popup_Leaderboard").GetComponent<Popup_Leaderboard>().mainScroller, 0) })
        {
            GameObject pages = new GameObject();
            pages.transform.SetParent(s.transform, false);
            pages.AddComponent<VerticalLayoutGroup>();
            Children(pages, "Image", Enumerable.Range(1, boards).Select(i => "board" + i).ToArray());
        }
        // The leaderboard: a label for each milestone of the settings, the rows' list with its first (kept) child, and a
        // scroll view without the occlusion component that the screen removes.
        LeaderBoardAssets la = Utils.getResourceGO("LeaderboardAssets").GetComponent<LeaderBoardAssets>();
        int milestones = JsonUtility.FromJson<Settings>(((TextAsset)Resources.Load("settings", typeof(TextAsset))).text).Milestones.Count;
        la.milestones = la.milestones.Take(milestones).ToArray();
        la.milestoneRewards = la.milestoneRewards.Take(milestones).ToArray();
        la.green_milestones = la.green_milestones.Take(milestones).ToArray();
        la.green_milestoneRewards = la.green_milestoneRewards.Take(milestones).ToArray();
        Children(la.top10_scrollContent, "", "header");
        GameObject scroll = new GameObject();
        scroll.transform.SetParent(la.transform, false);
        la.top10_scrollRect = scroll.AddComponent<ScrollRect>();
        // My profile: tabs and panels by name, the dice table's rows "66" to "11" with their count and percentage.
        MyProfileScreen ps = Utils.getResourceGO("MyProfileScreen").GetComponent<MyProfileScreen>();
        string[] tabs = { "myAccount", "games", "dices", "editProfile", "selectCountry" };
        ps.buttons = ps.buttons.Take(4).ToArray();
        ps.panels = ps.panels.Take(5).ToArray();
        for (int i = 0; i < 5; i++)
        {
            ps.panels[i].name = tabs[i];
            if (i < 4) ps.buttons[i].name = tabs[i];
        }
        for (int h = 6; h > 0; h--)
            for (int l = h; l > 0; l--)
            {
                GameObject row = new GameObject();
                row.name = "" + h + l;
                row.transform.SetParent(ps.dicesTable.transform, false);
                Children(row, "Text", "Text", "Text (1)");
            }
        Children(Utils.getResourceGO("CountryListCell").GetComponent<CountryListCell>().chk_select.gameObject, "Text", "TextObject");
        Children(Utils.getResourceGO("InvitableFriendCell").GetComponent<InvitableFriendCell>().chk_select.gameObject, "Text", "TextObject");
    }

    // The board's scene contents: points 1 (bottom right) to 24 (top right), collection areas 0 and 25, hit areas 27
    // and 26 on the bar, each with its number "Text" and "PulArea"; the checkers' parent; the dice's named positions.
    static void Board()
    {
        BoardScreenManager b = BoardScreenManager.Instance;
        float w = Screen.width / 14f, low = Screen.height / 4f, high = Screen.height * 0.75f;
        Slot At(int no, float x, float y, float width)
        {
            GameObject g = new GameObject(), area = new GameObject();
            g.name = "Slot_" + no;
            area.name = "PulArea";
            g.transform.SetParent(b.transform, false);
            area.transform.SetParent(g.transform, false);
            Children(g, "Text", "Text");
            g.transform.position = new Vector3(x, y, 0);
            g.rectTransform().sizeDelta = area.rectTransform().sizeDelta = new Vector2(width, Screen.height * 0.4f);
            Slot s = g.AddComponent<Slot>();
            s.slotNo = no;
            return s;
        }
        b.slots = Enumerable.Range(0, 24).Select(i => { int k = i < 12 ? i + 1 : 24 - i; return At(i + 1, Screen.width - k * w - (k > 6 ? w / 2 : 0), i < 12 ? low : high, w); }).ToArray();
        b.kirikArea_A = At(27, 7.25f * w, low, w / 2);
        b.kirikArea_B = At(26, 7.25f * w, high, w / 2);
        b.toplamaArea_A = At(0, Screen.width - w / 4, low, w / 2);
        b.toplamaArea_B = At(25, Screen.width - w / 4, high, w / 2);
        b.pulArea.name = "PulAreaMain";
        DiceManager d = DiceManager.Instance;
        foreach (var (side, container) in new[] { ("L", d.positionsLeftContainer), ("R", d.positionsRightContainer), ("C", d.positionsCenterContainer) })
            foreach (string t in new[] { "start_", "turn_", "end_" })
                Children(container, "", t + side + "_A_1", t + side + "_B_1");
    }

    // The lobby's table and tournament row prefabs: the row is the cell, with its named stripes (and the table row's
    // labels), and a lock on the table row's button.
    static void Rows()
    {
        RoomCell rc = MainScreenManager.Instance.roomCell.GetComponent<RoomCell>();
        TournamentCell tc = MainScreenManager.Instance.tournamentCell.GetComponent<TournamentCell>();
        rc.cell = rc.gameObject;
        tc.cell = tc.gameObject;
        string[] parts = { "PlayerA", "PlayerB", "MatchTo", "Bet", "BetLimit" };
        Children(rc.cell, "Image", parts);
        Children(rc.cell, "Text", parts);
        Children(rc.button.gameObject, "Image", "LockIcon");
        Children(tc.cell, "Image", parts.Concat(new[] { "Prize", "View" }).ToArray());
    }

    public static void Children(GameObject parent, string type, params string[] names)
    {
        foreach (string n in names)
        {
            GameObject c = new GameObject();
            c.name = n;
            c.transform.SetParent(parent.transform, false);
            if (type == "Text") c.AddComponent<Text>(); else if (type == "Image") c.AddComponent<Image>(); else c.AddComponent<RectTransform>();
        }
    }
}
