/*
 * Holds the game's shared state in one object reached through the static Instance field, created
 * by its static initializer. Fields are plain public values grouped by area, and other classes
 * such as Utils, TimerManager and RoomButtonsContainer read and write them directly, with no
 * locking or change notification. A few members are computed rather than stored: myName returns
 * username, and dailySpinDone is derived from dailyBonus.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine.Purchasing;

/// <summary>
/// The game's shared state, one instance for the whole run.
/// </summary>
public class Vars
{
    /// <summary>
    /// Every use of Vars.Instance reaches this one object unless the field is reassigned.
    /// </summary>
    public static Vars Instance = new Vars();

    /// <summary>
    /// One owned item, identified by product id, with its balance; it is marked Serializable so
    /// Unity's serializer can fill it.
    /// </summary>
    [Serializable]
    public class MyItem
    {
        public int product_id;
        public int balance;
    }

    // Session and login
    public bool appStarted;
    public bool isLoggedIn;
    public bool loggedIn;
    public bool relogin;
    public bool guestClicked;
    public string username;
    // The name shown for me, as the board and the chat show it: my SmartFox user name.
    public string myName { get { return username; } }
    public string androidUniqueID;
    public string pushRegisterId;
    public DateTime login_date;
    public DateTime localLoginTime;
    /// <summary>
    /// Utils.gecenSure subtracts this from local time to get the server's clock; for example, local
    /// 12:00:10 with a 10 second difference gives server time 12:00:00.
    /// </summary>
    public TimeSpan serverTimeDiff;
    public string ld;
    public bool connectionLostShown;
    public int reconnect_timer;
    /// <summary>
    /// Utils.saveOpenAppCount stores this value in PlayerPrefs under "openAppCount".
    /// </summary>
    public int openAppCount;
    public bool newVersionAvailable;
    public bool startupPopupsDisabled;
    public bool startupPopups_starter;
    public string defaultLanguageString;

    // Notifications
    public bool CameFromNotification;
    public bool NotificationBonus;
    public string NotificationMessage;
    public string NotificationRedirect;
    public bool redirectFromNotification;

    // Player profile and economy
    public double myCoins;
    /// <summary>
    /// Sent as "Level" with every analytics event through Utils.answersMainParameters.
    /// </summary>
    public int myLevel;
    public int myXp;
    public int myRating;
    public JSONNode info_member;
    public JSONNode info_games;
    public JSONNode info_dicestats;
    public string vipExpireDate;
    /// <summary>
    /// The picture string that Utils.pictureSend puts under "i" in its "updateinfo" request.
    /// </summary>
    public string lastEncoded;
    public bool onlyCountryUpdated;
    public bool isMySettingsOpen;
    /// <summary>
    /// Utils.countryNameByCode reads this as an array of objects with "code" and "name", matching
    /// codes without regard to case.
    /// </summary>
    public JSONNode countryNames;
    /// <summary>
    /// Host and HttpPort build every HTTP URL in Utils; assets_url prefixes room button assets and
    /// special offer backgrounds; roomAssetVersions gives room asset versions by room name.
    /// </summary>
    public Settings settings;

    // Bonuses and rewards
    public int dailyBonus;
    public int dailyBonusForLoginBonus;
    public int totalDailyBonus;
    public int added_bonus;
    public int collectBonusCount;
    public int collectBonusSeconds;
    public int collectNowBonus;
    public bool dailyBonusPopupActive;
    // The day's spin is due while its daily bonus waits (showWheel spends it).
    public bool dailySpinDone { get { return dailyBonus == 0; } }
    public string lastDailySpinDone;
    public int db_day;
    public int friends_count;
    public bool hasRewardedVideo;
    public bool inviteCompleted;
    public int lastWeekRankForBonus;

    // Store and purchases
    public JSONNode products;
    public JSONNode systemProducts;
    public ProductCollection StoreProducts;
    public StoreItem[] storePrices;
    public Purchaser purchaser;
    public bool buyProductClicked;
    /// <summary>
    /// Utils.buySuccess keeps a purchase here when no server user is present (MySelf is null), and
    /// sets it back to null when it sends a purchase.
    /// </summary>
    public Purchase_sfs lastSuccessfullPurchase;
    public MyItem[] myItems;
    public int inUseDiceItem;
    public int inUseBoardItem;
    public int inUseLuckItem;
    public string activeBoard = "board1";
    /// <summary>
    /// The file name without its extension; Utils builds the full URL as assets_url +
    /// "specialoffer/" + this + ".png".
    /// </summary>
    public string activeSpecialOfferBackground;
    public string advertUrl;
    public string advertTitle;
    public string advertRedirectLink;
    /// <summary>
    /// Put under "link" in the share object that Utils.createFBShareObject builds and stores in
    /// lastFBShareObject.
    /// </summary>
    public string shareLink;
    public SFSObject lastFBShareObject;

    // Lobby and rooms
    public string lobbyname;
    public string lastGameLobby;
    /// <summary>
    /// RoomButtonsContainer.createRoomButton starts one asset loader for each room listed here.
    /// </summary>
    public Room[] defaultRooms;
    public Room room;
    public Room lastJoinedRoom;
    public NewGameParams newGameParams;
    public int joined_gameid;
    public string unfinishedGameId;
    public bool hasUnfinishedGame;
    public bool openFromUnfinished;
    public bool jgReceived;
    public bool jtgReceived;
    public bool sgReceived;
    public List<JoinRequest> joinRequests = new List<JoinRequest>();
    public bool joinRequestActive;
    public int joinrequest_gameid;
    public int joinrequest_userid;
    public bool checkFriendsShowPopup;
    public JSONArray lastInvitedIds;
    public int totalInvitableFriends;

    // Game
    public bool board_initialized;
    public bool gameStarted;
    public bool game_starter;
    public bool game_owner_start;
    public bool myTurn;
    public int turnNumber;
    public int dice1;
    public int dice2;
    public string dice_owner;
    public int gameno;
    public int gamepoint;
    public int bet;
    public int betlimit;
    public int kupval;
    public string oppname;
    public int resign_val;
    public bool resign_sended;
    public bool rematch_sended;
    public bool eli_kazandim;
    public bool exit_clicked;
    public bool forfeitClicked;
    public bool reclickEnable;
    public bool automove_rurnning;
    public bool autoapprove_running;
    public bool checking_turns;
    public int defhamleA;
    public int defhamleB;

    // Tournaments
    public Room tournament_room;
    public int joined_tournament;
    public int registeredTournamentId;
    public int unfinishedTournamentId;
    public bool exitTournamentClicked;
    public bool tournamentFirstShow;
    public bool tournamentUpdated;
    /// <summary>
    /// Seconds left for each tournament, keyed by tournament id; TimerManager.tick lowers each id
    /// once per tick no matter how many timers share it, so two cells both showing tournament 7 at
    /// 120 leave 119. Ids with no entry are skipped.
    /// </summary>
    public Dictionary<int, int> tournamentSeconds = new Dictionary<int, int>();
    public Action<bool> tournamentIsStartedCallback;
    public int selectedTournamentRounds;
    public int lastClickedTournamentRound;
    /// <summary>
    /// Utils.hasTicket looks here for a ticket whose tid equals the room's Id.
    /// </summary>
    public List<TournamentTicket> myTickets = new List<TournamentTicket>();

    // Leaderboard
    public JSONNode leaderboard;
    public JSONNode leaderboard_weekly;
    public JSONNode topplayers;
    public JSONNode leaderboardOver;
    public JSONNode leaderboardUnder;
    public long leaderboardMyRank;
    public long leaderboardMyWorldRank;
    public int leaderboardMyRating;
    public double leaderboardMyPuan;
    public long leaderboardResetRemaining;
    public string lastSelectedLeaderboardType;
    public string lastSelectedLeaderboardSeason;
    public bool isLeaderboardOpen;
    public int totalPlayedInWeek;
    public int totalPlayedMatchCount;

    // Tutorials
    public bool showTutorials;
    public bool showTutorials_leaderboard;

    // UI animation durations, in seconds
    public float animation_slide_duration = 0.3f;
    public float animation_notification_duration = 0.5f;
    public float animation_gamescontainer_duration = 0.3f;
}
