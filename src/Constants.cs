/// <summary>
/// Fixed names and values shared by the screens. Strings compared with server data must match the
/// server's values.
/// </summary>
public static class Constants
{
    public static bool DEBUG = false;
    public static bool SHOW_WHEEL = true;
    // The build for the Amazon Appstore (an Android build).
    public static bool AMAZON = false;

    public static string PUL_WHITE = "white";
    public static string PUL_BLACK = "black";

    // Index 0 is the cube in the middle, which shows 64; index n is the cube doubled n times.
    public static string[] kupTexts = { "64", "2", "4", "8", "16", "32", "64" };

    public static string GROUP_PREFIX = "games_";
    public static string ROOM_TOURNAMENTS = "Turnuva";
    public static string ROOM_VIP = "VIP";

    public static string EMOJI_PREFIX = "emoji";
    public static string PHARSES_PREFIX = "pharse";

    public static string POPUP_BUYCOINS = "buycoins";
    public static string POPUP_BUYVIP = "buyvip";
    public static string POPUP_INVITE_FRIENDS = "invitefriends";
    public static string POPUP_LEADERBOARD = "leaderboard";
    public static string POPUP_ADVERT = "advert";
    public static string POPUP_SPECIAL_OFFER = "specialoffer";

    public static string IN_USE_DICE = "inUseDice";
    public static string IN_USE_BOARD = "inUseBoard";
    public static string IN_USE_LUCK = "inUseLuck";

    public static string PREFS_TUTORIAL_SHOWED = "tutorialShowed";
    public static string PREFS_TUTORIAL_LEADERBOARD_SHOWED = "tutorialLeaderboardShowed";

    // Leaderboard types and seasons as the "lb" request sends them and settings.rank_unlock names them.
    public static string LEADERBOARD_FRIENDS = "f";
    public static string LEADERBOARD_COUNTRY = "c";
    public static string LEADERBOARD_WORLD = "w";
    public static string LEADERBOARD_RATING = "r";
    public static string LEADERBOARD_CURRENT_SEASON = "a";
    public static string LEADERBOARD_PREVIOUS_SEASON = "p";

    // Brackets with more rounds than the fixed tables (4, 2 and 1) can hold are drawn from MatchTemp lists.
    public static int MAX_TOURNAMENT_ROUNDS = 3;
    public static int RATE_DIALOG_SHOW_PERIOD = 10;
    public static float privateJoinRequestTimeout = 30f;

    /// <summary>
    /// Format string; {0} is the tournament room's "ic" variable.
    /// </summary>
    public static string TournamentGiftIconURL
    {
        get { return Vars.Instance.settings.assets_url + "tournament_gifts/{0}.png"; }
    }

    /// <summary>
    /// Telephone calling code by country code.
    /// </summary>
    public static string callingCodes = "{\"TR\":\"90\",\"US\":\"1\",\"CA\":\"1\",\"GB\":\"44\",\"DE\":\"49\",\"FR\":\"33\",\"NL\":\"31\",\"BE\":\"32\",\"AT\":\"43\",\"CH\":\"41\",\"IT\":\"39\",\"ES\":\"34\",\"PT\":\"351\",\"GR\":\"30\",\"CY\":\"357\",\"BG\":\"359\",\"RO\":\"40\",\"RU\":\"7\",\"UA\":\"380\",\"AZ\":\"994\",\"GE\":\"995\",\"IR\":\"98\",\"IQ\":\"964\",\"SY\":\"963\",\"SA\":\"966\",\"AE\":\"971\",\"EG\":\"20\",\"SE\":\"46\",\"NO\":\"47\",\"DK\":\"45\",\"FI\":\"358\",\"PL\":\"48\",\"AU\":\"61\",\"BR\":\"55\",\"IN\":\"91\",\"CN\":\"86\",\"JP\":\"81\"}";

    public enum ShareType
    {
        TOURNAMENT_WINNER
    }

    public enum POSITION_CHANGE
    {
        NONE,
        UP,
        DOWN
    }
}
