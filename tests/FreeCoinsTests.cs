using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using Facebook.Unity;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

// Free coins, notifications, tutorials, analytics and the start-up popups (issue 12).
public class FreeCoinsTests
{
    static MainScreenManager M => MainScreenManager.Instance;
    static int Badge => M.btn_RewardedVideo.GetComponentInChildren<Badge>().number;

    // The game starts on a device (what it holds from before: saved prefs, a notification) and logs in; the
    // server's login data (dombili) carries the extra fields given.
    static void Enter(Action device = null, params (string, object)[] dombili)
    {
        Boot();
        device?.Invoke();
        Until(() => Vars.Instance.username != null);
        Run(1);
        Server("dombili", Obj(new (string, object)[] { ("tpw", 0), ("vp", "[]"), ("soi", ""), ("p", "[]"), ("tp", 0), ("ld", DateTime.Now.ToString()) }.Concat(dombili).ToArray()));
        Until(() => Sfs.LastExtension("productList") != null);
        Server("productList", Obj(("products", "[]")));
        Until(() => M.roomButtonsContainer.roomButtons.Count == 3);
        Run(1);
    }

    static ISFSObject Api(string cmd) => Sfs.Sent.OfType<ExtensionRequest>().Select(e => e.Parameters).LastOrDefault(p => p.GetUtfString("cmd") == cmd);

    // What the stand-ins log (analytics, the device's Java calls) while a runs.
    static string Log(Action a)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { a(); }
        finally { Console.SetOut(console); console.Write(log); }
        return log.ToString();
    }

    [Fact]
    public void Explore()
    {
        string log = Log(() => Enter(null, ("db", 1000), ("db_day", 3), ("db_fb", 4)));
        Console.WriteLine("BADGE " + Badge + " total " + Vars.Instance.totalDailyBonus + " daily " + Vars.Instance.dailyBonus);
        M.btn_RewardedVideo.onClick.Invoke();
        Run(0.5f);
        Popup_FreeCoins p = Popup<Popup_FreeCoins>();
        Console.WriteLine("locked " + p.txt_lockedVideo.gameObject.activeSelf);
        p.btn_daily.onClick.Invoke();
        Run(0.5f);
        Popup_Wheel w = Popup<Popup_Wheel>();
        Console.WriteLine("wheel " + w + " prizes " + string.Join(",", w.prizes) + " mega " + w.titleMega.activeSelf);
        Run(12);
        Console.WriteLine("addcoins " + Api("addcoins")?.GetInt("c") + " coins " + Vars.Instance.myCoins + " top " + TopPopup?.name);
        Console.WriteLine("BADGE " + Badge);
        PopupManager.closePops();
        Run(1);
        M.btn_collectNow.Button.onClick.Invoke();
        Console.WriteLine("cb sent " + (Api("cb") != null));
        Server("Api", Obj(("cmd", "cb"), ("s", "ok"), ("b", 5000), ("cb", 3600), ("cb_cnt", 2)));
        Run(4);
        Console.WriteLine("top " + TopPopup?.name + " " + Popup<Popup_Message>()?.textObject.text + " timer " + M.btn_collectNow.lbl_timer.text + " " + M.btn_collectNow.isCountdown);
        Console.WriteLine("lights " + string.Join(",", M.collectNowLights.GetComponentsInChildren<Image>().Select(i => i.sprite?.name)));
    }
}
