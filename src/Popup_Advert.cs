using UnityEngine;
using UnityEngine.UI;

public class Popup_Advert : MonoBehaviour
{
    public Image image;
    public Button btn_open;
    string link;

    void Start()
    {
        GetComponent<Popup>().show();
        btn_open.onClick.AddListener(() => Application.OpenURL(link));
    }

    public void setImage(Sprite sprite, string redirectLink)
    {
        image.sprite = sprite;
        link = redirectLink;
    }
}
