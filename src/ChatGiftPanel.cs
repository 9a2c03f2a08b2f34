using UnityEngine;

/// <summary>
/// Gifts sent in the game's chat. When the server confirms one ("vp" with c "g"), a copy of the
/// item shows at the receiver's place: giftA is ours, giftB the opponent's.
/// </summary>
public class ChatGiftPanel : MonoBehaviour
{
    public static ChatGiftPanel Instance;
    public GameObject giftA;
    public GameObject giftB;

    void Awake()
    {
        Instance = this;
    }

    public void useSendgift(int itemId, string targetUser)
    {
        GameObject yer = targetUser == Vars.Instance.username ? giftA : giftB;
        Instantiate(PashaStore.Instance.actualItemPackage.getItemByID(itemId).gameObject, yer.transform);
    }
}
