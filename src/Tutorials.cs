/*
 * A tutorial overlay controller that owns TutorialPage children, grouped into parts by name
 * prefix. activePart picks the group: startTutorials shows the first page whose name starts with
 * it, and nextClicked moves through the group. Reaching the end of the list, or a page from
 * another part, ends the tutorial as a skip. A skip sets deactivate and fades the overlay out, and
 * then hideActivePage runs the one-shot onFinish and completeAction callbacks and deactivates the
 * object. finish runs the same callbacks but destroys the object.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;
using System;
using UnityEngine.Events;

public class Tutorials : MonoBehaviour {
    System.Action onFinish;
    public TutorialPage[] pages;
    public int activePage;
    bool deactivate;
    public string activePart;
    public CanvasGroup canvas;
    UnityAction completeAction;
    System.Action nextClickedAction;

    void Awake() {
        canvas = GetComponent<CanvasGroup>();
        canvas.alpha = 0f;

        // Pages are activated first because GetComponentsInChildren skips inactive objects by
        // default; the list it finds then replaces the assigned array.
        foreach (var page in pages) {
            page.gameObject.SetActive(true);
        }
        pages = GetComponentsInChildren<TutorialPage>();
        foreach (var page in pages) {
            page.setup();
        }
    }

    public void onNextClicked(System.Action action) {
        nextClickedAction = action;
    }

    public void onComplete(UnityAction action) {
        completeAction = action;
    }

    public void activateAgain(System.Action onFinish) {
        this.onFinish = onFinish;
        deactivate = false;
        canvas.DOFade(0f, 0.0f);
        gameObject.SetActive(true);
    } 

    public void deActivate() {
        gameObject.SetActive(false);
    }

    public void activate(GameObject parent, System.Action onFinish) {
        this.onFinish = onFinish;
        deactivate = false;
        gameObject.SetActive(true);
        // Reparents the GameManager's tutorials object under parent, then centres this object
        // locally.
        GameManager.Instance.tutorials.transform.SetParent(parent.transform);
        transform.localPosition = new Vector3(0, 0, 0);
    }

    void OnEnable() {
        transform.localPosition = new Vector3(0, 0, 0);
    }

	void Update () {
	    
	}

    /// <summary>
    /// Unlike startTutorials, this only records the first matching index and fades the overlay in;
    /// no page is shown.
    /// </summary>
    public void setStartPage() {
        for (int i = 0; i < pages.Length; i++) {
            if (pages[i].name.StartsWith(activePart)) {
                gameObject.SetActive(true);
                canvas.DOFade(1f, 0.5f);
                activePage = i;
                break;
            }
        }
    }

    public void startTutorials() {
        for (int i = 0; i < pages.Length; i++) {
            if (pages[i].name.StartsWith(activePart)) {
                showPage(i);
                break;
            }
        }
    }

    public void showPage(int n) {
        gameObject.SetActive(true);
        canvas.DOFade(1f, 0.5f);
        pages[n].show(false);
        activePage = n;
    }

    public void continueNextPage() {
        activePage++;
        gameObject.SetActive(true);
        canvas.DOFade(1f, 0.5f);
        pages[activePage].show(false);
    }

    public void hide() {
        canvas.DOFade(0f, 0.5f).OnComplete(hideComplete);
    }

    void hideComplete() {
        hideActivePage();
    }

    public void hideOnlyActivePage() {
        pages[activePage].hide(true);
    }

    public void finish() {
        // Unity's overloaded == makes a destroyed component compare equal to null, so a call after
        // Destroy returns here.
        if (this == null) { return; }

        if (onFinish != null) {
            onFinish();
            onFinish = null;
        }

        // Each callback is cleared after it runs, so it fires at most once.
        if (completeAction != null) {
            completeAction();
            completeAction = null;
        }

        gameObject.SetActive(false);
        Destroy(gameObject);
        Utils.gc();
    }

    public void hideActivePage() {
        pages[activePage].hide(true);
        // Hiding also ends the tutorial only after skipClicked has set deactivate; otherwise it
        // just hides the page.
        if (deactivate == true) {
            if (onFinish != null) {
                onFinish();
                onFinish = null;
            }

            if (completeAction != null) {
                completeAction();
                completeAction = null;
            }

            gameObject.SetActive(false);
        }
    }

    public void arrowXPosition(string n, float x) {
        // The page is found by the name activePart + "_" + n, so activePart "shop" and n "2" look
        // for "shop_2".
        TutorialPage page = pages.FirstOrDefault(textObject => textObject.name == activePart + "_" + n);
        page.arrow.transform.position = new Vector3(x, page.arrow.transform.position.y, page.arrow.transform.position.z);
    }

    public GameObject addObjectToPage(string n, GameObject container) {
        GameObject gO = Instantiate(container);
        TutorialPage page = pages.FirstOrDefault(textObject => textObject.name == activePart + "_" + n);
        gO.transform.SetParent(page.transform);
        gO.transform.localScale = container.transform.localScale;
        gO.transform.position = container.transform.position;
        gO.transform.SetAsFirstSibling();
        return gO;
    }
        
    public void nextClicked() {
        try {
            if (activePage == pages.Length - 1) {
                skipClicked();
                return;
            }
            if (pages[activePage + 1].name.StartsWith(activePart) == false) {
                skipClicked();
                return;
            }   

            // A registered next action replaces the default page change for one click and is then
            // cleared, leaving page movement to the caller.
            if (nextClickedAction != null) {
                nextClickedAction();
                nextClickedAction = null;
            } else {
                if (pages[activePage].isActiveAndEnabled) {
                    pages[activePage].hide(true);
                }
                activePage++;
                pages[activePage].show(true);
            }   
        } catch (Exception) {
            skipClicked();
        }
    }

    public void skipClicked() {
        Vars.Instance.showTutorials = false;
        deactivate = true;
        hide();
    }
}   
