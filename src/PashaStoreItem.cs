using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An item of the Pasha store: its prefab carries the item's art (dice, board, gift) and, as a row
/// of the store, its name, price, how many the player holds, and the buy and use buttons.
/// </summary>
public class PashaStoreItem : MonoBehaviour
{
    public Text lbl_name;
    public Text lbl_price;
    public Text lbl_balance;
    public Button btn_buy;
    public Button btn_use;

    /// <summary>
    /// Only an item the player holds can be used; the one in use offers no use button.
    /// </summary>
    public void setup(StoreItem item, int balance, bool inUse)
    {
        lbl_name.text = item.name;
        lbl_price.text = item.price == 0 ? LocalizedString.getText(Lang.Texts.freeItem) : Utils.thousandSeperator(item.price);
        lbl_balance.text = balance.ToString();
        btn_use.gameObject.SetActive(balance > 0 && !inUse);
    }
}
