/*
 * Sets the bar's width to the player's share of XP within the current level. For example, start
 * 100, end 300 and myXp 200 give 100/200, so half the background width.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelProgress : MonoBehaviour {
	public Text txt_level;

	public RectTransform progressBack;
	public RectTransform progres;

	public void setLevel(int level, int xp)
	{
	}

	public void updateProgress()
	{
		Level l = LevelCalculator.getMyLevel();
		// Level 0 leaves the bar unchanged.
		if(l.level==0) return;

		int startXp = l.levelStartXP;
		if (l.level == 1)
			startXp = 0;
		int endXp = l.levelEndXP - startXp;
		int myXp = Vars.Instance.myXp - startXp;

		txt_level.text = "Level " + l.level;

		float width = progressBack.rect.width;
		float myW = (myXp * width) / endXp;
		
		progres.sizeDelta = new Vector2(myW, progres.sizeDelta.y);
	}
}
