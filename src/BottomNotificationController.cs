/*
 * Builds each bottom notification as a new child of this object, sets it up, turns the back
 * overlay on and shows it, then destroys it once its hide animation completes. Instance is set in
 * Awake, and a notification's hide turns the back off again.
 */
using UnityEngine;

public class BottomNotificationController : MonoBehaviour
{
    public static BottomNotificationController Instance;
    public GameObject back;
    RematchNotification rematchNotification;

    void Awake()
    {
        Instance = this;
    }

    public void showLeaderboardNotification(int rankW, int rankWo)
    {
        LeaderboardNotification n = add<LeaderboardNotification>();
        n.setup(rankW, rankWo);
        show(n);
    }

    public void showLeaderboardRewardNotification(int rank, int bonus)
    {
        LeaderboardRewardNotification n = add<LeaderboardRewardNotification>();
        n.setup(rank, bonus);
        show(n);
    }

    public void showMilestoneNotification(int level, int coin)
    {
        MilestoneNotification n = add<MilestoneNotification>();
        n.setup(level, coin);
        show(n);
    }

    public void hideRematchNotification()
    {
        if (rematchNotification != null)
            rematchNotification.hide();
    }

    public void hideBack()
    {
        back.SetActive(false);
    }

    T add<T>() where T : BottomNotification
    {
        return Utils.addGameObject(typeof(T).Name, gameObject).GetComponent<T>();
    }

    void show(BottomNotification n)
    {
        back.SetActive(true);
        // Set before show, because the notification calls onHideComplete without a null check when
        // its hide animation ends.
        n.onHideComplete = hidden;
        n.show();
    }

    void hidden(BottomNotification n)
    {
        Destroy(n.gameObject);
    }
}
