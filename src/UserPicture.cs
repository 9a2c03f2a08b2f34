/*
 * Shows the current user's profile picture, starting with a "noPicture" sprite until GameManager's
 * downloadImage sets it, and shows or hides a VIP icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserPicture : MonoBehaviour
{
    public UnityEngine.UI.Image picture;
    public UnityEngine.UI.Image vipIcon;
    
    public void downloadPicture()
    {
        picture.sprite = Utils.loadSprite("noPicture");
        GameManager.Instance.downloadImage(Utils.profilePictureUrl(GameManager.Instance.sfs.MySelf,180), picture, false, true);
    }

    void OnEnable()
    {
        // Downloads again on every enable, but only once GameManager.Instance, its sfs and
        // sfs.MySelf all exist; otherwise it does nothing.
        if (GameManager.Instance != null)
            if (GameManager.Instance.sfs != null)
                if (GameManager.Instance.sfs.MySelf != null)
                {
                    downloadPicture();
                }
    }

    public void checkVip()
    {
        if (Utils.isVip())
        {
            vipIcon.gameObject.SetActive(true);
        }
        else
        {
            vipIcon.gameObject.SetActive(false);
        }

    }

    public void setVipEnabled(bool b)
    {
        vipIcon.gameObject.SetActive(b);
    }
}
