/*
 * Shows a bottom notification with the player's final rank and coin reward, then plays a coin
 * particle burst half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;
using SandboxNetwork;
using UnityEngine.Events;

public class LeaderboardRewardNotification : BottomNotification {

    public Text txt_position;
    public UnityEngine.UI.Extensions.TextPic txt_reward;
    public CoinsParticles coins;
    public Image icon;

    public Sprite spr_first;
    public Sprite spr_second;
    public Sprite spr_third;
    public Image img_coins;

    // Use this for initialization
    private void Start()
    {

    }
	
	// Update is called once per frame
	private void Update () {
	
	}

    public void setup(int position, int reward) {
        // Places 1 to 3 show a medal sprite in place of the coin image. A position of zero or
        // below also takes this branch but matches no case, so the icon keeps whatever sprite it
        // already had.
        if (position <= 3)
        {
            icon.gameObject.SetActive(true);
            img_coins.gameObject.SetActive(false);
            switch (position)
            {
                case 1:
                    icon.sprite = spr_first;
                    break;
                case 2:
                    icon.sprite = spr_second;
                    break;
                case 3:
                    icon.sprite = spr_third;
                    break;
            }
        }
        else
        {
            icon.gameObject.SetActive(false);
            img_coins.gameObject.SetActive(true);
        }

        txt_position.text = LocalizedString.getText(Lang.Texts.rank) + " #" + position;
        // The reward amount is wrapped in a rich-text color tag so it shows in yellow.
        txt_reward.text = LocalizedString.getText(Lang.Texts.reward) + " coin <color=\"#FFFF00\">" + reward + "</color>";

        // Delays the coin particles by 0.5s. The string must match the public runCoins method's
        // name.
        Invoke("runCoins", 0.5f);
    }

    public void runCoins()
    {
        coins.run(5, null);
    }

}
