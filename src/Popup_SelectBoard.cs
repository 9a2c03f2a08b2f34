/*
 * Lets the player page through boards; each page change records the board in Vars and PlayerPrefs,
 * and submit closes all popups. The scroller refresh is delayed by half a second. Once the
 * scroller is created, it jumps without animation to the saved "selectedBoard" page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Popup_SelectBoard : MonoBehaviour {

	MainDelegate closeListener = null;

	public PagedScroller boardSelecScroller;
	public Button btn_submit;
	public Button btn_next;
	public Button btn_prev;
	int activePage;

	public void close () {
		if(GetComponentInParent<Popup>()!=null){
			if(closeListener!=null){
				closeListener();
			}
			PopupManager.closePops();
		}
	}

	public void addListener(UnityAction onClose) {
		GetComponentInParent<Popup>().onClose=onClose;
	}

	void Start () {
		GetComponent<Popup>().show();

		btn_next.onClick.AddListener(nextClicked);
		btn_prev.onClick.AddListener(prevClicked);
		btn_submit.onClick.AddListener(close);
		
		boardSelecScroller.onPageChanged = onBoardSelectChanged;
		boardSelecScroller.onCreated = onBoardSelectCreated;
        Invoke("refresh", 0.5f);
	}
    void refresh()
    {
        boardSelecScroller.refresh();
    }
	void nextClicked() {
		boardSelecScroller.scrollToPage (activePage + 1,true);
	}
	void prevClicked() {
		boardSelecScroller.scrollToPage (activePage - 1, true);
	}
	void onBoardSelectCreated() {
		boardSelecScroller.scrollToPage (PlayerPrefs.GetInt ("selectedBoard"), false);
	}
	void onBoardSelectChanged(int page) {
		// Pages count from 0 here but are stored from 1: page 0 gives "board1", a saved value of 1
		// and activePage 1.
		Vars.Instance.activeBoard = "board" + (page + 1);
		PlayerPrefs.SetInt ("selectedBoard", page + 1);
		activePage = page + 1;
	}
}
