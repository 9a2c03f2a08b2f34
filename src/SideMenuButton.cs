/*
 * References to the parts of one side menu button, which SideMenu.addButton fills with an icon
 * sprite, a label and a click action.
 */
using UnityEngine;
using UnityEngine.UI;

public class SideMenuButton : MonoBehaviour
{
    public Button button;
    public Image icon;
    public Text label;
}
