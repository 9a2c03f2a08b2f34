/*
 * Holds references to the two Text fields a season reward row shows: its rank and its reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonRewardListCell : MonoBehaviour
{
    public Text rank;
    public Text Reward;
}
