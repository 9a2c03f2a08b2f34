/*
 * Shows the level-up popup with the current level from LevelCalculator, ignoring the level
 * argument. It adds a reward line only for a positive reward and closes itself after four seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class Popup_LevelUp : MonoBehaviour
{
	public Text txt_level;
	public TextPic txt_reward;
	public Button btn;

	public void init(string level, int reward)
	{
		GetComponent<Popup>().show(true);
		txt_level.text = LevelCalculator.getMyLevel().level.ToString();
		if(reward > 0)
		{
			txt_reward.text = reward + "  coins  REWARD";
		}
		else
		{
			txt_reward.text = string.Empty;
		}

		Invoke("close", 4f);
	}

	public void close()
	{
		PopupManager.closeLastPops();
	}
}
