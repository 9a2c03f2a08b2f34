/*
 * Holds the UI references for one leaderboard row and resets the row's local scale to one when it
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardNewCell : MonoBehaviour
{
    public Text rank;
    public Text username;
    public Text coins;
    public UserFlag flag;
    public Image userpicture;
    public Image iconCoins;
    public RatingIcon iconRating;

    private void Start() {
        transform.localScale = new Vector3(1, 1, 1);
    }

    // Update is called once per frame
    private void Update() {

    }
}
