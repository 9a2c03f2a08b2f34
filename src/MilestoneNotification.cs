/*
 * Fills a bottom notification with milestone progress and a coin reward, then plays a coin
 * particle effect half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;


public class MilestoneNotification : BottomNotification
{
    public TextPic txt_reward;
    public Text txt_milestone;
    public CoinsParticles coins;

    /// <summary>
    /// Setup the specified milestone and reward.
    /// </summary>
    /// <param name="milestone">Milestone.</param>
    /// <param name="reward">Reward.</param>
    public void setup(int milestone, int reward)
    {
        // For milestone 3 with 10 configured milestones this shows a green 3 followed by /10.
        txt_milestone.text = "<color='#00ff00'>"+milestone+"</color>" + "/" + Vars.Instance.settings.Milestones.Count;
        txt_reward.text = LocalizedString.getText(Lang.Texts.reward) + " coin <color=\"#FFFF00\">" + reward + "</color>";

        Invoke("runCoins", 0.5f);

    }

    public void runCoins()
    {
        coins.run(5, null);
    }
}
