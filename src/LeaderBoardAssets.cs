/*
 * Collects inspector-assigned references to the parts of the leaderboard screen, so other code can
 * reach all of them through one component. It holds no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LeaderBoardAssets : MonoBehaviour {

    public GameObject seasonPanel;
    public Text remainingLabel;
    public Text title;
    public Button btn_login;
    public GameObject infoPanel;
    public GameObject buttonsPanel;
    public GameObject milestonesPanel;
    public GameObject titleBar;

    /// <summary>
    /// The player's own row, shown apart from the ranked list.
    /// </summary>
    [Space(10)]
    public Text my_username;
    public UserFlag my_flag;
    public Text my_coins;
    public Image my_picture;
    public Text my_Reward;
    public LeaderboardNewCell my_cell;

    /// <summary>
    /// Buttons that switch between the current and previous season, plus a text slot for status
    /// messages.
    /// </summary>
    [Space(10)]
    public Button btn_currentSeason;
    public Button btn_previousSeason;
    public Text message;

    [Space(10)]
    public UserFlag btn_country_flag;

    /// <summary>
    /// One tab button for each leaderboard scope. btn_country_flag above shows a flag on the
    /// country tab.
    /// </summary>
    public LeadersTabButton btn_friends;
    public LeadersTabButton btn_country;
    public LeadersTabButton btn_world;
    public LeadersTabButton btn_rating;

    /// <summary>
    /// Containers for the top three places. Each place has its own picture, flag, score, name and
    /// icon fields below.
    /// </summary>
    [Space(10)]
    public GameObject first;
    public GameObject second;
    public GameObject third;

    [Space(10)]
    public Image first_userpicture;
    public UserFlag first_flag;
    public Text first_coins;
    public Text first_username;
    public Image first_coin_icon;
    public RatingIcon first_rating_icon;
    [Space(10)]
    public Image second_userpicture;
    public UserFlag second_flag;
    public Text second_coins;
    public Text second_username;
    public Image second_coin_icon;
    public RatingIcon second_rating_icon;
    [Space(10)]
    public Image third_userpicture;
    public UserFlag third_flag;
    public Text third_coins;
    public Text third_username;
    public Image third_coin_icon;
    public RatingIcon third_rating_icon;

    /// <summary>
    /// The scrolling list for places below the podium. cellPrefab is the row template placed under
    /// top10_scrollContent.
    /// </summary>
    [Space(10)]
    public GameObject top10_panel;
    public GameObject top10_scrollContent;
    public ScrollRect top10_scrollRect;
    public GameObject cellPrefab;

    [Space(10)]
    public Button btn_close;

    /// <summary>
    /// Milestone labels and rewards, each in a normal set and a green set.
    /// </summary>
    [Space(10)]
    public Text[] milestones;
    public Text[] milestoneRewards;
    public Text[] green_milestones;
    public Text[] green_milestoneRewards;

    /// <summary>
    /// Progress toward the current milestone, shown as text and as a full bar and a progress bar.
    /// </summary>
    [Space(10)]
    public GameObject milestoneFull;
    public GameObject milestoneCompleted;
    public Text currentMilestone;
    public Text milestoneMatchCount;
    public Text currentMilestoneBarText;
    public GameObject currentMilestoneBarFull;
    public GameObject currentMilestoneBarProgress;
    public Text txt_matchToGo;

    [Space(10)]
    public PagedScroller milesconePages;

    [Space(10)]
    public Button btn_rewards;
    public Text myRank;

    /// <summary>
    /// Time left in the season, shown as days, time and a progress track with a thumb, with
    /// separate objects for the current and previous season.
    /// </summary>
    [Space(10)]
    public Text remainingDays;
    public Text remainingTime;
    public GameObject remainingProgressTrack;
    public GameObject remainingProgressThumb;
    public GameObject remainingCurrentSeason;
    public GameObject remainingPreviousSeason;
}
