using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A count badge; it hides itself at zero. Its object stays active, since the callers find it
/// again each frame with GetComponentInChildren.
/// </summary>
public class Badge : MonoBehaviour
{
    public Text txt_number;
    public Image background;
    int Number;
    public int number
    {
        get { return Number; }
        set
        {
            Number = value;
            txt_number.text = value.ToString();
            txt_number.enabled = value > 0;
            background.enabled = value > 0;
        }
    }
}
