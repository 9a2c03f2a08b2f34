using SimpleJSON;
using UnityEngine;

public class Popup_BuyCoins : MonoBehaviour
{
    public void setup(JSONNode products)
    {
    }
}
