/*
 * Shows two dice faces by loading one sprite per die, named from its value; for example,
 * setDice(3, 5) loads "dices/zar1_3" and "dices/zar2_5".
 */
using UnityEngine;
using UnityEngine.UI;
public class DiceStatsCell : MonoBehaviour
{
    #region Components
    public Image dice1;
    public Image dice2;
    public Text count;
    public Text percentage;
    #endregion

    #region Methods
    public void setDice(int d1, int d2)
    {
        dice1.sprite = Utils.loadSprite("dices/zar1_" + d1);
        dice2.sprite = Utils.loadSprite("dices/zar2_" + d2);
    }
    #endregion
}
