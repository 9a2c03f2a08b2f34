/// <summary>
/// Plain field bag holding one game's outcome values, with no behavior.
/// </summary>
public class GameResults
{
    public int earnedXP;
    public bool isLevelUp;
    public bool isWinner;
    public int coins;
    public string message;
    public Constants.POSITION_CHANGE changes;
    public int leaderboardPosition;
}
