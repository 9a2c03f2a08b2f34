/*
 * Reports player actions, screen visits, timed sessions and store purchases to the DeltaDNA
 * analytics SDK. Awake subscribes private handlers to static events on the game's screen, store,
 * popup and purchase classes, and OnDestroy removes the same set. Each handler builds a GameEvent
 * or Transaction and passes it to DDNA.Instance.RecordEvent. The SDK is started only when
 * MainScreenManager raises OnLoginCompleted. Session lengths come from named stopwatches on
 * SessionLengthTimer: a start handler and a stop handler share one key.
 */
using System;
using DeltaDNA;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// RequireComponent makes Unity add a SessionLengthTimer to the same GameObject. The timing
/// handlers, however, reach it through SessionLengthTimer.Instance.
/// </summary>
[RequireComponent(typeof(SessionLengthTimer))]
public class DeltaDNAManager : MonoBehaviour {

    private const string LEADERBOARD_TIMER_KEY = "DDNALeaderboard";

    private const string GAME_TIMER_KEY = "DDNAGameLength";

    public const string ENVIRONMENT_KEY = "YOUR_ENVIRONMENT_KEY";

    public const string COLLECT_URL = "https://collect-placeholder.deltadna.net/collect/api";

    public const string ENGAGE_URL = "https://engage-placeholder.deltadna.net";

    /// <summary>
    /// Holds the first manager that ran Awake. A later duplicate destroys its own GameObject
    /// instead of replacing this one.
    /// </summary>
    private static DeltaDNAManager _instance;

    /// <summary>
    /// Lazily creates a manager when none exists. A new GameObject is cloned with Instantiate and
    /// the component is added to the clone. AddComponent on an active object runs Awake at once,
    /// which already assigns _instance; GetComponent then returns that same component.
    /// </summary>
    public static DeltaDNAManager Instance {
        get {
            if (_instance == null) {
                var ddna = new GameObject();
                ddna = Instantiate(ddna);
                ddna.AddComponent<DeltaDNAManager>();
                _instance = ddna.GetComponent<DeltaDNAManager>();
            }
            return _instance;
        }
    }

    void Awake () {
        // A duplicate still reaches the subscriptions below. Its OnDestroy removes them again,
        // because each += and -= pair is bound to the same instance.
        if (_instance == null) {
            _instance = this;
        }else {
            Destroy(gameObject);
        }

        MainScreenManager.OnLoginCompleted += StartDeltaDNA;
        MainScreenManager.OnCollectCoins += OnCollectCoins;
        MainScreenManager.OnWatchVideos += OnWatchVideo;
        MainScreenManager.OnInviteFriends += OnInviteFriends;
        MainScreenManager.OnDailyLoginSpin += OnDailyLoginSpin;
        MainScreenManager.OnBuyCoinsScreenOpened += OnBuyCoinsScreenOpened;
        MainScreenManager.OnFreeCoinsScreenOpened += OnFreeCoinsScreenOpened;
    
        BoardScreenManager.ResignedClicked += OnResignedClicked;
        BoardScreenManager.RematchAccepted += OnRematchAccepted;
    
        BoardScreenManager.OnGameStarted += OnGameStart;
        BoardScreenManager.OnGameEnded += OnGameEnd;

        BoardScreenManager.StartedGame += OnMatchStarted;
        BoardScreenManager.GameEnded += OnGameEnded;

        LeaderboardScreen.OnLeaderboardShow += OnLeaderboardShow;
        LeaderboardScreen.OnLeaderboardHide += OnLeaderboardHide;
        LeaderboardScreen.MileStoneCompleted += OnMileStoneCompleted;

        Utils.OnProductBought += OnProductBought;

        PashaStore.OnItemBought += OnItemBought;

        PopupManager.OnLevelUP += OnLevelUp;

        Utils.OnCoinsBought += OnCoinsBought;

        AndroidManager.OnAndroidPurchaseEvent += AndroidTransaction;
        Purchaser.OnApplePurchaseEvent += AppleTransaction;
    }
    
