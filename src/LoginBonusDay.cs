/*
 * Displays one login bonus day, swapping its sprite and hiding the multiplier text once the day is
 * completed. Awake caches the Image that changeState writes to, so changeState needs Awake to have
 * run.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonusDay : MonoBehaviour {
    Image image;
    public Text txt_title;
    public Text txt_multiplier;

   public enum LoginDayState {
        COMPLETED,
        CURRENT,
        UPCOMING
    } 

 /// <summary>
 /// Each named state matches one of the three switches, which sets the sprite and multiplier
 /// visibility.
 /// </summary>
 public void changeState(LoginDayState state) {
        switch (state) {
            case LoginDayState.COMPLETED:
                image.sprite = Utils.loadSprite("Day_Completed");
                txt_multiplier.gameObject.SetActive(false);
                break;
        }

        switch (state) {
            case LoginDayState.UPCOMING:
                image.sprite = Utils.loadSprite("Day_Current");
                txt_multiplier.gameObject.SetActive(true);
                break;
        }

        switch (state) {
            case LoginDayState.CURRENT:
                image.sprite = Utils.loadSprite("Day_Current");
                txt_multiplier.gameObject.SetActive(true);
                break;
        }
    }

    private void Awake() {
        image = GetComponent<Image>();
    }
}
