using System;

/// <summary>
/// A tournament ticket the player owns, read from the server's "tt" list; tid is the tournament room id.
/// </summary>
[Serializable]
public class TournamentTicket
{
    public int tid;
    public string tournament_name;
    public string start_date;
}
