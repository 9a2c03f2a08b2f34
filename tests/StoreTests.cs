/*
 * Tests purchases: coin packages, VIP, the special offer and respins through each platform's
 * billing, and the item store's list, buy and use, including items seen on the board. Products
 * plays the server's productList and, on Android, the device's product list. UnpaidThenPaid
 * presses a buy button, checks nothing reaches the server until the billing pays, then answers the
 * payment. Platform and Pays pick which billing the test plays. Platform sets the static
 * Constants.AMAZON, which BuyCoins resets in its finally so later tests do not run as Amazon.
 */
using System;
using System.Linq;
using com.amazon.device.iap.cpt;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class StoreTests
{
    static MainScreenManager Main => MainScreenManager.Instance;

    // The server's product list (productList) and the device store's list (Android billing's answer).
    const string ServerProducts = "[" +
        "{\"id\":\"3\",\"grup\":\"coins\",\"isoffer\":\"0\",\"status\":\"1\",\"coins\":\"50000\"}," +
        "{\"id\":\"6\",\"grup\":\"coins\",\"isoffer\":\"0\",\"status\":\"0\",\"coins\":\"90000\"}," +
        "{\"id\":\"5\",\"grup\":\"coins\",\"isoffer\":\"1\",\"status\":\"1\",\"coins\":\"80000\"}," +
        "{\"id\":\"10\",\"grup\":\"vip\",\"isoffer\":\"0\",\"status\":\"1\",\"coins\":\"0\"}," +
        "{\"id\":\"4\",\"grup\":\"respin\",\"isoffer\":\"0\",\"status\":\"1\",\"coins\":\"20000\"}]";
    /// <summary>
    /// Device ids join group, id and offer flag: coins_3_0 is server product 3 with isoffer 0 and
    /// coins_5_1 is product 5, the offer, while respin_4 has no flag. Only the first product
    /// carries a currency code, which shows in the analytics price "199 EUR". The single BuyCoins
    /// row is product 3's 50,000; product 6 has status 0 and product 5 is an offer.
    /// </summary>
    const string DeviceProducts = "[{\"productId\":\"coins_3_0\",\"price\":\"1,99 €\",\"price_currency_code\":\"EUR\"},{\"productId\":\"coins_6_0\",\"price\":\"$2.99\"}," +
        "{\"productId\":\"coins_5_1\",\"price\":\"$0.99\"},{\"productId\":\"vip_10_0\",\"price\":\"$4.99\"}," +
        "{\"productId\":\"respin_4\",\"price\":\"$0.79\"}]";

    // The server answers the product request; on Android the device's billing then lists its products.
    static void Products()
    {
        // The server's products arrive as one JSON string under "products".
        Server("productList", Obj(("products", ServerProducts)));
        // Amazon counts as Android here, so it gets the device list too, as BuyCoins' expected
        // price shows; iOS gets none, and its price label stays empty.
        if (Utils.isAndroid())
            Device.productListResponse(DeviceProducts);
        Run(0.5f);
    }

    // Google Play's receipt for the product, handed back by the device.
    static void AndroidPays(string sku) => Device.purchaseResponse("{\"id\":" + sku.Split('_')[1] + ",\"orderId\":\"GPA.1\",\"productId\":\"" + sku + "\"}{|}signature");

    // Unpaid: the store never answers paid, no payment goes to the server and the coins stay.
    // Paid (the test plays the billing): the payment goes to the server, which accepts it.
    static void UnpaidThenPaid(Action press, Action pay, int productId)
    {
        // Coins before the press, to prove an unpaid purchase adds none.
        double coins = Utils.getMyCoin();
        press();
        Run(1);
        // Api returns null while no payment request was sent.
        Assert.Null(Api("payment"));
        Assert.Equal(coins, Utils.getMyCoin());
        pay();
        Run(0.5f);
        // The payment request names the server's product id, the p field.
        Assert.Equal(productId, Api("payment").GetInt("p"));
        // The server accepts the payment, which is what shows the thank-you message.
        Server("Api", Obj(("cmd", "payment"), ("payment", "ok")));
    }

    static BuyCoinsRow[] OpenBuyCoins()
    {
        Main.btn_buyCoins.onClick.Invoke();
        // Rows exist only after the product lists arrive, so the popup is read after Products.
        Products();
        return Popup<Popup_BuyCoins>().list.GetComponentsInChildren<BuyCoinsRow>();
    }

    // The platform the game runs on; the Amazon build is an Android build.
    static void Platform(string platform)
    {
        // Only iOS changes Application.platform; Android and Amazon leave it as it is.
        if (platform == "ios")
            Application.platform = RuntimePlatform.IPhonePlayer;
        // The static flag outlives the test; callers reset it.
        Constants.AMAZON = platform == "amazon";
    }

    // The billing pays: Android's device hands back the receipt; on iOS and Amazon the store pays the next purchase.
    static Action Pays(string platform, string sku, Action press) => platform == "android" ? () => AndroidPays(sku) :
        () => { if (platform == "ios") UnityPurchasing.TestPayNextPurchase("apple-receipt"); else AmazonIapV2Impl.TestPayNextPurchase(); press(); };

    [Theory, InlineData("android"), InlineData("ios"), InlineData("amazon")]
    public void BuyCoins(string platform)
    {
        Login();
        // The finally puts AMAZON back even when an assertion fails.
        try
        {
            Platform(platform);
            BuyCoinsRow[] rows = OpenBuyCoins();
            // One row, product 3; iOS shows no price, as it received no device list.
            Assert.Equal(new[] { ("50,000", platform == "ios" ? "" : "1,99 €") }, rows.Select(r => (r.lbl_coins.text, r.lbl_price.text)));
            Action press = () => rows[0].btn_buy.onClick.Invoke();
            // Log collects the output, so the analytics lines can be checked.
            string log = Log(() => UnpaidThenPaid(press, Pays(platform, "coins_3_0", press), 3));
            // Analytics records the purchase: item 3 of the coins, at the store's price.
            if (platform != "amazon")
                Assert.Contains("[DeltaDNA] item 3 coins\n[DeltaDNA] price " + (platform == "ios" ? "0 " : "199 EUR"), log);
            Assert.Equal("Thank you for your purchase", Message);
            // The payment's o field carries the receipt: Android's JSON, the iOS store's receipt
            // or the Amazon test receipt's prefix.
            Assert.StartsWith(platform == "android" ? "{\"id\":3," : platform == "ios" ? "apple-receipt" : "test-receipt-", Api("payment").GetUtfString("o"));
        }
        finally { Constants.AMAZON = false; }
    }

    [Fact]
    public void PaymentRefusedByTheServerSaysSo()
    {
        Login();
        OpenBuyCoins()[0].btn_buy.onClick.Invoke();
        AndroidPays("coins_3_0");
        // The server refuses the paid receipt with "invalid".
        Server("Api", Obj(("cmd", "payment"), ("payment", "invalid")));
        Assert.Equal("Payment error", Message);
    }

    [Fact]
    public void Vip()
    {
        Login();
        Main.btn_vip.onClick.Invoke();
        Products();
        Popup_Vip vip = Popup<Popup_Vip>();
        // The VIP price comes from the device's vip_10_0 entry.
        Assert.Equal("$4.99", vip.lbl_price1.text);
        UnpaidThenPaid(() => vip.btn_vip1.onClick.Invoke(), () => AndroidPays("vip_10_0"), 10);
        // After payment the client stores the bought sku in a setUserVar request's details.
        Assert.Equal("vip_10_0", Sfs.LastExtension("setUserVar").Parameters.GetUtfString("details"));
    }

    [Fact]
    public void SpecialOffer()
    {
        Login();
        Main.btn_special_offer.onClick.Invoke();
        Products();
        Popup_SpecialOffer_3 offer = Popup<Popup_SpecialOffer_3>();
        // The offer shows product 5's device price and its 80000 coins formatted as "80,000".
        Assert.Equal(("$0.99", "80,000"), (offer.price[0].text, offer.chips[0].text));
        UnpaidThenPaid(() => offer.btn_buy[0].onClick.Invoke(), () => AndroidPays("coins_5_1"), 5);
        Assert.Equal("coins_5_1", Sfs.LastExtension("setUserVar").Parameters.GetUtfString("details"));
    }

    // Respin comes from the free coins popup once the day's spin is done; paid, its wheel opens.
    [Theory, InlineData("android"), InlineData("ios")]
    public void Respin(string platform)
    {
        Login();
        Platform(platform);
        // The rewarded video button opens the free coins popup, whose respin button opens the
        // selector.
        Main.btn_RewardedVideo.onClick.Invoke();
        Run(0.5f);
        Popup<Popup_FreeCoins>().btn_respin.onClick.Invoke();
        Run(0.5f);
        Products();
        Popup_RespinSelector respin = Popup<Popup_RespinSelector>();
        // As with coins, iOS shows no price.
        Assert.Equal(platform == "ios" ? "" : "$0.79", respin.btn_txt_respins[0].text);
        Action press = () => respin.btn_respins[0].onClick.Invoke();
        UnpaidThenPaid(press, Pays(platform, "respin_4", press), 4);
        Run(1);
        // Paid, the respin wheel ends on top.
        Assert.Equal("Popup_WheelRespin(Clone)", TopPopup.name);
    }

    // The store's item 7 is a dice set, as its prefab carries the two dice.
    static void DiceItem(int id)
    {
        // The item already exists in the store's package; the dice children are added under it.
        PashaStoreItem art = PashaStore.Instance.actualItemPackage.getItemByID(id);
        foreach (string n in new[] { "dice_A", "dice_B" })
        {
            GameObject d = new GameObject();
            d.name = n;
            // False keeps the local transform, so each child sits at the item's origin.
            d.transform.SetParent(art.transform, false);
            d.AddComponent<DiceNew>();
        }
    }

    // A board item's prefab carries the checker art.
    static PashaStoreBoardItem BoardItem(int id)
    {
        GameObject b = new GameObject();
        b.transform.SetParent(PashaStore.Instance.actualItemPackage.getItemByID(id).transform, false);
        // Returned so the test can compare its white sprite with the board's checkers.
        return b.AddComponent<PashaStoreBoardItem>();
    }

    /// <summary>
    /// The sprite of the first white checker on the board.
    /// </summary>
    static Sprite WhiteChecker() => PulManager.Instance.puls.First(p => p.color == Constants.PUL_WHITE).GetComponent<Image>().sprite;

    [Fact]
    public void OpponentsItemsShowOnTheBoard()
    {
        Login();
        // Both board items are built before the lobby so the table can use them.
        PashaStoreBoardItem hisBoard = BoardItem(11), usedLater = BoardItem(13);
        Lobby();
        // The opponent's table names board item 11 in bid.
        Room room = RakipsTable(new SFSRoomVariable("bid", 11));
        // A later room variable change; after it the board still shows item 11's white checker.
        Sfs2X.SmartFox.SetRoomVariables(room, new SFSRoomVariable("x", 1));
        Run(0.5f);
        Assert.Same(hisBoard.white, WhiteChecker());
        // vp with c "u" reports that Rakip used item 13, and the checkers switch to it.
        Server("vp", Obj(("c", "u"), ("pid", 13), ("s", "Rakip")));
        Assert.Same(usedLater.white, WhiteChecker());
    }

    [Fact]
    public void StoreAndCoinsDuringAGame()
    {
        Login();
        Lobby();
        RakipsTable();
        BoardScreenManager.Instance.btn_buyCoins.onClick.Invoke();
        Products();
        // In a game the buy coins list still holds the single row.
        Assert.Single(Popup<Popup_BuyCoins>().list.GetComponentsInChildren<BuyCoinsRow>());
        BoardScreenManager.Instance.btn_store.onClick.Invoke();
        Server("vp", Obj(("c", "l"), ("l", "[{\"price\":500,\"qty\":1,\"name\":\"Golden dice\",\"id\":7,\"isgift\":0}]")));
        // During a game the store opens under the board screen.
        Assert.Same(BoardScreenManager.Instance, PashaStore.Instance.gameObject.GetComponentInParent<BoardScreenManager>());
        Assert.True(PashaStore.Instance.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ItemStoreListBuyUse()
    {
        Login();
        DiceItem(7);
        Main.btn_store.onClick.Invoke();
        // Opening the store asks the server for the list with c "l".
        Assert.Equal("l", Sfs.LastExtension("vp").Parameters.GetUtfString("c"));
        Server("vp", Obj(("c", "l"), ("l", "[{\"price\":500,\"qty\":1,\"name\":\"Golden dice\",\"id\":7,\"isgift\":0},{\"price\":0,\"qty\":3,\"name\":\"Clover\",\"id\":9,\"isgift\":0}]")));
        PashaStoreItem[] rows() => PashaStore.Instance.itemList.GetComponentsInChildren<PashaStoreItem>();
        Assert.True(PashaStore.Instance.gameObject.activeInHierarchy);
        // Each row shows name, price, balance and whether Use shows; a price of 0 shows "FREE".
        Assert.Equal(new[] { ("Golden dice", "500", "0", false), ("Clover", "FREE", "0", false) },
            rows().Select(r => (r.lbl_name.text, r.lbl_price.text, r.lbl_balance.text, r.btn_use.gameObject.activeSelf)));
        string bought = null;
        // Catches the name the store reports when an item is bought.
        PashaStore.OnItemBought += s => bought = s;

        rows()[0].btn_buy.onClick.Invoke();
        ISFSObject buy = Sfs.LastExtension("vp").Parameters;
        // Buying sends c "b" with the item's pid.
        Assert.Equal(("b", 7), (buy.GetUtfString("c"), buy.GetInt("pid")));
        // The server's confirmation names me in s; then the balance becomes 1, Use shows and the
        // event fires with the item's name.
        Server("vp", Obj(("c", "b"), ("pid", 7), ("s", Vars.Instance.username)));
        Assert.Equal(("1", true, "Golden dice"), (rows()[0].lbl_balance.text, rows()[0].btn_use.gameObject.activeSelf, bought));

        rows()[0].btn_use.onClick.Invoke();
        ISFSObject use = Sfs.LastExtension("vp").Parameters;
        // Using sends c "u" with the pid.
        Assert.Equal(("u", 7), (use.GetUtfString("c"), use.GetInt("pid")));
        Server("vp", Obj(("c", "u"), ("pid", 7), ("s", Vars.Instance.username)));
        // Confirmed, the item is in use in Vars and in PlayerPrefs, and its Use button hides.
        Assert.Equal((7, 7, false), (Vars.Instance.inUseDiceItem, PlayerPrefs.GetInt(Constants.IN_USE_DICE), rows()[0].btn_use.gameObject.activeSelf));
    }
}
