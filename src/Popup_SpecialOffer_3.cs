/*
 * Shows a special-offer popup listing discounted coin packs with store prices and buy buttons.
 * setup hides every offer row, then fills rows in order for each active offer product in
 * Vars.Instance.products that has a matching store entry. It uses the passed JSON list on Android
 * and Unity IAP products on iOS. Each buy button starts a purchase of its product id through that
 * platform's purchase path. getOldPrice looks up the regular price for a coin amount the same way.
 */
using Sfs2X.Entities.Data;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class Popup_SpecialOffer_3 : MonoBehaviour
{
    public Text[] chips;
    public Text[] price;
    public Button[] btn_buy;
    public Button btn_exit;
    public GameObject[] offer;
    public Image background;

    public void close()
    {
        PopupManager.closePops();
    }
    public void setOnclose(UnityAction onCloseListener)
    {
        // The Popup component calls this listener when it closes.
        GetComponent<Popup>().onClose = onCloseListener;
    }

    public void setup(JSONNode products)
    {
        // The background image is downloaded only when activeSpecialOfferBackground is not "0".
        if(Vars.Instance.activeSpecialOfferBackground != "0")
        {
            GameManager.Instance.downloadImage(Utils.specialOfferBackgroundUrl(), background, show: true);
        }else
        {
            
        }

        // In the editor, a null list still lets the popup build; on other platforms the popup is
        // not shown.
        if (products == null && !Utils.isEditor())
            return;

        // Next free row; rows are filled in the order matching products are found.
        int row = 0;
        foreach (var off in offer)
        {
            off.SetActive(false);
        }
        if (Utils.isAndroid())
        {
            for (int i = 0; i < Vars.Instance.products.Count; i++)
            {
                JSONNode item = Vars.Instance.products[i];
                // Only active coin packs flagged as offers qualify. Their store id is built as
                // "coins_<id>_1", so id 12 gives "coins_12_1".
                if (item["isoffer"].Value == "1" && item["grup"].Value == "coins" && item["status"].Value == "1")
                {
                    for (int j = 0; j < products.Count; j++)
                    {
                        JSONNode product = products[j];
                        if (product["productId"].Value == "coins_" + item["id"].Value + "_1")
                        {
                            price[row].text = product["price"].Value;
                            chips[row].text = Utils.thousandSeperator(item["coins"].AsInt); 
                            offer[row].SetActive(true);
                            btn_buy[row].onClick.RemoveAllListeners();
                            // item is declared inside the loop, so each button's closure keeps its
                            // own product id.
                            btn_buy[row].onClick.AddListener(() => { buyOffer("coins_" + item["id"].Value + "_1"); });
                            row++;
                        }
                    }
                }
            }
        }
        if (Utils.isIos())
        {
            for (int i = 0; i < Vars.Instance.products.Count; i++)
            {
                JSONNode item = Vars.Instance.products[i];
                if (item["isoffer"].Value == "1" && item["grup"].Value == "coins" && item["status"].Value == "1")
                {
                    // iOS prices come from the store's localized price string instead of the JSON
                    // list.
                    for (int j = 0; j < Vars.Instance.StoreProducts.all.Length; j++)
                    {
                        Product product = Vars.Instance.StoreProducts.all[j];
                        if (product.definition.id == "coins_" + item["id"].Value + "_1")
                        {
                            price[row].text = product.metadata.localizedPriceString;
                            chips[row].text = Utils.thousandSeperator(item["coins"].AsInt);
                            offer[row].SetActive(true);
                            btn_buy[row].onClick.RemoveAllListeners();
                            btn_buy[row].onClick.AddListener(() => { buyOffer("coins_" + item["id"].Value + "_1"); });
                            row++;
                        }
                    }
                }
            }
        }
        GetComponent<Popup>().show();
    }

    /// <summary>
    /// Finds the active regular pack (isoffer "0") with the same coin count and returns the price
    /// of store product "coins_&lt;id&gt;_0". Returns an empty string when nothing matches or the
    /// platform is neither Android nor iOS.
    /// </summary>
    string getOldPrice(int coins, JSONNode products)
    {
        string result = string.Empty;

        if (Utils.isAndroid())
        {
            for (int i = 0; i < Vars.Instance.products.Count; i++)
            {
                JSONNode item = Vars.Instance.products[i];
                if (item["coins"].AsInt == coins && (string)item["isoffer"] == "0" && (string)item["grup"] == "coins" && (string)item["status"] == "1")
                {
                    for (int j = 0; j < products.Count; j++)
                    {
                        JSONNode product = products[j];
                        if ((string)product["productId"] == "coins_" + (string)item["id"] + "_0")
                        {
                            return product["price"];
                        }
                    }
                }
            }
        }
        if (Utils.isIos())
        {
            for (int i = 0; i < Vars.Instance.products.Count; i++)
            {
                JSONNode item = Vars.Instance.products[i];
                if (item["coins"].AsInt == coins && (string)item["isoffer"] == "0" && (string)item["grup"] == "coins" && (string)item["status"] == "1")
                {
                    for (int j = 0; j < Vars.Instance.StoreProducts.all.Length; j++)
                    {
                        Product product = Vars.Instance.StoreProducts.all[j];
                        if (product.definition.id == "coins_" + (string)item["id"] + "_0")
                        {
                            return product.metadata.localizedPriceString;
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Android purchases go through AndroidManager and iOS purchases through the shared purchaser.
    /// </summary>
    void buyOffer(string productId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.Instance.buyProduct(productId);
        }
        if (Utils.isIos())
        {
            Vars.Instance.purchaser.BuyProductID(productId);
        }
    }
}
