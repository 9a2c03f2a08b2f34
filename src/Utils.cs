using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared helpers: formatting, resources, server requests, platform and user checks, purchases.
/// </summary>
public static class Utils
{
    public static Action getProductsOnComplete;
    public static Purchase_sfs lastPurchase;

    public delegate void ProductBought(string productId, int coins);
    public static event ProductBought OnProductBought;
    public static event Action OnCoinsBought;

    #region Platform and user

    public static bool isAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static bool isIos()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool isEditor()
    {
        return Application.platform == RuntimePlatform.OSXEditor;
    }

    /// <summary>
    /// The Android build for the Amazon Appstore, which bills through AmazonManager.
    /// </summary>
    public static bool isAmazon()
    {
        return isAndroid() && Constants.AMAZON;
    }

    /// <summary>
    /// This build is not the Facebook canvas build.
    /// </summary>
    public static bool forFacebook()
    {
        return false;
    }

    /// <summary>
    /// A player who is not signed in with Facebook plays as a guest.
    /// </summary>
    public static bool isGuest()
    {
        return !FB.IsLoggedIn;
    }

    /// <summary>
    /// User variable "mstatus" 2 marks a VIP member.
    /// </summary>
    public static bool isVip()
    {
        User me = GameManager.Instance.sfs.MySelf;
        return me != null && me.ContainsVariable("mstatus") && me.GetVariable("mstatus").GetIntValue() == 2;
    }

    public static bool isInternetAvailable()
    {
        return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
    }

    public static bool checkForPublishPermission()
    {
        return FB.IsLoggedIn;
    }

    public static string GetPlatform()
    {
        return Application.platform.ToString();
    }

    /// <summary>
    /// 1 Android, 2 iOS, 0 anything else.
    /// </summary>
    public static int GetPlatformCode()
    {
        return isAndroid() ? 1 : isIos() ? 2 : 0;
    }

    public static string getVersion()
    {
        return "1.0";
    }

    #endregion

    #region Logging and analytics

    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogEvent_GA(string category, string action, string label, long value)
    {
        GoogleAnalyticsV4.getInstance().LogEvent(category, action, label, value);
    }

    /// <summary>
    /// Base parameters sent with every analytics event; callers add their own keys.
    /// </summary>
    public static Dictionary<string, object> answersMainParameters()
    {
        return new Dictionary<string, object>
        {
            { "Platform", GetPlatform() },
            { "Version", getVersion() },
            { "Guest", isGuest() },
            { "Level", Vars.Instance.myLevel },
        };
    }

    public static void benchmarkStart()
    {
        Debug.Log("Benchmark " + DateTime.Now.ToString("HH:mm:ss.fff"));
    }

    public static void memCheckStart()
    {
        Debug.Log("Memory " + GC.GetTotalMemory(false));
    }

    public static void gc()
    {
        GC.Collect();
    }

    #endregion

    #region Resources and UI

    public static Sprite loadSprite(string name)
    {
        return Resources.Load(name, typeof(Sprite)) as Sprite;
    }

    public static AudioClip loadSound(string name)
    {
        return Resources.Load(name, typeof(AudioClip)) as AudioClip;
    }

    public static GameObject getResourceGO(string name)
    {
        return Resources.Load(name, typeof(GameObject)) as GameObject;
    }

    public static RoomButton GetRoomAssets(string roomName)
    {
        return Resources.Load("RoomButtons/" + roomName, typeof(RoomButton)) as RoomButton;
    }

    /// <summary>
    /// Instantiates the Resources prefab under parent.
    /// </summary>
    public static GameObject addGameObject(string prefab, GameObject parent)
    {
        return UnityEngine.Object.Instantiate(getResourceGO(prefab), parent.transform);
    }

    /// <summary>
    /// Instantiates the popup prefab Resources/Popups/name under parent.
    /// </summary>
    public static GameObject showPopup(string name, GameObject parent)
    {
        return addGameObject("Popups/" + name, parent);
    }

    public static void playSound(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
    }

