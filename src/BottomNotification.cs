using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A notification that slides in from the bottom, and by default hides itself after a few seconds.
/// </summary>
public class BottomNotification : MonoBehaviour
{
    protected float speed = 0.5f;
    protected bool onTheRight;
    public Action<BottomNotification> onShowComplete;
    public Action<BottomNotification> onHideComplete;

    public void show()
    {
        showAnimation();
        autohide();
    }

    public void hide()
    {
        hideAnimation();
    }

    protected virtual void showAnimation()
    {
        GetComponent<RectTransform>().DOAnchorPosY(110, speed);
    }

    protected virtual void hideAnimation()
    {
        GetComponent<RectTransform>().DOAnchorPosY(-110, speed).OnComplete(() => {
            onHideComplete(this);
        });
        BottomNotificationController.Instance.hideBack();
    }

    protected virtual void autohide()
    {
        Invoke("hide", 4f);
    }
}
