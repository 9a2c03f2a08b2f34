using UnityEngine;

/// <summary>
/// An item of the Pasha store: its prefab carries the item's art (dice, board, gift).
/// </summary>
public class PashaStoreItem : MonoBehaviour
{
    public int id;
}
