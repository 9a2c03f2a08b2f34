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
        Console.WriteLine(a.message.text + "|" + a.message.gameObject.activeSelf + "|" + a.btn_login.gameObject.activeSelf);
        a.btn_world.button.onClick.Invoke();
        Run(0.5f);
        p = Sfs.LastExtension("Api").Parameters;
        Console.WriteLine(p.GetUtfString("cmd") + " " + p.GetUtfString("t") + " " + p.GetUtfString("s"));
        string over = "[" + string.Join(",", Enumerable.Range(1, 3).Select(i => "{\"name\":\"o" + i + "\",\"puan\":\"" + (500 - i * 10) + "\",\"country\":\"TR\",\"username\":\"u" + i + "\",\"ut\":\"g\",\"rating\":\"1500\"}")) + "]";
        Server("Api", Obj(("cmd", "lb"), ("tpw", 12), ("tp", 40), ("rd", 3600L), ("mr", 50L), ("mr_w", 2L), ("p", 990.0), ("r", 1500), ("lb", rows), ("lbo", over), ("lbu", over)));
        Run(3);
        Console.WriteLine(a.message.text + "|" + a.message.gameObject.activeSelf + "|" + a.btn_login.gameObject.activeSelf);
        Console.WriteLine(string.Join(",", a.top10_scrollContent.GetComponentsInChildren<LeaderboardNewCell>().Select(c => c.rank.text + ":" + c.username.text)));
        Console.WriteLine(a.my_username.text + "|" + a.myRank.text + "|" + a.my_Reward.text + "|" + a.first_username.text + "|" + a.top10_scrollContent.transform.childCount + "|" + a.currentMilestone.text + "|" + a.btn_country.label.text);
    }

    [Fact]
    public void ProfileShows()
    {
        Login();
        Pre();
        SmartFox_SetC();
        Main.topBarProfile.GetComponent<Button>().onClick.Invoke();
        Run(0.5f);
        var p = Sfs.LastExtension("Api").Parameters;
        Console.WriteLine(p.GetUtfString("cmd"));
        string member = "[{\"first_name\":\"Ali\",\"last_name\":\"Veli\",\"email\":\"ali@x.tr\",\"gender\":\"male\",\"birthday\":\"1990-05-04\",\"country\":\"TR\",\"register_date\":\"01.02.2020\",\"coins\":\"12345\",\"loses\":\"3\",\"wins\":\"7\",\"wins_rate\":\"70\",\"total_games\":\"10\"}]";
        string games = "[{\"won\":\"1\",\"wonpuan\":\"200\",\"player_a\":\"ali\",\"player_b\":\"veli\",\"start_date\":\"2020-02-01\",\"score\":\"5-3\"}]";
        string dice = "[{" + string.Join(",", Enumerable.Range(1, 6).SelectMany(h => Enumerable.Range(1, h).Select(l => "\"dice" + h + l + "\":\"" + (h == 6 && l == 6 ? 30 : 10) + "\""))) + "}]";
        Server("Api", Obj(("cmd", "info"), ("member", member), ("games", games), ("dicestats", dice)));
        Run(2);
        MyProfileScreen m = MyProfileScreen.Instance;
        Console.WriteLine(m.lbl_date.text + "|" + m.lbl_coins.text + "|" + m.lbl_winsrate.text + "|" + m.lbl_vipdate.text + "|" + m.inp_firstName.text + "|" + m.inp_email.text);
        Console.WriteLine(string.Join(",", m.gameListScroller.GetComponentsInChildren<GamesCell>().Select(c => c.id.text + " " + c.playerA.text + " " + c.score.text)));
        Console.WriteLine(string.Join(",", m.countryListScroller.GetComponentsInChildren<CountryListCell>().Select(c => c.countryName)));
        Console.WriteLine(string.Join(",", m.dicesTable.GetComponentsInChildren<Text>().Select(c => c.text)));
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
        GameObject sr = new GameObject();
        sr.transform.SetParent(la.transform, false);
        la.top10_scrollRect = sr.AddComponent<ScrollRect>();
        MyProfileScreen ps = Utils.getResourceGO("MyProfileScreen").GetComponent<MyProfileScreen>();
        string[] tabs = { "myAccount", "games", "dices", "editProfile", "selectCountry" };
        ps.buttons = ps.buttons.Take(4).ToArray();
        ps.panels = ps.panels.Take(5).ToArray();
        for (int i = 0; i < 5; i++) { if (i < 4) ps.buttons[i].name = tabs[i]; ps.panels[i].name = tabs[i]; }
        foreach (int h in Enumerable.Range(1, 6)) foreach (int l in Enumerable.Range(1, h))
        {
            GameObject row = new GameObject();
            row.name = "" + h + l;
            row.transform.SetParent(ps.dicesTable.transform, false);
            Children(row, "Text", "Text", "Text (1)");
        }
    }
    static void SmartFox_SetC() => Sfs2X.SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("c", "TR"));
}
