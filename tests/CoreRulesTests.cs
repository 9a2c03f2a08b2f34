using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The pure rules the jobs rest on: legal moves, levels and the settings' parsers.
public class CoreRulesTests
{
    // board: "point:count" pairs on the mover's board (0 the bar, 1-24 toward home 19-24, negative the opponent's).
    static string[] Play(string board, int d1, int d2)
    {
        string[] b = Enumerable.Repeat("0", 28).ToArray();
        foreach (string pc in board.Split(' '))
            b[int.Parse(pc.Split(':')[0])] = pc.Split(':')[1];
        return new Movements().play(b, new[] { d1, d2 });
    }

    // Moves come back in the caller's numbering: 25 - point, the bar 25, off 0.
    [Theory]
    // The bar is entered first; the checker on 10 moves only with the die left, and a closed entry leaves no move.
    [InlineData("0:1 10:1", 3, 5, "25/22 22/17|25/22 15/10|25/20 20/17|25/20 15/12")]
    [InlineData("0:1 10:1 3:-2 5:-2", 3, 5, "")]
    // Two opposing checkers block a point; a single one is hit.
    [InlineData("1:1 4:-2", 3, 1, "24/23 23/20")]
    [InlineData("1:1 4:-1 3:-2", 3, 2, "24/21 21/19")]
    [InlineData("1:1 4:-2 3:-2", 3, 2, "")]
    // Bearing off only with every checker home: exactly, or with a larger die from the rearmost checker.
    [InlineData("20:1 23:1", 6, 5, "5/0 2/0")]
    [InlineData("19:1 24:1", 1, 2, "6/5 5/3|6/4 1/0|6/4 4/3")]
    [InlineData("10:1 24:1", 1, 2, "15/14 14/12|15/13 13/12")]
    // Only the longest moves are kept: 24/22 alone runs into the blocks.
    [InlineData("1:1 10:1 4:-2 6:-2", 3, 2, "24/22 15/12|15/12 12/10|15/13 13/10")]
    // When only one die can be played, either alone, it is the larger.
    [InlineData("1:1 9:-2", 3, 5, "24/19")]
    // Doubles give four legs, fewer when the way is blocked.
    [InlineData("1:1", 2, 2, "24/22 22/20 20/18 18/16")]
    [InlineData("1:1 7:-2", 2, 2, "24/22 22/20")]
    public void LegalMoves(string board, int d1, int d2, string expected)
    {
        Assert.Equal(expected.Split('|', StringSplitOptions.RemoveEmptyEntries).OrderBy(m => m), Play(board, d1, d2).OrderBy(m => m));
    }

    // Loaded as GameManager loads it.
    static Settings Shipped() => JsonUtility.FromJson<Settings>(((TextAsset)Resources.Load("settings", typeof(TextAsset))).text);

    // Shipped levels 100,200,300,400,500: those steps, then 500 times 1, 2, 3...
    [Theory]
    [InlineData(100, 2, 100, 300)]
    [InlineData(2500, 7, 2500, 4000)]
    public void LevelFromTheSettings(int xp, int level, int start, int end)
    {
        Vars.Instance = new Vars { settings = Shipped(), myXp = xp };
        Level l = LevelCalculator.getMyLevel();
        Assert.Equal((level, start, end, level), (l.level, l.levelStartXP, l.levelEndXP, Vars.Instance.myLevel));
    }

    [Fact]
    public void ShippedSettingsParseAndPointAtThisMachine()
    {
        Settings s = Shipped();
        Assert.Equal(("127.0.0.1", 9933, "TavlaZone", 8080), (s.Host, s.Port, s.Zone, s.HttpPort));
        Assert.Equal(new[] { 100, 200, 300, 400, 500 }, s.Levels);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, s.dailybonus_multipliers);
        Assert.Equal("10=1000 25=2500 50=5000 100=10000", Pairs(s.Milestones));
        Assert.Equal("1=50000 2=25000 3=10000", Pairs(s.SeasonRewards));
        // The leaderboard reads the unlock ranks under the Constants' type names.
        Assert.All(new[] { Constants.LEADERBOARD_COUNTRY, Constants.LEADERBOARD_WORLD, Constants.LEADERBOARD_RATING }, t => Assert.Equal(0, s.RankUnlocks[t]));
    }

    static string Pairs<K>(List<KeyValuePair<K, int>> l) => l == null ? null : string.Join(" ", l.Select(p => p.Key + "=" + p.Value));

    // The lenient pair lists give null for any bad entry, never a part of the list.
    [Theory]
    [InlineData("assets", "board1:3,dice:2", "board1=3 dice=2")]
    [InlineData("assets", "board1:3,dice", null)]
    [InlineData("assets", null, null)]
    [InlineData("milestones", "10:1000,x:5", null)]
    [InlineData("milestones", null, null)]
    public void LenientPairListsAreAllOrNothing(string field, string value, string expected)
    {
        Settings s = new Settings { assets = value, milestones = value };
        Assert.Equal(expected, field == "assets" ? Pairs(s.roomAssetVersions) : Pairs(s.Milestones));
    }

    // The strict lists throw at the read.
    [Theory]
    [InlineData("levels", "100,x")]
    [InlineData("dailybonus_m", "1,x")]
    [InlineData("season_rewards", "1:500,2")]
    [InlineData("rank_unlock", "c:1,c:2")]
    public void StrictListsThrowOnABadEntry(string field, string value)
    {
        Settings s = new Settings { levels = value, dailybonus_m = value, season_rewards = value, rank_unlock = value };
        Func<object> read = field switch { "levels" => () => s.Levels, "dailybonus_m" => () => s.dailybonus_multipliers, "season_rewards" => () => s.SeasonRewards, _ => () => s.RankUnlocks };
        Assert.ThrowsAny<Exception>(read);
    }

    [Fact]
    public void DatesStopAtTheFirstBadOneAndLastUpdateKeepsItsFallback()
    {
        Settings s = new Settings { tournaments = new[] { "2024-05-01 20:00:00", "bad", "2024-05-03 20:00:00" }, lastUpdate = "bad" };
        Assert.Equal(new[] { new DateTime(2024, 5, 1, 20, 0, 0) }, s.TournamentDates);
        Assert.Equal(s.LastUpdate.ToString(), s.LastUpdate.ToString());
        Assert.Null(new Settings().dailybonus_multipliers);
    }
}
