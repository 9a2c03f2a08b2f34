/*
 * A bottom notification that slides in on the right, stays until it is hidden, and passes its
 * button click to the one action given through addListener.
 */
using UnityEngine;
using DG.Tweening;
using Sfs2X.Entities.Data;
using UnityEngine.UI;

public class RematchNotification : BottomNotification
{
    Button btn;
    UnityEngine.Events.UnityAction onClick;

    private void Awake()
    {
        onTheRight = true;
    }

    // Use this for initialization
    void Start () {
        btn = GetComponentInChildren<Button>();
        btn.onClick.AddListener(btnClicked);
    }
 
    /// <summary>
    /// Replaces any earlier action, and a click before this call does nothing.
    /// </summary>
    public void addListener(UnityEngine.Events.UnityAction action)
    {
        this.onClick = action;
    }

    protected override void autohide()
    {
        // Returning at once keeps the notice on screen until it is hidden.
        return;
    }
    
    void btnClicked()
    {
        if(onClick != null)
        {
            onClick();
        }
    }

    protected override void showAnimation()
    {
        onHideComplete = onHideComplete; //Work-around - remove unused variable warning
        GetComponent<RectTransform>().DOAnchorPosY(110 + 20, speed).SetEase(Ease.OutBack).OnComplete(() => {
            onShowComplete(this);
        });
    }

    protected override void hideAnimation()
    {
        GetComponent<RectTransform>().DOAnchorPosY(-110, speed).SetEase(Ease.InBack).OnComplete(() => {
            onHideComplete(this);
        });
        // Runs as soon as the hide starts, not when the slide to -110 finishes.
        BottomNotificationController.Instance.hideBack();
    }
}
