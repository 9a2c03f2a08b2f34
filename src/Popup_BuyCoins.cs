using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The coin packs: a row for each active, non-offer "coins" product (Vars.products) that the
/// platform's store lists as "coins_&lt;id&gt;_0". products is the store's list on Android (productId,
/// price); iOS reads Vars.StoreProducts. Buying goes to the store of the running platform.
/// </summary>
public class Popup_BuyCoins : MonoBehaviour
{
    public BuyCoinsRow rowPrefab;
    public GameObject list;
    public Button btn_close;

    void Awake()
    {
        btn_close.onClick.AddListener(close);
    }

    public void close()
    {
        PopupManager.closePops();
    }

    public void setup(JSONNode products)
    {
        for (int i = 0; Vars.Instance.products != null && i < Vars.Instance.products.Count; i++)
        {
            JSONNode item = Vars.Instance.products[i];
            if (item["grup"].Value != "coins" || item["isoffer"].Value != "0" || item["status"].Value != "1")
                continue;
            string sku = "coins_" + item["id"].Value + "_0";
            string price = storePrice(sku, products);
            if (price == null)
                continue;
            BuyCoinsRow row = Instantiate(rowPrefab, list.transform);
            row.lbl_coins.text = Utils.thousandSeperator(item["coins"].AsInt);
            row.lbl_price.text = price;
            row.btn_buy.onClick.AddListener(() => buy(sku));
        }
        GetComponent<Popup>().show();
    }

    string storePrice(string sku, JSONNode products)
    {
        if (Utils.isIos())
        {
            foreach (Product p in Vars.Instance.StoreProducts.all)
            {
                if (p.definition.id == sku)
                    return p.metadata.localizedPriceString;
            }
            return null;
        }
        for (int j = 0; products != null && j < products.Count; j++)
        {
            if (products[j]["productId"].Value == sku)
                return products[j]["price"].Value;
        }
        return null;
    }

    void buy(string sku)
    {
        if (Utils.isAmazon())
        {
            AmazonManager.Instance.StartPurchase(sku);
        }
        else if (Utils.isAndroid())
        {
            AndroidManager.Instance.buyProduct(sku);
        }
        if (Utils.isIos())
        {
            Vars.Instance.purchaser.BuyProductID(sku);
        }
    }
}

/// <summary>
/// A coin pack row of Popup_BuyCoins.
/// </summary>
public class BuyCoinsRow : MonoBehaviour
{
    public Text lbl_coins;
    public Text lbl_price;
    public Button btn_buy;
}
