using System;
using System.Linq;
using System.Reflection;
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

    // A fresh scene, server and game state; the lobby rooms are on the server before the start.
    public static void Boot()
    {
        PlayerLoop.Reset();
        SmartFox.ResetServer();
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && !t.ContainsGenericParameters)
                    f.SetValue(null, null);
        Vars.Instance = new Vars();
        PopupManager.popups = null;
        PopupManager.activeGameObject = null;
        PopupManager.forceUpdate = false;
        AddLobby("Acemi", 1);
        AddLobby("Usta", 2);
        SmartFox.AddRoom(Constants.ROOM_TOURNAMENTS, "default", false, 500, new SFSRoomVariable("lo", 3), new SFSRoomVariable("ta", 30), new SFSRoomVariable("tb", 12));
        Prefabs();
        Scene.Build();
    }

    public static Room AddLobby(string name, int order) =>
        SmartFox.AddRoom(name, "default", false, 500, new SFSRoomVariable("lo", order), new SFSRoomVariable("min_bet", 100),
            new SFSRoomVariable("max_bet", 1000), new SFSRoomVariable("ta", 30), new SFSRoomVariable("tb", 12));

    // Boot, then the guest login: the server's post-login data and product list, until the lobby shows.
    public static void Login()
    {
        Boot();
        Until(() => Vars.Instance.username != null);
        Run(1);
        Server("dombili", Obj(("tpw", 0), ("vp", "[]"), ("soi", ""), ("p", "[]"), ("tp", 0), ("ld", DateTime.Now.ToString())));
        Until(() => Sfs.LastExtension("productList") != null);
        Server("productList", Obj(("products", "[]")));
        Until(() => MainScreenManager.Instance.roomButtonsContainer.roomButtons.Count == 3);
        Run(1);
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
                case ISFSObject s: o.PutSFSObject(key, s); break;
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

    public static T Popup<T>() where T : Component => PopupManager.popups?.Select(p => p ? p.GetComponentInChildren<T>() : null).LastOrDefault(c => c != null);

    // The prefab contents that the code looks up by name, as the prefab assets carry them.
    static void Prefabs()
    {
        foreach (Room room in SmartFox.Rooms)
        {
            RoomButton btn = Utils.GetRoomAssets(room.Name);
            Children(btn.gameObject, "Text", "RoomName", "BetLimits");
            Children(btn.button.gameObject, "Text", "PlayersCount");
        }
        Children(Utils.getResourceGO("Popups/Popup_NewBlack").GetComponent<Popup_NewBlack>().buttonPrefab, "Image", "Background", "Icon");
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
