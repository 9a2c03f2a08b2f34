/*
 * On setup, labels a game's earned XP, so 50 shows as "+50 XP".
 */
using UnityEngine;
using UnityEngine.UI;

public class BadgeXP : MonoBehaviour
{
    public Text txt_xp;

    public void setup(GameResults gr)
    {
        txt_xp.text = "+" + gr.earnedXP + " XP";
    }
}
