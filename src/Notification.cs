/*
 * Slides a title-and-message notification in from the right edge and resizes it to fit the
 * message. It slides back out after four seconds or when its close button is pressed. It starts
 * hidden once Start has run.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour {

    public Text title;
    public Text message;
    public Button btn_close;

    string edge;

	// Use this for initialization
	void Start () {
        btn_close.onClick.RemoveAllListeners();
        btn_close.onClick.AddListener(() => close());
        gameObject.SetActive(false);
	}

    public void show(string title,string message, string edge) {
        // A null message, or one shorter than three characters, is dropped and nothing is shown.
        if (message == null || message.Length < 3)
            return;

        this.title.text = title;
        this.message.text = message;
        this.edge = edge;

        gameObject.SetActive(true);

        RectTransform rect = GetComponent<RectTransform>();
        // The height is the message's preferred height plus the distances of the message and the
        // title from the panel origin. For example, 60 + 40 + 10 gives 110.
        rect.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, this.message.preferredHeight + Math.Abs(this.message.transform.localPosition.y) + Math.Abs( this.title.transform.localPosition.y ));

        // Stops with the right edge at MainScreen.width, since the move targets the centre, half a
        // width in from that edge.
        transform.DOMoveX(MainScreen.width - Utils.sizeOf(gameObject).width / 2 , Vars.Instance.animation_notification_duration).SetEase(Ease.InOutQuint);

        // The timer restarts, so each new message stays up for four full seconds.
        CancelInvoke("close");
        Invoke("close", 4);
    }

    public void close()
    {
        // Moves the centre half a width past the screen's right edge plus another quarter width,
        // leaving the panel fully off screen before it is deactivated.
        transform.DOMoveX(Screen.width + Utils.sizeOf(gameObject).width / 2 + Utils.sizeOf(gameObject).width * 0.25f, Vars.Instance.animation_notification_duration).SetEase(Ease.InOutQuint).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
