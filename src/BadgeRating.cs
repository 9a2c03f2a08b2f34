/*
 * Writes Vars.Instance.myRating, passed through Utils.thousandSeperator, into its label when setup
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class BadgeRating : MonoBehaviour
{
    public Text txt_rating;

    public void setup()
    {
        txt_rating.text = Utils.thousandSeperator(Vars.Instance.myRating);
    }
}
