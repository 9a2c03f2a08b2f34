/*
 * Runs the lobby screen of a networked backgammon client, built on Unity UI, DOTween and the
 * SmartFoxServer client. Start wires the bar and side-menu buttons. dombiliCompleted restores item
 * selections, VIP labels and the collect-bonus button, then marks the user logged in. The screen
 * then slides between the room-button grid, the room list of a lobby group, the tournament
 * container and the board. Server replies come back through public callbacks such as
 * productsResponse, showMyInfo, showLeaderboard_new and the onRoom* handlers, and fields plus the
 * shared Vars singleton decide where each reply goes. Startup popups are kept as a stack in
 * startupPopups, and every popupClosed call pops the next one.
 */
using Analytics;
using ChartboostSDK;
using DG.Tweening;
using Facebook.Unity;
using Fabric.Answers;
using SimpleJSON;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Requests.Game;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Kept as a single reachable instance: Awake stores the first instance it sees, and the Instance
/// getter builds a bare GameObject with this component if none exists yet. Most state lives either
/// in the fields below or in Vars.Instance, and many methods read both, so the order in which
/// server callbacks arrive matters.
/// </summary>
public class MainScreenManager : MonoBehaviour
{
    /// <summary>
    /// Horizontal scroller of room cells. Update reads its normalized position every frame to
    /// decide which arrow buttons to show, and each arrow click moves it by half the scrollable
    /// range.
    /// </summary>
    public ScrollRect roomCellsScroller;
    public Button roomListButton_next;
    public Button roomListButton_prev;
    public Sprite Menu_top_vip;
    public Sprite Menu_top_normal;
    public CoinShine coinShine;
    public GameObject collectNowLights;
    public ItemGroup selectedGroup;
    public GameObject bottomWheel;
    /// <summary>
    /// Looked up by name in Start instead of being assigned in the inspector, so the scene must
    /// contain an object named "btn_newGame".
    /// </summary>
    private GameObject btn_newGame;
    public Button btn_RewardedVideo;
    public Image mainBackground;
    public CanvasGroup mainBackground2;
    public CanvasGroup loginBackground;
    public CanvasGroup tournamentBackground;
    public SideMenu sideMenu;
    public TitleBar roomTitleBar;
    public CoinsParticles CollectCoinsParticles;
    public CollectButton btn_collectNow;
    private bool isPaused = false;
    public GameObject roomCell;
    public GameObject tournamentCell;
    private string subscribedGroup;
    /// <summary>
    /// Cells for the game rooms of the current lobby. addRoomCell caps the list at 10, and after
    /// that it reuses a closed cell instead of adding a new one. clearRoomList replaces the list
    /// with an empty one.
    /// </summary>
    public List<RoomCell> roomCells;

    /// <summary>
    /// Cells for the tournament rooms. Cells are added by addTournamentRoomCell and dropped by
    /// clearTournamentCells once they report inactive.
    /// </summary>
    public List<TournamentCell> tournamentRoomCells;
    /// <summary>
    /// True once the room list of a lobby is shown (roomListShown) and false when the room-button
    /// grid is back (showRoomContainer, hideAllComplete). Escape uses it to choose between going
    /// back and asking to quit, and hideAll uses it to pick which container to slide away.
    /// </summary>
    private bool backAvailable;

    public GameObject btn_newgame_container;
    public RoomButtonsContainer roomButtonsContainer;

    public GameObject topBarProfile;
    private float topBarProfile_X;
    private GameObject btn_newgame_back;
    /// <summary>
    /// Backing field for Instance. Awake sets it only when it is still null, so a second component
    /// does not replace the first.
    /// </summary>
    private static MainScreenManager instance;

    public GameObject roomListScroller;
    public GameObject roomListContainer;
    public GameObject roomListMainArea;

    public GameObject topBar;
    public GameObject bottomBar;

    public Button btn_special_offer;
    public GameObject btn_specialOffer_container;
    public GameObject specialOfferParticles;

    public Button btn_buyCoins;
    public Button sidebtn_buyCoins;

    public Button btn_leaderboard;
    private SideMenuButton sidebtn_inviteFriends;
    public Button sideMenu_vipButton;
    public Text sideMenu_vipButtonText;
    public Button sideMenu_vipExtendButton;
    public Text sideMenu_vipExtendButtonText;
    public Image sideMenuHeader;
    public Button btn_vip;
    public Text lbl_roomTitle;
    /// <summary>
    /// Static hooks fired just before the matching action runs. Each one is null-checked at its
    /// call site, so leaving one unassigned is allowed.
    /// </summary>
    public static PlayerReward OnCollectCoins;
    public static PlayerReward OnWatchVideos;
    public static PlayerReward OnDailyLoginSpin;
    public static PlayerReward OnInviteFriends;
    public static ScreenOpened OnBuyCoinsScreenOpened;
    public static ScreenOpened OnFreeCoinsScreenOpened;
    /// <summary>
    /// Callback stored by showBlack and run once by blackClicked. Only one is kept, so a second
    /// showBlack replaces the first.
    /// </summary>
    private UnityAction onBlackClicked;

    public Notification notification;
    /// <summary>
    /// Used as a stack of popup keys: showNextStartupPopup takes the last element first. For
    /// example, with ["bonus"] already queued, receiving [A, B] gives [bonus, A, B], which is
    /// reversed to [B, A, bonus]. The popups then show in the order bonus, A, B.
    /// </summary>
    public List<string> startupPopups;
    public Text txt_coins;
    public Button btn_store;
    public Image black;
    public bool isTournamentShown = false;
    public Image mileStoneBadge;
    /// <summary>
    /// Copy of a rejected feedback form, kept so reOpenFeedback can refill the new popup with what
    /// the user typed.
    /// </summary>
    private Feedback feedback;
    private string pushStr;
    private string pushStr2;
    /// <summary>
    /// Set by showContactForm just before it sends the "info" request. showMyInfo clears it and
    /// opens the contact form instead of the profile screen.
    /// </summary>
    private bool contactFormRequired = false;
    /// <summary>
    /// True while the collect-coins particle animation runs. bonusAdded holds back the startup
    /// popups during that time, and closing the bonus popup clears the flag.
    /// </summary>
    public bool collectNowRunning = false;
    public Popup_Wheel wheelForCollect;
    /// <summary>
    /// When set, the next showMyInfo reply only consumes the data and then clears the flag; neither
    /// the contact form nor the profile screen opens.
    /// </summary>
    private bool showInfoDisabled = false;
    private bool newGameButtonActive = false;
    public User currentUser;
    /// <summary>
    /// Checked when the buy-coins or invite-friends popup closes. If set, it is cleared and the
    /// bonus popup for Vars.Instance.added_bonus is shown.
    /// </summary>
    private bool newBonusAdded = false;
    /// <summary>
    /// Bonus amounts matching the "bonus" entries in startupPopups. They are consumed from the
    /// front, one for each "bonus" popup shown.
    /// </summary>
    private List<int> bonuses;
    /// <summary>
    /// True while a startup popup or the lobby tutorial is on screen. runStartupPopups does nothing
    /// while it is set.
    /// </summary>
    private bool startupPopupsShowing = false;
    /// <summary>
    /// Recomputed every frame in Update from wheelIsActive and formIsActive. While it is true,
    /// Escape is ignored.
    /// </summary>
    public bool disableEscape = false;
    private bool wheelIsActive = false;
    /// <summary>
    /// Retry counter for checkForJoinedTournament. It allows up to 10 retries 0.5 s apart (about 5
    /// s) while the joined tournament room has not arrived yet, and is reset to 0 on success or
    /// when it gives up.
    /// </summary>
    private int checkJoinedTournament = 0;

    /// <summary>
    /// Starts true and is cleared when the invite or buy-coins popup closes. While it is true, an
    /// empty invitable-friends reply closes the loading popup instead of opening an empty invite
    /// popup.
    /// </summary>
    private bool invitePopupShown = true;
    public Room selectedTournamentRoom = null;
    public TournamentCell selectedTournamentCell = null;
    private List<List<List<string>>> arr_tables;
    private List<MatchTemp> matchTemps;
    private bool isBigTournament;
    /// <summary>
    /// One sortable row for the tournament list, built by refreshTournamentList. The prize is cast
    /// to int, so 2500.9 is stored as 2500.
    /// </summary>
    public class TournamentsArray
    {
        public int ts;
        public int tmaxplayer;
        public Room room;
        public int prize;
        public TournamentsArray(int ts, int tmaxplayer, Room room, double prize)
        {
            this.ts = ts;
            this.tmaxplayer = tmaxplayer;
            this.room = room;
            this.prize = (int)prize;
        }
    }
    /// <summary>
    /// Reset to a new empty list by clearTournamentViews whenever the tournament view closes.
    /// </summary>
    List<Tournament_Match> tournament_matchs = null;
    /// <summary>
    /// State of the tournament registration in progress. regTournament and regProtectedTournament
    /// set these fields, the password check and the purchase flow read them, and buyTournament and
    /// regTournamentComplete clear them.
    /// </summary>
    private double clickedTournamentEp;
    private Room clickedTournamentRoom;
    private string clickedTournamentProductId;
    private int clickedTournamentId;
    private int enteredTournamentPassword;
    /// <summary>
    /// Counter increased whenever a cell is disabled or gets a second player, and passed to the
    /// cell. replaceClosedRoom reuses the closed cell with the smallest order, which is the one
    /// closed longest ago.
    /// </summary>
    private int roomOrder = 0;

