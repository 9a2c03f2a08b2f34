/*
 * Fills a banner with the top ten of the weekly leaderboard from Vars.Instance.leaderboard_weekly
 * when the component starts. Places one to three go into the fixed picture, name, score and flag
 * slots. Places four to ten are added as new LeaderboardBannerCell rows under scroller_top10.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardBanner : MonoBehaviour
{
    public GameObject scroller_top10;
    public Image[] pic_top10;
    public Text[] name_top10;
    public Text[] coins_top10;
    public UserFlag[] flags_top10;

    // Use this for initialization
    private void Start() {
        prepare();
    }

    private void prepare() {
        SimpleJSON.JSONNode data = Vars.Instance.leaderboard_weekly;
        // Needs at least three entries in every slot array and at least ten rows in data.
        // double.Parse throws if a "puan" value is not a number.
        for (int i = 0; i < 3; i++) {
            name_top10[i].text = data[i]["name"];
            coins_top10[i].text = Utils.numberFormat(double.Parse(data[i]["puan"]));
            // Builds a 180-pixel profile picture URL from the entry's "ut" and "username", then
            // loads it into the slot.
            string pictureUrl = Utils.profilePictureUrl(data[i]["ut"], data[i]["username"], 180);
            GameManager.Instance.downloadImage(pictureUrl, pic_top10[i], false, false);
            flags_top10[i].setFlagImage(data[i]["country"]);
        }

        for (int i = 3; i < 10; i++) {
            GameObject go = Utils.addGameObject("LeaderboardBannerCell", scroller_top10);
            LeaderboardCell lc = go.GetComponent<LeaderboardCell>();
            // Ranks are 1-based, so i = 3 shows "4".
            lc.rank.text = (i + 1).ToString();
            lc.username.text = data[i]["name"];
            lc.coins.text = Utils.numberFormat(double.Parse(data[i]["puan"]));
            // Names the picture object after its rank, for example "pic_top10_4".
            lc.image.name = "pic_top10_" + (i + 1).ToString();
            lc.flag.setFlagImage(data[i]["country"]);
            string pictureUrl = Utils.profilePictureUrl(data[i]["ut"], data[i]["username"], 180);
            GameManager.Instance.downloadImage(pictureUrl, lc.image, false, false);
        }
    }
}
