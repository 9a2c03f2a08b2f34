/// <summary>
/// A static table of short string keys, each field name paired with a one- to three-letter code, so
/// callers can refer to a key by name instead of retyping the literal. The fields are static but
/// not const or readonly, so any code can reassign them at runtime, and every later reader sees the
/// new value.
/// </summary>
public static class SfsVars
{
    public static string playera = "pa";
    public static string playera_mid = "pai";
    public static string playerb = "pb";
    public static string playerb_mid = "pbi";
    public static string gamepoint = "gp";
    public static string gamestatus = "gs";
    public static string bet = "b";
    public static string betlimit = "bl";
    public static string privategame = "pg";
    public static string owner = "o";
    public static string lastposition = "lp";
    public static string gameid = "gi";
    public static string senderName = "s";
    public static string created_date = "c";
    public static string resignval = "r";
    public static string gamecmd = "gc";
    public static string lasthamletime = "lh";
    public static string playera_username = "pau";
    public static string playerb_username = "pbu";
    public static string countrya = "ca";
    public static string countryb = "cb";
    public static string kupasking = "k";
    public static string hamlemat = "h";
    public static string resignval_owner = "ro";

}
