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
        "{\"id\":\"8\",\"grup\":\"ticket\",\"isoffer\":\"0\",\"status\":\"1\",\"coins\":\"0\"}," +
        "{\"id\":\"4\",\"grup\":\"respin\",\"isoffer\":\"0\",\"status\":\"1\",\"coins\":\"20000\"}]";
    const string DeviceProducts = "[{\"productId\":\"coins_3_0\",\"price\":\"$1.99\"},{\"productId\":\"coins_6_0\",\"price\":\"$2.99\"}," +
        "{\"productId\":\"coins_5_1\",\"price\":\"$0.99\"},{\"productId\":\"vip_10_0\",\"price\":\"$4.99\"}," +
        "{\"productId\":\"ticket_8_0\",\"price\":\"$0.49\"},{\"productId\":\"respin_4\",\"price\":\"$0.79\"}]";

    // The server answers the product request; on Android the device's billing then lists its products.
    static void Products()
    {
        Server("productList", Obj(("products", ServerProducts)));
        if (Utils.isAndroid())
            AndroidManager.Instance.productListResponse(DeviceProducts);
        Run(0.5f);
    }

    // Google Play's receipt for the product, handed back by the device.
    static void AndroidPays(string sku) => AndroidManager.Instance.purchaseResponse("{\"id\":" + sku.Split('_')[1] + ",\"orderId\":\"GPA.1\",\"productId\":\"" + sku + "\"}{|}signature");

    static ISFSObject Payment() => Sfs.Sent.OfType<Sfs2X.Requests.ExtensionRequest>().Select(e => e.Parameters).LastOrDefault(p => p.GetUtfString("cmd") == "payment");

    static string Message() => Popup<Popup_NewBlack>().txt_message.text;

    // Unpaid: the store never answers paid, no payment goes to the server and the coins stay.
    // Paid (the test plays the billing): the payment goes to the server, whose answer shows its message.
    static void UnpaidThenPaid(Action press, Action pay, int productId)
    {
        double coins = Utils.getMyCoin();
        press();
        Run(1);
        Assert.Null(Payment());
        Assert.Equal(coins, Utils.getMyCoin());
        pay();
        Run(0.5f);
        Assert.Equal(productId, Payment().GetInt("p"));
        Server("Api", Obj(("cmd", "payment"), ("payment", "ok")));
        Assert.Equal("Thank you for your purchase", Message());
    }

    static BuyCoinsRow[] OpenBuyCoins()
    {
        Main.btn_buyCoins.onClick.Invoke();
        Products();
        return Popup<Popup_BuyCoins>().list.GetComponentsInChildren<BuyCoinsRow>();
    }

    // The platform the game runs on; the Amazon build is an Android build with AmazonManager in its scene.
    static void Platform(string platform)
    {
        if (platform == "ios")
            Application.platform = RuntimePlatform.IPhonePlayer;
        Constants.AMAZON = platform == "amazon";
        if (Constants.AMAZON)
        {
            new GameObject().AddComponent<AmazonManager>();
            Run(0.1f);
        }
    }

    // The billing pays: Android's device hands back the receipt; on iOS and Amazon the store pays the next purchase.
    static Action Pays(string platform, string sku, Action press) => platform == "android" ? () => AndroidPays(sku) :
        () => { if (platform == "ios") UnityPurchasing.TestPayNextPurchase("apple-receipt"); else AmazonIapV2Impl.TestPayNextPurchase(); press(); };

    [Theory, InlineData("android"), InlineData("ios"), InlineData("amazon")]
    public void BuyCoins(string platform)
    {
        Login();
        try
        {
            Platform(platform);
            BuyCoinsRow[] rows = OpenBuyCoins();
            Assert.Equal(new[] { ("50,000", platform == "ios" ? "" : "$1.99") }, rows.Select(r => (r.lbl_coins.text, r.lbl_price.text)));
            Action press = () => rows[0].btn_buy.onClick.Invoke();
            UnpaidThenPaid(press, Pays(platform, "coins_3_0", press), 3);
            Assert.StartsWith(platform == "android" ? "{\"id\":3," : platform == "ios" ? "apple-receipt" : "test-receipt-", Payment().GetUtfString("o"));
        }
        finally { Constants.AMAZON = false; }
    }

    [Fact]
    public void PaymentRefusedByTheServerSaysSo()
    {
        Login();
        OpenBuyCoins()[0].btn_buy.onClick.Invoke();
        AndroidPays("coins_3_0");
        Server("Api", Obj(("cmd", "payment"), ("payment", "invalid")));
        Assert.Equal("Payment error", Message());
    }

    [Fact]
    public void Vip()
    {
        Login();
        Main.btn_vip.onClick.Invoke();
        Products();
        Popup_Vip vip = Popup<Popup_Vip>();
        Assert.Equal("$4.99", vip.lbl_price1.text);
        UnpaidThenPaid(() => vip.btn_vip1.onClick.Invoke(), () => AndroidPays("vip_10_0"), 10);
        Assert.Equal("vip_10_0", Sfs.LastExtension("setUserVar").Parameters.GetUtfString("details"));
    }

    [Fact]
    public void SpecialOffer()
    {
        Login();
        Main.btn_special_offer.onClick.Invoke();
        Products();
        Popup_SpecialOffer_3 offer = Popup<Popup_SpecialOffer_3>();
        Assert.Equal(("$0.99", "80,000"), (offer.price[0].text, offer.chips[0].text));
        UnpaidThenPaid(() => offer.btn_buy[0].onClick.Invoke(), () => AndroidPays("coins_5_1"), 5);
        Assert.Equal("coins_5_1", Sfs.LastExtension("setUserVar").Parameters.GetUtfString("details"));
    }

    [Fact]
    public void TournamentTicket()
    {
        Login();
        Room t = Sfs2X.SmartFox.AddRoom("T", "tournaments", false, 64, new[] { ("n", (object)"Cup"), ("m", 8), ("ts", 0), ("pr", 500.0), ("os", 2), ("pn", false),
            ("t", 1), ("ep", 0.49), ("pi", 8), ("cr", true), ("s", "2030-01-01 20:00:00"), ("v", 0), ("ps", 3), ("gp", 5), ("e", 0.0) }
            .Select(kv => (RoomVariable)new SFSRoomVariable(kv.Item1, kv.Item2)).ToArray());
        ((Sfs2X.Entities.SFSRoom)t).Name = "T" + t.Id;
        Children(Main.tournamentCell.GetComponent<TournamentCell>().cell, "Image", "PlayerA", "PlayerB", "MatchTo", "Bet", "BetLimit", "Prize", "View");
        Main.roomButtonsContainer.roomButtons.First(b => b.roomName == Constants.ROOM_TOURNAMENTS).button.onClick.Invoke();
        Run(2);
        UnpaidThenPaid(() => { Main.tournamentRoomCells[0].btn_register.onClick.Invoke(); Products(); }, () => AndroidPays("ticket_8_0"), 8);
        Run(0.5f);
        ISFSObject reg = Sfs.LastExtension("turnuva").Parameters;
        Assert.Equal(("reg", t.Id), (reg.GetUtfString("cmd"), reg.GetInt("id")));
    }

    // Respin comes from the free coins popup once the day's spin is done.
    [Theory, InlineData("android"), InlineData("ios")]
    public void Respin(string platform)
    {
        Login();
        Platform(platform);
        Main.btn_RewardedVideo.onClick.Invoke();
        Run(0.5f);
        Popup<Popup_FreeCoins>().btn_respin.onClick.Invoke();
        Run(0.5f);
        Products();
        Popup_RespinSelector respin = Popup<Popup_RespinSelector>();
        Assert.Equal(platform == "ios" ? "" : "$0.79", respin.btn_txt_respins[0].text);
        Action press = () => respin.btn_respins[0].onClick.Invoke();
        UnpaidThenPaid(press, Pays(platform, "respin_4", press), 4);
        Run(1);
        Assert.NotNull(Popup<Popup_WheelRespin>());
    }

    // The store's item 7 is a dice set, as its prefab carries the two dice.
    static void DiceItem(int id)
    {
        PashaStoreItem art = PashaStore.Instance.actualItemPackage.getItemByID(id);
        foreach (string n in new[] { "dice_A", "dice_B" })
        {
            GameObject d = new GameObject();
            d.name = n;
            d.transform.SetParent(art.transform, false);
            d.AddComponent<DiceNew>();
        }
    }

    // A board item's prefab carries the checker art.
    static PashaStoreBoardItem BoardItem(int id)
    {
        GameObject b = new GameObject();
        b.transform.SetParent(PashaStore.Instance.actualItemPackage.getItemByID(id).transform, false);
        return b.AddComponent<PashaStoreBoardItem>();
    }

    static Sprite WhiteChecker() => PulManager.Instance.puls.First(p => p.color == Constants.PUL_WHITE).GetComponent<Image>().sprite;

    // At Rakip's table, his room variables as given, until the board shows.
    static Room Table(params RoomVariable[] his)
    {
        Vars.Instance.showTutorials = false;
        RoomCell rc = Main.roomCell.GetComponent<RoomCell>();
        Children(rc.cell, "Image", "PlayerA", "PlayerB", "MatchTo", "Bet", "BetLimit");
        Children(rc.button.gameObject, "Image", "LockIcon");
        Sfs2X.SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("puan", 5000.0));
        Main.roomButtonsContainer.roomButtonByName("Acemi").button.onClick.Invoke();
        Run(2);
        User rakip = Sfs2X.SmartFox.AddUser("Rakip", new SFSUserVariable("puan", 3000.0));
        Room room = Sfs2X.SmartFox.AddRoom("t_Rakip_1200", Constants.GROUP_PREFIX + "Acemi", true, 2, new RoomVariable[] { new SFSRoomVariable("gp", 3),
            new SFSRoomVariable("b", 100), new SFSRoomVariable("bl", 400), new SFSRoomVariable("pg", false), new SFSRoomVariable("o", "Rakip"), new SFSRoomVariable("gs", 0) }.Concat(his).ToArray());
        Sfs2X.SmartFox.JoinUser(rakip, room);
        SFSArray list = new SFSArray();
        list.AddSFSObject(Obj(("id", room.Id), ("msp", 50), ("gs", 0), ("o", "Rakip"), ("pa", "Rakip"), ("pg", false), ("gp", 3), ("b", 100), ("bl", 400)));
        Server("arooms", Obj(("list", list)));
        Main.roomCells[0].button.onClick.Invoke();
        Until(() => BoardScreenManager.Instance.showComplete);
        return room;
    }

    [Fact]
    public void OpponentsItemsShowOnTheBoard()
    {
        Login();
        PashaStoreBoardItem hisBoard = BoardItem(11), usedLater = BoardItem(13);
        Room room = Table(new SFSRoomVariable("bid", 11));
        Sfs2X.SmartFox.SetRoomVariables(room, new SFSRoomVariable("x", 1));
        Run(0.5f);
        Assert.Same(hisBoard.white, WhiteChecker());
        Server("vp", Obj(("c", "u"), ("pid", 13), ("s", "Rakip")));
        Assert.Same(usedLater.white, WhiteChecker());
    }

    [Fact]
    public void StoreAndCoinsDuringAGame()
    {
        Login();
        Table();
        BoardScreenManager.Instance.btn_buyCoins.onClick.Invoke();
        Products();
        Assert.Single(Popup<Popup_BuyCoins>().list.GetComponentsInChildren<BuyCoinsRow>());
        BoardScreenManager.Instance.btn_store.onClick.Invoke();
        Server("vp", Obj(("c", "l"), ("l", "[{\"price\":500,\"qty\":1,\"name\":\"Golden dice\",\"id\":7,\"isgift\":0}]")));
        Assert.Same(BoardScreenManager.Instance, PashaStore.Instance.gameObject.GetComponentInParent<BoardScreenManager>());
        Assert.True(PashaStore.Instance.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ItemStoreListBuyUse()
    {
        Login();
        DiceItem(7);
        Main.btn_store.onClick.Invoke();
        Assert.Equal("l", Sfs.LastExtension("vp").Parameters.GetUtfString("c"));
        Server("vp", Obj(("c", "l"), ("l", "[{\"price\":500,\"qty\":1,\"name\":\"Golden dice\",\"id\":7,\"isgift\":0},{\"price\":0,\"qty\":3,\"name\":\"Clover\",\"id\":9,\"isgift\":0}]")));
        PashaStoreItem[] rows() => PashaStore.Instance.itemList.GetComponentsInChildren<PashaStoreItem>();
        Assert.True(PashaStore.Instance.gameObject.activeInHierarchy);
        Assert.Equal(new[] { ("Golden dice", "500", "0", false), ("Clover", "FREE", "0", false) },
            rows().Select(r => (r.lbl_name.text, r.lbl_price.text, r.lbl_balance.text, r.btn_use.gameObject.activeSelf)));
        string bought = null;
        PashaStore.OnItemBought += s => bought = s;

        rows()[0].btn_buy.onClick.Invoke();
        ISFSObject buy = Sfs.LastExtension("vp").Parameters;
        Assert.Equal(("b", 7), (buy.GetUtfString("c"), buy.GetInt("pid")));
        Server("vp", Obj(("c", "b"), ("pid", 7), ("s", Vars.Instance.username)));
        Assert.Equal(("1", true, "Golden dice"), (rows()[0].lbl_balance.text, rows()[0].btn_use.gameObject.activeSelf, bought));

        rows()[0].btn_use.onClick.Invoke();
        ISFSObject use = Sfs.LastExtension("vp").Parameters;
        Assert.Equal(("u", 7), (use.GetUtfString("c"), use.GetInt("pid")));
        Server("vp", Obj(("c", "u"), ("pid", 7), ("s", Vars.Instance.username)));
        Assert.Equal((7, 7, false), (Vars.Instance.inUseDiceItem, PlayerPrefs.GetInt(Constants.IN_USE_DICE), rows()[0].btn_use.gameObject.activeSelf));
    }
}
