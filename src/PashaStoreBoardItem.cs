using UnityEngine;

/// <summary>
/// The checker art of a board item from the Pasha store, carried by the item's prefab; "Yan" is a
/// checker lying in a collection area.
/// </summary>
public class PashaStoreBoardItem : MonoBehaviour
{
    public Sprite black;
    public Sprite white;
    public Sprite blackYan;
    public Sprite whiteYan;
}
