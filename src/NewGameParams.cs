/*
 * Bundles the settings for a new game into one object: bet, bet limit, match length, and the
 * private and no-spectator flags, all set by its constructor.
 */
using UnityEngine;

public class NewGameParams {

	public int bet;
	public int betLimit;
	public int matchLength;
	public bool isPrivate;
	public bool noSpectator;

    public NewGameParams(int bet, int betLimit, int matchLength, bool isPrivate, bool noSpectator)
    {
            this.bet = bet;
            this.betLimit = betLimit;
            this.matchLength = matchLength;
            this.isPrivate = isPrivate;
            this.noSpectator = noSpectator;
    }




}
