using UnityEngine;

/// <summary>
/// The store's item art: each item's prefab under Resources/StoreItems, by id, with the chat's emoji
/// packages and phrases.
/// </summary>
public class ItemPackage : MonoBehaviour
{
    public EmojiPackage[] emojiPackages;
    public LocalizedTextSwitcher[] pharses;

    public PashaStoreItem getItemByID(int id)
    {
        return Resources.Load("StoreItems/" + id, typeof(PashaStoreItem)) as PashaStoreItem;
    }

    public EmojiPackage[] getEmojiPackages()
    {
        return emojiPackages;
    }

    public LocalizedTextSwitcher[] getPharses()
    {
        return pharses;
    }
}
