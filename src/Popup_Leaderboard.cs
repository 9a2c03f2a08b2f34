/*
 * Fills three leaderboards, overall, daily and weekly, from JSON lists held in Vars, and lets
 * three tab buttons switch between them as pages of one paged scroller. Start wires the tabs,
 * hides the panels, shows the popup and defers prepare by half a second. prepare writes the top
 * three of each list into fixed podium slots and builds cells for ranks 4 to 10. It then moves the
 * panels into the scroller's layout group, refreshes it and selects the overall tab. The tab
 * handlers keep exactly one tab selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using SimpleJSON;

public class Popup_Leaderboard : MonoBehaviour {

	public SettingsButton btn_top10;
	public SettingsButton btn_dailyTop10;
	public SettingsButton btn_weeklyTop10;
	public PagedScroller mainScroller;

	public GameObject scroller_top10;
	public GameObject scroller_dailyTop10;
	public GameObject scroller_weeklyTop10;

	/// <summary>
	/// These per-rank arrays are indexed 0 to 2 and must each hold at least three elements, one per
	/// podium place.
	/// </summary>
	public Image[] pic_top10;
	public Image[] pic_daily;
	public Image[] pic_weekly;

	public Text[] name_top10;
	public Text[] name_daily;
	public Text[] name_weekly;

	public Text[] coins_top10;
	public Text[] coins_daily;
	public Text[] coins_weekly;

	public UserFlag[] flags_top10;
	public UserFlag[] flags_daily;
	public UserFlag[] flags_weekly;

	public GameObject panel_top10;
	public GameObject panel_daily;
	public GameObject panel_weekly;
	
	void Start () {

		btn_top10.GetComponent<Button>().onClick.AddListener(top10Clicked);
		btn_dailyTop10.GetComponent<Button>().onClick.AddListener(dailyTop10Clicked);
		btn_weeklyTop10.GetComponent<Button>().onClick.AddListener(weeklyTop10Clicked);

		panel_top10.SetActive(false);
		panel_daily.SetActive(false);
		panel_weekly.SetActive(false);

		GetComponent<Popup>().show();

		Invoke("prepare", 0.5f);
	}

	void prepare () {
		SimpleJSON.JSONNode lb = Vars.Instance.leaderboard;
		SimpleJSON.JSONNode tp = Vars.Instance.topplayers;
		// The daily widgets are filled from topplayers.
		SimpleJSON.JSONNode lbw = Vars.Instance.leaderboard_weekly;

		for (int i = 0; i < 3; i++) {
			name_top10[i].text = lb[i]["name"];
			name_daily[i].text = tp[i]["name"];
			name_weekly[i].text = lbw[i]["name"];

			// Scores come as strings under "puan"; double.Parse throws if one is missing or not a
			// number, which stops the rest of prepare.
			coins_top10[i].text = Utils.numberFormat(double.Parse(lb[i]["puan"]));
			coins_daily[i].text = Utils.numberFormat(double.Parse(tp[i]["puan"]));
			coins_weekly[i].text = Utils.numberFormat(double.Parse(lbw[i]["puan"]));

			GameManager.Instance.downloadImage(Utils.profilePictureUrl(lb[i]["ut"], lb[i]["username"], 180), pic_top10[i], false);
			GameManager.Instance.downloadImage(Utils.profilePictureUrl(tp[i]["ut"], tp[i]["username"], 180), pic_daily[i], false);
			GameManager.Instance.downloadImage(Utils.profilePictureUrl(lbw[i]["ut"], lbw[i]["username"], 180), pic_weekly[i], false);

            flags_top10[i].setFlagImage(lb[i]["country"]);
            flags_daily[i].setFlagImage(tp[i]["country"]);
            flags_weekly[i].setFlagImage(lbw[i]["country"]);
		}

		// Entries 3 to 9 become rows ranked 4 to 10; index i shows rank i + 1, so entry 3 is rank
		// 4.
		for (int i = 3; i < 10; i++) {
			GameObject cell = Utils.addGameObject("LeaderboardCell", scroller_top10);
			LeaderboardCell cellCom = cell.GetComponent<LeaderboardCell>();
			cellCom.rank.text = (i + 1).ToString();
			cellCom.username.text = lb[i]["name"];
			cellCom.coins.text = Utils.numberFormat(double.Parse(lb[i]["puan"]));
			// Each row image gets a unique name such as pic_daily_7.
			cellCom.image.name = "pic_top10_" + (i + 1).ToString();

            cellCom.flag.setFlagImage(lb[i]["country"]);

			string url_top10 = Utils.profilePictureUrl(lb[i]["ut"], lb[i]["username"], 180);
			GameManager.Instance.downloadImage(url_top10, cellCom.image, false);

			cell = Utils.addGameObject("LeaderboardCell", scroller_dailyTop10);
			cellCom = cell.GetComponent<LeaderboardCell>();
			cellCom.rank.text = (i + 1).ToString();
			cellCom.username.text = tp[i]["name"];
			cellCom.coins.text = Utils.numberFormat(double.Parse(tp[i]["puan"]));
			cellCom.image.name = "pic_daily_" + (i + 1).ToString();

            cellCom.flag.setFlagImage(tp[i]["country"]);

			string url_daily = Utils.profilePictureUrl(tp[i]["ut"], tp[i]["username"], 180);
			GameManager.Instance.downloadImage(url_daily, cellCom.image, false);

			cell = Utils.addGameObject("LeaderboardCell", scroller_weeklyTop10);
			cellCom = cell.GetComponent<LeaderboardCell>();
			cellCom.rank.text = (i + 1).ToString();
			cellCom.username.text = lbw[i]["name"];
			cellCom.coins.text = Utils.numberFormat(double.Parse(lbw[i]["puan"]));
			cellCom.image.name = "pic_weekly_" + (i + 1).ToString();

			cellCom.flag.setFlagImage(lbw[i]["country"]);

			string url_weekly = Utils.profilePictureUrl(lbw[i]["ut"], lbw[i]["username"], 180);
			GameManager.Instance.downloadImage(url_weekly, cellCom.image, false);
		}

		// Panels are shown only after all rows exist. They are then reparented under the
		// scroller's layout group so each becomes one page before refresh lays them out.
		panel_top10.SetActive(true);
		panel_daily.SetActive(true);
		panel_weekly.SetActive(true);

		HorizontalOrVerticalLayoutGroup verticalGroup = mainScroller.GetComponentInChildren<HorizontalOrVerticalLayoutGroup>();
		panel_top10.transform.SetParent(verticalGroup.gameObject.transform);
		panel_daily.transform.SetParent(verticalGroup.gameObject.transform);
		panel_weekly.transform.SetParent(verticalGroup.gameObject.transform);
		
		mainScroller.refresh();

		// Selecting the overall tab last makes it the highlighted one when the lists appear.
		btn_top10.toggle();
	}

	/// <summary>
	/// Does nothing if this tab is already selected; otherwise it selects it, clears the other two
	/// and animates to page 1. The daily and weekly handlers do the same for pages 2 and 3.
	/// </summary>
	private void top10Clicked() {
		if (!btn_top10.selected) {
			btn_top10.toggle();
			btn_dailyTop10.setSelected(false);
			btn_weeklyTop10.setSelected(false);
			mainScroller.scrollToPage(1,true);
		}
	}
	
	private void dailyTop10Clicked() {
		if (!btn_dailyTop10.selected) {
			btn_top10.setSelected(false);
			btn_dailyTop10.toggle();
			btn_weeklyTop10.setSelected(false);
			mainScroller.scrollToPage(2,true);
		}
	}
	
	private void weeklyTop10Clicked() {
		if (!btn_weeklyTop10.selected) {
			btn_top10.setSelected(false);
			btn_dailyTop10.setSelected(false);
			btn_weeklyTop10.toggle();
			mainScroller.scrollToPage(3,true);
		}
	}

}
