using Sfs2X;
using Sfs2X.Entities.Variables;
using UnityEngine;
using Xunit;

// Pure rules of the first commit's small classes: a tournament table, a lobby group, screen-edge moves, the language.
public class RulesTests
{
    static MatchTemp Table(int a, int b)
    {
        MatchTemp m = new MatchTemp();
        m.setPlayer("pa", "pb", "fa", "fb", a, b);
        m.setUserName("a", "ua");
        m.setUserName("b", "ub");
        return m;
    }

    // Winner, flag and user name come from one side; a tie falls to side b and reads as unplayed.
    [Theory]
    [InlineData(3, 1, "a", true)]
    [InlineData(1, 3, "b", true)]
    [InlineData(2, 2, "b", false)]
    public void TableWinner(int a, int b, string side, bool played)
    {
        MatchTemp m = Table(a, b);
        Assert.Equal(("p" + side, "f" + side, "u" + side, played), (m.getWinner(), m.getwinnerFlag(), m.getWinnerUsername(), m.isPlayed()));
    }

    // The two-name setPlayer and setFlags skip a null side; a new player starts at 0. The six-argument setPlayer overwrites with nulls.
    [Fact]
    public void NullSideIsKeptOnlyByTheShortSetters()
    {
        MatchTemp m = Table(3, 1);
        m.setPlayer(null, "pc");
        m.setFlags("fc", null);
        Assert.Equal(new[] { "pa", "pc", "ua", "ub", "fc", "fb" }, m.getTableDetails());
        Assert.Equal((3, 0), (m.scorea, m.scoreb));
        m.setPlayer(null, null, null, null, 0, 0);
        Assert.Equal(new string[] { null, null, "ua", "ub", null, null }, m.getTableDetails());
    }

    // A lobby room's group: its bet range from the room variables, zero unless both are ints.
    [Fact]
    public void GroupBetLimits()
    {
        GameHarness.Boot();
        ItemGroup g = new ItemGroup(SmartFox.AddRoom("Beginner", "default", false, 500, new SFSRoomVariable("min_bet", 100), new SFSRoomVariable("max_bet", 1000.0)));
        Assert.Equal(("Beginner", "games_Beginner", "MAIN", 0, 0), (g.roomName, g.subscribedGroup, g.groupTitle, g.betLimits.min, g.betLimits.max));
    }

    // Just past the edge: half the screen height (1920 / 2), or for left and right half its width (1080 / 2), plus half the object's size.
    [Theory]
    [InlineData("bottom", 0, -1010)]
    [InlineData("top", 0, 1010)]
    [InlineData("left", -640, 0)]
    [InlineData("right", 640, 0)]
    public void OutOfTheScreen(string edge, float x, float y)
    {
        GameObject g = new GameObject();
        g.rectTransform().sizeDelta = new Vector2(200, 100);
        if (edge == "bottom") g.outOfBottom(); else if (edge == "top") g.outOfTop(); else if (edge == "left") g.outOfLeft(); else g.outOfRight();
        Assert.Equal((x, y, 200f, 100f), (g.rectTransform().anchoredPosition.x, g.rectTransform().anchoredPosition.y, g.width(), g.height()));
    }

    // The language picks the string table, the culture and the upper-cased code; two-language texts follow it, anything but tr reads EN.
    [Theory]
    [InlineData(LocalizedString.Languages.tr, "TR", "tr-TR", "GENEL SALON", "t")]
    [InlineData(LocalizedString.Languages.en, "EN", "en-GB", "MAIN", "e")]
    public void LanguageSwitch(LocalizedString.Languages lang, string code, string culture, string title, string text)
    {
        GameHarness.Boot();
        LocalizedString.changeLanguage(lang);
        LanguageStrings s = new LanguageStrings { EN = "e", TR = "t" };
        Assert.Equal((code, culture, title, text), (Vars.Instance.defaultLanguageString, LocalizedString.cultureInfo.Name, LocalizedString.getText(Lang.Texts.roomTitle_beginner), s.text));
    }
}