    private void OnDestroy() {
        MainScreenManager.OnLoginCompleted -= StartDeltaDNA;
        MainScreenManager.OnCollectCoins -= OnCollectCoins;
        MainScreenManager.OnWatchVideos -= OnWatchVideo;
        MainScreenManager.OnInviteFriends -= OnInviteFriends;
        MainScreenManager.OnDailyLoginSpin -= OnDailyLoginSpin;
        MainScreenManager.OnBuyCoinsScreenOpened -= OnBuyCoinsScreenOpened;
        MainScreenManager.OnFreeCoinsScreenOpened -= OnFreeCoinsScreenOpened;
    
        BoardScreenManager.ResignedClicked -= OnResignedClicked;
        BoardScreenManager.RematchAccepted -= OnRematchAccepted;
    
        BoardScreenManager.OnGameStarted -= OnGameStart;
        BoardScreenManager.OnGameEnded -= OnGameEnd;
    
        BoardScreenManager.StartedGame -= OnMatchStarted;
        BoardScreenManager.GameEnded -= OnGameEnded;
    
        LeaderboardScreen.OnLeaderboardShow -= OnLeaderboardShow;
        LeaderboardScreen.OnLeaderboardHide -= OnLeaderboardHide;
        LeaderboardScreen.MileStoneCompleted -= OnMileStoneCompleted;
    
        Utils.OnProductBought -= OnProductBought;

        PashaStore.OnItemBought -= OnItemBought;

        PopupManager.OnLevelUP -= OnLevelUp;
    
        Utils.OnCoinsBought -= OnCoinsBought;

        AndroidManager.OnAndroidPurchaseEvent -= AndroidTransaction;
        Purchaser.OnApplePurchaseEvent -= AppleTransaction;
    }

    /// <summary>
    /// Runs on login. It sets debug logging and the client version before StartSDK, using the
    /// environment key and the collect and engage URLs declared above.
    /// </summary>
    private void StartDeltaDNA()
    {
        Debug.Log("Init DDNA");
        DDNA.Instance.SetLoggingLevel(DeltaDNA.Logger.Level.DEBUG);
        DDNA.Instance.ClientVersion = "0.1.348";
        DDNA.Instance.StartSDK(ENVIRONMENT_KEY, COLLECT_URL, ENGAGE_URL);
    }

    /// <summary>
    /// Mapped names are replaced by lowercase labels, e.g. "Gold" becomes "masters". Any other
    /// value is sent with its original casing, e.g. "Silver" stays "Silver". A null board throws at
    /// ToLower.
    /// </summary>
    private void OnMatchStarted(string board, string country)
    {
        Debug.Log("DDNA MATCH STARTED " + board);

        switch (board.ToLower())
        {
            case "gold":
                board = "masters";
                break;
            case "high":
                board = "highrollers";
                break;
            case "turnuva":
                board = "tournament";
                break;
            // Matches the literal text "null", not a null reference. It only logs, so "null" is
            // still sent as boardType.
            case "null":
                Debug.LogError("EMPTY BOARD NAME");
                break;
        }

        var gameEvent = new GameEvent("gameStarted")
            .AddParam("boardType", board)
            .AddParam("country", country)
            .AddParam("userName", Vars.Instance.myName);

        DDNA.Instance.RecordEvent(gameEvent);
    }

    private void OnResignedClicked(string resignType)
    {
        Debug.Log("DDNA: MATCH RESIGNED | " + resignType);

        var gameEvent = new GameEvent("resigned")
            .AddParam("resignType", resignType);

        DDNA.Instance.RecordEvent(gameEvent);
    }

    private void OnRematchAccepted()
    {
        Debug.Log("DDNA: REMATCH ACCEPTED");

        var gameEvent = new GameEvent("rematchAccepted");

        DDNA.Instance.RecordEvent(gameEvent);
    }

    /// <summary>
    /// Level and coins are sent as strings, read from Vars at the moment the level-up popup fires.
    /// </summary>
    private void OnLevelUp()
    {
        Debug.Log("DDNA: LEVEL UP");

        var clientEvent = new GameEvent("coinsAtLevelUp")
            .AddParam("level", Vars.Instance.myLevel.ToString())
            .AddParam("coins", Vars.Instance.myCoins.ToString());

        DDNA.Instance.RecordEvent(clientEvent);
    }
    
    /// <summary>
    /// Starts the stopwatch that OnLeaderboardHide stops under the same key.
    /// </summary>
    private void OnLeaderboardShow()
    {
        SessionLengthTimer.Instance.startStopwatch(LEADERBOARD_TIMER_KEY);
    }

    private void OnLeaderboardHide()
    {
        TimeSpan sessionTime = SessionLengthTimer.Instance.stopStopwatch(LEADERBOARD_TIMER_KEY);

        Debug.Log("DDNA: LEADERBOARD SESSION TIME");

        // sessionTimeInMinutes truncates, so 90.9 minutes is sent as 90.
        var clientEvent = new GameEvent("leaderboardSessionTime")
            .AddParam("sessionTime", TimeSpanToString(sessionTime))
            .AddParam("sessionTimeInMinutes", (int)sessionTime.TotalMinutes);

        DDNA.Instance.RecordEvent(clientEvent);
    }

