using System;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameHarness;

public class ProfileTests
{
    static MainScreenManager Main => MainScreenManager.Instance;

    [Fact]
    public void LeaderboardShows()
    {
        Login();
        Pre();
        Vars.Instance.showTutorials_leaderboard = false;
        Vars.Instance.totalPlayedInWeek = 12;
        SmartFox_SetC();
        Main.btn_leaderboard.onClick.Invoke();
        Run(0.5f);
        var p = Sfs.LastExtension("Api").Parameters;
        Console.WriteLine(p.GetUtfString("cmd") + " " + p.GetUtfString("t") + " " + p.GetUtfString("s"));
        string rows = "[" + string.Join(",", Enumerable.Range(1, 10).Select(i => "{\"name\":\"p" + i + "\",\"puan\":\"" + (1000 - i * 10) + "\",\"country\":\"TR\",\"username\":\"u" + i + "\",\"ut\":\"g\",\"rating\":\"1500\"}")) + "]";
        Server("Api", Obj(("cmd", "lb"), ("tpw", 12), ("tp", 40), ("rd", 3600L), ("mr", 5L), ("mr_w", 2L), ("p", 990.0), ("r", 1500), ("lb", rows)));
        Run(3);
        var a = LeaderboardScreen.Instance.assets;
        Console.WriteLine(a.my_username.text + "|" + a.myRank.text + "|" + a.my_Reward.text + "|" + a.first_username.text + "|" + a.top10_scrollContent.transform.childCount + "|" + a.currentMilestone.text + "|" + a.btn_country.label.text);
    }

    static void Pre()
    {
        LeaderBoardAssets la = Utils.getResourceGO("LeaderboardAssets").GetComponent<LeaderBoardAssets>();
        int n = Vars.Instance.settings.Milestones.Count;
        la.milestones = la.milestones.Take(n).ToArray();
        la.milestoneRewards = la.milestoneRewards.Take(n).ToArray();
        la.green_milestones = la.green_milestones.Take(n).ToArray();
        la.green_milestoneRewards = la.green_milestoneRewards.Take(n).ToArray();
        Children(la.top10_scrollContent, "", "header");
    }
    static void SmartFox_SetC() => Sfs2X.SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("c", "TR"));
}
