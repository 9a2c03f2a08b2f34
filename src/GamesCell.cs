/*
 * Holds five UI text slots for one game row; nothing here fills them.
 */
using UnityEngine;
using UnityEngine.UI;
public class GamesCell : MonoBehaviour
{
    #region Components
    public Text id;
    public Text playerA;
    public Text playerB;
    public Text date;
    public Text score;
    #endregion
}