    public static Color Color(int r, int g, int b)
    {
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    public static Color getCellColorLight()
    {
        return Color(255, 255, 255);
    }

    public static Color getCellColorDark()
    {
        return Color(235, 235, 235);
    }

    public static Size sizeOf(this GameObject go)
    {
        Rect r = go.GetComponent<RectTransform>().rect;
        return new Size(r.width, r.height);
    }

    public static Size screensize()
    {
        return new Size(Screen.width, Screen.height);
    }

    public static void deleteSpriteFromMemCache(Sprite sprite)
    {
        UnityEngine.Object.Destroy(sprite);
    }

    /// <summary>
    /// The picture shown in img as base64 PNG; empty when it shows none.
    /// </summary>
    public static string convertPictureToBase64(Image img)
    {
        Texture2D tex = img.sprite == null ? null : img.sprite.texture;
        return tex == null ? string.Empty : Convert.ToBase64String(tex.EncodeToPNG());
    }

    #endregion

    #region Text and numbers

    /// <summary>
    /// Short form, cut (not rounded) to one decimal: 950, 1.5K, 25K, 999.9K, 2M, 1.2B.
    /// </summary>
    public static string numberFormat(double n)
    {
        if (n >= 1000000000) return shortForm(n, 1000000000, "B");
        if (n >= 1000000) return shortForm(n, 1000000, "M");
        if (n >= 1000) return shortForm(n, 1000, "K");
        return n.ToString("0", CultureInfo.InvariantCulture);
    }

    static string shortForm(double n, double unit, string suffix)
    {
        return (Math.Floor(n * 10 / unit) / 10).ToString("0.#", CultureInfo.InvariantCulture) + suffix;
    }

    /// <summary>
    /// Groups thousands: 1234567 gives "1,234,567".
    /// </summary>
    public static string thousandSeperator(long n)
    {
        return n.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// First letter upper case, the rest lower case.
    /// </summary>
    public static string capitalize(this string s)
    {
        if (s.Length == 0) return s;
        return s.Substring(0, 1).ToUpper() + s.Substring(1).ToLower();
    }

    public static string toUpperCase(string s)
    {
        return s.ToUpper();
    }

    public static string toLowerCase(string s)
    {
        return s.ToLower();
    }

    /// <summary>
    /// The name from Vars.countryNames for the code, in either case; the code itself when it is not listed.
    /// </summary>
    public static string countryNameByCode(string code)
    {
        JSONNode names = Vars.Instance.countryNames;
        for (int i = 0; i < names.Count; i++)
        {
            if (string.Equals(names[i]["code"].Value, code, StringComparison.OrdinalIgnoreCase))
                return names[i]["name"].Value;
        }
        return code;
    }

    public static string getRoomTitle(string roomName)
    {
        string n = roomName.ToLower();
        if (n.Contains("beginner")) return LocalizedString.getText(Lang.Texts.roomTitle_beginner);
        if (n.Contains("gold")) return LocalizedString.getText(Lang.Texts.roomTitle_gold);
        if (n.Contains("high")) return LocalizedString.getText(Lang.Texts.roomTitle_highRoller);
        if (n.Contains("vip")) return LocalizedString.getText(Lang.Texts.roomTitle_vip);
        if (n.Contains("turnuva")) return LocalizedString.getText(Lang.Texts.roomTitle_tournaments);
        if (n.Contains("hyper")) return LocalizedString.getText(Lang.Texts.roomTitle_hyperGammon);
        return roomName;
    }

    /// <summary>
    /// Non-overlapping occurrences of part in str.
    /// </summary>
    public static int StringCount(string str, string part)
    {
        int count = 0;
        for (int i = str.IndexOf(part); i != -1; i = str.IndexOf(part, i + part.Length))
            count++;
        return count;
    }

    /// <summary>
    /// The elements from index start to the end.
    /// </summary>
    public static string[] Slice(string[] arr, int start)
    {
        return arr.Skip(start).ToArray();
    }

    /// <summary>
    /// A shuffled copy of arr.
    /// </summary>
    public static object RandomizeArray(Array arr)
    {
        Array a = (Array)arr.Clone();
        for (int i = a.Length - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            object t = a.GetValue(i);
            a.SetValue(a.GetValue(j), i);
            a.SetValue(t, j);
        }
        return a;
    }

    /// <summary>
    /// The first occurrence of each element, in order.
    /// </summary>
    public static ArrayList getUniqueArray(ArrayList arr)
    {
        ArrayList result = new ArrayList();
        foreach (object o in arr)
        {
            if (!result.Contains(o))
                result.Add(o);
        }
        return result;
    }

    /// <summary>
    /// Server times are "yyyy-MM-dd HH:mm:ss"; a malformed value throws.
    /// </summary>
    public static DateTime DateParse_ServerTime(string s)
    {
        return DateTime.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Seconds passed on the server's clock since the server time t.
    /// </summary>
    public static int gecenSure(string t)
    {
        DateTime serverNow = DateTime.Now.Subtract(Vars.Instance.serverTimeDiff);
        return (int)serverNow.Subtract(DateParse_ServerTime(t)).TotalSeconds;
    }

    #endregion

    #region URLs

    static string httpBase()
    {
        return "http://" + Vars.Instance.settings.Host + ":" + Vars.Instance.settings.HttpPort + "/";
    }

    /// <summary>
    /// The game's web API.
    /// </summary>
    public static string apiUrl()
    {
        return httpBase() + "api";
    }

    public static string profilePictureUrl(User user, int size = 180)
    {
        string ut = user != null && user.ContainsVariable("ut") ? user.GetVariable("ut").GetStringValue() : string.Empty;
        return profilePictureUrl(ut, user?.Name, size);
    }

    /// <summary>
    /// ut is the user's account type as the server lists it.
    /// </summary>
    public static string profilePictureUrl(string ut, string username, int size)
    {
        return httpBase() + "picture?u=" + Uri.EscapeDataString(username ?? string.Empty) + "&t=" + Uri.EscapeDataString(ut ?? string.Empty) + "&s=" + size;
    }

    /// <summary>
    /// Table rows give the user name, country and account type.
    /// </summary>
    public static string profilePictureUrl(string username, string country, string ut, int size)
    {
        return profilePictureUrl(ut, username, size);
    }

    public static string specialOfferBackgroundUrl()
    {
        return Vars.Instance.settings.assets_url + "specialoffer/" + Vars.Instance.activeSpecialOfferBackground + ".png";
    }

    #endregion

    #region Server

    /// <summary>
    /// gameLog and ExitGame name no game: they go to the joined game room's extension. Every other
    /// command goes to the zone's, wherever it is sent from.
    /// </summary>
    public static void sendExtRequest(string cmd, SFSObject obj)
    {
        Room room = cmd == "gameLog" || cmd == "ExitGame" ? GameManager.Instance.sfs.LastJoinedRoom : null;
        GameManager.Instance.sfs.Send(new ExtensionRequest(cmd, obj, room));
    }

    public static void joinRoomRequest(string room)
    {
        GameManager.Instance.sfs.Send(new JoinRoomRequest(room));
    }

    public static bool hasTicket(Room room)
    {
        return Vars.Instance.myTickets.Exists(t => t.tid == room.Id);
    }

    /// <summary>
    /// The user's coins, user variable "puan".
    /// </summary>
    public static double getPuanVariable(User user)
    {
        return user.ContainsVariable("puan") ? user.GetVariable("puan").GetDoubleValue() : 0;
    }

    public static string getUserFlagVariable(User user)
    {
        return user.ContainsVariable("c") ? user.GetVariable("c").GetStringValue() : string.Empty;
    }

    public static double getMyCoin()
    {
        return getPuanVariable(GameManager.Instance.sfs.MySelf);
    }

    /// <summary>
    /// Coins won on the client (the wheels): shown at once and reported to the server.
    /// </summary>
    public static void AddCoins(int coins)
    {
        Vars.Instance.myCoins += coins;
        SFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "addcoins");
        obj.PutInt("c", coins);
        sendExtRequest("Api", obj);
        MainScreenManager.Instance.myVarsUpdated();
    }

    public static void saveOpenAppCount()
    {
        PlayerPrefs.SetInt("openAppCount", Vars.Instance.openAppCount);
    }

    public static void sendPushRegisterId()
    {
        if (string.IsNullOrEmpty(Vars.Instance.pushRegisterId))
            return;
        SFSObject obj = new SFSObject();
        obj.PutUtfString("regid", Vars.Instance.pushRegisterId);
        obj.PutInt("o", GetPlatformCode());
        sendExtRequest("setUserVar", obj);
    }

    /// <summary>
    /// Sends the picked picture (Vars.lastEncoded) as the profile picture.
    /// </summary>
    public static void pictureSend()
    {
        SFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "updateinfo");
        obj.PutUtfString("i", Vars.Instance.lastEncoded);
        sendExtRequest("Api", obj);
    }

    /// <summary>
    /// A log line kept on the server, in the form AndroidManager.buyProduct uses.
    /// </summary>
    public static void sendLogMessage(string logname, string details)
    {
        SFSObject obj = new SFSObject();
        obj.PutUtfString("checklog", getVersion());
        obj.PutUtfString("logname", logname);
        obj.PutUtfString("u", Vars.Instance.username);
        obj.PutUtfString("details", details);
        sendExtRequest("setUserVar", obj);
    }

    public static void sendSysLog(string message, Exception e)
    {
        sendLogMessage("syslog", message + " / " + e);
    }

    #endregion

    #region Purchases

    /// <summary>
    /// Asks the server for the product list; onComplete runs when "productList" arrives.
    /// </summary>
    public static void getProducts(Action onComplete)
    {
        getProductsOnComplete = onComplete;
        sendExtRequest("productList", new SFSObject());
    }

    /// <summary>
    /// Hands a store purchase to the server for checking ("Api" payment). Without a connection it
    /// is kept in Vars.lastSuccessfullPurchase and sent again after the next login.
    /// </summary>
    public static void buySuccess(Purchase_sfs purchase)
    {
        lastPurchase = purchase;
        if (GameManager.Instance.sfs.MySelf == null)
        {
            Vars.Instance.lastSuccessfullPurchase = purchase;
            return;
        }
        Vars.Instance.lastSuccessfullPurchase = null;
        SFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "payment");
        obj.PutUtfString("version", purchase.version);
        obj.PutInt("p", purchase.p);
        obj.PutUtfString("o", purchase.o);
        obj.PutUtfString("s", purchase.s);
        obj.PutUtfString("request_id", purchase.request_id);
        sendExtRequest("Api", obj);

        JSONNode product = null;
        for (int i = 0; Vars.Instance.products != null && i < Vars.Instance.products.Count; i++)
        {
            if (Vars.Instance.products[i]["id"].AsInt == purchase.p)
                product = Vars.Instance.products[i];
        }
        if (product == null)
            return;
        // The product is named by its store id, grup_id_isoffer.
        if (OnProductBought != null)
            OnProductBought((string)product["grup"] + "_" + purchase.p + "_" + (string)product["isoffer"], product["coins"].AsInt);
        if ((string)product["grup"] == "coins" && OnCoinsBought != null)
            OnCoinsBought();
    }

    #endregion

    #region Facebook

    public static void FacebookFeed(string message, FacebookDelegate<IShareResult> callback)
    {
        FB.API("me/feed", HttpMethod.GET, result => callback(result as IShareResult), new Dictionary<string, string> { { "message", message } });
    }

    /// <summary>
    /// Prepares the "FbPost" request that shareOnFacebook sends.
    /// </summary>
    public static void createFBShareObject(Constants.ShareType type)
    {
        SFSObject obj = new SFSObject();
        obj.PutUtfString("type", type.ToString());
        obj.PutUtfString("link", Vars.Instance.shareLink);
        Vars.Instance.lastFBShareObject = obj;
    }

    #endregion
}
