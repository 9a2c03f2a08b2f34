/*
 * Pops a sprite up inside a growing halo, then shrinks it away and reports back through an
 * optional callback. show resets the halo and icon to zero size, then schedules startAnimation
 * right away and endAnimation one second later. The isGift flag stored by show picks the target
 * sizes and whether the icon shrinks as well.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.Events;
using Facebook.Unity;
using UnityEngine.UI;


public class ItemHalo : MonoBehaviour
{
    public Image icon;

    private UnityAction callback;
    private bool isGift = false;

    public void show(Sprite sp, UnityAction callback = null, bool isGift = false)
    {
        this.isGift = isGift;
        this.gameObject.rectTransform().sizeDelta = new Vector2(0, 0);
        icon.sprite = sp;
        icon.SetNativeSize();
        icon.rectTransform.sizeDelta = new Vector2(0, 0);

        this.gameObject.SetActive(true);

        // Invoke looks the methods up by name, so these strings must match the private method
        // names. Both calls run later than show returns, which is why callback can still be
        // assigned below.
        Invoke("startAnimation", 0f );
        Invoke("endAnimation", 1.0f );
        
        this.callback = callback;
    }

    private void startAnimation()
    {
        // A zero-length tween snaps the icon back to zero before it grows again.
        icon.gameObject.rectTransform().DOSizeDelta(new Vector2(0, 0),0, false);
        if (isGift == false)
        {
            this.gameObject.rectTransform().DOSizeDelta(new Vector2(480, 480), 1.0f, false).SetEase(Ease.OutElastic);
            // The icon starts 0.1s after the halo, so it looks as if it pops out of it.
            icon.gameObject.rectTransform().DOSizeDelta(new Vector2(256, 256), 1.0f, false).SetDelay(0.1f).SetEase(Ease.OutElastic);
        }
        else
        {
            this.gameObject.rectTransform().DOSizeDelta(new Vector2(190, 190), 1.0f, false).SetEase(Ease.OutElastic);
            icon.gameObject.rectTransform().DOSizeDelta(new Vector2(90, 90), 1.0f, false).SetDelay(0.1f).SetEase(Ease.OutElastic);
        }
    }

    private void endAnimation()
    {
        // The callback fires when the halo reaches zero, about two seconds after show.
        this.gameObject.rectTransform().DOSizeDelta(new Vector2(0, 0), 1.0f, false).SetEase(Ease.InElastic).OnComplete(() =>
                {
                    if (callback != null)
                        callback();
                }
            );
        
        // A gift icon keeps its 90x90 size while the halo collapses around it.
        if (isGift == false)
        {
            icon.gameObject.rectTransform().DOSizeDelta(new Vector2(0, 0), 1.0f, false).SetDelay(0.1f).SetEase(Ease.InElastic);
        }
        
    }
}
