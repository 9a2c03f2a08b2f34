/*
 * One tutorial page that wires its own next and skip buttons to the shared GameManager tutorials
 * controller and fades itself in and out through its CanvasGroup. setup has to run before show or
 * hide because it caches that CanvasGroup, and it leaves the page invisible and inactive.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;

public class TutorialPage : MonoBehaviour {
    CanvasGroup canvas;
    public GameObject content;
    Button btn_next;
    Button btn_skip;
    public GameObject arrow;

	
    public void setup() {
        canvas = GetComponent<CanvasGroup>();
        canvas.alpha = 0f;
        gameObject.SetActive(false);
        // Both buttons are optional and found by the names "btn_next" and "btn_skip"; a page
        // without them simply gets no handler.
        btn_next = GetComponentsInChildren<Button>().FirstOrDefault(button => button.name == "btn_next");
        btn_skip = GetComponentsInChildren<Button>().FirstOrDefault(button => button.name == "btn_skip");
        if (btn_next != null) {
            btn_next.onClick.AddListener(nextClicked);
            btn_next.GetComponentInChildren<Text>().text = LocalizedString.getText(Lang.Texts.tutorialBtn_next);
        }
        if (btn_skip != null) {
            btn_skip.onClick.AddListener(skipClicked);
            btn_skip.GetComponentInChildren<Text>().text = LocalizedString.getText(Lang.Texts.tutorialBtn_skip);
        }
    }


    void skipClicked() {
        GameManager.Instance.tutorials.skipClicked();
    }

    void nextClicked() {
        GameManager.Instance.tutorials.nextClicked();
    }

    public void show(bool fade) {
        gameObject.SetActive(true);
        if (fade == true) {
            // The object is activated before the fade so the tween is visible.
            canvas.DOFade(1f, 0.5f);
        } else {
            canvas.alpha = 1f;
        }
    }

    public void hide(bool fade) {
        if(fade == true){
            // With fade, the object is deactivated only after the 0.5 s tween completes, through
            // hideComplete.
            canvas.DOFade(0f, 0.5f).OnComplete(hideComplete);
        } else {
            canvas.alpha = 0;
            gameObject.SetActive(false);
        }
    }

    public void hideComplete() {
        gameObject.SetActive(false);
    }
}
