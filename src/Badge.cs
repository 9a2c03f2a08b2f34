using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A count badge; it hides itself at zero.
/// </summary>
public class Badge : MonoBehaviour
{
    public Text txt_number;
    int Number;
    public int number
    {
        get { return Number; }
        set
        {
            Number = value;
            txt_number.text = value.ToString();
            gameObject.SetActive(value > 0);
        }
    }
}
