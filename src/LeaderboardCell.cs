/*
 * Holds UI references for one leaderboard row; nothing here fills them.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardCell : MonoBehaviour
{
    #region Components
    public Text username;
    public Text coins;
    public Image image;
    public Text rank;
    public UserFlag flag;
    #endregion
}
