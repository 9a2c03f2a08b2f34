using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The server's advert ("au" picture, "aul" link, "aut" title). Later holds it back for a day and
/// don't-show for good, under the keys MainScreenManager.showAdvert reads.
/// </summary>
public class Popup_Advert : MonoBehaviour
{
    public Image image;
    public Text lbl_title;
    public Button btn_open;
    public Button btn_later;
    public Button btn_dontShow;
    public Button btn_close;
    string link;

    void Start()
    {
        GetComponent<Popup>().show();
        btn_open.onClick.AddListener(open);
        btn_later.onClick.AddListener(later);
        btn_dontShow.onClick.AddListener(dontShow);
        btn_close.onClick.AddListener(close);
    }

    public void setImage(Sprite sprite, string redirectLink)
    {
        image.sprite = sprite;
        lbl_title.text = Vars.Instance.advertTitle;
        link = redirectLink;
    }

    void open()
    {
        MainScreenManager.Instance.redirectToLink(link);
        close();
    }

    void later()
    {
        PlayerPrefs.SetString("showLater:" + Vars.Instance.advertUrl, DateTime.UtcNow.ToString());
        close();
    }

    void dontShow()
    {
        PlayerPrefs.SetInt("dontshow:" + Vars.Instance.advertUrl, 1);
        close();
    }

    void close()
    {
        PopupManager.closePops();
    }
}
