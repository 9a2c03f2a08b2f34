/*
 * Pairs a minimum and a maximum bet, which the constructor sets together.
 */
using UnityEngine;

public class BetLimits
{
    public int min;
    public int max;

    public BetLimits(int min, int max)
    {
        this.min = min;
        this.max = max;
    }
}
