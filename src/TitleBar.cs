/*
 * A title bar holding a text and an image that callers replace through changeTitleName and
 * changeTitleImage; roomname is only stored here.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleBar : MonoBehaviour
{
    public Text title;
    public Image titleImage;
    public string roomname;

    public void changeTitleName(string name)
    {
        title.text = name;
    }

    public void changeTitleImage(Sprite sprite)
    {
        titleImage.sprite = sprite;
    }
}
