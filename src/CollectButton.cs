/*
 * A collect-bonus button that switches between a collect panel, a countdown panel and a spin
 * button. setUp reads the remaining bonus seconds from Vars: a non-zero value starts a countdown
 * under the "collectBonus" timer key, otherwise a bonus count of 5 shows the bottom wheel. Each
 * tick subtracts the elapsed seconds from totalDuration and formats the rest as H:MM:SS. When it
 * reaches zero, the timer is deleted and the collect panel returns.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CollectButton : MonoBehaviour {
    public Text lbl_timer;
    public GameObject panel_collect;
    public GameObject panel_timer;
    public Button Button;
    public TimeSpan duration;
    public TimeSpan totalDuration;
    public Button btn_spin;
    public bool isCountdown;

    public void setUp() {
        if (Vars.Instance.collectBonusSeconds != 0) {
            startTimer(TimeSpan.FromSeconds(Vars.Instance.collectBonusSeconds));
        } else if (Vars.Instance.collectBonusCount == 5) {
            MainScreenManager.Instance.showBottomWheel();
        }
    }

    public void startTimer(TimeSpan timeSpan) {
        totalDuration = timeSpan;
        // Deleting first keeps a single "collectBonus" timer alive when startTimer runs again.
        GameManager.Instance.timer.deleteTimer("collectBonus");
        GameManager.Instance.timer.addTimer("collectBonus", onTick, gameObject, true, false);
        showTimer();
    }

    void onTick(int elapsed) {
        duration = totalDuration.Subtract(TimeSpan.FromSeconds(elapsed));
        // Example: totalDuration of 3725 s and 5 elapsed leaves 3720 s, shown as "1:02:00".
        lbl_timer.text = string.Format("{0:0}:{1:00}:{2:00}", duration.Hours, duration.Minutes, duration.Seconds);
        if (duration.TotalSeconds <= 0) {
            GameManager.Instance.timer.deleteTimer("collectBonus");
            hideTimer();
        }
    }

    void Start() {
        panel_collect.SetActive(true);
        panel_timer.SetActive(false);
    }

    public void showTimer() {
        isCountdown = true;
        panel_timer.SetActive(true);
        panel_collect.SetActive(false);
        btn_spin.gameObject.SetActive(false);
    }

    public void hideTimer() {
        isCountdown = false;
        panel_timer.SetActive(false);
        panel_collect.SetActive(true);
        btn_spin.gameObject.SetActive(false);
        if(Vars.Instance.collectBonusCount == 5) {
            MainScreenManager.Instance.showBottomWheel();
        }
    }

    public void enableSpin(bool b) {
        // Showing the spin button hides the collect panel, and the countdown panel is always
        // hidden.
        btn_spin.gameObject.SetActive(b);
        panel_timer.SetActive(false);
        panel_collect.SetActive(!b);
    }
}
