using UnityEngine;

/// <summary>
/// A place on the board that holds checkers: points 1 to 24, collection areas 0 and 25, hit areas
/// 26 and 27. color is Constants.PUL_WHITE, Constants.PUL_BLACK or "none".
/// </summary>
public class Slot : MonoBehaviour
{
    public int slotNo;
    public int count;
    public string color = "none";
}
