using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Facebook.Unity;

/// <summary>
/// Scene singleton that exists before anything else reads it: loads the settings and the language,
/// owns the SmartFox client, logs in and keeps the connection alive, and holds the shared services.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public SmartFox sfs;
    public TimerManager timer = new TimerManager();
    public Tutorials tutorials;
    public Popup loginPopup;

    public AudioClip sound_applause;
    public AudioClip sound_drop;
    public AudioClip sound_pul;
    public AudioClip sound_take;
    public AudioClip sound_win;
    public AudioClip sound_zar;

    public string appName = "Backgammon";
    public string PARTNER_ID = "1";
    public string ITUNES_URL;
    public bool tablet;

    public int lastPingPong;
    public int trefresh_tmr;
    int idle;
    // The client that a login was sent on, and whether as the guest: a login is under way, or done, until the client is
    // replaced or the login fails.
    SmartFox loginSent;
    bool guestLoginSent;

    Dictionary<string, Sprite> images = new Dictionary<string, Sprite>();

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        TextAsset settings = (TextAsset)Resources.Load("settings", typeof(TextAsset));
        Vars.Instance.settings = JsonUtility.FromJson<Settings>(settings.text);
        Vars.Instance.countryNames = SimpleJSON.JSON.Parse(((TextAsset)Resources.Load("countries", typeof(TextAsset))).text);
        LocalizedString.changeLanguage(LocalizedString.Languages.en);
        sfs = new SmartFox();
        addSmartFoxListeners();
    }

    void Start()
    {
        FB.Init(null);
        if (Utils.isAndroid())
        {
            AndroidManager.Instance.init();
            AndroidManager.Instance.getUniqueID();
        }
        showLoginPopup(0);
        connect();
        InvokeRepeating("everySecond", 1f, 1f);
    }

    void Update()
    {
        sfs.ProcessEvents();
    }

    // Timers tick, the tournament view refreshes and the connection is checked once a second.
    void everySecond()
    {
        timer.tick();
        trefresh_tmr++;
        if (trefresh_tmr >= Vars.Instance.settings.UpdateInterval && Vars.Instance.tournament_room != null)
        {
            MainScreenManager.Instance.showTournament_delayed(Vars.Instance.tournament_room);
        }
        // lastPingPong counts the seconds since the lag monitor was last heard, idle those since the
        // last ping was answered: a silent lag monitor or the idle time makes the client ping once.
        lastPingPong++;
        idle++;
        if ((lastPingPong == Vars.Instance.settings.PingPongCheckInterval || idle == Vars.Instance.settings.IdleTime) && sfs.MySelf != null)
        {
            sendPing();
        }
    }

    void connect()
    {
        sfs.Connect(Vars.Instance.settings.Host, Vars.Instance.settings.Port);
    }

    public void addSmartFoxListeners()
    {
        SmartFoxEvents e = SmartFoxEvents.Instance;
        sfs.AddEventListener(SFSEvent.CONNECTION, e.onConnection);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, e.onConnectionLost);
        sfs.AddEventListener(SFSEvent.CONNECTION_RETRY, e.OnConnectionRetry);
        sfs.AddEventListener(SFSEvent.CONNECTION_RESUME, e.OnConnectionResume);
        sfs.AddEventListener(SFSEvent.CONNECTION_ATTEMPT_HTTP, e.onConnectionAttemp);
        sfs.AddEventListener(SFSEvent.SOCKET_ERROR, e.onSocketError);
        sfs.AddEventListener(SFSEvent.LOGIN, e.onLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, e.onLoginError);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN, e.onJoin);
        sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, e.onJoinError);
        sfs.AddEventListener(SFSEvent.USER_ENTER_ROOM, e.onUserEnterRoom);
        sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, e.onUserLeaveRoom);
        sfs.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, e.onUserVarsUpdate);
        sfs.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, e.onRoomVarsUpdate);
        sfs.AddEventListener(SFSEvent.ROOM_ADD, evt => MainScreenManager.Instance.onRoomAdded(evt));
        sfs.AddEventListener(SFSEvent.ROOM_REMOVE, e.onRoomRemoved);
        sfs.AddEventListener(SFSEvent.ROOM_FIND_RESULT, e.onRoomFindResult);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e.onExtensionResponse);
        sfs.AddEventListener(SFSEvent.OBJECT_MESSAGE, e.onObjectMessage);
        sfs.AddEventListener(SFSEvent.PUBLIC_MESSAGE, e.onPublicMessage);
        sfs.AddEventListener(SFSEvent.ROOM_GROUP_SUBSCRIBE, e.onGroupSubscribed);
        sfs.AddEventListener(SFSEvent.ROOM_GROUP_UNSUBSCRIBE, e.onGroupUnsubscribed);
        sfs.AddEventListener(SFSEvent.ROOM_GROUP_SUBSCRIBE_ERROR, e.onGroupSubscribeError);
    }

    public void removeListeners()
    {
        sfs.RemoveAllEventListeners();
    }

    /// <summary>
    /// Logs in with the Facebook token when signed in, otherwise as the guest id the game keeps.
    /// </summary>
    public void onConnection(BaseEvent evt)
    {
        SFSObject data = new SFSObject();
        data.PutUtfString("v", Utils.getVersion());
        data.PutInt("o", Utils.GetPlatformCode());
        loginSent = sfs;
        guestLoginSent = !FB.IsLoggedIn;
        if (FB.IsLoggedIn)
        {
            sfs.Send(new LoginRequest(AccessToken.CurrentAccessToken.UserId, AccessToken.CurrentAccessToken.TokenString, Vars.Instance.settings.Zone, data));
        }
        else
        {
            sfs.Send(new LoginRequest(guestId(), string.Empty, Vars.Instance.settings.Zone, data));
        }
    }

    string guestId()
    {
        string id = PlayerPrefs.GetString("guestId");
        if (id == string.Empty)
        {
            id = string.IsNullOrEmpty(Vars.Instance.androidUniqueID) ? Guid.NewGuid().ToString("N") : Vars.Instance.androidUniqueID;
            PlayerPrefs.SetString("guestId", id);
        }
        return id;
    }

    public void onLoginError(BaseEvent evt)
    {
        loginSent = null;
        PopupManager.closeLoading();
        PopupManager.popup_message((string)evt.Params["errorMessage"], MainScreenManager.Instance.gameObject);
    }

    /// <summary>
    /// The login popup, shown after delay seconds: a guest button and a Facebook button.
    /// </summary>
    public void showLoginPopup(int delay)
    {
        Invoke("loginPopupShow", delay);
    }

    void loginPopupShow()
    {
        Popup_NewBlack p = PopupManager.popup_messageWithButton(LocalizedString.getText(Lang.Texts.welcomeMessage), null, null, MainScreenManager.Instance.gameObject);
        // Stays under other popups until the login completes and removes it.
        p.canRemove = false;
        loginPopup = p;
        p.showHeader(false);
        p.addButton(LocalizedString.getText(Lang.Texts.loginAsGuest), loginAsGuest);
        p.showFacebookButton(facebookClicked);
        p.btn_facebook.GetComponentInChildren<Text>().text = LocalizedString.getText(Lang.Texts.connectToFacebook);
    }

    // While a login is under way or done, the guest waits for the lobby, and Facebook switches a guest to the Facebook user.
    void loginAsGuest()
    {
        Vars.Instance.guestClicked = true;
        if (loginSent != sfs)
            login();
    }

    void facebookClicked()
    {
        if (loginSent != sfs)
            loginWithFacebook();
        else if (guestLoginSent)
        {
            loginPopup.remove();
            MainScreenManager.Instance.logoutAndLogin();
        }
    }

    void login()
    {
        PopupManager.popup_loading(MainScreenManager.Instance.gameObject);
        if (sfs.IsConnected)
            onConnection(null);
        else
            connect();
    }

    public void loginWithFacebook()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email", "user_friends" }, delegate (ILoginResult result)
        {
            if (FB.IsLoggedIn)
                login();
            else
                PopupManager.closeLoading();
        });
    }

    /// <summary>
    /// The lost-connection popup's button: a new client connects and logs in again.
    /// </summary>
    public void connectionLostResume()
    {
        Vars.Instance.connectionLostShown = false;
        PopupManager.closePops();
        sfs = new SmartFox();
        addSmartFoxListeners();
        login();
    }

    public void sendPing()
    {
        Utils.sendExtRequest("ping", new SFSObject());
    }

    public void resetIdle()
    {
        idle = 0;
    }

    /// <summary>
    /// The lobby's player counts: each key of the response is a room name, its value the count.
    /// </summary>
    public void userCountsChanged(BaseEvent evt)
    {
        SFSObject data = (SFSObject)evt.Params["params"];
        Hashtable hash = new Hashtable();
        foreach (string key in data.GetKeys())
        {
            hash[key] = data.GetInt(key);
        }
        MainScreenManager.Instance.onUserCountChange(hash);
    }

    public void updateMyCoins()
    {
        Vars.Instance.myCoins = Utils.getMyCoin();
        MainScreenManager.Instance.myVarsUpdated();
    }

    public void getPlayerPrefs()
    {
        Vars.Instance.showTutorials = PlayerPrefs.GetInt(Constants.PREFS_TUTORIAL_SHOWED) == 0;
        Vars.Instance.showTutorials_leaderboard = PlayerPrefs.GetInt(Constants.PREFS_TUTORIAL_LEADERBOARD_SHOWED) == 0;
        if (PlayerPrefs.GetInt("selectedBoard") > 0)
        {
            Vars.Instance.activeBoard = "board" + PlayerPrefs.GetInt("selectedBoard");
        }
    }

    /// <summary>
    /// Android only: the daily reminder and one alarm for each tournament date in the settings.
    /// </summary>
    public void setAlarms()
    {
        if (!Utils.isAndroid())
            return;
        AndroidManager.Instance.setDailyAlarm();
        string[] dates = Vars.Instance.settings.TournamentDateStrings;
        for (int i = 0; i < dates.Length; i++)
        {
            AndroidManager.Instance.setAlarm(dates[i], Vars.Instance.settings.tournamentAlarmMessage, "tournament", i, Constants.ROOM_TOURNAMENTS);
        }
    }

    public void quitApplication()
    {
        Application.Quit();
    }

    /// <summary>
    /// Loads the picture at url into img. Pictures are kept by url, so a later call shows them at
    /// once; refresh downloads again. show turns img on once its picture is set.
    /// </summary>
    public void downloadImage(string url, Image img, bool show = false, bool refresh = false)
    {
        StartCoroutine(download(url, img, show, refresh));
    }

    IEnumerator download(string url, Image img, bool show, bool refresh)
    {
        if (refresh || !images.ContainsKey(url))
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
                yield break;
            Texture2D texture = new Texture2D(1, 1);
            www.LoadImageIntoTexture(texture);
            images[url] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        if (img == null)
            yield break;
        img.sprite = images[url];
        if (show)
            img.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sends query to the game's web API and hands the answer's text to callback.
    /// </summary>
    public void getUrlXMLContent_async(string query, Action<string> callback)
    {
        StartCoroutine(getUrlContent(Utils.apiUrl() + "?" + query, callback));
    }

    IEnumerator getUrlContent(string url, Action<string> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
            callback(www.text);
    }
}