    /// <summary>
    /// Stops showMyInfo from opening a second profile screen. It is cleared when MyProfileScreen
    /// raises closedProfileScreen.
    /// </summary>
    private bool showingProfileScreen = false;
    /// <summary>
    /// A single slot holding the handler for the next product list. Each purchase flow sets it
    /// before calling Utils.getProducts, and productsResponse calls it and then clears it. A flow
    /// started before the reply arrives replaces the earlier handler.
    /// </summary>
    private Action<JSONNode> productResponseCallback;
    private bool specialOfferExist;
    public List<TournamentsArray> arr_tournaments;
    /// <summary>
    /// Guard set by refreshTournamentList and cleared by clearTournamentCells, so a second rebuild
    /// cannot start while one is in progress.
    /// </summary>
    private bool tournamentRefreshing;
    /// <summary>
    /// Guard set by refreshTournaments and cleared by clearTournamentCells. It keeps the
    /// cell-rebuild step from running twice at once.
    /// </summary>
    private bool refreshTournamentsProcessing;
    /// <summary>
    /// The cell passed to canExitGame. closeMyGame later removes it after leaving the room.
    /// </summary>
    private RoomCell myGame;
    private bool tokenSent;
    public bool formIsActive;
    public string lastClickedRoomname;
    /// <summary>
    /// Set once any startup popup has been shown. After that, startupPopupsReceived ignores new
    /// lists from the server.
    /// </summary>
    private bool startupPopupsShown;
    /// <summary>
    /// Lazy accessor. If no instance has been registered yet, it creates an empty GameObject and
    /// adds this component, which then runs Awake and registers itself.
    /// </summary>
    public static MainScreenManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject();
                instance = go.AddComponent<MainScreenManager>();
            }

            return instance;
        }
    }
    /// <summary>
    /// Hands the updated Room to the first cell with the same Id. If no cell matches, nothing
    /// happens.
    /// </summary>
    public void replaceTournamentRoom(Room troom)
    {
        if (tournamentRoomCells != null && tournamentRoomCells.Count > 0)
        {
            foreach (TournamentCell tc in tournamentRoomCells)
            {
                if (tc.room.Id == troom.Id)
                {
                    tc.replaceRoom(troom);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Raises Vars.Instance.newVersionAvailable, which keeps showNextStartupPopup from running. A
    /// value of 1 opens the optional popup with a "later" choice; any other value opens the popup
    /// that only offers updating.
    /// </summary>
    public void newVersionAvailable(int v)
    {
        Vars.Instance.newVersionAvailable = true;
        if (v == 1)
        {
            PopupManager.popup_update_optional(LocalizedString.getText(Lang.Texts.newVersionAvailable), updateLater, goToUpdate, gameObject);
        }
        else
        {
            PopupManager.popup_update(LocalizedString.getText(Lang.Texts.newVersionAvailable), goToUpdate, gameObject);
        }
    }

    /// <summary>
    /// Clears the version flag so startup popups can run again. The update popup is found by its
    /// name and renamed to "pop" before closePops runs.
    /// </summary>
    public void updateLater()
    {
        Vars.Instance.newVersionAvailable = false;
        PopupManager.popups.Find(p => p.name == PopupManager.POPUP_UPDATE).name = "pop";
        PopupManager.closePops();
    }

    /// <summary>
    /// Records the side-menu opening in Flurry, with the platform name, and in Google Analytics.
    /// </summary>
    public void sideMenuOpened()
    {
        Analytics.Flurry.Instance.LogEvent("SideMenuOpen", new Dictionary<string, string>()
        {
            {"platform",Application.platform.ToString()}
        });
       
        Utils.LogEvent_GA("Popups", "SideMenuOpen", "SideMenuOpen", 1);
    }
    /// <summary>
    /// The literal "market" opens the platform store through goToMarket; any other string is opened
    /// as a URL.
    /// </summary>
    public void redirectToLink(string link)
    {
        if (link == "market")
        {
            goToMarket();
        }
        else
        {
            Application.OpenURL(link);
        }
    }
    /// <summary>
    /// On Android it opens the store listing and then quits the app. On iOS it only opens
    /// ITUNES_URL. Other platforms do nothing.
    /// </summary>
    public void goToUpdate()
    {
        if (Utils.isAndroid())
        {
            AndroidManager.Instance.openMarket();
            GameManager.Instance.quitApplication();
        }
        else if (Utils.isIos())
        {
            Application.OpenURL(GameManager.Instance.ITUNES_URL);
        }
    }

    public void goToMarket()
    {
     
        if (Utils.isAndroid())
        {
            AndroidManager.Instance.openMarket();
        }
        else if (Utils.isIos())
        {
            Application.OpenURL(GameManager.Instance.ITUNES_URL);
        }
    }
    /// <summary>
    /// Turns the register button back on for the cell of Vars.Instance.registeredTournamentId. Any
    /// exception, such as a null cell list, is swallowed.
    /// </summary>
    public void tournamentCantRegister()
    {
        try
        {
            foreach (TournamentCell tc in tournamentRoomCells)
            {
                if (tc.room.Id == Vars.Instance.registeredTournamentId)
                {
                    tc.enableRegisterButton();
                }
            }
        }
        catch (Exception e)
        {

        }
    }
    /// <summary>
    /// Runs a delegate after a delay through a coroutine on this component. The delegate is called
    /// with DynamicInvoke, so args must match its parameters.
    /// </summary>
    private void SetTimeout(float delayInSeconds, Delegate method, params object[] args)
    {
        StartCoroutine(TimeOut(delayInSeconds, method, args));
    }

    private IEnumerator TimeOut(float delayInSeconds, Delegate method, params object[] args)
    {
        yield return new WaitForSeconds(delayInSeconds);
        method.DynamicInvoke(args);
    }
    /// <summary>
    /// The second background starts fully transparent (fade of duration 0). The profile-screen
    /// close event is subscribed here and removed in OnDestroy, so no handler outlives the
    /// component.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        ShortcutExtensions46.DOFade(mainBackground2, 0, 0);
        MyProfileScreen.closedProfileScreen += OnClosedProfileScreen;
    }
    void OnDestroy()
    {
        MyProfileScreen.closedProfileScreen -= OnClosedProfileScreen;
    }
    public void stopCoinsAnimations()
    {
        this.CollectCoinsParticles.stop();
    }
    private void hideUnusedElements()
    {
        roomListContainer.SetActive(false);
        TournamentContainer.Instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Downloads an asset bundle and instantiates an asset from it. An empty AssetName uses the
    /// bundle's main asset; any other name is created under the GameManager object. A download
    /// error throws, which ends the coroutine.
    /// </summary>
    IEnumerator DownloadBoardBundle(string BundleURL, string AssetName)
    {
        using (WWW www = new WWW(BundleURL))
        {
            yield return www;
            if (www.error != null)
                throw new Exception("WWW download had an error:" + www.error);
            AssetBundle bundle = www.assetBundle;
            if (AssetName == string.Empty)
                Instantiate(bundle.mainAsset);
            else
            {
                Instantiate(bundle.LoadAsset(AssetName), GameManager.Instance.gameObject.transform);
            }

            // Unload the AssetBundles compressed contents to conserve memory
            bundle.Unload(false);

        } // memory is freed from the web stream (www.Dispose() gets called implicitly)
    }
    /// <summary>
    /// Creates the bottom wheel on first use as child index 1 of the bottom bar, then slides it to
    /// anchored position (0,0) over 1 s and turns on the spin mode of the collect button.
    /// </summary>
    public void showBottomWheel()
    {
        if (bottomWheel == null)
        {
            bottomWheel = Utils.addGameObject("bottomWheel", this.bottomBar.gameObject);
            bottomWheel.transform.SetSiblingIndex(1);
        }

        bottomWheel.SetActive(true);
        ShortcutExtensions46.DOAnchorPos(bottomWheel.GetComponent<RectTransform>(), new Vector2(0f, 0f), 1, false).SetEase(Ease.OutCubic).OnComplete(delegate {

        });
        this.btn_collectNow.enableSpin(true);
    }

    /// <summary>
    /// Slides the wheel down to y = -340 (immediately when animation is false) and destroys it, so
    /// the next showBottomWheel builds a new one. Start calls it without animation to clear any
    /// wheel placed in the scene.
    /// </summary>
    public void hideBottomWheel(bool animation = true)
    {
        if (bottomWheel == null)
        {
            return;
        }
        if (!animation)
        {
            bottomWheel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -340f);
            bottomWheel.SetActive(false);
            Destroy(bottomWheel);
            bottomWheel = null;
            Utils.gc();
        }
        else
        {
            ShortcutExtensions46.DOAnchorPos(bottomWheel.GetComponent<RectTransform>(), new Vector2(0f, -340f), 0.5f, false).OnComplete(delegate {
                bottomWheel.SetActive(false);
                Destroy(bottomWheel);
                bottomWheel = null;
                Utils.gc();
            });
        }

        this.btn_collectNow.enableSpin(false);
    }
    /// <summary>
    /// Fades the dim overlay to 60% opacity over 0.3 s and remembers which callback to run when the
    /// overlay is clicked.
    /// </summary>
    public void showBlack(UnityAction hide)
    {
        black.gameObject.SetActive(true);
        ShortcutExtensions46.DOFade(black, 0.6f, 0.3f);
        this.onBlackClicked = hide;
    }

    /// <summary>
    /// Fades the overlay out, deactivates it when the fade ends, and then calls the stored
    /// callback, if there is one.
    /// </summary>
    public void blackClicked()
    {
        ShortcutExtensions46.DOFade(black, 0.0f, 0.3f).OnComplete(delegate {
            black.gameObject.SetActive(false);
        });
        if (onBlackClicked != null)
        {
            onBlackClicked();
        }
    }
    /// <summary>
    /// Scrolls the room list right by half of its normalized range over 0.3 s. roomListPrevClicked
    /// below is the mirror image.
    /// </summary>
    private void roomListNextClicked()
    {
        ShortcutExtensions46.DOHorizontalNormalizedPos(roomCellsScroller, this.roomCellsScroller.horizontalNormalizedPosition + 0.5f, 0.3f, false);
    }
    private void roomListPrevClicked()
    {
        ShortcutExtensions46.DOHorizontalNormalizedPos(roomCellsScroller, this.roomCellsScroller.horizontalNormalizedPosition - 0.5f, 0.3f, false);
    }
    public void clearBoardScreen()
    {
        clearBoardContainer();
        clearPulAreas();
    }
    /// <summary>
    /// The child count is read once before the loop. Destroy only takes effect at the end of the
    /// frame, so the indices stay valid while the loop runs.
    /// </summary>
    public void clearBoardContainer()
    {
        int count = BoardScreenManager.Instance.boardContainer.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Destroy(BoardScreenManager.Instance.boardContainer.transform.GetChild(i).gameObject);
        }
        Utils.gc();
    }
    /// <summary>
    /// Removes only children whose names start with "Pul", except the one named "PulArea".
    /// </summary>
    public void clearPulAreas()
    {
        int count = BoardScreenManager.Instance.pulArea.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject c = BoardScreenManager.Instance.pulArea.transform.GetChild(i).gameObject;
            if (c.name.StartsWith("Pul") && c.name != "PulArea")
            {
                Destroy(BoardScreenManager.Instance.pulArea.transform.GetChild(i).gameObject);
            }
        }
        Utils.gc();
    }
    /// <summary>
    /// Sets up the lobby once. Listeners are removed before they are added, so a re-run does not
    /// add duplicates. The screen ends hidden (hideAll with no delay) until login shows it.
    /// </summary>
    void Start()
    {
        clearBoardScreen();
        hideBottomWheel(false);
        tournamentBackground.alpha = 0;
        tournamentBackground.gameObject.SetActive(false);
        roomListButton_next.onClick.AddListener(roomListNextClicked);
        roomListButton_prev.onClick.AddListener(roomListPrevClicked);
        this.black.GetComponent<Button>().onClick.RemoveAllListeners();
        this.black.GetComponent<Button>().onClick.AddListener(blackClicked);
        this.black.gameObject.SetActive(false);

        Vars.Instance.lastSelectedLeaderboardSeason = "a";
        Vars.Instance.lastSelectedLeaderboardType = "f";
        this.btn_RewardedVideo.onClick.AddListener(showFreeCoinsPopup);

        // Side-menu entries are added in this order. Quit is added only on Android and in the
        // editor, the same places where quitRequest shows its dialog.
        this.sideMenu.addButton("Icon_leaderboard", Utils.capitalize(LocalizedString.getText(Lang.Texts.leaderboard)), leaderboardClicked);
        this.sideMenu.addButton("Icon_feedback", Utils.capitalize(LocalizedString.getText(Lang.Texts.feedback)), feedback_clicked);
        this.sidebtn_inviteFriends = this.sideMenu.addButton("Icon_invite_friends", LocalizedString.getText(Lang.Texts.inviteFriends_menubtn), inviteFriendsClicked);
        this.sideMenu.addButton("Icon_profile", Utils.capitalize(LocalizedString.getText(Lang.Texts.settings)), settingsClicked);
        this.sideMenu.addButton("Icon_logout", Utils.capitalize(LocalizedString.getText(Lang.Texts.logout)), OnLogout);

        if (Utils.isAndroid() || Utils.isEditor())
        {
            this.sideMenu.addButton("Icon_quit", LocalizedString.getText(Lang.Texts.quitGame), quitRequest);
        }

        // Counts app launches in PlayerPrefs. runStartupPopups offers the rate dialog once the
        // count reaches Constants.RATE_DIALOG_SHOW_PERIOD and is still below 90.
        Vars.Instance.openAppCount = PlayerPrefs.GetInt("openAppCount");
        Vars.Instance.openAppCount++;
        Utils.saveOpenAppCount();

        this.btn_specialOffer_container.SetActive(false);


        this.btn_collectNow.gameObject.SetActive(false);
        this.btn_store.onClick.RemoveAllListeners();
        this.btn_store.onClick.AddListener(storeClicked);

        MainScreen.width = Utils.screensize().width;
        MainScreen.height = Utils.screensize().height;

        changeBackground("background_pattern");

        /**
          * Initializing buttons
          */

        btn_newGame = GameObject.Find("btn_newGame");
        btn_newgame_container = GameObject.Find("btn_newGame_container");
        btn_newgame_back = GameObject.Find("btn_newGame_back");
        this.selectedGroup = new ItemGroup(null);

        btn_newGame.GetComponent<Button>().onClick.RemoveAllListeners();
        btn_newGame.GetComponent<Button>().onClick.AddListener(newGameClicked);

        this.btn_special_offer.onClick.RemoveAllListeners();
        this.btn_special_offer.onClick.AddListener(specialOfferClicked);

        this.btn_buyCoins.onClick.RemoveAllListeners();
        this.btn_buyCoins.onClick.AddListener(buyNowClicked);

        this.sidebtn_buyCoins.onClick.RemoveAllListeners();
        this.sidebtn_buyCoins.onClick.AddListener(buyNowClicked);
        // The side-menu buy button also toggles the side menu, so the menu closes when the store
        // opens.
        this.sidebtn_buyCoins.onClick.AddListener(this.sideMenu.openCloseClicked);

        topBarProfile.GetComponent<Button>().onClick.RemoveAllListeners();
        topBarProfile.GetComponent<Button>().onClick.AddListener(settingsClicked);

        btn_leaderboard.onClick.RemoveAllListeners();
        btn_leaderboard.onClick.AddListener(leaderboardClicked);

        btn_vip.onClick.RemoveAllListeners();
        btn_vip.onClick.AddListener(buyVipClicked);

        this.sideMenu_vipButton.onClick.AddListener(buyVipClicked);
        this.sideMenu_vipExtendButton.onClick.AddListener(buyVipClicked);
        refreshVersion();
        hideAll(0f);
        hideUnusedElements();
    }
    /// <summary>
    /// Opens the store only when the store prices are already loaded. Otherwise it sends a "vp"
    /// extension request with c = "l", and this call does not open the store.
    /// </summary>
    public void storeClicked()
    {   
        if (Vars.Instance.storePrices == null)
        {
            SFSObject vpObj = new SFSObject();
            vpObj.PutUtfString("c", "l");
            Utils.sendExtRequest("vp", vpObj);
        }
        else
        {
            showStore();
        }
    }

    public void showStore()
    {   
        PashaStore.Instance.show(instance.gameObject);
    }

    /// <summary>
    /// Fires OnFreeCoinsScreenOpened, then opens the free-coins popup.
    /// </summary>
    void showFreeCoinsPopup()
    {
        if (OnFreeCoinsScreenOpened != null)
        {
            OnFreeCoinsScreenOpened();
        }
        PopupManager.popup_freeCoins(this.gameObject);
    }
    public void testIphoneTournamentCell()
    {
        tournamentRoomCells[0].setForSpecialTournament();
    }

    void ticketClicked()
    {
    }
    /// <summary>
    /// Fires OnInviteFriends, then starts the friend query in popup mode.
    /// </summary>
    public void inviteFriendsClicked()
    {
        if (OnInviteFriends != null)
        {
            OnInviteFriends();
        }
        this.CallAppRequestAsFriendSelector(true);
    }
    /// <summary>
    /// The analytics entry is logged only when the shared Answers parameters are available. The
    /// platform share sheet opens on Android or iOS, and any exception is swallowed.
    /// </summary>
    void shareClicked()
    {
        try
        {
            Dictionary<string, object> parameters = Utils.answersMainParameters();
            if (parameters != null)
            {
                parameters.Add("Name", "Share App");
                Answers.LogCustom("Popups", parameters);
                Utils.LogEvent_GA("Popups", "Show Popup", "Share App", 1);
            }
            if (Utils.isAndroid())
            {
                AndroidManager.Instance.shareApplication();
            }
            if (Utils.isIos())
            {
                IosPlugin.shareApplication();
            }
        }
        catch (Exception e)
        {
        }
    }

    private void unHideTournamentConatiner()
    {
        Tween.anim_TournamentContainer_center(0f, null);
    }
    /// <summary>
    /// Slides the tournament container right with no delay and deactivates it when the tween ends.
    /// The tournament background is hidden at once.
    /// </summary>
    private void hideTournamentContainer()
    {
        Tween.anim_TournamentContainer_right(0f, hideTournamentContainerComplete);
        this.tournamentBackground.alpha = 0;
        this.tournamentBackground.gameObject.SetActive(false);
    }

    private void hideTournamentContainerComplete()
    {
        TournamentContainer.Instance.gameObject.SetActive(false);
    }
    /// <summary>
    /// Does nothing unless the tournament view is open. lobbyname is set to "def" first because
    /// joingroup skips a name equal to the current lobbyname, which would otherwise block rejoining
    /// the tournaments lobby.
    /// </summary>
    void closeTournamentClicked()
    {
        if (!this.isTournamentShown)
        {
            return;
        }
        PopupManager.popup_loading(gameObject);
        Vars.Instance.lobbyname = "def";
        joingroup(Constants.ROOM_TOURNAMENTS);
        this.lastClickedRoomname = Constants.ROOM_TOURNAMENTS;
        this.tournamentRefreshing = false;
        this.isTournamentShown = false;
        this.selectedTournamentRoom = null;
        Vars.Instance.tournament_room = null;
    }
    /// <summary>
    /// The reply from the native rate dialog. "0" and "1" set the launch count to 90, which is
    /// outside runStartupPopups' range (below 90), so the dialog is not offered again; "1" also
    /// opens the store after 1 s. "2" resets the count to 0, so counting starts over.
    /// </summary>
    public void rateDialogClicked(string click)
    {
        if (click == "0")
        {
            Vars.Instance.openAppCount = 90;
            Utils.saveOpenAppCount();
        }

        if (click == "1")
        {
            Vars.Instance.openAppCount = 90;
            Utils.saveOpenAppCount();
            Invoke("goToMarket", 1f);
        }

        if (click == "2")
        {
            Vars.Instance.openAppCount = 0;
            Utils.saveOpenAppCount();
        }
    }
    /// <summary>
    /// Marks the tournament view as open and rebuilds the cells from arr_tournaments.
    /// </summary>
    void tournamentShowOpened()
    {
        this.isTournamentShown = true;
        refreshTournaments();
    }
    /// <summary>
    /// Marks the view closed, resets the match list and rebuilds the cells.
    /// </summary>
    void tournamentShowClosed()
    {
        this.isTournamentShown = false;
        clearTournamentViews();
        refreshTournaments();
    }

    void feedback_clicked()
    {
        PopupManager.popup_feedback(feedbackSend, gameObject);
    }
    /// <summary>
    /// Only positive values are stored. The bonus is then queued as a "bonus" startup popup through
    /// bonusAdded.
    /// </summary>
    public void dailyBonusAdded(int bonus)
    {
        if (bonus > 0)
        {
            Vars.Instance.dailyBonusForLoginBonus = bonus;
            Vars.Instance.dailyBonus = bonus;
            Vars.Instance.added_bonus = bonus;
            MainScreenManager.Instance.bonusAdded();
        }
    }
    /// <summary>
    /// Asks the web API for a pending bonus for the current username. The reply goes to
    /// checkBonusReturn.
    /// </summary>
    void checkBonus()
    {
        string userName = Vars.Instance.username;
        string urlStr = "cmd=checkbonus&fb_id=" + userName;
        GameManager.Instance.getUrlXMLContent_async(urlStr, checkBonusReturn);
    }
    /// <summary>
    /// Reads the first response/bonus element of the XML reply. XmlResolver is null, so the parser
    /// resolves no external resources. A missing element or a bad number is caught and ignored, and
    /// only a positive bonus is queued.
    /// </summary>
    void checkBonusReturn(string response)
    {
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(response);
            int bonus = int.Parse(doc.SelectNodes("response/bonus")[0].InnerText);
            if (bonus > 0)
            {
                Vars.Instance.dailyBonus = bonus;
                Vars.Instance.added_bonus = bonus;
                MainScreenManager.Instance.bonusAdded();
            }
        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// If the app has started and this is not a relogin, the next popup is shown now. Otherwise it
    /// only sets startupPopups_starter so that appStarted runs the queue later, and it may offer
    /// the rate dialog.
    /// </summary>
    void runStartupPopups()
    {
        if (!startupPopupsShowing)
        {
            if (Vars.Instance.appStarted && !Vars.Instance.relogin)
            {
                showNextStartupPopup();
            }
            else
            {
                Vars.Instance.startupPopups_starter = true;

                if (Vars.Instance.openAppCount >= Constants.RATE_DIALOG_SHOW_PERIOD && Vars.Instance.openAppCount < 90)
                {
                    showRateUsDialog();
                }
            }
        }
    }

    /// <summary>
    /// Each field has a minimum length: name 3, email 5, subject 3, message 5. For example, a
    /// two-letter name is rejected. The entries are then saved in feedback and an error message
    /// offers to reopen the filled form.
    /// </summary>
    void feedbackSend(Popup_Feedback popup)
    {
        if (popup.inp_name.text.Length < 3 || popup.inp_email.text.Length < 5 || popup.inp_subject.text.Length < 3 || popup.inp_message.text.Length < 5)
        {
            feedback = new Feedback(popup);
            PopupManager.closePops();
            PopupManager.popup_messageWithButton(LocalizedString.getText(Lang.Texts.feedbackFailed), reOpenFeedback, null, gameObject);
        }
        else
        {

            string userName = string.Empty;
            #region newversion
            // The sender is the SmartFox user name. The subject gets the app version and platform
            // appended before it is sent.
            userName = GameManager.Instance.sfs.MySelf.Name;
            #endregion
            string subject = popup.inp_subject.text + " (v" + Utils.getVersion() + " " + Utils.GetPlatform() + ")";
            // Fields are XML-escaped, then the whole string is URL-escaped.
            string xml = "<request> <fb_id>" + SecurityElement.Escape(userName) + "</fb_id> <name>" + SecurityElement.Escape(popup.inp_name.text) + "</name> <email>" + SecurityElement.Escape(popup.inp_email.text) + "</email> <subject>" + SecurityElement.Escape(subject) + "</subject> <message>" + SecurityElement.Escape(popup.inp_message.text) + "</message> </request>";
            string urlStr = "cmd=feedback&data=" + WWW.EscapeURL(xml);

            PopupManager.closePops();
            PopupManager.popup_loading(gameObject);
            GameManager.Instance.getUrlXMLContent_async(urlStr, feedbackReturn);
        }
    }
    /// <summary>
    /// True when the message resolves to either an emoji sprite or a phrase, meaning it is a coded
    /// chat item rather than free text.
    /// </summary>
    public bool isPrefixMessage(string msg)
    {
        if (emoticonForChatMessage(msg) != null)
        {
            return true;
        }
        if (pharsesForChatMessage(msg) != null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// After the emoji prefix, the number is read from the second '_'-separated part and matched
    /// against the same part of each sprite name in the first emoji package. For example, a part of
    /// "12" selects the sprite whose name has 12 there. Parse errors and missing packages return
    /// null.
    /// </summary>
    public Sprite emoticonForChatMessage(string msg)
    {
        Sprite s = null;
        try
        {
            if (msg.StartsWith(Constants.EMOJI_PREFIX))
            {
                int number = int.Parse(msg.Split('_')[1]);
                Sprite[] sps = PashaStore.Instance.actualItemPackage.getEmojiPackages()[0].emojis;
                foreach (Sprite sp in sps)
                {
                    int n = int.Parse(sp.name.Split('_')[1]);
                    if (number == n)
                    {
                        s = sp;
                        break;
                    }
                }
            }
        }
        catch (Exception e)
        {

        }
        
        return s;
    }
    /// <summary>
    /// Same lookup as emoticonForChatMessage, but over the phrase list; it returns the matched
    /// phrase's txt, or null.
    /// </summary>
    public string pharsesForChatMessage(string msg)
    {
        string s = null;
        try
        {
            if (msg.StartsWith(Constants.PHARSES_PREFIX))
            {
                int number = int.Parse(msg.Split('_')[1]);
                LocalizedTextSwitcher[] phs = PashaStore.Instance.actualItemPackage.getPharses();
                foreach (LocalizedTextSwitcher phrase in phs)
                {
                    int n = int.Parse(phrase.name.Split('_')[1]);
                    if (n == number)
                    {
                        s = phrase.txt;
                        break;
                    }
                }
            }
        }
        catch (Exception e)
        {

        }

        return s;
    }
    /// <summary>
    /// Notifications for lobbies whose names start with "t_" show nothing; this is the same prefix
    /// createNewGame gives game rooms. All others appear as a banner on the right.
    /// </summary>
    public void pushNotificationReceived(string title, string message, string lobby)
    {

        if (lobby != null && lobby.StartsWith("t_"))
        {

        }
        else
        {
            this.notification.show(title, message, "right");
        }
        
    }

    /// <summary>
    /// A false result shows the notification text stored in pushStr and pushStr2.
    /// </summary>
    void tournamentStartedCallback(bool b)
    {
        if (!b)
        {
            this.notification.show(pushStr, pushStr2, "right");
        }
    }

    /// <summary>
    /// Opens a fresh feedback popup filled from the copy that feedbackSend saved when it rejected
    /// the form.
    /// </summary>
    private void reOpenFeedback() {
        PopupManager.closePops();
        Popup_Feedback p = PopupManager.popup_feedback(feedbackSend, gameObject);
        p.inp_name.text = feedback.name;
        p.inp_email.text = feedback.email;
        p.inp_subject.text = feedback.subject;
        p.inp_message.text = feedback.message;
    }

    private void feedbackReturn(string response)
    {
        PopupManager.popup_message(LocalizedString.getText(Lang.Texts.yourMessageSended), gameObject);
    }

    public void onTournamentClaim()
    {
        showContactForm();
    }

    public void onTournamentShare()
    {
        Utils.createFBShareObject(Constants.ShareType.TOURNAMENT_WINNER);
        shareOnFacebook();
    }
    /// <summary>
    /// Sets contactFormRequired before sending the same "info" request as settingsClicked, so the
    /// reply opens the contact form instead of the profile.
    /// </summary>
    public void showContactForm()
    {
        contactFormRequired = true;
        PopupManager.popup_loading(gameObject);
        SFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "info");
        obj.PutUtfString("format", "json");
        Utils.sendExtRequest("Api", obj);
    }

    /// <summary>
    /// Prepares the tournament-winner share object. If the player reached this point through
    /// forfeit, the flag is reset and the share prompt opens at once; otherwise a confirmation
    /// message comes first, and both of its buttons lead to the share prompt.
    /// </summary>
    public void contactFormSended()
    {
        Utils.createFBShareObject(Constants.ShareType.TOURNAMENT_WINNER);
        if (Vars.Instance.forfeitClicked)
        {
            Vars.Instance.forfeitClicked = false;
            PopupManager.closePops();
            showShareOnFacebook();
        }
        else
        {
            PopupManager.popup_messageWithButton(LocalizedString.getText(Lang.Texts.contactFormSubmitMessage), showShareOnFacebook, showShareOnFacebook, gameObject);
        }
    }

    /// <summary>
    /// Guests never get the share prompt; their popups are just closed.
    /// </summary>
    private void showShareOnFacebook()
    {
        if (Utils.isGuest())
        {
            PopupManager.closePops();
            return;
        }
        PopupManager.popup_shareOnFacebook(LocalizedString.getText(Lang.Texts.shareForBonus), shareOnFacebook, null, gameObject);
    }
    /// <summary>
    /// Sends the prepared share object once and then clears it, so a second call sends nothing.
    /// </summary>
    public void shareOnFacebook()
    {
        if (Vars.Instance.lastFBShareObject != null)
        {
            Utils.sendExtRequest("FbPost", Vars.Instance.lastFBShareObject);
        }
        Vars.Instance.lastFBShareObject = null;
    }

    /// <summary>
    /// Requires a logged-in SmartFox user. The "info" reply reaches showMyInfo, which opens the
    /// profile screen.
    /// </summary>
    void settingsClicked()
    {
        if (GameManager.Instance.sfs.MySelf == null)
        {
            return;
        }
        SFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "info");
        obj.PutUtfString("format", "json");
        Utils.sendExtRequest("Api", obj);
    }

    void publishLoginCallback(ILoginResult result)
    {
        if (Utils.checkForPublishPermission())
        {
            Utils.FacebookFeed("Time to play Backgammon, who wants to play with me?", feedBack);
        }
    }

    void feedBack(IShareResult result)
    {

    }

    /// <summary>
    /// Writes "v" plus the app version to "lbl_version" and, if it exists, to "lbl_version2".
    /// "lbl_version" itself must exist, because its Text component is read without a null check.
    /// </summary>
    public void refreshVersion()
    {
        GameObject lbl_version = GameObject.Find("lbl_version");
        GameObject lbl_version2 = GameObject.Find("lbl_version2");

        if (Utils.isEditor())
        {
            lbl_version.GetComponent<Text>().text = string.Empty;
            if (lbl_version2 != null)
            {
                lbl_version2.GetComponent<Text>().text = string.Empty;
            }
        }

        string v = string.Empty;
        v = "v" + Utils.getVersion();

        lbl_version.GetComponent<Text>().text = v;
        if (lbl_version2 != null)
        {
            lbl_version2.GetComponent<Text>().text = v;
        }
    }

    /// <summary>
    /// The hook fires even when the button is still counting down, but then nothing else happens.
    /// On the fifth collect (count 5) the mega wheel opens first. The "cb" request is sent in both
    /// cases.
    /// </summary>
    public void collectNowClicked()
    {
        if (OnCollectCoins != null)
        {
            OnCollectCoins();
        }
        if (btn_collectNow.isCountdown)
        {
            return;
        }
        if (Vars.Instance.collectBonusCount == 5)
        {
            wheelIsActive = true;
            wheelForCollect = PopupManager.popup_wheel(true, wheelBottomCompleted, 0, gameObject, "mega");
        }
        

        SFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "cb");
        Utils.sendExtRequest("Api", obj);
    }
    /// <summary>
    /// Called when the mega wheel stops. It slides the bottom wheel away and replays the stored
    /// collect result.
    /// </summary>
    public void wheelBottomCompleted()
    {
        hideBottomWheel(true);
        collectBonusSuccessful(Vars.Instance.collectNowBonus, Vars.Instance.collectBonusSeconds, Vars.Instance.collectBonusCount);
    }
    /// <summary>
    /// Particle count: above 1000 the bonus is divided by 1000, otherwise by 100. So 5000 gives 5,
    /// 800 gives 8, and 1000 gives 10. At count 5 the mega wheel is told where to stop and the
    /// method returns, so the particles, timer and slot lights are skipped.
    /// </summary>
    public void collectBonusSuccessful(int bonus, int seconds, int count)
    {
        Debug.Log("Collect Bonus Successful: " + bonus + " - " + seconds + " - " + count);
        int particleCount = bonus;
        if (bonus > 1000)
        {
            particleCount = bonus / 1000;
        }
        else
        {
            particleCount = bonus / 100;
        }

        Vars.Instance.collectBonusSeconds = seconds;
        Vars.Instance.collectBonusCount = count;
        Vars.Instance.collectNowBonus = bonus;

        if (Vars.Instance.collectBonusCount == 5)
        {
            wheelForCollect.stopAt(bonus);
            return;
        }

        this.collectNowRunning = true;
        CollectCoinsParticles.run(particleCount, collectAnimationCompleted);

        btn_collectNow.startTimer(TimeSpan.FromSeconds(seconds));
        setCollectBonusSlots();

    }
    /// <summary>
    /// Lights the first collectBonusCount counter images and dims the rest. For example, with 5
    /// images and a count of 3, images 0–2 are active.
    /// </summary>
    public void setCollectBonusSlots()
    {
        int count = collectNowLights.GetComponentsInChildren<Image>().Length;
        for (int i = 0; i < count; i++)
        {
            Image img = collectNowLights.GetComponentsInChildren<Image>()[i];
            if (i < Vars.Instance.collectBonusCount)
            {
                img.sprite = Utils.loadSprite("Bonus_Counter_active");
            }
            else
            {
                img.sprite = Utils.loadSprite("Bonus_Counter_inactive");
            }

        }
    }
    /// <summary>
    /// The level is the 1-based position of the matching key in the Milestones enumeration order.
    /// With keys 10, 25, 50 and wpc 25, the level is 2. The notification shows only when both the
    /// level and its coin value are positive.
    /// </summary>
    public void checkForMilestone(int wpc)
    {
        
        if(wpc>0)
        {
            int level = 0;
            int coin=0;
            int count = 0;
            foreach (KeyValuePair<int, int> entry in Vars.Instance.settings.Milestones)
            {
                count++;
                if (entry.Key == wpc)
                {
                    level = count;
                    coin = entry.Value;
                }
            }

            if (level > 0 && coin > 0)
            {
                
                BottomNotificationController.Instance.showMilestoneNotification(level, coin);
            }
        }
    }
    /// <summary>
    /// Shows the bonus popup for added_bonus and clears collectNowRunning, which lets later bonuses
    /// run the startup popups again.
    /// </summary>
    public void collectAnimationCompleted()
    {
        PopupManager.popup_bonus(Vars.Instance.added_bonus.ToString() + LocalizedString.getText(Lang.Texts.bonusAdded), Instance.gameObject, false);
        collectNowRunning = false;
    }
    #region new items
    /// <summary>
    /// A stored 0 and an item the user does not own (balance 0) both become 9999. createNewGame
    /// sends a dice id only when it lies between 1 and 9998, so both cases send none.
    /// </summary>
    public void checkInUseDice()
    {
        Vars.Instance.inUseDiceItem = PlayerPrefs.GetInt(Constants.IN_USE_DICE);

        if (Vars.Instance.inUseDiceItem == 0)
        {
            Vars.Instance.inUseDiceItem = 9999;
        }


        if (Vars.Instance.inUseDiceItem > 0 && Vars.Instance.inUseDiceItem < 9999)
        {
            int balance = 0;

            if (Vars.Instance.myItems != null && Vars.Instance.myItems.Length > 0)
            {
                foreach (Vars.MyItem item in Vars.Instance.myItems)
                {
                    if (item.product_id == Vars.Instance.inUseDiceItem)
                    {
                        balance = item.balance;
                    }
                }
            }

            if (balance == 0)
            {
                Vars.Instance.inUseDiceItem = 9999;
            }
        }
    }
    /// <summary>
    /// An unowned board item falls back to 0, which createNewGame treats as "send no board id". If
    /// several entries match, the last one's balance wins.
    /// </summary>
    public void checkInUseBoard()
    {
        Vars.Instance.inUseBoardItem = PlayerPrefs.GetInt(Constants.IN_USE_BOARD);
        if (Vars.Instance.inUseBoardItem > 0)
        {
            int balance = 0;

            if (Vars.Instance.myItems != null && Vars.Instance.myItems.Length > 0)
            {
                foreach (Vars.MyItem item in Vars.Instance.myItems)
                {
                    if (item.product_id == Vars.Instance.inUseBoardItem)
                    {
                        balance = item.balance;
                    }
                }
            }

            if (balance == 0)
            {
                Vars.Instance.inUseBoardItem = 0;
            }
        }
    }

    /// <summary>
    /// Same check for the luck item, with 0 meaning no item in use.
    /// </summary>
    public void checkInUseLuck()
    {
        Vars.Instance.inUseLuckItem = PlayerPrefs.GetInt(Constants.IN_USE_LUCK);
        if (Vars.Instance.inUseLuckItem > 0)
        {
            int balance = 0;
            if (Vars.Instance.myItems != null && Vars.Instance.myItems.Length > 0)
            {
                foreach (Vars.MyItem item in Vars.Instance.myItems)
                {
                    if (item.product_id == Vars.Instance.inUseLuckItem)
                    {
                        balance = item.balance;
                    }
                }
            }
            if (balance == 0)
            {
                Vars.Instance.inUseLuckItem = 0;
            }
        }
    }

    public void checkMyItems()
    {   
        checkInUseBoard();
        checkInUseDice();
        checkInUseLuck();
    }
    #endregion

    /// <summary>
    /// Prepares the lobby after a login. Items are checked before anything reads them, the collect
    /// button is re-wired, and the reconnect case returns to the room grid. If the board is on
    /// screen the method stops early; otherwise it loads the default rooms and requests products,
    /// which finish the login logging.
    /// </summary>
    public void dombiliCompleted()
    {
        checkInUseDice();
        checkInUseBoard();
        checkInUseLuck();
        if (Vars.Instance.activeSpecialOfferBackground != "0")
        {
             GameManager.Instance.downloadImage(Utils.specialOfferBackgroundUrl(), null, true, false);
        }
        if (Utils.isVip())
        {
            sideMenu_vipButton.gameObject.SetActive(false);
            sideMenu_vipExtendButton.gameObject.SetActive(true);
            string dateStr = Vars.Instance.vipExpireDate;
            // The expiry date must be in dd.MM.yyyy format, otherwise ParseExact throws.
            DateTime dt = DateTime.ParseExact(dateStr, "dd.MM.yyyy", null);
            TimeSpan difference = dt.Subtract(DateTime.Now);
            string datetype = string.Empty;
            int day = 0;

            // More than 60 days left is shown in months, rounded up, so 75 days shows 3. Otherwise
            // days are shown rounded up, so 0.4 days shows 1. A remainder of 0 or just below it
            // gives day 0, which shows the "less than" text instead.
            if (difference.TotalDays / 30 > 2)
            {

                datetype = LocalizedString.getText(Lang.Texts.months);
                day = (int)Math.Ceiling(difference.TotalDays / 30);
            }
            else
            {
                datetype = LocalizedString.getText(Lang.Texts.day);
                day = (int)Math.Ceiling(difference.TotalDays);

                datetype = datetype.Replace("{s}", day > 1 ? "s" : string.Empty);
            }

            this.sideMenu_vipExtendButtonText.text = Utils.toLowerCase(string.Format(LocalizedString.getText(Lang.Texts.timesLeft), "<size=48>" + day + "</size>", datetype));

            if (day == 0)
            {
                this.sideMenu_vipExtendButtonText.text = LocalizedString.getText(Lang.Texts.timesLeftLessThan);
            }
            this.sideMenuHeader.sprite = Menu_top_vip;
        }
        else
        {
            this.sideMenu_vipButton.gameObject.SetActive(true);
            this.sideMenu_vipExtendButton.gameObject.SetActive(false);
            this.sideMenu_vipButtonText.text = LocalizedString.getText(Lang.Texts.sidebtn_joinvip);
            this.sideMenuHeader.sprite = Menu_top_normal;
        }

        // Listeners are cleared before they are added, because this method runs again on every
        // login.
        this.btn_collectNow.gameObject.SetActive(true);
        this.btn_collectNow.Button.onClick.RemoveAllListeners();
        this.btn_collectNow.Button.onClick.AddListener(collectNowClicked);
        this.btn_collectNow.btn_spin.onClick.RemoveAllListeners();
        this.btn_collectNow.btn_spin.onClick.AddListener(collectNowClicked);

        this.btn_collectNow.setUp();
        this.setCollectBonusSlots();
        resetTicketsButton();
        GameManager.Instance.lastPingPong = 0;
        this.resetJoinRequests();


        // On a reconnect while the app is already running, it leaves the current rooms and returns
        // to the room-button grid.
        if (MainScreenManager.Instance.isActiveAndEnabled && Vars.Instance.appStarted)
        {
            MainScreenManager.Instance.backReallyClicked(0f);
        }

        Vars.Instance.startupPopupsDisabled = false;
        if (startupPopups == null)
        {
            startupPopups = new List<string>();
        }
        Vars.Instance.isLoggedIn = true;
        // Non-guests silently refresh the invitable-friend count, which decides whether the invite
        // side button is visible.
        if (!Utils.isGuest())
        {
            this.CallAppRequestAsFriendSelector(false);
        }
        // A purchase that completed earlier is credited again through Utils.buySuccess.
        if (Vars.Instance.lastSuccessfullPurchase != null)
        {
            Utils.buySuccess(Vars.Instance.lastSuccessfullPurchase);
        }
        Vars.Instance.guestClicked = false;
        this.tournamentRefreshing = false;
        if (Utils.isVip() && Vars.Instance.vipExpireDate != null)
        {
            DateTime vipUntil = DateTime.ParseExact(Vars.Instance.vipExpireDate, "dd.MM.yyyy", null);
            string vipEndDate = string.Format("{0:dd/MMMM/yyyy}", Vars.Instance.vipExpireDate);

            if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr)
            {
                vipEndDate = vipUntil.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
            }
            else
            {
                vipEndDate = vipUntil.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-GB"));
            }


        }

        // Guests lose the invite side button; other users get the buy-coins and VIP buttons
        // enabled.
        if (!Utils.isGuest())
        {
            btn_buyCoins.GetComponent<CanvasGroup>().interactable = true;
            btn_special_offer.GetComponent<CanvasGroup>().interactable = true;
            btn_buyCoins.GetComponent<CanvasGroup>().alpha = 1;
            btn_buyCoins.gameObject.SetActive(true);
            btn_vip.gameObject.SetActive(true);
        }
        else
        {
            this.sidebtn_inviteFriends.gameObject.SetActive(false);
        }
        this.btn_specialOffer_container.gameObject.SetActive(false);

        // While a game board is active, the room list, product request and login logging below are
        // skipped.
        if (BoardScreenManager.Instance != null && BoardScreenManager.Instance.isActiveAndEnabled)
        {
            return;
        }

        if (backAvailable)
        {
            backClicked(0f);
        }
        getDefaultRoomList();
        GameManager.Instance.getPlayerPrefs();
        Utils.sendPushRegisterId();

        // The product list handler is reset to a plain log. The delegate given to
        // Utils.getProducts logs the login to Answers and Google Analytics, and records "App
        // Start" only on the first start of this run.
        productResponseCallback = productsCheck;
        Utils.getProducts(delegate {
       
            Dictionary<string, object> loginParameters = Utils.answersMainParameters();
            if (loginParameters != null)
            {
                loginParameters.Add("Reconnect", Vars.Instance.appStarted ? "Reconnect" : "New Login");
                Answers.LogLogin(Utils.isGuest() ? "Guest" : "User", true, loginParameters);
            }
            Utils.LogEvent_GA("App", "Login", Utils.isGuest() ? "Guest" : "User", 1);

            Dictionary<string, object> appParameters = Utils.answersMainParameters();
            if (appParameters != null)
            {
                appParameters.Add("UserType", Utils.isGuest() ? "Guest" : "User");
                if (!Vars.Instance.appStarted)
                {
                    Answers.LogCustom("App Start", appParameters);
                    Utils.LogEvent_GA("App", "App Start", "App Start", 1);
                }
            }



            // PlayerPrefs returns an empty string for a missing key, so the "First Login" event is
            // logged once per install and then "firstLogin" is set to "true".
            string firstLogin = PlayerPrefs.GetString("firstLogin");
            if (firstLogin == null || firstLogin == string.Empty)
            {   
                Answers.LogCustom("First Login", appParameters);
                PlayerPrefs.SetString("firstLogin", "true");
                Utils.LogEvent_GA("App", "First Login", Utils.isGuest() ? "Guest" : "User", 1);
            }

            GameManager.Instance.setAlarms();
            this.sideMenu.show();
            // On the first login of a session, the login popup is removed and the bars and room
            // grid slide in. A later login with no board open only closes popups.
            if (!Vars.Instance.loggedIn)
            {
                //login first time
                GameManager.Instance.loginPopup.remove();
                this.showTopBar(0f);
                this.showRoomContainer(0.5f);
                Vars.Instance.loggedIn = true;
            }
            else if (!Vars.Instance.board_initialized)
            {
                PopupManager.closePops();
            }
        });
    }

    /// <summary>
    /// Default-group rooms are sorted by their "lo" variable, lowest first. Room buttons are built
    /// only while loggedIn is false, which after OnLogout means one build per login.
    /// </summary>
    private void getDefaultRoomList()
    {
        Room[] rooms = GameManager.Instance.sfs.RoomManager.GetRoomListFromGroup("default").ToArray();
        Array.Sort(rooms, new RoomOrderSorter());
        Vars.Instance.defaultRooms = rooms;
        if (!Vars.Instance.loggedIn)
        {
            this.createRoomButtons();
        }
    }

    /// <summary>
    /// Sorts by the integer room variable "lo". A null entry sorts after any non-null one, and two
    /// nulls compare equal.
    /// </summary>
    public class RoomOrderSorter : IComparer
    {
        public int Compare(object a, object b)
        {
            Room r1 = (Room)a;
            Room r2 = (Room)b;
            if (r1 == null || r2 == null)
            {
                if (r1 == b)
                    return 0;
                else if (r1 == null)
                    return 1;
                else
                    return -1;
            }
            return r1.GetVariable("lo").GetIntValue().CompareTo(r2.GetVariable("lo").GetIntValue());
        }

    }

    private void sideMenuInfoPrepare()
    {

    }

    public void resetTicketsButton()
    {

    }

    private void hamleTest()
    {
        string str = "13/7 13/7 13/7 13/7 : 13/7 13/7 13/7 7/1 : 13/7 13/7 7/1 7/1";

        str = str.Replace(" : ", ";");
        string[] arr_r;
        arr_r = str.Split(';');
        string[] arr_l = Utils.Slice(arr_r, 1);

        if (arr_r.Length > 1)
        {
            Vars.Instance.turnNumber = 0;
            for (int j = 0; j < arr_r.Length; j++)
            {
                if (arr_r[0].Split(' ').Length > Vars.Instance.turnNumber)
                {
                    Vars.Instance.turnNumber = arr_r[0].Split(' ').Length;
                }
            }
            string compStr = arr_r[0];
            string[] moves = compStr.Split(' ');
            string slot = string.Empty;
            bool found = true;
            int strCounts = 0;
            for (int i = 0; i < moves.Length; i++)
            {
                found = true;
                slot = moves[i];
                for (int j = 0; j < arr_r.Length; j++)
                {
                    str = arr_r[j];
                    string[] moves2 = str.Split(' ');
                    if (!(moves2[0].Contains(slot)) || str.Contains("/0"))
                    {
                        found = false;
                        break;
                    }

                }
                if (found)
                {
                    break;
                }
            }
            if (found)
            {

                strCounts = Utils.StringCount(compStr, slot);
                for (int j = 0; j < arr_r.Length; j++)
                {
                    str = arr_r[j];
                    int strCount = Utils.StringCount(str, slot);
                    if (strCount != strCounts)
                    {
                        strCounts = 1;
                        break;
                    }
                }
                Vars.Instance.automove_rurnning = true;
                Utils.Log("AUTO HAMLE VAR: " + strCounts);
            }
        }
    }

    private void clicked()
    {
        Utils.Log("CLICK");
    }
    private void clicked2()
    {
        Utils.Log("CLICK2");
    }

    /// <summary>
    /// Only clears newGameButtonActive; the delay argument is not read.
    /// </summary>
    private void hideNewGameButton(float delay)
    {
        newGameButtonActive = false;
    }
    /// <summary>
    /// Keeps the button hidden in the tournament lobby ("Turnuva"), while the tournament view is
    /// open, and in the "def" placeholder lobby.
    /// </summary>
    private void showNewGameButton(float delay)
    {
        newGameButtonActive = true;
        if (Vars.Instance.lobbyname == "Turnuva" || this.isTournamentShown || Vars.Instance.lobbyname == "def")
        {
            this.hideNewGameButton(0f);
        }
        else
        {
            Tween.showNewGameButton(0f, newGameButtonShown);
        }
    }

    /// <summary>
    /// In tutorial mode, it builds a disabled copy of the new-game button and a sample room cell
    /// filled with fixed demo values. Both are added as tutorial pages and the tutorial advances.
    /// </summary>
    private void newGameButtonShown()
    {
        if (Vars.Instance.showTutorials)
        {
            GameObject newGame = GameManager.Instance.tutorials.addObjectToPage("NewGame", btn_newGame);



            newGame.GetComponent<Button>().enabled = false;
            newGame.GetComponent<Button>().interactable = false;
            GameObject cell = Instantiate(this.roomCell);
            RoomCell rc = cell.GetComponent<RoomCell>();
            rc.lbl_bet.text = "1000";
            rc.lbl_betLimit.text = "10000";
            rc.lbl_matchTo.text = "1";
            rc.lbl_playerA.text = "Craig Walker";
            rc.flagA.setFlagImage("GB");
            rc.parent = this.roomListScroller;
            rc.cell.transform.SetAsFirstSibling();
            rc.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            cell.transform.position = roomCellsScroller.content.transform.position;

            GameObject joinGame = GameManager.Instance.tutorials.addObjectToPage("JoinGame", cell);
            joinGame.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
            joinGame.transform.position = roomCellsScroller.content.transform.position;
            joinGame.SetActive(true);
            GameManager.Instance.tutorials.continueNextPage();
        }
    }
    /// <summary>
    /// Listeners called by myVarsUpdated. addMyVarsUpdateListener keeps one entry per GameObject
    /// instance id, and the first action registered for an object is the one kept.
    /// </summary>
    [SerializeField]
    List<KeyValuePair<GameObject, UnityAction>> myVarsUpdateListeners = new List<KeyValuePair<GameObject, UnityAction>>();

    public void addMyVarsUpdateListener(GameObject go, UnityAction action)
    {
        if (myVarsUpdateListeners == null)
        {
            myVarsUpdateListeners = new List<KeyValuePair<GameObject, UnityAction>>();
        }

        bool exists = false;
        foreach (KeyValuePair<GameObject, UnityAction> obj in myVarsUpdateListeners)
        {
            if (obj.Key.GetInstanceID() == go.GetInstanceID())
            {
                exists = true;
            }
        }
        if (!exists)
        {
            myVarsUpdateListeners.Add(new KeyValuePair<GameObject, UnityAction>(go, action));
        }
    }
    /// <summary>
    /// Destroyed GameObjects compare equal to null in Unity and are skipped, but they stay in the
    /// list.
    /// </summary>
    public void myVarsUpdated()
    {
        if (myVarsUpdateListeners != null && myVarsUpdateListeners.Count > 0)
        {
            foreach (KeyValuePair<GameObject, UnityAction> obj in myVarsUpdateListeners)
            {
                if (obj.Key != null && obj.Value != null)
                {
                    obj.Value();
                }
            }
        }
    }
    /// <summary>
    /// Runs the full logout, shows a loading popup and starts a new Facebook login.
    /// </summary>
    public void logoutAndLogin()
    {
        OnLogout();
        PopupManager.popup_loading(gameObject);
        GameManager.Instance.loginWithFacebook();
    }

    void loginAgain()
    {
        GameManager.Instance.loginWithFacebook();
    }

    /// <summary>
    /// Logs out and resets the client. relogin is set so Update does not report the disconnect as a
    /// lost connection. The old SmartFox client loses its listeners and is disconnected, then a new
    /// client gets listeners before any later login uses it.
    /// </summary>
    public void OnLogout()
    {   
        mainBackground.sprite = Utils.loadSprite("background_pattern");
        mainBackground2.DOFade(0f, 2f);
        
        loginBackground.gameObject.SetActive(true);
        ShortcutExtensions46.DOFade(loginBackground, 1f, 2f);
        GameManager.Instance.lastPingPong = 1000;
        Vars.Instance.relogin = true;
        Vars.Instance.isLoggedIn = false;
        PopupManager.closePops();
        // backAvailable means a lobby group is subscribed, so it is unsubscribed before
        // disconnecting.
        if (backAvailable)
        {
            unsubscribeGroup(true);
        }
        FB.LogOut();

        GameManager.Instance.removeListeners();
        GameManager.Instance.sfs.Disconnect();
        GameManager.Instance.sfs = null;
        GameManager.Instance.sfs = new SmartFox();
        GameManager.Instance.addSmartFoxListeners();
        hideAll(0.5f);

        GameManager.Instance.showLoginPopup(1);
        Vars.Instance.loggedIn = false;
        sideMenu.hide();
        this.btn_specialOffer_container.gameObject.SetActive(false);
        // Zeroes the XP and notifies the listeners, so views bound to player variables clear
        // themselves.
        Vars.Instance.myXp = 0;
        myVarsUpdated();
    }
    /// <summary>
    /// Hides the side menu and bars, then slides out whichever container is showing: the room list
    /// if backAvailable, otherwise the room-button grid. hideAllComplete runs when the slide ends.
    /// </summary>
    void hideAll(float delay)
    {
        this.sideMenu.hide();
        this.coinShine.disable = true;
        Tween.hideTopBottomBars(delay, delegate
        {
            this.topBar.SetActive(false);
            this.bottomBar.SetActive(false);
        });
        GameObject listContainer = null;
        if (this.backAvailable)
        {
            listContainer = this.roomListContainer;
            Tween.anim_TournamentContainer_right(delay, null);
            this.tournamentBackground.DOFade(0f, 0.3f).SetDelay<Tweener>(delay).OnComplete(delegate
            {
                this.tournamentBackground.gameObject.SetActive(false);
            });
        }
        else
        {
            listContainer = this.roomButtonsContainer.gameObject;
        }
        if (listContainer != null)
        {
            Tween.slide_right(listContainer, delay, new TweenCallback(this.hideAllComplete));
        }
    }

    /// <summary>
    /// Clears the navigation flags and removes the room buttons. getDefaultRoomList rebuilds them
    /// on the next login because loggedIn is false by then.
    /// </summary>
    private void hideAllComplete()
    {
        this.backAvailable = false;
        Instance.isTournamentShown = false;
        this.roomButtonsContainer.removeAllButtons();
    }

    /// <summary>
    /// Drops any queued join requests and marks none as active.
    /// </summary>
    public void resetJoinRequests()
    {
        Vars.Instance.joinRequests = new List<JoinRequest>();
        Vars.Instance.joinRequestActive = false;
    }
    /// <summary>
    /// Places the room list above the screen, then reads the user from the login event. If the name
    /// cannot be read, the error is sent to the system log and the login handling stops. Otherwise
    /// the name is registered with Google Analytics and Flurry before OnLoginCompleted is invoked.
    /// </summary>
    public void OnLogin(BaseEvent evt)
    {
        roomListContainer.transform.localPosition = new Vector3((roomListContainer.GetComponent<RectTransform>().rect.width / 2), MainScreen.height, 0);
        currentUser = (User)evt.Params["user"];
        try
        {
            string username = currentUser.Name;
        }
        catch (Exception e)
        {
            Utils.sendSysLog("ONLOGIN MYSELF IS NULL", e);
            return;
        }
        try
        {
            GoogleAnalyticsV4.getInstance().SetUserIDOverride(currentUser.Name);
        }
        catch (Exception e)
        {
        }

        myVarsUpdated();
        Analytics.Flurry.Instance.LogUserID(currentUser.Name);
        Analytics.Flurry.Instance.LogEvent("Login", new Dictionary<string, string>()
        {
            {"platform",Application.platform.ToString()}
        });
       
        if (Utils.isAndroid())
        {   
            FlurryAndroid.SetUserId(currentUser.Name);
        }
        if (Utils.isIos())
        {
            FlurryIOS.SetUserId(currentUser.Name);
        }
        OnLoginCompleted();
    }

    /// <summary>
    /// The tutorials object is destroyed only when neither the lobby tutorial nor the leaderboard
    /// tutorial is still pending. Then the room buttons are re-enabled and the startup popup queue
    /// resumes.
    /// </summary>
    private void onTutorialsFinished()
    {   
        if (!Vars.Instance.showTutorials && !Vars.Instance.showTutorials_leaderboard)
        {
            DestroyImmediate(GameManager.Instance.tutorials.gameObject, true);
        }
        this.startupPopupsShowing = false;

        this.roomButtonsContainer.setEnabled(true);
        this.showNextStartupPopup();
    }

    /// <summary>
    /// Opens the lobby of the room button whose name matches the notification's redirect key.
    /// </summary>
    void redirectFromNotification(string redirect)
    {
        roomButtonClicked(roomButtonsContainer.getRoomButton(redirect));
    }

    /// <summary>
    /// Ignored once a startup popup has been shown. Unparseable JSON adds nothing. The list is then
    /// reversed, so the first item in the server's array is shown first.
    /// </summary>
    public void startupPopupsReceived(string p)
    {

        Debug.Log("startUpPopups received " + p);

        if (startupPopupsShown)
        {
            return;
        }

        if (startupPopups == null)
        {
            startupPopups = new List<string>();
        }
        JSONArray obj = null;
        try
        {
            obj = JSON.Parse(p).AsArray;
        }
        catch (System.Exception e)
        {

        }
        if (obj != null)
        {
            for (int i = 0; i < obj.Count; i++)
            {
                startupPopups.Add(obj[i].Value);
            }
        }
        startupPopups.Reverse();
    }

    /// <summary>
    /// Pushes a "bonus" popup together with its amount. The queue runs at once unless the collect
    /// animation is playing; in that case it waits for the bonus popup to close.
    /// </summary>
    public void bonusAdded()
    {
        if (bonuses == null)
        {
            bonuses = new List<int>();
        }
        if (startupPopups == null)
        {
            startupPopups = new List<string>();
        }
        startupPopups.Add("bonus");
        bonuses.Add(Vars.Instance.added_bonus);
        if (!collectNowRunning)
        {
            runStartupPopups();
        }
    }

    /// <summary>
    /// The wheel receives the daily bonus, and the stored value is then zeroed so it is shown only
    /// once.
    /// </summary>
    public void showWheel(bool spin = false)
    {
        if (OnDailyLoginSpin != null)
        {
            OnDailyLoginSpin();
        }

        wheelIsActive = true;

        PopupManager.popup_wheel(spin, wheelCompleted, Vars.Instance.dailyBonus, gameObject, "daily");
        Vars.Instance.dailyBonus = 0;
    }

    /// <summary>
    /// With a pending daily bonus and the wheel enabled, no popup is shown; the badge is refreshed
    /// and the queue advances. Otherwise a bonus popup appears, or a leaderboard reward notice if a
    /// last-week rank is set.
    /// </summary>
    void showBonusPopup(int bonus)
    {
        if (Vars.Instance.dailyBonus > 0 && Constants.SHOW_WHEEL)
        {

            checkFreeCoins();
            popupClosed("bonus");
        }
        else
        {
            if (Vars.Instance.lastWeekRankForBonus == 0)
            {
                PopupManager.popup_bonus(bonus.ToString() + LocalizedString.getText(Lang.Texts.bonusAdded), Instance.gameObject, true);
            }
            else
            {
                BottomNotificationController.Instance.showLeaderboardRewardNotification(Vars.Instance.lastWeekRankForBonus, bonus);
            }
            this.myVarsUpdated();
        }
    }

    void showDailyBonusPopup()
    {
        PopupManager.popup_RespinSelector(this.gameObject );
    }

    /// <summary>
    /// After the daily wheel stops, the respin selector opens and the free-coins badge is
    /// recounted.
    /// </summary>
    void wheelCompleted()
    {
        wheelIsActive = false;
        showDailyBonusPopup();
        checkFreeCoins();
    }

    private void productsCheck(JSONNode obj)
    {
        Utils.Log("Products Check");
    }

    /// <summary>
    /// Puts the room grid back in the center, slides the room list out to the right and shows the
    /// bars, all with no delay.
    /// </summary>
    public void backToMainScreen()
    {
        this.resetScreenPositions();
        Tween.anim_RoomButtonsContainer_center(0f, null);
        Tween.anim_RoomListContainer_right(0f, null);
        Tween.showTopBottomBars(0f, null);
    }

    /// <summary>
    /// Keeps the grid's x position and centers it vertically on the main background.
    /// </summary>
    private void resetScreenPositions()
    {
        GameObject roomButtonContainer = this.roomButtonsContainer.gameObject;
        roomButtonContainer.transform.position = new Vector2(roomButtonContainer.transform.position.x, Utils.sizeOf(MainScreenManager.Instance.mainBackground.gameObject).height / 2);
    }

    /// <summary>
    /// Returns to the room-button grid. The login background fades out, the lobby background fades
    /// in, and join requests are dropped. The grid slides in 0.1 s after the other tweens; when it
    /// lands, showRoomContainerComplete runs, and the room list's exit refreshes the list.
    /// </summary>
    public void showRoomContainer(float delay)
    {   
        if (loginBackground.gameObject.activeSelf)
        {
            loginBackground.DOFade(0f, 2f).OnComplete(delegate {
                loginBackground.gameObject.SetActive(false);
            });
        }
        mainBackground2.DOFade(1f, 1f);
        this.resetJoinRequests();
        GoogleAnalyticsV4.getInstance().LogScreen("Lobby");
        this.backAvailable = false;
        this.hideNewGameButton(delay);
        Tween.anim_RoomButtonsContainer_center(delay + 0.1f, new TweenCallback(this.showRoomContainerComplete));
        Tween.anim_RoomListContainer_right(delay, new TweenCallback(roomListRemoved));
        Tween.anim_TournamentContainer_right(delay, null);
        this.tournamentBackground.DOFade(0f, 0.3f).SetDelay(delay).OnComplete(() => {
            this.tournamentBackground.gameObject.SetActive(false);
        });

        checkChartboost();


    }
    /// <summary>
    /// Tournament timers are reset. If the user variable last_tid holds a registered tournament,
    /// startup popups are turned off and the tournament lobby opens before appStarted. A missing
    /// variable counts as 0.
    /// </summary>
    public void showRoomContainerComplete()
    {

        Vars.Instance.tournamentSeconds = new Dictionary<int, int>();
        resetScreenPositions();

        int registeredTournamentID = 0;
        try
        {
            registeredTournamentID = GameManager.Instance.sfs.MySelf.GetVariable("last_tid").GetIntValue();
        }
        catch (Exception e)
        {

        }
        if (registeredTournamentID > 0)
        {
            Vars.Instance.startupPopupsDisabled = true;
            Vars.Instance.appStarted = true;
            Vars.Instance.registeredTournamentId = registeredTournamentID;
            roomButtonClicked(roomButtonsContainer.btn_roomTournament);
            appStarted();

        }
        else
        {
            appStarted();
        }
    }

    /// <summary>
    /// A pending unfinished game comes first: the startup popups are dropped (set to null) and that
    /// game is joined. A notification with a redirect of two or more characters opens that lobby
    /// and returns, which skips the tutorial and the popups.
    /// </summary>
    void appStarted()
    {
        if (Vars.Instance.isLoggedIn)
        {
            PopupManager.closeLoading();
        }
        Vars.Instance.appStarted = true;
        Vars.Instance.relogin = false;
        if (Vars.Instance.hasUnfinishedGame)
        {
            startupPopups = null;
            Vars.Instance.openFromUnfinished = true;
            Utils.joinRoomRequest(Vars.Instance.unfinishedGameId);
            Utils.sendLogMessage("joinRequest", Vars.Instance.unfinishedGameId);
        }
        else
        {
            bool isOpenFromNotification = Vars.Instance.CameFromNotification;
            if (isOpenFromNotification)
            {
                string str = Vars.Instance.NotificationRedirect;
                if (str != null && str.Length > 1)
                {
                    redirectFromNotification(str);
                    return;
                }
            }
        }

        // The first run's lobby tutorial holds the startup popups until it ends.
        if (Vars.Instance.showTutorials)
        {
            startupPopupsShowing = true;
            GameManager.Instance.tutorials.activate(gameObject, onTutorialsFinished);
            showTutorials();
        }
        // Only set when runStartupPopups ran before the app had started; this is where the
        // deferred queue starts.
        if (Vars.Instance.startupPopups_starter)
        {
            runStartupPopups();
        }
        Vars.Instance.hasUnfinishedGame = false;
    }

    private void changeBackground(string name)
    {
        this.mainBackground.sprite = Utils.loadSprite(name);
    }
    /// <summary>
    /// Slides the room grid left and the room list into the center, so roomListShown runs when the
    /// list arrives. The tournament container and its background go away.
    /// </summary>
    public void showRooms(float delay)
    {
        mainBackground2.DOFade(0f, 2f);
        this.tournamentRefreshing = false;
        Tween.anim_RoomButtonsContainer_left(delay, null);
        Tween.anim_RoomListContainer_center(delay + 0.1f, new TweenCallback(this.roomListShown));
        Tween.anim_TournamentContainer_right(delay, null);
        this.tournamentBackground.DOFade(0f, 0.3f).SetDelay(delay).OnComplete(() => {
            this.tournamentBackground.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// The room list is now on screen, so back navigation is allowed and the new-game button and
    /// tournament checks run.
    /// </summary>
    private void roomListShown()
    {
        changeBackgroundForRoomClick();
        resetScreenPositions();
        PopupManager.closePops();
        GoogleAnalyticsV4.getInstance().LogScreen(lastClickedRoomname);
        showNewGameButton(0);
        backAvailable = true;
        checkForJoinedTournament();

        PopupManager.closePops();
    }
    /// <summary>
    /// Outside the tournament lobby it only clears openFromUnfinished. Inside it, a last_tid
    /// without the jtg flag joins that tournament room if its "ts" value is positive. While the
    /// room is not yet known, it retries up to 10 times at 0.5 s.
    /// </summary>
    private void checkForJoinedTournament()
    {

        if (Vars.Instance.lobbyname != "Turnuva")
        {
            Vars.Instance.openFromUnfinished = false;
            return;
        }

        int joinedTournamentId = 0;
        try
        {
            joinedTournamentId = GameManager.Instance.sfs.MySelf.GetVariable("last_tid").GetIntValue();
        }
        catch (Exception e)
        {

        }


        if (joinedTournamentId > 0 && !Vars.Instance.jtgReceived)
        {
            Vars.Instance.joined_tournament = joinedTournamentId;
            List<Room> rms = GameManager.Instance.sfs.RoomList;
            Room rm = GameManager.Instance.sfs.GetRoomByName("T" + joinedTournamentId);
            if (rm != null)
            {
                startupPopups = null;
                if (rm.GetVariable("ts").GetIntValue() > 0)
                {
                    GameManager.Instance.sfs.Send(new JoinRoomRequest(rm));
                }
                this.checkJoinedTournament = 0;

            }
            else
            {
                if (this.checkJoinedTournament < 10)
                {
                    this.checkJoinedTournament++;
                    Invoke("checkForJoinedTournament", 0.5f);
                }
                else
                {
                    this.checkJoinedTournament = 0;
                }
            }

        }
        else if (Vars.Instance.jtgReceived)
        {
            Vars.Instance.jtgReceived = false;
            GameManager.Instance.sfs.Send(new JoinRoomRequest(Vars.Instance.unfinishedGameId));
        }
        

        // Resuming an unfinished tournament with no last_tid joins the room named "T" plus
        // unfinishedTournamentId.
        if (joinedTournamentId == 0 && Vars.Instance.openFromUnfinished)
        {
            Vars.Instance.openFromUnfinished = false;
            Room rm = GameManager.Instance.sfs.GetRoomByName("T" + Vars.Instance.unfinishedTournamentId);
            this.joinTournament(rm, null);
        }
    }
    void roomListRemoved()
    {
        refreshGameList(false, null);
    }

    public void onRoomVarsUpdate(BaseEvent evt)
    {

    }

    public void onTournamentRoomAdded(BaseEvent evt)
    {
        Room r = (Room)evt.Params["room"];

        this.addTournamentRoomCell(r);

    }
    /// <summary>
    /// A status change of a tournament room is handled as a removal, so the cell is disabled.
    /// </summary>
    public void onTournamentRoomStatusChanged(BaseEvent evt)
    {
        onTurnamentRoomRemoved(evt);
    }
    void clearTournamentViews()
    {
        tournament_matchs = new List<Tournament_Match>();
    }
    /// <summary>
    /// Joins by room name. The cell is remembered only when one is passed, and the round selection
    /// is reset to 0.
    /// </summary>
    public void joinTournament(Room troom, TournamentCell cell)
    {
        if (cell != null)
        {
            this.selectedTournamentCell = cell;
        }

        Vars.Instance.lastClickedTournamentRound = 0;
        GameManager.Instance.sfs.Send(new JoinRoomRequest(troom.Name));
        
    }
    /// <summary>
    /// Sets tournamentUpdated and then calls showTournament_delayed, which needs that flag, sets up
    /// the container once and clears the flag again.
    /// </summary>
    public void showTournament(Room troom)
    {

        Vars.Instance.tournamentUpdated = true;
        Vars.Instance.openFromUnfinished = false;
        this.selectedTournamentRoom = troom;

        PopupManager.popup_loading(this.gameObject);

        TournamentContainer.Instance.tournamentIsShown = false;
        this.showTournament_delayed(troom);
    }

    /// <summary>
    /// Does nothing when logged out, when there is no room, or when no showTournament call is
    /// pending. This lets later calls from elsewhere do nothing.
    /// </summary>
    public void showTournament_delayed(Room troom)
    {
        if (!Vars.Instance.isLoggedIn || troom == null)
        {
            return;
        }

        if (!Vars.Instance.tournamentUpdated)
        {
            return;
        }

        TournamentContainer.Instance.setup(troom);

        Vars.Instance.tournamentUpdated = false;

        GameManager.Instance.trefresh_tmr = 0;
        Vars.Instance.tournamentFirstShow = false;
        Vars.Instance.appStarted = true;

    }

    /// <summary>
    /// Slides the room list out and the tournament container in, fades its background up, and
    /// rebuilds the tournament cells.
    /// </summary>
    public void showTournamentContainer()
    {
        Tween.anim_RoomListContainer_left(0f, null);
        Tween.anim_TournamentContainer_center(0f, new TweenCallback(this.tournamentShowComplete));
        this.tournamentBackground.gameObject.SetActive(true);
        this.tournamentBackground.DOFade(1f, 0.3f);
        TournamentContainer.Instance.gameObject.SetActive(true);
        this.tournamentShowOpened();
    }

    private void tournamentShowComplete()
    {
        this.resetScreenPositions();
        PopupManager.closeLoading();
    }

    /// <summary>
    /// A non-numeric password keeps the 0 set by regProtectedTournament. Rooms with a positive "ep"
    /// have the password checked by the server ("checkpas"), which answers with passwordCorrect or
    /// passwordFalse. Others register directly.
    /// </summary>
    public void passwordEntered(string password)
    {
        try
        {
            this.enteredTournamentPassword = int.Parse(password);
        }
        catch (Exception e)
        {

        }
        double ep = this.clickedTournamentRoom.GetVariable("ep").GetDoubleValue();
        if (ep > 0)
        {
            SFSObject dataObject = new SFSObject();
            dataObject.PutUtfString("cmd", "checkpas");
            dataObject.PutInt("id", this.clickedTournamentRoom.Id);
            dataObject.PutInt("pass", this.enteredTournamentPassword);
            Utils.sendExtRequest("turnuva", dataObject);
        }
        else
        {
            Instance.regTournament(this.clickedTournamentRoom);
        }
       
    }
    public void passwordFalse()
    {
        PopupManager.popup_message(LocalizedString.getText(Lang.Texts.tournamentPasswordIsWrong), Instance.gameObject);
    }
    public void passwordCorrect()
    {
        Instance.regTournament(this.clickedTournamentRoom);
    }

    public void regProtectedTournament(Room room)
    {
        this.enteredTournamentPassword = 0;
        this.clickedTournamentRoom = room;
        PopupManager.popup_tournamentPassword(passwordEntered, Instance.gameObject);
    }

    /// <summary>
    /// Checks in order: enough coins for the "e" fee, VIP status for "v" rooms, and a ticket for
    /// rooms with a positive "ep". A missing ticket starts a purchase of product "ticket_" + pi +
    /// "_0", so pi 3 gives "ticket_3_0". Otherwise registration finishes at once.
    /// </summary>
    public void regTournament(Room room)
    {
        this.clickedTournamentRoom = room;
        int entryFee = (int)this.clickedTournamentRoom.GetVariable("e").GetDoubleValue();
        int vip = this.clickedTournamentRoom.GetVariable("v").GetIntValue();
        double ep = this.clickedTournamentRoom.GetVariable("ep").GetDoubleValue();
        int pi = 0;
        if (room.ContainsVariable("pi"))
        {
            pi = this.clickedTournamentRoom.GetVariable("pi").GetIntValue();
        }
        if (entryFee > Utils.getMyCoin())
        {
            PopupManager.popup_message(LocalizedString.getText(Lang.Texts.youDontHaveCoins), gameObject);
            return;
        }

        if (vip == 1 && Utils.isVip() == false)
        {
            PopupManager.popup_novip(LocalizedString.getText(Lang.Texts.youAreNotVip), buyVipClicked, null, gameObject);
            return;
        }

        if (ep > 0 && !Utils.hasTicket(room))
        {
            this.clickedTournamentProductId = "ticket_" + pi + "_0";
            this.clickedTournamentId = room.Id;
            productResponseCallback = tournamentProductResponse;
            PopupManager.popup_loading(gameObject);
            Utils.getProducts(null);
        }
        else
        {
            regTournamentComplete(room.Id);
        }
    }

    void setAlarmForTournament(Room troom)
    {
    }

    /// <summary>
    /// Stops when the purchase state was already cleared or no products came back. On Android it
    /// buys at once; on iOS it first initializes the purchaser, which calls buyTournament.
    /// </summary>
    void tournamentProductResponse(JSONNode products)
    {
        if (clickedTournamentProductId == null || clickedTournamentId == 0)
        {
            PopupManager.closePops();
            return;
        }

        if (products != null)
        {
            Vars.Instance.systemProducts = products;
        }
        else
        {
            PopupManager.closePops();
            return;
        }

        if (Utils.isAndroid())
        {
            buyTournament();
        }

        if (Utils.isIos())
        {
            if (Vars.Instance.purchaser == null)
            {
                Vars.Instance.purchaser = new Purchaser();
            }
            Vars.Instance.purchaser.initWithProducts(buyTournament);
        }
    }

    /// <summary>
    /// Starts the platform purchase with a completion callback, then clears the product and room
    /// ids so a late product reply cannot buy twice.
    /// </summary>
    private void buyTournament()
    {
        if (Utils.isAndroid())
        {
            AndroidManager.Instance.buyProductForTournament(this.clickedTournamentProductId, buyTournamentTicketComplete, this.clickedTournamentId);
        }
        if (Utils.isIos())
        {
            Vars.Instance.purchaser.buyProductForTournament(this.clickedTournamentProductId, buyTournamentTicketComplete, this.clickedTournamentId);
        }
        clickedTournamentProductId = null;
        clickedTournamentId = 0;
    }

    void buyTournamentTicketComplete(int troomid)
    {
        regTournamentComplete(troomid);
    }

    /// <summary>
    /// If the user holds a ticket for this room, one matching ticket is consumed. The "reg" request
    /// includes the password only for rooms whose "pn" flag is set. clickedTournamentRoom must
    /// still reference the room here, because its "pn" variable is read before the state is
    /// cleared. Every tournament cell is then enabled.
    /// </summary>
    private void regTournamentComplete(int troomid)
    {
        Room r = GameManager.Instance.sfs.GetRoomById(troomid);
        if (Utils.hasTicket(r))
        {
            foreach (TournamentTicket t in Vars.Instance.myTickets)
            {
                if (t.tid == troomid)
                {

                    Vars.Instance.myTickets.Remove(t);
                    resetTicketsButton();
                    break;
                }
            }
        }
        bool protectedR = this.clickedTournamentRoom.GetVariable("pn").GetBoolValue();
        SFSObject dataObject = new SFSObject();
        dataObject.PutUtfString("cmd", "reg");
        dataObject.PutInt("id", troomid);
        if (protectedR)
        {
            dataObject.PutInt("pass", this.enteredTournamentPassword);
        }
        Utils.sendExtRequest("turnuva", dataObject);
        this.enteredTournamentPassword = 0;
        this.clickedTournamentRoom = null;
        Vars.Instance.registeredTournamentId = troomid;
        for (int i = 0; i < tournamentRoomCells.Count; i++)
        {
            TournamentCell tc = tournamentRoomCells[i];
            tc.enableView(true);
        }
    }

    /// <summary>
    /// Sends "unreg", disables every tournament cell's view, and clears both the registered and the
    /// joined tournament ids.
    /// </summary>
    public void unregTournament(int troomid)
    {
        SFSObject dataObject = new SFSObject();
        dataObject.PutUtfString("cmd", "unreg");
        dataObject.PutInt("id", troomid);
        Utils.sendExtRequest("turnuva", dataObject);
        for (int i = 0; i < tournamentRoomCells.Count; i++)
        {
            TournamentCell tc = tournamentRoomCells[i];
            tc.enableView(false);
        }
        Vars.Instance.registeredTournamentId = 0;
        Vars.Instance.joined_tournament = 0;
    }

    /// <summary>
    /// Disables the first matching cell with the next order number, then re-shows the room-list
    /// children.
    /// </summary>
    public void onTurnamentRoomRemoved(BaseEvent evt)
    {
        Room troom = (Room)evt.Params["room"];

        foreach (TournamentCell tc in this.tournamentRoomCells)
        {
            if (tc.getId() == troom.Id)
            {
                roomOrder++;
                tc.disable(roomOrder);
                break;
            }
        }
        refreshGameScrollList();

    }
    /// <summary>
    /// In the tournaments lobby a status change goes to the tournament handler; otherwise it is
    /// treated as a game room removal.
    /// </summary>
    public void onRoomStatusChanged(BaseEvent evt)
    {
        if (Vars.Instance.lobbyname == Constants.ROOM_TOURNAMENTS)
        {
            onTournamentRoomStatusChanged(evt);
        }
        else
        {
            onRoomRemoved(evt);
        }


    }
    /// <summary>
    /// Ignored while the lobby component is inactive.
    /// </summary>
    public void onRoomAdded(SFSObject dataObj)
    {
        if (!instance.isActiveAndEnabled)
        {
            return;
        }

        addRoomCell(dataObj);
    }

    /// <summary>
    /// Needs a joined lobby room. From the eleventh room on, a closed cell is reused instead of
    /// adding one. The user's own room (owner "o") is moved to the front. Any exception is
    /// swallowed.
    /// </summary>
    void addRoomCell(SFSObject dataObj)
    {
        try
        {
            if (GameManager.Instance.sfs.LastJoinedRoom == null)
            {
                return;
            }


            if (roomCells.Count >= 10)
            {
                replaceClosedRoom(dataObj);
                return;
            }
            GameObject cell = Instantiate(this.roomCell);
            RoomCell rc = cell.GetComponent<RoomCell>();
            rc.setUp(dataObj, this.roomListScroller);
            roomCells.Add(rc);
            if (dataObj.GetUtfString("o") == Vars.Instance.username)
            {
                rc.cell.transform.SetAsFirstSibling();
            }
        }
        catch (Exception e)
        { }
    }
    /// <summary>
    /// Picks the inactive cell with the lowest order, so with closed cells of order 4 and 7 the
    /// order-4 cell is reused. A cell whose player A matches the new room's owner is taken at once,
    /// even if it is active.
    /// </summary>
    private void replaceClosedRoom(SFSObject dataObj)
    {
        RoomCell currentClosed = null;
        foreach (RoomCell rc in roomCells)
        {
            if (currentClosed == null && !rc.isActive())
            {
                currentClosed = rc;
            }
            else if (!rc.isActive() && rc.getOrder() < currentClosed.getOrder())
            {
                currentClosed = rc;
            }
            if (rc.playerA_fb_id == dataObj.GetUtfString("o"))
            {
                currentClosed = rc;
                break;
            }
        }

        if (currentClosed != null)
        {
            currentClosed.replaceRoom(dataObj);
        }
    }
    /// <summary>
    /// Every cell with the room's id gets player B and a new order number; the loop does not stop
    /// at the first match.
    /// </summary>
    public void onRoomChanged(SFSObject dataObj)
    {
        foreach (RoomCell rc in roomCells)
        {
            if (rc.getId() == dataObj.GetInt("id"))
            {

                roomOrder++;
                rc.setPlayerB(dataObj, roomOrder, dataObj.GetUtfString("pb"), dataObj.GetUtfString("cb"));
            }
        }
        refreshGameScrollList();
    }

    /// <summary>
    /// Disables the first matching cell with the next order and status 5.
    /// </summary>
    public void onRoomRemoved(SFSObject dataObj)
    {
        foreach (RoomCell rc in roomCells)
        {
            if (rc.getId() == dataObj.GetInt("id"))
            {
                roomOrder++;
                rc.disable(roomOrder, 5);
                break;
            }
        }
        refreshGameScrollList();
    }



    /// <summary>
    /// In the tournaments lobby, new rooms become tournament cells; anywhere else they become game
    /// room cells.
    /// </summary>
    public void onRoomAdded(BaseEvent evt)
    {
        if (!instance.isActiveAndEnabled)
        {
            return;
        }
        if (Vars.Instance.lobbyname == Constants.ROOM_TOURNAMENTS)
        {
            onTournamentRoomAdded(evt);
        }
        else
        {
            Room room = (Room)evt.Params["room"];
            addRoomCell(room);
        }
    }
    /// <summary>
    /// The room's gamestatus variable is passed to the cell, or 0 if the room has none.
    /// </summary>
    public void onRoomRemoved(BaseEvent evt)
    {
        Room room = (Room)evt.Params["room"];
        int gameStatus = 0;
        if (room.ContainsVariable(SfsVars.gamestatus))
        {
            gameStatus = room.GetVariable(SfsVars.gamestatus).GetIntValue();
        }
        foreach (RoomCell rc in roomCells)
        {
            if (rc.getId() == room.Id)
            {
                roomOrder++;
                rc.disable(roomOrder, gameStatus);
                break;
            }
        }
        refreshGameScrollList();
    }
    /// <summary>
    /// Hides every child of the scroller, then reactivates only the cells listed in roomCells, so
    /// children not in that list stay hidden.
    /// </summary>
    void refreshGameScrollList()
    {   
        for (int i = 0; i < roomListScroller.transform.childCount; i++)
        {
            if (roomListScroller.transform.GetChild(i) != null)
                roomListScroller.transform.GetChild(i).gameObject.SetActive(false);
        }
        foreach (RoomCell rc in this.roomCells)
        {
            rc.cell.SetActive(true);
        }
    }

    /// <summary>
    /// Registers the click handler before asking the container to build its buttons.
    /// </summary>
    void createRoomButtons()
    {
        this.roomButtonsContainer.addRoomButtonClickListener(this.roomButtonClicked);
        this.roomButtonsContainer.createRoomButton();
    }

    public void StartloadTestAsset(string roomname, string url, int version)
    {
    }

    public void StartloadRoomButtonAsset(string roomname, string url, int version, Action<string, RoomButton, bool> roomAssetsLoaded)
    {
        StartCoroutine(loadRoomAssetBundle(roomname, url, version, roomAssetsLoaded));
    }

    /// <summary>
    /// The bundle comes from cache when the version matches. On error the callback gets the default
    /// RoomButton resource with false, and the exception then ends the coroutine. Otherwise the
    /// first asset in the bundle is used, renamed, and passed on with true.
    /// </summary>
    IEnumerator loadRoomAssetBundle(string roomname, string url, int version, Action<string, RoomButton, bool> roomAssetsLoaded)
    {
        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
        {
            // Wait for download to complete
            yield return www;
            if (www.error != null)
            {
                roomAssetsLoaded(roomname, (RoomButton)Resources.Load("RoomButton", typeof(RoomButton)), false);
                throw new Exception("WWW download had an error:" + www.error + " - " + www.url);
            }
                
           

            // Load and retrieve the AssetBundle
            AssetBundle bundle = www.assetBundle;

            GameObject roomButtonObj = (GameObject)bundle.LoadAsset(bundle.GetAllAssetNames()[0], typeof(GameObject));

            RoomButton roomButtonPrefab = roomButtonObj.GetComponent<RoomButton>();

            roomButtonPrefab.name = "RoomButton_" + roomname;
            // Unload the AssetBundles compressed contents to conserve memory
            bundle.Unload(false);
            roomAssetsLoaded(roomname, roomButtonPrefab, true);
            // Memory is freed from the web stream (www.Dispose() gets called implicitly)
        }
    }

    #region tutorials
    /// <summary>
    /// The Beginner button on the tutorial page hides the tutorial and opens the Beginner lobby for
    /// real.
    /// </summary>
    void tutorialMainRoomClicked()
    {
        GameManager.Instance.tutorials.hide();
        roomButtonClicked(this.roomButtonsContainer.btn_roomBeginner);
    }

    /// <summary>
    /// Ends the tutorial when no game was played this week. Otherwise it clones the leaderboard
    /// button onto a tutorial page with the arrow above it; clicking the clone opens the
    /// leaderboard, and finishing the tutorial closes it. Errors finish the tutorial.
    /// </summary>
    void showTutorials_Leaderboard()
    {
        if (Vars.Instance.totalPlayedInWeek == 0)
        {
            GameManager.Instance.tutorials.deActivate();
            return;
        }
        try
        {
            if (!Vars.Instance.showTutorials_leaderboard)
            {
                return;
            }
            this.roomButtonsContainer.setEnabled(false);
            GameManager.Instance.tutorials.activePart = "leaderboard";
            GameObject go = btn_leaderboard.gameObject;
            GameObject clone = GameManager.Instance.tutorials.addObjectToPage("showbutton", go);
            GameManager.Instance.tutorials.arrowXPosition("showbutton", btn_leaderboard.transform.position.x);
            RectTransform rt = clone.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(btn_leaderboard.GetComponent<RectTransform>().rect.width, btn_leaderboard.GetComponent<RectTransform>().rect.height);
            clone.GetComponent<Button>().onClick.AddListener(() => { leaderboardClickedForTutorials(clone); GameManager.Instance.tutorials.hideOnlyActivePage(); });
            GameManager.Instance.tutorials.onComplete(() => { LeaderboardScreen.Instance.close(); });
            GameManager.Instance.tutorials.startTutorials();
        }
        catch (Exception e)
        {
            GameManager.Instance.tutorials.finish();
        }
    }

    void leaderboardClickedForTutorials(GameObject go)
    {
        Destroy(go);
        leaderboardClicked();

    }

    /// <summary>
    /// When the leaderboard tutorial is pending, five leaderboard panels become tutorial pages. The
    /// last clone, top10, copies its panel's position, size and rotation and has its scrolling
    /// turned off. The tutorial is then marked as shown in PlayerPrefs so it runs once.
    /// </summary>
    void leaderboardShown()
    {
        this.checkChartboost();
        if (Vars.Instance.showTutorials_leaderboard)
        {
            this.roomButtonsContainer.setEnabled(false);
            GameManager.Instance.tutorials.activePart = "leaderboard";
            if (!GameManager.Instance.tutorials.isActiveAndEnabled)
            {
                GameManager.Instance.tutorials.activateAgain(onTutorialsFinished);
            }

            GameObject go = LeaderboardScreen.Instance.assets.infoPanel.gameObject;
            GameObject clone = GameManager.Instance.tutorials.addObjectToPage("myinfo", go);

            go = LeaderboardScreen.Instance.assets.buttonsPanel.gameObject;
            clone = GameManager.Instance.tutorials.addObjectToPage("tabs", go);

            go = LeaderboardScreen.Instance.assets.seasonPanel.gameObject;
            clone = GameManager.Instance.tutorials.addObjectToPage("header", go);

            go = LeaderboardScreen.Instance.assets.milestonesPanel.gameObject;
            clone = GameManager.Instance.tutorials.addObjectToPage("milestone", go);

            go = LeaderboardScreen.Instance.assets.top10_panel.gameObject;
            clone = GameManager.Instance.tutorials.addObjectToPage("top10", go);


            RectTransform rt = clone.GetComponent<RectTransform>();

            rt.anchoredPosition = go.GetComponent<RectTransform>().anchoredPosition;
            rt.sizeDelta = go.GetComponent<RectTransform>().sizeDelta;
            rt.eulerAngles = go.GetComponent<RectTransform>().eulerAngles;

            clone.GetComponentInChildren<ScrollRect>().enabled = false;

            GameManager.Instance.tutorials.setStartPage();
            GameManager.Instance.tutorials.nextClicked();
            Vars.Instance.showTutorials_leaderboard = false;
            PlayerPrefs.SetInt(Constants.PREFS_TUTORIAL_LEADERBOARD_SHOWED, 1);
        }
    }

    /// <summary>
    /// Builds the lobby tutorial from three clones of the room grid. The first shows only the
    /// Beginner button, inactive. The second has a Beginner button that can be clicked. The third
    /// shows only the "Turnuva" button. A page for the profile follows. It is marked as shown
    /// before it starts, and any error finishes the tutorial.
    /// </summary>
    void showTutorials()
    {
        try
        {
            if (!Vars.Instance.showTutorials)
            {
                return;
            }
            this.roomButtonsContainer.setEnabled(false);
            GameManager.Instance.tutorials.activePart = "main";
            GameObject clone = GameManager.Instance.tutorials.addObjectToPage("MainRoom", this.roomButtonsContainer.gameObject);
            RoomButton[] objs = clone.GetComponentsInChildren<RoomButton>();

            for (int i = 0; i < objs.Length; i++)
            {
                objs[i].GetComponent<CanvasGroup>().interactable = false;
                if (!objs[i].name.Contains("Beginner"))
                {
                    objs[i].GetComponent<CanvasGroup>().alpha = 0f;
                }
                else
                {
                    objs[i].GetComponent<CanvasGroup>().alpha = 1f;
                }
            }



            GameObject main2 = GameManager.Instance.tutorials.addObjectToPage("MainRoom2", this.roomButtonsContainer.gameObject);
            RoomButton[] roomButtons2 = main2.GetComponentsInChildren<RoomButton>();
            roomButtons2[0].button.onClick.AddListener(tutorialMainRoomClicked);

            for (int i = 0; i < objs.Length; i++)
            {

                if (!roomButtons2[i].name.Contains("Beginner"))
                {
                    roomButtons2[i].GetComponent<CanvasGroup>().alpha = 0f;
                    roomButtons2[i].GetComponent<CanvasGroup>().interactable = false;
                }
                else
                {
                    roomButtons2[i].GetComponent<CanvasGroup>().alpha = 1f;
                    roomButtons2[i].GetComponent<CanvasGroup>().interactable = true;
                }
            }

            GameObject clone2 = GameManager.Instance.tutorials.addObjectToPage("Tournaments", this.roomButtonsContainer.gameObject);
            RoomButton[] objs2 = clone2.GetComponentsInChildren<RoomButton>();
            for (int i = 0; i < objs.Length; i++)
            {
                objs2[i].GetComponent<CanvasGroup>().interactable = false;
                if (!objs2[i].name.Contains("Turnuva"))
                {
                    objs2[i].GetComponent<CanvasGroup>().alpha = 0f;
                }
                else
                {
                    objs2[i].GetComponent<CanvasGroup>().alpha = 1f;
                }
            }
            GameManager.Instance.tutorials.addObjectToPage("Profile", topBarProfile);

            PlayerPrefs.SetInt(Constants.PREFS_TUTORIAL_SHOWED, 1);
            GameManager.Instance.tutorials.startTutorials();
        }
        catch (Exception e)
        {
            GameManager.Instance.tutorials.finish();
        }
    }

    #endregion

    /// <summary>
    /// Each key is a room name and its value is the player count shown on that room's button.
    /// </summary>
    public void onUserCountChange(Hashtable hash)
    {

        foreach (string key in hash.Keys)
        {   
            this.roomButtonsContainer.changeRoomPlayersCountText(key, (int)hash[key]);
        }
    }

    /// <summary>
    /// Shows the side menu, re-centers the grid and slides the bars in.
    /// </summary>
    private void showTopBar(float delay)
    {
        this.sideMenu.show();
        this.resetScreenPositions();
        Tween.showTopBottomBars(delay, null);
    }

    /// <summary>
    /// Needs a joined lobby room and uses the 10-cell cap. A cell is set up and tracked only when
    /// the room has a gamestatus variable. The owner check then moves it to the front, and
    /// exceptions are swallowed.
    /// </summary>
    private void addRoomCell(Room room)
    {   
        try
        {
            if (GameManager.Instance.sfs.LastJoinedRoom == null)
            {
                return;
            }


            if (roomCells.Count >= 10)
            {
                replaceClosedRoom(room);
                return;
            }
            GameObject cell = Instantiate(this.roomCell);
            RoomCell rc = cell.GetComponent<RoomCell>();
            if (room != null && room.GetVariable(SfsVars.gamestatus) != null)
            {
                rc.setUp(room, this.roomListScroller);
                roomCells.Add(rc);
            }
            if (room.GetVariable(SfsVars.owner).GetStringValue() == Vars.Instance.username)
            {
                rc.cell.transform.SetAsFirstSibling();
            }
        }
        catch (Exception e)
        {
            string g = string.Empty;
            g += "ROOM: " + (room == null ? "null" : room.Id + string.Empty);
        }
    }
    /// <summary>
    /// Each call adds a new cell to the list. refreshTournaments relies on clearTournamentCells to
    /// drop the old ones.
    /// </summary>
    private void addTournamentRoomCell(Room room)
    {
        double ep = room.GetVariable("ep").GetDoubleValue();

        GameObject cell = Instantiate(this.tournamentCell);
        TournamentCell rc = cell.GetComponent<TournamentCell>();
        rc.setUp(room, this.roomListScroller);
        tournamentRoomCells.Add(rc);
    }
    /// <summary>
    /// Reuses the inactive tournament cell with the lowest order.
    /// </summary>
    private void replaceClosedTournamentRoom(Room room)
    {
        TournamentCell currentClosed = null;
        foreach (TournamentCell rc in tournamentRoomCells)
        {
            if (currentClosed == null && !rc.isActive())
            {
                currentClosed = rc;
                continue;
            }
            if (!rc.isActive() && rc.getOrder() < currentClosed.getOrder())
            {
                currentClosed = rc;
            }
        }

        if (currentClosed != null)
        {
            currentClosed.replaceRoom(room);
        }
    }
    /// <summary>
    /// A cell counts as closed when its first child button is not interactable. The loading popup
    /// closes through roomsCleared after 1 s.
    /// </summary>
    void clearClosedTournamentRooms()
    {
        PopupManager.popup_loading(this.gameObject);
        for (int i = 0; i < tournamentRoomCells.Count; i++)
        {
            TournamentCell rc = tournamentRoomCells[i];
            if (!rc.cell.GetComponentInChildren<Button>().IsInteractable())
            {
                rc.remove();
                tournamentRoomCells.Remove(rc);
                foreach (Transform child in roomListScroller.transform)
                {
                    if (child == rc.cell.transform)
                    {
                        GameObject.Destroy(child.gameObject);
                    }
                }
                refreshGameList(false, null);
            }
        }
        Invoke("roomsCleared", 1);
    }
    /// <summary>
    /// Same choice as the SFSObject version (oldest inactive cell), but with no owner shortcut.
    /// </summary>
    private void replaceClosedRoom(Room room)
    {
        RoomCell currentClosed = null;
        foreach (RoomCell rc in roomCells)
        {
            if (currentClosed == null && !rc.isActive())
            {
                currentClosed = rc;
                continue;
            }
            if (!rc.isActive() && rc.getOrder() < currentClosed.getOrder())
            {
                currentClosed = rc;
            }
        }

        if (currentClosed != null)
        {
            currentClosed.replaceRoom(room);
        }
    }
    /// <summary>
    /// Same closed-cell test as for tournaments. The loading popup is closed after 1 s.
    /// </summary>
    void clearClosedRooms()
    {
        for (int i = 0; i < roomCells.Count; i++)
        {
            RoomCell rc = roomCells[i];
            if (!rc.cell.GetComponentInChildren<Button>().IsInteractable())
            {
                rc.remove();
                roomCells.Remove(rc);
                foreach (Transform child in roomListScroller.transform)
                {
                    if (child == rc.cell.transform)
                    {
                        GameObject.Destroy(child.gameObject);
                    }
                }
                refreshGameList(false, null);
            }
        }
        Invoke("roomsCleared", 1);
    }
    void roomsCleared()
    {
        PopupManager.closePops();
    }
    /// <summary>
    /// The requested values are saved in newGameParams before they are adjusted. A bet of 0 becomes
    /// 100/100, and a bet below the group minimum raises both values to that minimum, so with
    /// minimum 500 a 200/2000 request becomes 500/500. Both values must fit the player's coins.
    /// </summary>
    private void createNewGame(int bet, int betLimit, int gamepoint, bool isPrivate, bool noSpectator)
    {
        if (GameManager.Instance.sfs.LastJoinedRoom == null)
        {
            return;
        }
        Vars.Instance.newGameParams = new NewGameParams(bet, betLimit, gamepoint, isPrivate, noSpectator);
        if (bet == 0) { bet = 100; betLimit = 100; }
        if (bet < this.selectedGroup.betLimits.min)
        {
            bet = this.selectedGroup.betLimits.min;
            betLimit = bet;
        }
        if (bet > Utils.getMyCoin() || betLimit > Utils.getMyCoin())
        {
            PopupManager.popup_notEnoughCoins(LocalizedString.getText(Lang.Texts.youDontHaveCoins), buyNowClicked, null, gameObject);
            return;
        }
        // The name is "t_" + user name + "_" + hour + minute, with no padding, so 9:05 gives "95".
        string roomName = "t_" + GameManager.Instance.sfs.MySelf.Name + "_" + DateTime.Now.Hour + DateTime.Now.Minute;
        SFSGameSettings settings = new SFSGameSettings(roomName);

        // A two-player public game with up to 50 spectators in the subscribed group. The current
        // lobby is not left, and the game starts only when both seats are filled.
        settings.MaxUsers = 2;
        settings.MaxSpectators = 50;
        settings.IsPublic = true;
        settings.IsGame = true;
        settings.NotifyGameStarted = false;
        settings.LeaveLastJoinedRoom = false;
        settings.GroupId = this.selectedGroup.subscribedGroup;
        settings.MinPlayersToStartGame = 2;
        settings.MaxVariables = 50;
        List<RoomVariable> vars = new List<RoomVariable>();
        vars.Add(new SFSRoomVariable("gp", gamepoint));
        vars.Add(new SFSRoomVariable("b", bet));
        vars.Add(new SFSRoomVariable("bl", betLimit));
        vars.Add(new SFSRoomVariable("pg", isPrivate));
        vars.Add(new SFSRoomVariable("n", true));
        vars.Add(new SFSRoomVariable("o", Vars.Instance.username));
        // Items are checked again just before the ids are attached, so items that ran out are not
        // sent.
        checkInUseBoard();
        checkInUseDice();
        if (Vars.Instance.inUseBoardItem > 0)
        {
            vars.Add(new SFSRoomVariable("bid", Vars.Instance.inUseBoardItem));
        }
        if (Vars.Instance.inUseDiceItem > 0 && Vars.Instance.inUseDiceItem < 9999)
        {
            vars.Add(new SFSRoomVariable("did", Vars.Instance.inUseDiceItem));
        }
        settings.Variables = vars;
        GameManager.Instance.sfs.Send(new CreateSFSGameRequest(settings));
        // Scrolls the list back to the start, where the own new room will appear.
        ShortcutExtensions46.DOHorizontalNormalizedPos(this.roomListScroller.GetComponentInParent<ScrollRect>(), 0, 0.3f, false);
        this.hideNewGameButton(0f);
    }

    /// <summary>
    /// Iterates backwards so a removal does not skip the element that follows it.
    /// </summary>
    void removeClosedRooms()
    {
        for (int i = roomCells.Count - 1; i >= 0; i--)
        {
            RoomCell rc = roomCells[i];
            if (rc.isClosed)
            {
                roomCells.Remove(rc);
                Destroy(rc.gameObject);
            }
        }
    }
    /// <summary>
    /// Destroys every child of the scroller and replaces roomCells with an empty list.
    /// </summary>
    void clearRoomList()
    {
        foreach (Transform child in roomListScroller.transform)
        {
            child.gameObject.SetActive(false);
            GameObject.Destroy(child.gameObject);
        }
        roomCells = new List<RoomCell>();
    }

    /// <summary>
    /// Returns when disconnected or when the name is already the current lobby. The VIP lobby needs
    /// the user variable mstatus to equal 2; a missing variable counts as 0.
    /// </summary>
    void joingroup(string name)
    {
        if (!GameManager.Instance.sfs.IsConnected)
        {
            return;
        }

        if (name == Vars.Instance.lobbyname)
        {
            return;
        }
        int mstatus = 0;
        try
        {
            mstatus = GameManager.Instance.sfs.MySelf.GetVariable("mstatus").GetIntValue();
        }
        catch (Exception e)
        {

        }
        if (name == Constants.ROOM_VIP && mstatus != 2)
        {
            PopupManager.popup_novip(LocalizedString.getText(Lang.Texts.youAreNotVip), buyVipClicked, null, gameObject);
            return;
        }
        joinLobby(name);
    }
    /// <summary>
    /// Closes the side menu, points the product handler at the VIP flow and requests products.
    /// </summary>
    public void buyVipClicked()
    {
        if (this.sideMenu.isMenuOpen)
        {   
            this.sideMenu.openCloseClicked();
        }
        productResponseCallback = buyVipProductResponse;
        PopupManager.popup_loading("Getting VIP products list|VIP ürün listesi hazırlanıyor", false, gameObject);
        Utils.getProducts(null);
    }

    /// <summary>
    /// With no products, popups close and the startup queue advances. Android shows the VIP popup
    /// at once; iOS first initializes the purchaser.
    /// </summary>
    void buyVipProductResponse(JSONNode products)
    {
        if (products != null)
        {   
            Vars.Instance.systemProducts = products;
        }
        else
        {
            PopupManager.closePops();
            popupClosed(string.Empty);
            return;
        }

        if (Utils.isAndroid())
        {   
            PopupManager.popup_vip(products, gameObject);
        }

        if (Utils.isIos())
        {   
            if (Vars.Instance.purchaser == null)
            {
                Vars.Instance.purchaser = new Purchaser();
            }
         Vars.Instance.purchaser.initWithProducts(showBuyVipPopup);
        }
    }

    void showBuyVipPopup()
    {
        PopupManager.popup_vip(Vars.Instance.systemProducts, gameObject);
    }

    /// <summary>
    /// The new-game button is hidden only in the "Turnuva" lobby. The lobby is joined as a SmartFox
    /// room by name.
    /// </summary>
    void joinLobby(string name)
    {
        if (name == Vars.Instance.lobbyname)
        {
            return;
        }

        if (Utils.isEditor())
        {
            Debug.Log("JOIN: " + name);
        }

        if (name == "Turnuva")
        {
            btn_newgame_container.gameObject.SetActive(false);
        }
        else
        {
            btn_newgame_container.gameObject.SetActive(true);
        }

        GameManager.Instance.sfs.Send(new JoinRoomRequest(name));
    }



    /// <summary>
    /// In the tournaments lobby, unsubscribing happens only when tour is true. In other lobbies,
    /// the subscribed group is always dropped. Both paths reset the group and set lobbyname to
    /// "def".
    /// </summary>
    public void unsubscribeGroup(bool tour)
    {
        if (Vars.Instance.lobbyname == Constants.ROOM_TOURNAMENTS)
        {
            if (tour)
            {
                GameManager.Instance.sfs.Send(new UnsubscribeRoomGroupRequest("tournaments"));

                selectedGroup = new ItemGroup(null);
                Vars.Instance.lobbyname = "def";
            }
        }
        else
        {
            GameManager.Instance.sfs.Send(new UnsubscribeRoomGroupRequest(selectedGroup.subscribedGroup));
            selectedGroup = new ItemGroup(null);
            Vars.Instance.lobbyname = "def";
        }
    }
    /// <summary>
    /// Needs at least one game played this week. While the leaderboard tutorial is pending, the
    /// weekly type "w" is forced. The "lb" request carries the last selected type and season.
    /// </summary>
    public void leaderboardClicked()
    {
        if (Vars.Instance.totalPlayedInWeek == 0)
        {
            PopupManager.popup_message(LocalizedString.getText(Lang.Texts.notEnoughPlayForLeaderboard), this.gameObject);
            return;
        }
        PopupManager.popup_loading(this.gameObject);
        if (Vars.Instance.showTutorials_leaderboard)
        {
            Vars.Instance.lastSelectedLeaderboardType = "w";
        }
        SFSObject dataObject = new SFSObject();
        dataObject.PutUtfString("cmd", "lb");
        dataObject.PutUtfString("t", Vars.Instance.lastSelectedLeaderboardType);
        dataObject.PutUtfString("s", Vars.Instance.lastSelectedLeaderboardSeason);
        dataObject.PutUtfString("format", "json");
        Utils.sendExtRequest("Api", dataObject);
    }
    /// <summary>
    /// Parse errors are ignored. A Facebook build shows a banner and returns, so the milestone
    /// badge is hidden only on the popup path.
    /// </summary>
    public void showLeaderboard(string leaderboard, string topplayers, string leaderboard_w)
    {   
        Debug.Log("ShowLeaderboard");
        try
        {
            Vars.Instance.leaderboard = JSON.Parse(leaderboard);
            Vars.Instance.topplayers = JSON.Parse(topplayers);
            Vars.Instance.leaderboard_weekly = JSON.Parse(leaderboard_w);
        }
        catch (Exception e)
        {

        }
        if (Utils.forFacebook())
        {
            GameObject banner = Utils.addGameObject("LeaderBoardBanner", gameObject);
            return;
        }
        else
        {
            PopupManager.popup_leaderboard(this.gameObject);
        }
        mileStoneBadge.gameObject.SetActive(false);
    }
    /// <summary>
    /// Also checks the weekly game count. Analytics are skipped when the tutorial opens the
    /// leaderboard. leaderboardShown runs once the screen is visible.
    /// </summary>
    public void showLeaderboard_new(string leaderboard)
    {   
        Debug.Log("ShowLeaderboard_new");
        if (Vars.Instance.totalPlayedInWeek == 0)
        {
            PopupManager.popup_message(LocalizedString.getText(Lang.Texts.notEnoughPlayForLeaderboard), this.gameObject);
            return;
        }

        try
        {
            Vars.Instance.leaderboard = JSON.Parse(leaderboard);
        }
        catch (Exception e)
        {

        }
        if (!Vars.Instance.showTutorials_leaderboard)
        {
            Analytics.Flurry.Instance.LogEvent("LeaderboardOpen", new Dictionary<string, string>()
            {
                {"platform",Application.platform.ToString()}
            });
           
            Utils.LogEvent_GA("Popups", "New_Leaderboard", "New_Leaderboard", 1);
            GoogleAnalyticsV4.getInstance().LogScreen("Leaderboard");
        }
        LeaderboardScreen.Instance.show(leaderboardShown);
    }

    /// <summary>
    /// Stores member, game and dice data, replacing a missing country with an empty string. Then it
    /// opens exactly one of: nothing (showInfoDisabled), the contact form (contactFormRequired), or
    /// the profile screen (only when none is open).
    /// </summary>
    public void showMyInfo(string member, string games, string dicestats)
    {
        Vars.Instance.info_member = JSON.Parse(member)[0];
        Vars.Instance.info_games = JSON.Parse(games);
        Vars.Instance.info_dicestats = JSON.Parse(dicestats)[0];

        if (Vars.Instance.info_member["country"] == null)
        {
            Vars.Instance.info_member["country"] = string.Empty;
        }

        if (showInfoDisabled)
        {   

            if (Utils.isVip())
            {
                string dateStr = Vars.Instance.info_member["vip_enddate"].Value;
                DateTime dt = DateTime.ParseExact(dateStr, "dd.MM.yyyy", null);

                string vipEndDate = string.Format("{0:dd/MMMM/yyyy}", dateStr);

                if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr)
                {
                    vipEndDate = dt.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
                }
                else
                {
                    vipEndDate = dt.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-GB"));
                }
            }

            showInfoDisabled = false;
            return;
        }
        if (contactFormRequired)
        {
            contactFormRequired = false;
            PopupManager.popup_contactForm(gameObject);
        }
        else if (!showingProfileScreen)
        {
            showingProfileScreen = true;
            Utils.addGameObject("MyProfileScreen", gameObject);
        }
    }
    void OnClosedProfileScreen()
    {
        showingProfileScreen = false;
    }

    /// <summary>
    /// Stores the products and checks for offers, which also runs the startup popups. It then
    /// builds a list of the active products, such as ['coins_7_0','vip_2_0'] from group_id_isoffer.
    /// Trimming the last character removes the trailing comma, or the bracket when no product is
    /// active, which leaves "]".
    /// </summary>
    public void productsResponse(string productstring)
    {
        Vars.Instance.products = JSON.Parse(productstring);
        checkSpecialOfferProducts();
        List<string> list2 = new List<string>();
        string result = "[";
        for (int i = 0; i < Vars.Instance.products.Count; i++)
        {
            if (Vars.Instance.products[i]["status"].AsInt == 1)
            {
                result += "'" + (string)Vars.Instance.products[i]["grup"] + "_" + (string)Vars.Instance.products[i]["id"] + "_" + (string)Vars.Instance.products[i]["isoffer"] + "',";
                list2.Add((string)Vars.Instance.products[i]["grup"] + "_" + (string)Vars.Instance.products[i]["id"] + "_" + (string)Vars.Instance.products[i]["isoffer"]);
            }
        }

        result = result.Substring(0, result.Length - 1);
        result += "]";
        // Android passes the list string and the handler to the native store; other platforms call
        // the handler with the parsed JSON. The slot is cleared either way.
        if (productResponseCallback != null)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidManager.Instance.getProducts(result, productResponseCallback);
            }
            else
            {
                productResponseCallback(JSON.Parse(productstring));
            }
            productResponseCallback = null;
        }
    }

    /// <summary>
    /// An offer exists when any product has isoffer "1" and status "1". Afterwards the startup
    /// queue is tried, because it may contain a special-offer entry.
    /// </summary>
    void checkSpecialOfferProducts()
    {
        specialOfferExist = false;
        for (int i = 0; i < Vars.Instance.products.Count; i++)
        {
            JSONNode product = Vars.Instance.products[i];
            if ((string)product["isoffer"] == "1" && (string)product["status"] == "1")
            {
                specialOfferExist = true;
                hasSpecialOffer = true;
                break;
            }
        }
        specialOfferChecked = true;

        
        this.runStartupPopups();
    }

    /// <summary>
    /// Asks every non-null tournament cell to recheck its remaining time.
    /// </summary>
    public void addTournamentSeconds()
    {
        foreach (TournamentCell c in this.tournamentRoomCells)
        {   
            if (c != null)
            {
                c.checkForRemainingSeconds(false);
            }
        }
    }
    #region joinGameRequests
    public void updateMyFiends(ISFSArray mtfriends, ISFSArray sended)
    {
    }
    /// <summary>
    /// Shows only the first queued request, and only when no request popup is already active.
    /// </summary>
    public void showPopupGameRequest()
    {
        if (Vars.Instance.joinRequests != null && Vars.Instance.joinRequests.Count > 0 && !Vars.Instance.joinRequestActive)
        {
            Vars.Instance.joinRequestActive = true;
            PopupManager.popup_JoinRequest(Vars.Instance.joinRequests[0], approveJoinRequest, closeJoinRequest, this.gameObject);
        }
    }


    /// <summary>
    /// Removes the sender's request. If it was the first (on-screen) one, the popup closes and
    /// nothing active is left.
    /// </summary>
    public void joinRequestCancelled(int senderId)
    {
        for (int i = 0; i < Vars.Instance.joinRequests.Count; i++)
        {
            if (Vars.Instance.joinRequests[i].Userid == senderId)
            {
                Vars.Instance.joinRequests.RemoveAt(i);
                if (i == 0)
                {
                    Vars.Instance.joinRequestActive = false;
                    PopupManager.closePops();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Sends cmd 4 for this client's own pending request and clears the stored game and user ids.
    /// </summary>
    public void cancelJoinRequest()
    {
        PopupManager.closePops();
        SFSObject obj = new SFSObject();
        obj.PutInt("cmd", 4);
        obj.PutInt("gameid", Vars.Instance.joinrequest_gameid);
        Utils.sendExtRequest("joinGame", obj);
        Vars.Instance.joinrequest_gameid = 0;
        Vars.Instance.joinrequest_userid = 0;
    }

    /// <summary>
    /// Sends cmd 2 for the first request, then drops the whole queue, including any other requests.
    /// </summary>
    public void approveJoinRequest()
    {
        PopupManager.closePops();
        SFSObject obj = new SFSObject();
        obj.PutInt("cmd", 2);
        obj.PutInt("gameid", Vars.Instance.joinRequests[0].Gameid);
        obj.PutInt("senderId", Vars.Instance.joinRequests[0].Userid);
        Utils.sendExtRequest("joinGame", obj);

        Vars.Instance.joinrequest_gameid = 0;
        Vars.Instance.joinrequest_userid = 0;
        Vars.Instance.joinRequests = new List<JoinRequest>();
        Vars.Instance.joinRequestActive = false;
    }

    /// <summary>
    /// Acts only while a request popup is active. It sends cmd 3 for the given request and removes
    /// it. An empty queue calls showPopupGameRequest; a non-empty one closes popups.
    /// </summary>
    public void removeJoinRequest(JoinRequest req)
    {
        if (Vars.Instance.joinRequestActive)
        {
            Vars.Instance.joinRequestActive = false;
            SFSObject obj = new SFSObject();
            obj.PutInt("cmd", 3);
            obj.PutInt("gameid", req.Gameid);
            obj.PutInt("senderId", req.Userid);
            Utils.sendExtRequest("joinGame", obj);
            Vars.Instance.joinrequest_gameid = 0;
            Vars.Instance.joinrequest_userid = 0;

            Vars.Instance.joinRequests.Remove(req);
            if (Vars.Instance.joinRequests.Count == 0)
            {
                this.showPopupGameRequest();
            }
            else
            {
                PopupManager.closePops();
            }
        }

    }

    public void closeJoinRequest()
    {
        closeJoinRequest_c();
    }

    /// <summary>
    /// Sends cmd 3 for the first request, removes it, and shows the next one if any remain.
    /// </summary>
    void closeJoinRequest_c()
    {
        
        if (Vars.Instance.joinRequestActive)
        {
            Vars.Instance.joinRequestActive = false;
            SFSObject obj = new SFSObject();
            obj.PutInt("cmd", 3);
            obj.PutInt("gameid", Vars.Instance.joinRequests[0].Gameid);
            obj.PutInt("senderId", Vars.Instance.joinRequests[0].Userid);
            Utils.sendExtRequest("joinGame", obj);
            Vars.Instance.joinrequest_gameid = 0;
            Vars.Instance.joinrequest_userid = 0;

            Vars.Instance.joinRequests.Remove(Vars.Instance.joinRequests.First());
            if (Vars.Instance.joinRequests.Count > 0)
            {
                this.showPopupGameRequest();
            }
            else
            {
                PopupManager.closePops();
            }
        }
    }
    #endregion
    /// <summary>
    /// Guests skip the query and the startup queue advances. Saved invites are pairs of [id, date];
    /// ids invited within the last 7 days are excluded, up to an escaped length of 20000. Saved
    /// data that cannot be read is deleted. A first query with limit 1000 leads to
    /// InvitableResultsFull.
    /// </summary>
    private void CallAppRequestAsFriendSelector(bool showPopup)
    {
        Vars.Instance.checkFriendsShowPopup = showPopup;
        if (Utils.isGuest())
        {
            popupClosed(String.Empty);
            return;
        }
        PopupManager.popup_loading(this.gameObject, Vars.Instance.dailyBonusPopupActive);
        Dictionary<string, string> query = new Dictionary<string, string>();
        JSONArray invites = new JSONArray();
        try
        {
            string savedInvites = PlayerPrefs.GetString("invites");
            if (savedInvites != null && savedInvites != String.Empty)
            {
                invites = JSON.Parse(savedInvites).AsArray;
                JSONArray friendlist = new JSONArray();
                for (int i = 0; i < invites.Count; i++)
                {
                    DateTime _dateTime = DateTime.Parse(invites[i][1].Value);
                    if (_dateTime > System.DateTime.Now.AddDays(-7))
                    {
                        int _length = 20000;
                        if (Uri.EscapeDataString(friendlist.ToString()).Length < _length)
                        {
                            friendlist.Add(invites[i][0].Value);
                        }
                    }

                }
                query.Add("excluded_ids", friendlist.ToString());
            }
        }
        catch (Exception e)
        {
            PlayerPrefs.DeleteKey("invites");
        }

        query.Add("limit", "1000");
        FB.API("me/invitable_friends", HttpMethod.GET, InvitableResultsFull, query);
    }

    /// <summary>
    /// Records the total number of invitable friends, then repeats the query with the same 7-day
    /// exclusions and a limit of 50 for the invite popup. Errors close popups and run
    /// onInviteFriendsClose after 2 s.
    /// </summary>
    void InvitableResultsFull(IResult Results)
    {
        try
        {
            JSONNode FaceBookData = JSONNode.Parse(Results.RawResult);
            Vars.Instance.totalInvitableFriends = FaceBookData["data"].Count;
            Dictionary<string, string> query = new Dictionary<string, string>();
            JSONArray invites = new JSONArray();
            string savedInvites = PlayerPrefs.GetString("invites");
            if (savedInvites != null && savedInvites != String.Empty)
            {
                invites = JSON.Parse(savedInvites).AsArray;
                JSONArray friendlist = new JSONArray();
                for (int i = 0; i < invites.Count; i++)
                {
                    DateTime _dateTime = DateTime.Parse(invites[i][1].Value);
                    if (_dateTime > System.DateTime.Now.AddDays(-7))
                    {

                        friendlist.Add(invites[i][0].Value);
                    }
                }
                query.Add("excluded_ids", friendlist.ToString());
            }
            query.Add("limit", "50");
            FB.API("me/invitable_friends", HttpMethod.GET, InvitableResults, query);
        }
        catch (Exception e)
        {
            PopupManager.closePops();
            Invoke("onInviteFriendsClose", 2f);
        }
    }
    bool specialOfferChecked { get; set; }
    bool hasSpecialOffer { get; set; }
    bool specialOfferShowed { get; set; }
    bool waitInviteFrindsForSpecialOffer { get; set; }
    JSONNode inviteFriendsJson;
    /// <summary>
    /// In silent mode it only shows or hides the invite side button and sets inviteCompleted. In
    /// popup mode it opens the invite popup; if no friends are left while invitePopupShown is set,
    /// it closes instead.
    /// </summary>
    void InvitableResults(IResult Results)
    {
        try
        {
            JSONNode FaceBookData = JSONNode.Parse(Results.RawResult);

            inviteFriendsJson = FaceBookData;



            if (!Vars.Instance.checkFriendsShowPopup)
            {
                if (inviteFriendsJson != null && inviteFriendsJson["data"].Count > 0)
                {
                    this.sidebtn_inviteFriends.gameObject.SetActive(true);
                    Vars.Instance.inviteCompleted = false;
                }
                else
                {
                    this.sidebtn_inviteFriends.gameObject.SetActive(false);
                    Vars.Instance.inviteCompleted = true;
                }
            }
            else
            {
                if (invitePopupShown && FaceBookData["data"].Count == 0)
                {
                    PopupManager.closePops();
                    Invoke("onInviteFriendsClose", 2f);
                    return;
                }
                PopupManager.popup_infiteFriends(FaceBookData, inviteFriends,onInviteFriendsClose , this.gameObject);

            }

        }
        catch (Exception e)
        {
            PopupManager.closePops();
            Invoke("onInviteFriendsClose", 2f);
        }

    }

    /// <summary>
    /// Resets the invite/offer flags and shows a held-back bonus popup if one is waiting.
    /// </summary>
    void onBuyCoinsClosed()
    {
        waitInviteFrindsForSpecialOffer = false;
        invitePopupShown = false;
        
        if (newBonusAdded)
        {
            newBonusAdded = false;
            showBonusPopup(Vars.Instance.added_bonus);
        }

    }

    void onInviteFriendsClose()
    {
        waitInviteFrindsForSpecialOffer = false;
        invitePopupShown = false;

        if (newBonusAdded)
        {
            newBonusAdded = false;
            showBonusPopup(Vars.Instance.added_bonus);
        }
    }

    /// <summary>
    /// Sends the Facebook app request to the chosen ids, with 50 as the maximum number of
    /// recipients.
    /// </summary>
    void inviteFriends(string[] ids)
    {
        FB.AppRequest("Here's 50.000 coins for you! Come and play backgammon with me!", ids, null, null, 50, string.Empty, string.Empty, AppInviteCallback);
    }

    /// <summary>
    /// After a successful send, the recipients are logged and reported to the server ("invites"),
    /// except in the macOS editor. lastInvitedIds is then appended to the saved invites array that
    /// CallAppRequestAsFriendSelector reads back. Popups close whether or not the send succeeded.
    /// </summary>
    private void AppInviteCallback(IAppRequestResult result)
    {   
        string oldInvites = PlayerPrefs.GetString("invites");
        JSONArray arr = new JSONArray();

        if (!result.Cancelled && result.Error == null)
        {
            Dictionary<string, object> parameters = Utils.answersMainParameters();
            if (result.To != null && parameters != null)
            {
                parameters.Add("Count", result.To.Count());
                Answers.LogInvite("FB Invite", parameters);
                Utils.LogEvent_GA("Facebook", "Invite", "Invite", result.To.Count());
            }
            var requestID = result.RequestID;
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                SFSArray sfArr = new SFSArray();
                foreach (string str in result.To)
                {
                    sfArr.AddUtfString(str);
                }

                if (requestID != null && sfArr != null)
                {

                    SFSObject dataObject = new SFSObject();
                    dataObject.PutUtfString("cmd", "invites");
                    dataObject.PutUtfString("r", requestID);
                    dataObject.PutSFSArray("to_ids", sfArr);
                    Utils.sendExtRequest("Api", dataObject);
                }
            }


            if (oldInvites != null && oldInvites != String.Empty)
            {
                arr = JSON.Parse(oldInvites).AsArray;
            }
            for (int i = 0; i < Vars.Instance.lastInvitedIds.Count; i++)
            {
                arr.Add(Vars.Instance.lastInvitedIds[i]);
            }



            PlayerPrefs.SetString("invites", arr.ToString());


        }
        PopupManager.closePops();


    }

    /// <summary>
    /// In the "Turnuva" lobby it rebuilds the tournament list; otherwise a non-null list only
    /// clears the room cells.
    /// </summary>
    public void refreshGameList(List<Room> roomList)
    {
        if (GameManager.Instance.sfs == null || !GameManager.Instance.sfs.IsConnected)
        {
            return;
        }
        if (Vars.Instance.lobbyname == "Turnuva")
        {

            refreshTournamentList();
            return;
        }
        if (roomList == null) { return; }
        clearRoomList();
    }
    /// <summary>
    /// Outside the tournaments lobby it clears the cells and, unless a find result gave the list,
    /// reads the group's rooms ordered by gamestatus. The user's own rooms are added first, then
    /// others' rooms with gamestatus 0. addRoomCell's cap of 10 applies.
    /// </summary>
    public void refreshGameList(bool onRoomFindResult, List<Room> roomList)
    {
        
        if (GameManager.Instance.sfs == null || !GameManager.Instance.sfs.IsConnected)
        {
            return;
        }
        if (Vars.Instance.lobbyname == "Turnuva")
        {

            refreshTournamentList();
            return;
        }
        else
        {
            clearRoomList();

            if (onRoomFindResult && roomList == null)
            {
                return;
            }

            if (!onRoomFindResult)
            {
                try
                {
                    roomList = new List<Room>(GameManager.Instance.sfs.RoomManager.GetRoomListFromGroup(this.selectedGroup.subscribedGroup).Where(
                        delegate (Room x)
                        {
                            return true;
                        }
                        ).OrderBy(
                        delegate(Room x)
                        {
                            return x.GetVariable(SfsVars.gamestatus).GetIntValue();
                        }
                        ));
                }
                catch (Exception e)
                {

                }

            }

            if (roomList == null) { return; }

            if (roomList != null)
            {
                try
                {
                    foreach (Room room in roomList)
                    {
                        if (room != null && room.GetVariables() != null && room.GetVariables().Count > 0 && room.GetVariable(SfsVars.owner) != null && room.GetVariable(SfsVars.owner).GetStringValue() == Vars.Instance.username)
                        {
                            addRoomCell(room);
                        }
                    }
                }
                catch (Exception e)
                {

                }
                try
                {
                    foreach (Room room in roomList)
                    {
                        if (room != null && room.GetVariables() != null && room.GetVariables().Count > 0 && room.GetVariable(SfsVars.gamestatus).GetIntValue() == 0 && room.GetVariable(SfsVars.owner).GetStringValue() != Vars.Instance.username)
                        {
                            addRoomCell(room);
                        }
                    }
                }
                catch (Exception e)
                {

                }
            }





        }
    }
    /// <summary>
    /// Collects rooms that have a "ts" variable and whose "os" equals 2. It also refreshes
    /// Vars.Instance.tournament_room to the current Room object with the same Id.
    /// </summary>
    public void refreshTournamentList()
    {
        if (tournamentRefreshing)
        {
            return;
        }
        tournamentRefreshing = true;
        arr_tournaments = new List<TournamentsArray>();

        List<Room> roomList = GameManager.Instance.sfs.RoomManager.GetRoomListFromGroup(this.selectedGroup.subscribedGroup);

        foreach (Room room in roomList)
        {
            if (room.ContainsVariable("ts"))
            {
                string rname = room.GetVariable("n").GetStringValue();
                int tmaxplayer = room.GetVariable("m").GetIntValue();
                int ts = room.GetVariable("ts").GetIntValue();
                
                double prize = room.GetVariable("pr").GetDoubleValue();

                int os = room.GetVariable("os").GetIntValue();
                if (os == 2)
                {
                    arr_tournaments.Add(new TournamentsArray(ts, tmaxplayer, room, prize));
                }

                if (Vars.Instance.tournament_room != null)
                {
                    if (Vars.Instance.tournament_room.Id == room.Id)
                    {
                        Vars.Instance.tournament_room = room;
                    }
                }
            }


        }

        // The comparison sorts by "ts" ascending, and on a tie it puts the higher prize first.
        arr_tournaments.Sort(delegate (TournamentsArray t1, TournamentsArray t2)
        {
            // For example, (ts 0, prize 500), (ts 0, prize 1000) and (ts 3, prize 900) sort as
            // 1000, 500, 900.
            if (t1.ts < t2.ts)
            {
                return -1;
            }
            else
            {
                if (t1.ts == t2.ts)
                {
                    if (t1.prize > t2.prize)
                    {
                        return -1;
                    }
                    else
                    {
                        return t1.prize < t2.prize ? 1 : 0;
                    }
                }
            }
            return 1;
        });
        refreshTournaments();
    }

    /// <summary>
    /// Hides the existing cells, adds a new cell for every sorted tournament, then removes cells
    /// that report inactive. If the tournament lobby is subscribed but its view is closed, Update
    /// re-shows inactive cells every frame.
    /// </summary>
    private void refreshTournaments()
    {
        if (this.arr_tournaments == null || this.arr_tournaments.Count == 0)
        {
            return;
        }
        if (this.refreshTournamentsProcessing)
        {
            return;
        }
        this.refreshTournamentsProcessing = true;
        if (this.tournamentRoomCells == null)
        {
            this.tournamentRoomCells = new List<TournamentCell>();
        }
        if (arr_tournaments.Count > 0)
        {   
            if (this.arr_tournaments[0].room != null)
            {
                for (int i = 0; i < this.tournamentRoomCells.Count; i++)
                {
                    try
                    {
                        TournamentCell cell = this.tournamentRoomCells[i];
                        cell.hide();
                    }
                    catch (Exception e)
                    {

                    }
                }
            }
        }


        foreach (TournamentsArray ta in this.arr_tournaments)
        {
            this.addTournamentRoomCell(ta.room);
        }
        this.clearTournamentCells();

        this.fixTournamentCellsEnabled = false;
        if (!this.isTournamentShown && this.selectedGroup.subscribedGroup == "tournaments")
        {
            this.fixTournamentCellsEnabled = true;
        }
    }
    private bool fixTournamentCellsEnabled = false;

    /// <summary>
    /// Removing by index inside the forward loop skips the next cell, so the whole scan repeats
    /// until a pass finds no inactive cell. Both refresh guards are cleared at the end.
    /// </summary>
    private void clearTournamentCells()
    {
        bool inactiveFound = true;
        while (inactiveFound)
        {
            inactiveFound = false;

            for (int i = 0; i < this.tournamentRoomCells.Count; i++)
            {
                try
                {
                    TournamentCell cell = this.tournamentRoomCells[i];
                    if (!cell.isActive())
                    {
                        inactiveFound = true;
                    }
                }
                catch (Exception e)
                {

                }
            }
            for (int i = 0; i < this.tournamentRoomCells.Count; i++)
            {
                try
                {
                    TournamentCell cell = this.tournamentRoomCells[i];
                    if (!cell.isActive())
                    {
                        cell.remove();
                        this.tournamentRoomCells.RemoveAt(i);

                    }
                }
                catch (Exception e)
                {

                }
            }
        }
        this.refreshTournamentsProcessing = false;
        this.tournamentRefreshing = false;
    }
    /// <summary>
    /// Same repeated scan as clearTournamentCells, but inactive cells are shown instead of removed.
    /// It stops at once while the view is open or another group is subscribed.
    /// </summary>
    private void fixTournamentCells()
    {
        if (this.isTournamentShown || this.selectedGroup.subscribedGroup != "tournaments")
        {
            this.fixTournamentCellsEnabled = false;
            return;
        }
        bool inactiveFound = true;
        while (inactiveFound)
        {
            inactiveFound = false;

            for (int i = 0; i < this.tournamentRoomCells.Count; i++)
            {
                try
                {
                    TournamentCell cell = this.tournamentRoomCells[i];
                    if (!cell.isActive())
                    {
                        inactiveFound = true;
                    }
                }
                catch (Exception e)
                {

                }
            }
            for (int i = 0; i < this.tournamentRoomCells.Count; i++)
            {
                try
                {
                    TournamentCell cell = this.tournamentRoomCells[i];
                    if (!cell.isActive())
                    {
                        cell.show();
                    }
                }
                catch (Exception e)
                {

                }
            }
        }
    }
    /// <summary>
    /// Fades the button graphic and its texts to half opacity over 0.2 s. enableRoomButton fades
    /// them back to full, swallowing errors.
    /// </summary>
    void disableRoomButton(Button btn)
    {
        btn.targetGraphic.CrossFadeAlpha(0.5f, 0.2f, false);
        Text[] txts = btn.GetComponentsInChildren<Text>();
        foreach (Text t in txts)
        {
            t.CrossFadeAlpha(0.5f, 0.2f, false);
        }
    }
    void enableRoomButton(Button btn)
    {
        try
        {
            btn.targetGraphic.CrossFadeAlpha(1f, 0.2f, false);
        }
        catch (Exception e)
        {

        }
        Text[] txts = btn.GetComponentsInChildren<Text>();
        foreach (Text t in txts)
        {
            try
            {
                t.CrossFadeAlpha(1f, 0.2f, false);
            }
            catch (Exception e)
            {

            }
        }
    }
    /// <summary>
    /// If the board is already open, this only clears the lost-connection flag and closes the
    /// loading popup. Otherwise the board starts, the bars hide, and showBoardContinue deactivates
    /// the lobby when the tween ends.
    /// </summary>
    public void showBoard()
    {   
        if (BoardScreenManager.Instance.gameObject.activeInHierarchy) {
            Vars.Instance.connectionLostShown = false;
            PopupManager.closeLoading();
            return;
        }

        if (Vars.Instance.tournament_room != null)
        {   
            hideTournamentContainer();
        }

        // The lobby room name is logged as the level in Answers and Google Analytics.
        Answers.LogLevelStart(selectedGroup.roomName, Utils.answersMainParameters());
        Utils.LogEvent_GA("Level", "Level Start", selectedGroup.roomName, 1);
        BoardScreenManager.Instance.gameObject.SetActive(true);
        BoardScreenManager.Instance.init();

        this.sideMenu.hide();

        Tween.hideTopBottomBars(0f, showBoardContinue);
        Tween.anim_RoomButtonsContainer_left(0f, null);
        if (Vars.Instance.tournament_room == null)
        {
            Tween.anim_RoomListContainer_right(0f, null);
        }
    }
    private void destroyBoardAssets()
    {
        if (BoardScreenManager.Instance.boardAssets != null)
        {
            Destroy(BoardScreenManager.Instance.boardAssets.gameObject);
        }
    }
    /// <summary>
    /// Counts a finished game for the week, refreshes coins and reactivates the lobby. Board assets
    /// are destroyed after 1 s and the connection is checked after 1 s. It then rejoins the
    /// tournament if one is set, otherwise the lobby of the last game.
    /// </summary>
    public void boardClosed()
    {
        this.clearBoardScreen();
        Vars.Instance.totalPlayedInWeek += 1;
        GameManager.Instance.updateMyCoins();
        BottomNotificationController.Instance.hideRematchNotification();
        Invoke("destroyBoardAssets", 1);
        this.myVarsUpdated();
        Vars.Instance.connectionLostShown = false;
        Vars.Instance.jtgReceived = false;
        base.gameObject.SetActive(true);
        Vars.Instance.board_initialized = false;
        PopupManager.closePops();
        BoardScreenManager.Instance.gameObject.SetActive(false);
        base.gameObject.SetActive(true);
        this.showTopBar(0f);
        this.Invoke("checkConnection", 1f);

      
        if (Vars.Instance.tournament_room != null)
        {
            this.joinTournament(Vars.Instance.tournament_room, null);
        }
        else
        {
            this.roomButtonClicked(this.roomButtonsContainer.roomButtonByName(Vars.Instance.lastGameLobby));
        }
    }

    private void checkConnection()
    {
        if (!GameManager.Instance.sfs.IsConnected)
        {
            connectionLost();
        }
    }

    /// <summary>
    /// Shows the lost-connection popup once. The flag is cleared again by showBoard and
    /// boardClosed.
    /// </summary>
    public void connectionLost()
    {
        if (Vars.Instance.connectionLostShown)
        {
            return;
        }
        Vars.Instance.connectionLostShown = true;
        PopupManager.popup_connectionLost(LocalizedString.getText(Lang.Texts.connectionLost), GameManager.Instance.connectionLostResume, Instance.gameObject);

    }
    /// <summary>
    /// Rejoins the last clicked lobby, or returns to the room grid when there is none.
    /// </summary>
    private void reJoinLobby()
    {
        if (this.lastClickedRoomname != null)
        {
            this.joingroup(this.lastClickedRoomname);
        }
        else
        {
            this.showRoomContainer(0f);
        }
    }

    public void showBoardContinue()
    {
        this.clearRoomList();
        base.gameObject.SetActive(false);
        BoardScreenManager.Instance.showBoard();
    }

    /// <summary>
    /// Remembers the cell and asks the server whether the game can be left. closeMyGame later uses
    /// the remembered cell.
    /// </summary>
    public void canExitGame(RoomCell rc)
    {
        myGame = rc;
        SFSObject obj = new SFSObject();
        Utils.sendExtRequest("ExitGame", obj);
    }

    /// <summary>
    /// Leaves the game room, removes the remembered cell and shows the new-game button again.
    /// </summary>
    public void closeMyGame()
    {
        Vars.Instance.joined_gameid = 0;
        GameManager.Instance.sfs.Send(new LeaveRoomRequest());
        myGame.remove();
        roomCells.Remove(myGame);
        this.showNewGameButton(0);
    }
    /// <summary>
    /// Needs at least 1 coin and coins equal to or above the bet limit, and no joined tournament.
    /// Any current game is left first. A private game sends a join request (cmd 1), and only one
    /// such request may be pending; a public game is joined directly.
    /// </summary>
    public void joinGame(int gameid, int betLimit, bool isPrivate)
    {
        double myCoins = Utils.getMyCoin();
        if (myCoins < 1 || myCoins < betLimit)
        {
            PopupManager.popup_notEnoughCoins(LocalizedString.getText(Lang.Texts.youDontHaveCoins), buyNowClicked, null, gameObject);
            return;
        }
        if (Vars.Instance.joined_tournament > 0)
        {
            PopupManager.popup_message(LocalizedString.getText(Lang.Texts.error), gameObject);
            return;
        }
        if (Vars.Instance.joined_gameid > 0)
        {
            exitGameRoom();
        }
        if (isPrivate)
        {
            if (Vars.Instance.joinrequest_gameid > 0)
            {
                PopupManager.popup_message(LocalizedString.getText(Lang.Texts.youHaveAnActiveRequest), this.gameObject);
                return;
            }
            Vars.Instance.joinrequest_gameid = gameid;
            PopupManager.popup_messageWithCancel(LocalizedString.getText(Lang.Texts.waitinOpponentResponse), this.cancelJoinRequest, this.gameObject);

            SFSObject obj = new SFSObject();
            obj.PutInt("gameid", gameid);
            obj.PutInt("cmd", 1);
            Utils.sendExtRequest("joinGame", obj);
        }
        else
        {
            GameManager.Instance.sfs.Send(new JoinRoomRequest(gameid));
        }
    }
    public void exitGameRoom()
    {
        Vars.Instance.joined_gameid = 0;

        GameManager.Instance.sfs.Send(new LeaveRoomRequest());
    }
    /// <summary>
    /// Only when the last joined room is a game, the lobby room named by lastClickedRoomname is
    /// left if still joined. Exceptions are swallowed.
    /// </summary>
    public void exitMainRoom()
    {
        try
        {
            if (GameManager.Instance.sfs.LastJoinedRoom.IsGame)
            {
                Room room = GameManager.Instance.sfs.GetRoomByName(Instance.lastClickedRoomname);
                if (room.IsJoined)
                {
                    GameManager.Instance.sfs.Send(new LeaveRoomRequest(room));
                }
            }
        }
        catch(Exception e)
        {
        }
    }
    /// <summary>
    /// Stores the room and the board flags, and stops handling user-variable updates before the
    /// board takes over.
    /// </summary>
    public void initGame(Room room)
    {
        Vars.Instance.room = room;

        Vars.Instance.exit_clicked = false;
        Vars.Instance.board_initialized = true;
        Vars.Instance.reclickEnable = true;
        Vars.Instance.tournamentFirstShow = true;
        GameManager.Instance.sfs.RemoveEventListener(SFSEvent.USER_VARIABLES_UPDATE, SmartFoxEvents.Instance.onUserVarsUpdate);
        this.showBoard();
    }

    /// <summary>
    /// Tags Chartboost with the user name and records whether a rewarded video is ready; if none
    /// is, one is cached. Any exception marks no video as available.
    /// </summary>
    private void checkChartboost()
    {
        try
        {
            Chartboost.setCustomId(GameManager.Instance.sfs.MySelf.Name);

            if (Chartboost.hasRewardedVideo(CBLocation.Default))
            {
                Vars.Instance.hasRewardedVideo = true;
            }
            else
            {
                Vars.Instance.hasRewardedVideo = false;
                Chartboost.cacheRewardedVideo(CBLocation.Default);
            }

            Chartboost.didCompleteRewardedVideo += rewardedVideoCompleted;
        }
        catch (Exception e)
        {
            Vars.Instance.hasRewardedVideo = false;
        }

    }

    public void showRewardedVideo()
    {
        if (OnWatchVideos != null)
        {
            OnWatchVideos();
        }

        Chartboost.showRewardedVideo(CBLocation.Default);
    }

    /// <summary>
    /// After a video is watched, availability is checked again and a new video is cached.
    /// </summary>
    private void rewardedVideoCompleted(CBLocation location, int reward)
    {
        checkChartboost();
    }

    /// <summary>
    /// The badge counts available freebies: a daily bonus, pending invites for non-guests, a ready
    /// video, and a collect button not counting down. For example, an invite plus a ready video
    /// with the collect timer running gives 2. In the editor a daily bonus of 1000 is set after
    /// counting, so it shows from the next frame on.
    /// </summary>
    public void checkFreeCoins()
    {
        int count = 0;

        if (Vars.Instance.dailyBonus > 0)
        {
            count++;
        }

        if (Utils.isEditor())
        {   
            Vars.Instance.dailyBonus = 1000;
        }

        if (!Utils.isGuest() && !Vars.Instance.inviteCompleted)
        {
            count++;
        }
        if (Vars.Instance.hasRewardedVideo)
        {
            count++;
        }

        if (!btn_collectNow.isCountdown)
        {
            count++;
        }
        this.btn_RewardedVideo.GetComponentInChildren<Badge>().number = count;
    }

    /// <summary>
    /// Runs every frame. The S key sends version and platform as user variables. The arrows follow
    /// the scroll position: "next" below the right end, "prev" above the left end.
    /// </summary>
    void Update()
    {

        this.checkFreeCoins();

        if (Input.GetKeyDown(KeyCode.S))
        {
            int platformCode = Utils.GetPlatformCode();
            SFSObject data = new SFSObject();
            data.PutUtfString("v", Utils.getVersion());
            data.PutInt("o", platformCode);
            Utils.sendExtRequest("setUserVar", data);
        }

        if (roomCellsScroller.content.transform.childCount <= 4)
        {
            this.roomListButton_next.gameObject.SetActive(false);
            this.roomListButton_prev.gameObject.SetActive(false);
        }

        if (this.roomCellsScroller.horizontalNormalizedPosition < 1)
        {
            this.roomListButton_next.gameObject.SetActive(true);
        }
        else
        {
            this.roomListButton_next.gameObject.SetActive(false);
        }

        if (this.roomCellsScroller.horizontalNormalizedPosition > 0)
        {
            this.roomListButton_prev.gameObject.SetActive(true);
        }
        else
        {
            this.roomListButton_prev.gameObject.SetActive(false);
        }

        if (wheelIsActive || this.formIsActive)
        {
            this.disableEscape = true;
        }
        else
        {
            this.disableEscape = false;
        }

        // A lost connection after app start is reported unless a relogin is in progress. Once the
        // board is open, the lobby's input handling below is skipped.
        if (!GameManager.Instance.sfs.IsConnected && Vars.Instance.appStarted && !Vars.Instance.relogin)
        {
            connectionLost();
            return;
        }

        if (BoardScreenManager.Instance != null && BoardScreenManager.Instance.isActiveAndEnabled)
        {
            return;
        }
      

        // Facebook builds save a screenshot to the desktop when Return is pressed.
        if (Utils.forFacebook())
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                string screenshotFilename;
                screenshotFilename = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "/PashaBackgammon_Screenshot.jpg";
                Application.CaptureScreenshot(screenshotFilename);
            }
        }


        // Escape closes, in this order: an open popup, the leaderboard, the current lobby view. If
        // none of those is open, it asks to quit.
        if (GameManager.Instance.sfs != null && GameManager.Instance.sfs.IsConnected && Input.GetKeyDown(KeyCode.Escape) && !this.disableEscape)
        {
            if (PopupManager.isPopupOpen())
            {
                PopupManager.closePops();
            }
            else if (Vars.Instance.isLeaderboardOpen)
            {
                LeaderboardScreen.Instance.close();
            }
            else if (this.backAvailable)
            {
                this.backClicked(0);
            }
            else
            {
                quitRequest();
            }
        }

        // Re-shows inactive tournament cells every frame until the view opens or another group is
        // subscribed.
        if (this.fixTournamentCellsEnabled)
        {
            if (this.isTournamentShown || this.selectedGroup.subscribedGroup != "tournaments")
            {
                this.fixTournamentCellsEnabled = false;
                return;
            }
            for (int i = 0; i < this.tournamentRoomCells.Count; i++)
            {
                try
                {
                    TournamentCell cell = this.tournamentRoomCells[i];
                    if (!cell.isActive())
                    {
                        cell.show();
                    }
                }
                catch (Exception e)
                {

                }
            }
        }




    }
    /// <summary>
    /// Resets the launch count right away, so the next prompt needs the full period again, then
    /// opens the native dialog after 1 s.
    /// </summary>
    void showRateUsDialog()
    {
        Vars.Instance.openAppCount = 0;
        Utils.saveOpenAppCount();
        Invoke("showRateUsDialog_delayed", 1f);
    }
    void showRateUsDialog_delayed()
    {
        if (Utils.isAndroid())
        {
            AndroidManager.Instance.showRateUsDialog(LocalizedString.getText(Lang.Texts.rateUsTitle), LocalizedString.getText(Lang.Texts.rateUsMessageAndroid), LocalizedString.getText(Lang.Texts.rateBtnRate), LocalizedString.getText(Lang.Texts.rateBtnLater), LocalizedString.getText(Lang.Texts.rateBtnCancel));
        }
        if (Utils.isIos())
        {
            IosPlugin.showRateUsDialog(LocalizedString.getText(Lang.Texts.rateUsTitle), LocalizedString.getText(Lang.Texts.rateUsMessageIos), LocalizedString.getText(Lang.Texts.rateBtnRate), LocalizedString.getText(Lang.Texts.rateBtnLater), LocalizedString.getText(Lang.Texts.rateBtnCancel));
        }
    }
    /// <summary>
    /// Only Android and the editor show the quit confirmation; elsewhere the call does nothing.
    /// </summary>
    void quitRequest()
    {   
     if (Utils.isAndroid() || Utils.isEditor())
        {
            PopupManager.popup_messageWithButton_noExitAnimation(LocalizedString.getText(Lang.Texts.quitRequest), GameManager.Instance.quitApplication, null, this.gameObject);
        }
    }
    /// <summary>
    /// When made visible, each container is activated only if it sits within 10 units of its
    /// centered position. A container slid off screen therefore stays hidden.
    /// </summary>
    public void showMainScreenElements(bool visible)
    {
        topBar.SetActive(visible);
        bottomBar.SetActive(visible);
        if (visible)
        {
            roomListContainer.SetActive(roomListContainer.rectTransform().anchoredPosition.y < 10 && roomListContainer.rectTransform().anchoredPosition.y > -10);
            this.roomButtonsContainer.gameObject.SetActive(this.roomButtonsContainer.gameObject.rectTransform().anchoredPosition.x < 10 && this.roomButtonsContainer.gameObject.rectTransform().anchoredPosition.x > -10);
        }
        else
        {
            roomListContainer.SetActive(visible);
            this.roomButtonsContainer.gameObject.SetActive(visible);
        }
    }
    /// <summary>
    /// Needs a login. The title bar takes the text of the button's "RoomName" child and its image.
    /// The old list is cleared before the group is joined, and the clicked name is recorded for
    /// analytics and rejoining.
    /// </summary>
    void roomButtonClicked(RoomButton btn)
    {       
        if (!Vars.Instance.isLoggedIn)
        {
            return;
        }
        this.roomButtonsContainer.lastClickedRoomButton = btn;
        Text t = btn.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "RoomName");
        this.roomTitleBar.changeTitleName(t.text);
        this.roomTitleBar.changeTitleImage(btn.titleImage.sprite);
        this.roomTitleBar.roomname = btn.roomName;
        PopupManager.popup_loading(this.gameObject);

        this.clearRoomList();

        this.joingroup(btn.roomName);
        this.lastClickedRoomname = btn.roomName;
        this.changeBackgroundForRoomClick();
    }
    void changeBackgroundForRoomClick()
    {
        this.mainBackground.sprite = roomButtonsContainer.lastClickedRoomButton.background_pattern.sprite;
    }
    /// <summary>
    /// Closed cells are pruned first. Tournament registration and a missing group stop the flow, as
    /// does a group minimum above the user's coins. Otherwise the new-game popup opens with the
    /// group's limits.
    /// </summary>
    private void newGameClicked()
    {
        this.removeClosedRooms();
        this.refreshGameScrollList();
        if (Vars.Instance.joined_tournament > 0)
        {
            PopupManager.popup_message(LocalizedString.getText(Lang.Texts.youRegisteredATournament), this.gameObject);
            return;
        }

        if (this.selectedGroup == null)
        {
            return;
        }
        if (this.selectedGroup.betLimits.min > Utils.getMyCoin())
        {
            PopupManager.popup_notEnoughCoins(LocalizedString.getText(Lang.Texts.youDontHaveCoins), buyNowClicked, null, this.gameObject);
            return;
        }
        Popup_NewGame p = PopupManager.popup_newGame(this.gameObject);
        p.setSelectedGroup(this.selectedGroup);
        p.addListener(this.createNewGameClicked);
    }

    /// <summary>
    /// Closes the popup, then creates the game from its values.
    /// </summary>
    private void createNewGameClicked(Popup_NewGame popup_newGame)
    {
        popup_newGame.close();
        this.createNewGame(popup_newGame.bet(), popup_newGame.betLimit(), popup_newGame.matchLength(), popup_newGame.isPrivate(), popup_newGame.isNoSpectator());
    }

    /// <summary>
    /// The editor shows the offer popup without products. Elsewhere the product list is requested
    /// with the special-offer handler.
    /// </summary>
    private void specialOfferClicked()
    {   
        if (Utils.isEditor())
        {
            PopupManager.popup_special_offer_3(null,null, this.gameObject).setup(null);
        }
        else
        {   
            Debug.Log("SHOW POPUP LOADING");
            productResponseCallback = productResponseSpecialOffer;
            PopupManager.popup_loading("Special Offer|Özel Teklif", false, this.gameObject);
            Utils.getProducts(null);
        }
    }

    /// <summary>
    /// With no products, popups close and the queue advances. Android shows the offer at once; iOS
    /// first initializes the purchaser.
    /// </summary>
    void productResponseSpecialOffer(JSONNode products)
    {   

        Debug.Log("CHECK PRODUCT RESPONSE " + (string)products);

        if (products != null)
        {   
            Vars.Instance.systemProducts = products;
        }
        else
        {
            PopupManager.closePops();
            popupClosed(String.Empty);
            return;
        }


        if (Utils.isAndroid())
        { 
            showSpecialOfferPopup();
        }

        if (Utils.isIos())
        {   
            if (Vars.Instance.purchaser == null)
            {
                Vars.Instance.purchaser = new Purchaser();
            }
            Vars.Instance.purchaser.initWithProducts(showSpecialOfferPopup);
        }
    }

    /// <summary>
    /// If the popup cannot be created, the offer is treated as closed.
    /// </summary>
    private void showSpecialOfferPopup()
    {   
        Debug.Log("SHOW SPECIAL OFFER POPUP");
        if (PopupManager.popup_special_offer_3(Vars.Instance.systemProducts, specialOfferClosed, this.gameObject) == null) {
            specialOfferClosed();
        }
    }

    bool firstSpecialOfferClosed { get; set; }
    /// <summary>
    /// Static hook run at the end of OnLogin; its assignment is internal to the assembly.
    /// </summary>
    public static System.Action OnLoginCompleted { get; internal set; }

    /// <summary>
    /// Closing the loading, wheel or lost-connection popup does not advance the queue. Closing the
    /// bonus popup also clears collectNowRunning. Any other close shows the next startup popup, or
    /// marks the queue finished when it is empty.
    /// </summary>
    public void popupClosed(string popupName)
    {
        Utils.gc();
        if (popupName == "Popup_Bonus")
        {
            collectNowRunning = false;
        }
        if (popupName == "Popup_Loading" || popupName == "Popup_Wheel" || popupName == "Popup_ConnectionLost")
        {
            return;
        }
        if (startupPopups != null && startupPopups.Count > 0)
        {
            showNextStartupPopup();
        }
        else
        {
            startupPopupsShowing = false;
        }
    }

    /// <summary>
    /// Blocked while an update notice or the disabled flag is set. An empty queue or a notification
    /// redirect resets the queue and the bonus list. Otherwise the last key is removed and its flow
    /// started; a "bonus" key takes the oldest amount.
    /// </summary>
    void showNextStartupPopup()
    {
        Debug.Log("ALTERNATE CHECK IF WE SHOULD SHOW STARTPOPUPS " + Vars.Instance.newVersionAvailable + " | " + Vars.Instance.startupPopupsDisabled);
        if (Vars.Instance.newVersionAvailable || Vars.Instance.startupPopupsDisabled)
        {
            return;
        }
        Debug.Log("CHECK IF WE SHOULD SHOW STARTPOPUPS " + startupPopups + " | " + startupPopups?.Count + " | " + Vars.Instance.redirectFromNotification);
        if (startupPopups == null || startupPopups.Count == 0 || Vars.Instance.redirectFromNotification)
        {
            startupPopupsShowing = false;
            startupPopups = new List<String>();
            bonuses = new List<int>();
            return;
        }
        this.startupPopupsShown = true;
        startupPopupsShowing = true;
        string do_next = startupPopups[startupPopups.Count - 1];
        startupPopups.RemoveAt(startupPopups.Count - 1);
        if (do_next == "bonus")
        {
            showBonusPopup(bonuses[0]);
            bonuses.RemoveAt(0);
        }
        if (do_next == Constants.POPUP_BUYCOINS)
        {
            buyNowClicked();
        }
        if (do_next == Constants.POPUP_BUYVIP)
        {
            buyVipClicked();
        }
        if (do_next == Constants.POPUP_INVITE_FRIENDS)
        {
            this.CallAppRequestAsFriendSelector(true);
        }
        if (do_next == Constants.POPUP_LEADERBOARD)
        {   
            leaderboardClicked();
        }
        if (do_next == Constants.POPUP_ADVERT)
        {
            this.showAdvert();
        }
        Debug.Log("CHECK POPUP " + do_next + " | " + specialOfferExist);
        // A special-offer key with no active offer is marked closed and immediately advances to
        // the next popup.
        if (do_next == Constants.POPUP_SPECIAL_OFFER)
        {
            if (specialOfferExist)
            {
                specialOfferClicked();
            }
            else
            {
                specialOfferClosed();
                popupClosed(String.Empty);
            }
        }
    }

    /// <summary>
    /// Skipped when the advert's "dontshow:" key is 1, or when its "showLater:" date is less than a
    /// day old. A missing key returns an empty string, whose parse throws and is caught, so the
    /// advert is shown. The editor clears both keys first.
    /// </summary>
    public void showAdvert()
    {   
        if (Utils.isEditor())
        {
            PlayerPrefs.SetInt("dontshow:" + Vars.Instance.advertUrl, 0);
            PlayerPrefs.DeleteKey("showLater:" + Vars.Instance.advertUrl);
        }

        try
        {
            if (PlayerPrefs.GetInt("dontshow:" + Vars.Instance.advertUrl) == 1)
            {
                popupClosed(String.Empty);
                return;
            }

            if (PlayerPrefs.GetString("showLater:" + Vars.Instance.advertUrl) != null)
            {
                DateTime dt = DateTime.Parse(PlayerPrefs.GetString("showLater:" + Vars.Instance.advertUrl));
                if (DateTime.UtcNow.Subtract(dt).TotalDays < 1)
                {
                    popupClosed(String.Empty);
                    return;
                }
            }
        }
        catch (Exception e)
        {

        }
        PopupManager.popup_loading("Loading|Yükleniyor", false, this.gameObject);
        if (instance.isActiveAndEnabled)
        {
            StartCoroutine(downloadAdvert(Vars.Instance.advertUrl));
        }
    }

    void advertLoaded(Sprite sp)
    {
        PopupManager.popup_advert(sp, Vars.Instance.advertRedirectLink, this.gameObject);
    }

    /// <summary>
    /// Downloads the image into a texture, which is resized to fit. The sprite is centered and
    /// handed to the advert popup. On error, popups close and the queue advances.
    /// </summary>
    IEnumerator downloadAdvert(string url)
    {
        Texture2D texture2D = new Texture2D(150, 150, TextureFormat.RGBA32, false);
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            www.LoadImageIntoTexture(texture2D);
            Sprite s = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
            advertLoaded(s);
            UnityEngine.Object.Destroy(www.texture);
            www.Dispose();
            Utils.gc();
        }
        else
        {
            PopupManager.closePops();
            popupClosed(String.Empty);
        }

        www.Dispose();
        
    }

    /// <summary>
    /// Records that the offer step has been handled.
    /// </summary>
    private void specialOfferClosed()
    {
        this.specialOfferChecked = true;
        this.firstSpecialOfferClosed = true;
    }
    /// <summary>
    /// Points the product handler at the coin store and requests products behind a loading popup.
    /// </summary>
    public void buyNowClicked()
    {   
        productResponseCallback = productResponseBuyCoins;
        PopupManager.popup_loading("Getting product list|Ürün listesi hazırlanıyor", false, this.gameObject);
        Utils.getProducts(null);
    }

    /// <summary>
    /// With no products, popups close and the queue advances. OnBuyCoinsScreenOpened fires, then
    /// the editor and Android show the store at once while iOS first initializes the purchaser.
    /// </summary>
    void productResponseBuyCoins(JSONNode products)
    {   
        if (products != null)
        {   
            Vars.Instance.systemProducts = products;
        }
        else
        {
            PopupManager.closePops();
            popupClosed(String.Empty);
            return;
        }

        if (OnBuyCoinsScreenOpened != null)
        {
            OnBuyCoinsScreenOpened();
        }

        if (Utils.isEditor())
        {
            PopupManager.popup_buyCoins(products, onBuyCoinsClosed, this.gameObject);
        }

        if (Utils.isAndroid())
        {   
            PopupManager.popup_buyCoins(products, onBuyCoinsClosed, this.gameObject);
        }

        if (Utils.isIos())
        {   
            if (Vars.Instance.purchaser == null)
            {
                Vars.Instance.purchaser = new Purchaser();
            }
            Vars.Instance.purchaser.initWithProducts(showBuyCoinsPopup);
        }
    }

    /// <summary>
    /// Both overloads open the coin store from the stored products. onBuyCoinsClosed handles the
    /// close.
    /// </summary>
    private void showBuyCoinsPopup(JSONNode products)
    {
        PopupManager.popup_buyCoins(Vars.Instance.systemProducts, onBuyCoinsClosed, this.gameObject);
    }

    private void showBuyCoinsPopup()
    {
        PopupManager.popup_buyCoins(Vars.Instance.systemProducts, onBuyCoinsClosed, this.gameObject);
    }
    /// <summary>
    /// After the confirmation it unregisters from the joined tournament and sets
    /// exitTournamentClicked.
    /// </summary>
    void exitWithUnregister()
    {
        PopupManager.closePops();
        if (Vars.Instance.joined_tournament > 0)
        {
            Vars.Instance.exitTournamentClicked = true;
            this.unregTournament(Vars.Instance.joined_tournament);
        }
    }

    private void enableBackButton()
    {
    }

    /// <summary>
    /// With a joined tournament it asks for confirmation. If that room's "ts" is 0 the answer
    /// unregisters; otherwise it leaves the tournament. An open tournament view is closed.
    /// Otherwise the rooms are left and the grid returns.
    /// </summary>
    public void backClicked(float delay)
    {
        Vars.Instance.exitTournamentClicked = false;
        base.Invoke("enableBackButton", 0.5f);
        if (Vars.Instance.joined_tournament > 0)
        {

            Room room = GameManager.Instance.sfs.RoomManager.GetRoomByName("T" + Vars.Instance.joined_tournament);
            if (room != null && room.GetVariable("ts").GetIntValue() == 0)
            {
                PopupManager.popup_messageWithTwoButton(LocalizedString.getText(Lang.Texts.areYouSureToExitTournament), exitWithUnregister, closePopup, this.gameObject);
            }
            else
            {
                PopupManager.popup_messageWithTwoButton(LocalizedString.getText(Lang.Texts.areYouSureToExitTournament), leaveTournament, closePopup, this.gameObject);
            }
        }
        else if (this.isTournamentShown)
        {
            this.closeTournamentClicked();
        }
        else
        {
            this.backReallyClicked(delay);
        }
    }
    void closePopup()
    {
        PopupManager.closePops();
    }

    /// <summary>
    /// Clears the tournament ids, tells the server "exit", then runs backClicked again, which now
    /// takes one of the branches for no joined tournament.
    /// </summary>
    void leaveTournament()
    {
        PopupManager.closePops();
        Vars.Instance.joined_tournament = 0;
        Vars.Instance.tournament_room = null;
        SFSObject dataObject = new SFSObject();
        dataObject.PutUtfString("cmd", "exit");
        Utils.sendExtRequest("turnuva", dataObject);
        this.backClicked(0f);
    }

    /// <summary>
    /// Leaves the last room, and leaves once more when the user still counts as a player. It then
    /// unsubscribes from the group, closes the tournament view if it is open, and slides the room
    /// grid back in.
    /// </summary>
    public void backReallyClicked(float delay)
    {
        GameManager.Instance.sfs.Send(new LeaveRoomRequest());
        try
        {
            if (GameManager.Instance.sfs.MySelf.IsPlayer)
            {
                GameManager.Instance.sfs.Send(new LeaveRoomRequest());
            }

        }
        catch (Exception e)
        {

        }

        this.unsubscribeGroup(true);
        this.closeTournamentClicked();

        this.showRoomContainer(delay);

    }

    /// <summary>
    /// Signatures of the static reward and screen hooks declared above.
    /// </summary>
    public delegate void PlayerReward();
    public delegate void ScreenOpened();
    /// <summary>
    /// Snapshot of the four feedback fields, taken when the form is rejected so it can be refilled.
    /// </summary>
    private class Feedback
    {
        public string name;
        public string email;
        public string subject;
        public string message;
        public Feedback(Popup_Feedback popup)
        {
            name = popup.inp_name.text;
            email = popup.inp_email.text;
            subject = popup.inp_subject.text;
            message = popup.inp_message.text;
        }
    }
}