    /// <summary>
    /// Paired with OnGameEnd through GAME_TIMER_KEY. This differs from OnMatchStarted, which
    /// listens to BoardScreenManager.StartedGame.
    /// </summary>
    private void OnGameStart()
    {
        SessionLengthTimer.Instance.startStopwatch(GAME_TIMER_KEY);
    }

    private void OnGameEnd()
    {
        TimeSpan sessionTime = SessionLengthTimer.Instance.stopStopwatch(GAME_TIMER_KEY);

        Debug.Log("DDNA: GAME SESSION LENGTH");

        var clientEvent = new GameEvent("gameSessionLength")
            .AddParam("sessionTime", TimeSpanToString(sessionTime))
            .AddParam("sessionTimeInMinutes", (int)sessionTime.TotalMinutes);

        DDNA.Instance.RecordEvent(clientEvent);
    }

    private void OnProductBought(string productId, int coinsAmount)
    {
        Debug.Log("DDNA: PRODUCT BOUGHT");

        var clientEvent = new GameEvent("productBought")
            .AddParam("productID", productId)
            .AddParam("coins", coinsAmount.ToString());

        DDNA.Instance.RecordEvent(clientEvent);
    }

    private void OnItemBought(string itemName)
    {
        Debug.Log("DDNA: ITEM BOUGHT " + itemName);

        var gameEvent = new GameEvent("itemBought")
            .AddParam("itemName", itemName);

        DDNA.Instance.RecordEvent(gameEvent);
    }

    /// <summary>
    /// The event name alone identifies the purchase. The boolean parameter is always true, as in
    /// the button and screen handlers below.
    /// </summary>
    public void OnCoinsBought()
    {
        Debug.Log("DDNA: BOUGHT COINS");

        var clientEvent = new GameEvent("boughtCoins")
            .AddParam("boughtCoins", true);

        DDNA.Instance.RecordEvent(clientEvent);
    }

    /// <summary>
    /// These handlers share one pattern: a fixed event name plus a single true flag, recorded each
    /// time the main screen raises the event.
    /// </summary>
    private void OnCollectCoins()
    {
        Debug.Log("DDNA: COLLECT BONUS");

        var clientEvent = new GameEvent("collectBonus")
            .AddParam("buttonPressed", true);

        DDNA.Instance.RecordEvent(clientEvent);
    }

    private void OnWatchVideo()
    {
        Debug.Log("DDNA: WATCH COIN VIDEO");

        var clientEvent = new GameEvent("watchCoinVideo")
            .AddParam("buttonPressed", true);

        DDNA.Instance.RecordEvent(clientEvent);
    }

    private void OnInviteFriends()
    {
        Debug.Log("DDNA: INVITE FRIENDS PRESSED");

        var clientEvent = new GameEvent("inviteFriendsPressed")
            .AddParam("buttonPressed", true);

        DDNA.Instance.RecordEvent(clientEvent);
    }

    private void OnDailyLoginSpin()
    {
        Debug.Log("DDNA: DAILY LOGIN SPIN PRESSED");

        var clientEvent = new GameEvent("dailyLoginSpinPressed")
            .AddParam("buttonPressed", true);

        DDNA.Instance.RecordEvent(clientEvent);
    }

    private void OnBuyCoinsScreenOpened()
    {
        Debug.Log("DDNA: BUY COINS SCREEN SEEN");

        var clientEvent = new GameEvent("buyCoinsScreenSeen")
            .AddParam("buyCoinsScreenOpened", true);

        DDNA.Instance.RecordEvent(clientEvent);
    }
    private void OnFreeCoinsScreenOpened()
    {
        Debug.Log("DDNA: FREE COINS SCREEN SEEN");

        var clientEvent = new GameEvent("freeCoinsScreenSeen")
            .AddParam("freeCoinsScreenOpened", true);

        DDNA.Instance.RecordEvent(clientEvent);
    }

