/*
 * Turns an XP total into a level number and that level's XP range, using per-level step sizes from
 * Vars.Instance.settings, and stores the level in Vars.Instance.myLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level
{
    public int level;
    public int levelStartXP;
    public int levelEndXP;
}


public class LevelCalculator : MonoBehaviour
{

    public float pip;
    public int myXp;
    public float c = 50;
    public float pow = 1;
    public int bet = 100;
    public int rakip_level = 1;
    public int hamle_sayisi = 25;
    public float kazananCarpan = 1.7f;
    public float kaybedenCarpan = 0.8f;
    public string[] levels;
    public string[] match_xp;



    public static Level getLevel(int xp)
    {
        Level retVal = new Level();
        // Without settings, returns an all-zero Level and leaves myLevel untouched.
        if (Vars.Instance.settings == null || Vars.Instance.settings.levels == null) return retVal;
        int tempXp = 0;
        int levelStep = 0;

        int levelPrev = 0;
        var levels = Vars.Instance.settings.Levels;
        // With steps [100, 200, 300] the thresholds are 100, 300 and 600. Past the list, each step
        // is last × (l - Count + 2), so l=3 adds 600 and reaches 1200. An xp of 350 gives level 3
        // with the range 300–600.
        for (int l = 0; l < 10000000; l++)
        {
            if (l < levels.Count - 1)
                levelStep = levels[l];
            else
                levelStep = levels[levels.Count - 1] * (l - levels.Count + 2);
            levelPrev = tempXp;
            tempXp += levelStep;

            if (xp < tempXp)
            {
                Vars.Instance.myLevel = l + 1;
                retVal.level = Vars.Instance.myLevel;
                retVal.levelStartXP = levelPrev;
                retVal.levelEndXP = tempXp;
                return retVal;
            }

        }
        Vars.Instance.myLevel = 0; 
        return retVal;
    }


    public static Level getMyLevel()
    {
        return getLevel(Vars.Instance.myXp);
    }

    void Awake()
    {
        // Resizing pads with null or truncates, so the inspector arrays always hold 100 and 3
        // entries.
        System.Array.Resize(ref levels, 100);
        System.Array.Resize(ref match_xp, 3);

    }
}
