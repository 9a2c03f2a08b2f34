using UnityEngine;

public class NewGameParams {

	public int bet;
	public int betLimit;
	public int matchLength;
	public bool isPrivate;
	public bool noSpectator;

    /// <summary>
    /// The spec argument is stored as noSpectator, so true means spectators are barred.
    /// </summary>
    public NewGameParams(int bet, int betlimit, int matchLength, bool prv, bool spec)
    {
            this.bet = bet;
            this.betLimit = betlimit;
            this.matchLength = matchLength;
            this.isPrivate = prv;
            this.noSpectator = spec;
    }




}