    /// <summary>
    /// Returns a string formatted as follows "{0:D2}H : {1:D2}M : {2:D2}S", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds
    /// </summary>
    private string TimeSpanToString(TimeSpan timeSpan)
    {
        // Uses the Hours, Minutes and Seconds components rather than totals, so whole days are
        // dropped. For example, 1 day 2 h 5 m 7 s gives "02H : 05M : 07S".
        return string.Format("{0:D2}H : {1:D2}M : {2:D2}S", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
    }

    /// <summary>
    /// Builds a Google transaction from a Purchase_android. The price and currency come from the
    /// matching entry in Vars.Instance.systemProducts, found by productId.
    /// </summary>
    private void AndroidTransaction(Purchase_android purchase) {
        string transactionName = "Android Purchase";
        string transactionContext = "PURCHASE";
        string itemId = purchase.id.ToString();
        // Takes the text before the first underscore. With no underscore, IndexOf returns -1 and
        // Substring throws.
        string itemName = purchase.productId.Substring(0, purchase.productId.IndexOf("_"));
        int itemQuantity = 1;
        string localizedCurrencyCode = string.Empty;

        int localizedPrice = 0;

        // The loop does not stop at a match, so the last entry with that productId wins. With no
        // match, the currency stays empty and the price stays 0.
        for (int i = 0; i < Vars.Instance.systemProducts.Count; i++) {
            if (((string)Vars.Instance.systemProducts[i]["productId"]) == purchase.productId)
            {
                localizedCurrencyCode = Vars.Instance.systemProducts[i]["price_currency_code"];

                string price = Vars.Instance.systemProducts[i]["price"].Value;
                // Drops a leading currency symbol, then strips every non-digit, so a value like "$4.99"
                // or "4,99 €" becomes 499. The price is therefore sent in minor units, and any
                // separator is lost too.
                price = price.Substring(char.IsDigit(price[0]) ? 0 : 1);
                price = System.Text.RegularExpressions.Regex.Replace(price, "[^0-9]", string.Empty);

                // If the digits are empty or exceed int range, TryParse fails and leaves
                // localizedPrice at 0.
                int.TryParse(price, out localizedPrice);
            }
        }

        string transactionId = purchase.orderId;
        string skuId = string.Empty;
        string productId = purchase.productId;
        string server = "GOOGLE";
        string receipt = purchase.purchaseData;
        string receiptSignature = purchase.signature;

        // The first Product carries the purchased item with quantity 1. The second carries the
        // real-currency amount in the minor units computed above.
        var transaction = new Transaction(transactionName, transactionContext,
            new DeltaDNA.Product().AddItem(itemId, itemName, itemQuantity),
            new DeltaDNA.Product().SetRealCurrency(localizedCurrencyCode, localizedPrice))
            .SetTransactionId(transactionId)
            .SetProductId(productId)
            .SetServer(server)
            .SetReceipt(receipt)
            .SetReceiptSignature(receiptSignature);

        DDNA.Instance.RecordEvent(transaction);
    }

    /// <summary>
    /// Builds an Apple transaction from Unity IAP's PurchaseEventArgs, using the product id, store
    /// metadata and receipt.
    /// </summary>
    private void AppleTransaction(PurchaseEventArgs args) {
        string transactionName = "iOS Purchase";
        string transactionContext = "PURCHASE";
        // Takes the segment after the first underscore, e.g. "coins_100" gives itemId "100" and
        // itemName "coins". An id without an underscore throws here.
        string itemId = args.purchasedProduct.definition.id.Split('_')[1];
        string itemName = args.purchasedProduct.definition.id.Substring(0, args.purchasedProduct.definition.id.IndexOf("_"));
        int itemQuantity = 1;

        string localizedCurrencyCode = args.purchasedProduct.metadata.isoCurrencyCode;
        string localizedPriceAsString = args.purchasedProduct.metadata.localizedPriceString;

        int localizedPrice = 0;
        // Keeps only the digits of the localized price, so "$4.99" becomes 499. There is no
        // leading-symbol step as in the Android path; if no digits remain, the price is 0.
        int.TryParse(System.Text.RegularExpressions.Regex.Replace(localizedPriceAsString, "[^0-9]", string.Empty), out localizedPrice);

        string transactionId = args.purchasedProduct.transactionID;

        string skuId = string.Empty;
        string productId = args.purchasedProduct.definition.id;
        string server = "APPLE";
        string receipt = args.purchasedProduct.receipt;
        string receiptSignature = string.Empty;

        // Unlike the Android path, no receipt signature is set.
        var transaction = new Transaction(transactionName, transactionContext,
            new DeltaDNA.Product().AddItem(itemId, itemName, itemQuantity),
            new DeltaDNA.Product().SetRealCurrency(localizedCurrencyCode, localizedPrice))
            .SetTransactionId(transactionId)
            .SetProductId(productId)
            .SetServer(server)
            .SetReceipt(receipt);

        DDNA.Instance.RecordEvent(transaction);
    }

    private void OnMileStoneCompleted()
    {
        Debug.Log("DDNA: MILESTONE COMPLETED");

        var clientEvent = new GameEvent("mileStoneCompleted");

        DDNA.Instance.RecordEvent(clientEvent);
    }

    /// <summary>
    /// Listens to BoardScreenManager.GameEnded. OnGameEnd, which stops the game stopwatch, listens
    /// to a separate event, OnGameEnded.
    /// </summary>
    private void OnGameEnded()
    {
        Debug.Log("DDNA: GAME ENDED");

        var clientEvent = new GameEvent("gameEnded");

        DDNA.Instance.RecordEvent(clientEvent);
    }
}
