/*
 * On first show the popup scales in from 0.8. Remove scales it to 0, then runs onClose, tells
 * PopupManager and MainScreenManager, and destroys it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class Popup : MonoBehaviour
{
    public bool canRemove = true;
    public UnityAction onClose;
    public bool disableExitAnimation;
    public string type;
    public bool isNewBlack;
    public bool played;
    bool removed;

    public void show()
    {
        show(false);
    }

    public void show(bool overlay)
    {
        gameObject.SetActive(true);
        // played limits the entrance animation to one run, so later calls only reactivate the
        // object.
        if (played)
            return;
        played = true;
        if (isNewBlack)
            GetComponent<Image>().CrossFadeAlpha(1f, 0.2f, true);
        transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        transform.DOScale(1f, 0.2f);
    }

    public string popupName()
    {
        // A copy named "Popup_Advert(Clone)" gives "Popup_Advert".
        return name.Replace("(Clone)", string.Empty);
    }

    public void remove()
    {
        // removed keeps a second call from starting another exit or destroying twice.
        if (removed)
            return;
        removed = true;
        if (disableExitAnimation)
        {
            removeNow();
            return;
        }
        transform.DOScale(0f, 0.2f).OnComplete(removeNow);
    }

    void removeNow()
    {
        if (onClose != null)
            onClose();
        PopupManager.popupRemoved(gameObject);
        Destroy(gameObject);
        MainScreenManager.Instance.popupClosed(popupName());
    }
}
