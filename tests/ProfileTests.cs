/*
 * Exercises the profile, leaderboard, settings, board picker, tournament contact form and feedback
 * screens against a faked server. Requests leave as "Api" extension calls, whose parameters Api
 * and Sent read back, and Server, Lb and Info play the server's answers into the client. Start
 * logs in a guest from Turkey with the leaderboard tutorial off. Board puts the client in a game
 * room, and WebApi points the client's HTTP port at a local listener that records each request.
 * Most tests alternate a client action, Run to let coroutines advance, and assertions on screen
 * fields and sent parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Sfs2X;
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
    /// <summary>
    /// Parameters of the newest "Api" extension request; stale if the action under test sent
    /// nothing new.
    /// </summary>
    static SFSObject Api => (SFSObject)Sfs.LastExtension("Api").Parameters;
    static string T(Lang.Texts t) => LocalizedString.getText(t);

    // A guest from Turkey, past the leaderboard tutorial.
    static void Start()
    {
        Login();
        Vars.Instance.showTutorials_leaderboard = false;
        SmartFox.SetUserVariables(Sfs.MySelf, new SFSUserVariable("c", "TR"));
        Run(0.2f);
    }

    /// <summary>
    /// Builds n rows named p1 to pn with puan 1000 minus the row number, so Rows("p", 3) gives 999,
    /// 998, 997 in descending order.
    /// </summary>
    static string Rows(string p, int n) => "[" + string.Join(",", Enumerable.Range(1, n).Select(i =>
        "{\"name\":\"" + p + i + "\",\"username\":\"" + p + i + "\",\"puan\":\"" + (1000 - i) + "\",\"country\":\"TR\",\"rating\":\"1500\"}")) + "]";

    /// <summary>
    /// Plays the server's leaderboard answer with rank as mr: ten main rows plus two lbo and two
    /// lbu rows, and 12 games this week in tpw.
    /// </summary>
    static void Lb(long rank) => Server("Api", Obj(("cmd", "lb"), ("tpw", 12), ("tp", 40), ("rd", 3600L), ("mr", rank), ("mr_w", 2L), ("p", 990.0),
        ("r", 1500), ("lb", Rows("p", 10)), ("lbo", Rows("o", 2)), ("lbu", Rows("u", 2))));

    /// <summary>
    /// Joins cmd with one other sent key, so one string assertion checks both the command and its
    /// argument.
    /// </summary>
    static string Sent(string what) => Api.GetUtfString("cmd") + " " + Api.GetUtfString(what);

    [Fact]
    public void LeaderboardAsksByTypeAndSeasonShowsMyPlaceTheRowsAndTheMilestonesAndKeepsItsLocks()
    {
        Start();
        List<string> web = new List<string>();
        using HttpListener http = WebApi("picture", web);
        Main.btn_leaderboard.onClick.Invoke();
        Run(0.5f);
        // With fewer games this week than the board needs, the button shows only a message.
        Assert.Equal(T(Lang.Texts.notEnoughPlayForLeaderboard), Message);
        // No request is sent at all in that case.
        Assert.Null(Sfs.LastExtension("Api"));
        Vars.Instance.totalPlayedInWeek = 12; // as the login's dombili gives it (tpw)
        Main.btn_leaderboard.onClick.Invoke();
        Run(0.5f);
        // The first request after the threshold carries type f and season a.
        Assert.Equal("lb f a", Sent("t") + " " + Api.GetUtfString("s"));
        Lb(5);
        Run(3);
        LeaderBoardAssets a = LeaderboardScreen.Instance.assets;
        // A guest's friends board stays locked, with the login button.
        Assert.Equal((true, true, ""), (a.message.gameObject.activeSelf, a.btn_login.gameObject.activeSelf, a.first_username.text));
        a.btn_world.button.onClick.Invoke();
        Run(0.5f);
        Assert.Equal("lb w", Sent("t"));
        Lb(50);
        Run(3);
        // The player's picture is fetched from the web API by username with size 180, and the
        // answer replaces the placeholder sprite.
        Assert.Contains("/picture?u=" + Vars.Instance.username + "&t=&s=180", web);
        Assert.NotSame(Utils.loadSprite("noPicture"), a.my_picture.sprite);
        // Rank 50 shows as my rank; the country code TR is shown as Turkey, and the top three rows
        // fill the podium fields.
        Assert.Equal(("50", "25K", "Turkey", "p1", "p3", Sfs.MySelf.Name), (a.myRank.text, a.my_Reward.text, a.btn_country.label.text, a.first_username.text, a.third_username.text, a.my_username.text));
        Assert.Equal("4:p4,5:p5,6:p6,7:p7,8:p8,9:p9,10:p10,48:o1,49:o2,50:u1,51:u2",
            string.Join(",", a.top10_scrollContent.GetComponentsInChildren<LeaderboardNewCell>().Select(c => c.rank.text + ":" + c.username.text)));
        // 12 games this week: the first milestone (10) is passed, the next is 25.
        Assert.Equal(("<color=\"#00FF00\">1</color>/4", "12 / 25", "13"), (a.currentMilestone.text, a.currentMilestoneBarText.text, a.milestoneMatchCount.text));
        // The previous-season button repeats the request with the previous-season constant as s.
        a.btn_previousSeason.onClick.Invoke();
        Run(0.5f);
        Assert.Equal("lb " + Constants.LEADERBOARD_PREVIOUS_SEASON, Sent("s"));
        a.btn_rewards.onClick.Invoke();
        Run(0.5f);
        Assert.NotNull(Popup<Popup_SeasonRewards>());
        // The guest's login button logs out, which refreshes the top bar's profile panel, and asks for the Facebook login.
        Main.topBarProfile.GetComponent<UserProfileInfo>();
        Run(0.5f);
        // The log is captured across the click and one second so the login call is seen.
        Assert.Contains("[Facebook] login", Log(() => { a.btn_login.onClick.Invoke(); Run(1); }));
    }

    /// <summary>
    /// One member record shared by the info and userinfo answers; its counts feed the profile
    /// labels asserted below.
    /// </summary>
    const string Member = "{\"name\":\"Ali Veli\",\"username\":\"ali\",\"first_name\":\"Ali\",\"last_name\":\"Veli\",\"email\":\"ali@x.tr\",\"gender\":\"male\"," +
        "\"birthday\":\"1990-05-04\",\"country\":\"TR\",\"register_date\":\"01.02.2020\",\"coins\":\"12345\",\"loses\":\"3\",\"wins\":\"7\",\"wins_rate\":\"70\",\"total_games\":\"10\"}";

    // The server's answer to "info": the member, the last games and the dice counts (66 thrown 30 times, each other pair 10).
    static void Info() => Server("Api", Obj(("cmd", "info"), ("member", "[" + Member + "]"),
        ("games", "[{\"won\":\"1\",\"wonpuan\":\"200\",\"player_a\":\"ali\",\"player_b\":\"veli\",\"start_date\":\"2020-02-01\",\"score\":\"5-3\"}]"),
        ("dicestats", "[{" + string.Join(",", Enumerable.Range(1, 6).SelectMany(h => Enumerable.Range(1, h).Select(l => "\"dice" + h + l + "\":\"" + (h + l == 12 ? 30 : 10) + "\""))) + "}]")));

    [Fact]
    public void MyProfileShowsTheAccountGamesAndDiceAndTheEditSendsUpdateinfoOnceItsChecksPass()
    {
        Start();
        Main.topBarProfile.GetComponent<Button>().onClick.Invoke();
        Run(0.5f);
        // Opening the profile asks for info with format json.
        Assert.Equal("info json", Sent("format"));
        Info();
        Run(2);
        MyProfileScreen m = MyProfileScreen.Instance;
        // Coins are shown with digit grouping (12345 becomes 12,345), wins_rate gains a percent
        // sign, and the VIP date is a dash when none is given.
        Assert.Equal(("01.02.2020", "12,345", "10", "70%", "-"), (m.lbl_date.text, m.lbl_coins.text, m.lbl_totalgames.text, m.lbl_winsrate.text, m.lbl_vipdate.text));
        Assert.True(m.buttons.Single(b => b.name == "editProfile").gameObject.activeSelf); // a guest edits
        Assert.Equal("+200 ali-veli 5-3", string.Join(",", m.gameListScroller.GetComponentsInChildren<GamesCell>().Select(c => c.id.text + " " + c.playerA.text + "-" + c.playerB.text + " " + c.score.text)));
        Text[] dice = m.dicesTable.GetComponentsInChildren<Text>();
        // The 21 unordered pairs total 30 + 20 × 10 = 230 throws, so 66 shows 30 and 30/230 ≈
        // %13.04, and a pair thrown 10 times shows %4.35.
        Assert.Equal(("30", "%13.04", "10", "%4.35"), (dice[0].text, dice[1].text, dice[2].text, dice[3].text));
        // The country list: a cell for each country; picking one sends it alone.
        Assert.Equal(Vars.Instance.countryNames.Count, m.countryListScroller.GetComponentsInChildren<CountryListCell>().Length);
        m.countryListScroller.GetComponentsInChildren<CountryListCell>().Single(c => c.countryName == "Germany").chk_select.GetComponent<Button>().onClick.Invoke();
        // Picking a country sends updateinfo with only the new code, without the other edit
        // fields.
        Assert.Equal(("updateinfo", "DE", false), (Api.GetUtfString("cmd"), Api.GetUtfString("c"), Api.ContainsKey("fn")));
        // The edit tab (a guest's): a one-letter first name and too big a picture (over 30000 characters): both are named and nothing is sent.
        m.inp_firstName.text = "A";
        // 22600 bytes encode to 30136 base64 characters, just over the 30000 limit; the text after
        // "{|}" names the image that receives the picture.
        Device.imagePicked(Convert.ToBase64String(new byte[22600]) + "{|}" + m.edit_user_picture.name);
        // The sent count is recorded so the failed submit can be shown to send nothing.
        int sent = Sfs.Sent.Count;
        m.btn_submit.onClick.Invoke();
        Run(0.5f);
        // The failure message lists every failing field, in this case both the first name and the
        // picture.
        Assert.Equal(T(Lang.Texts.feedbackFailed) + "\n(First Name, Picture)", Message);
        Assert.Equal(sent, Sfs.Sent.Count);
        // The device picks the picture; with no date picked, the birthday goes empty; then the date.
        m.inp_firstName.text = "Ayşe";
        string picture = Convert.ToBase64String(new byte[300]);
        Device.imagePicked(picture + "{|}" + m.edit_user_picture.name);
        m.btn_submit.onClick.Invoke();
        // Before any date is picked the birthday goes as an empty string.
        Assert.Equal("", Api.GetUtfString("bd"));
        Device.imagePicked(picture + "{|}" + m.edit_user_picture.name);
        m.birthdaySelected(new DateTime(1991, 7, 8));
        m.btn_submit.onClick.Invoke();
        Run(0.5f);
        // The fields not edited here keep the member's values from info, and the picture goes as
        // the same base64 text that was picked.
        Assert.Equal(("DE", "Ayşe", "Veli", "ali@x.tr", "male", "1991-07-08", picture), (Api.GetUtfString("c"), Api.GetUtfString("fn"),
            Api.GetUtfString("ln"), Api.GetUtfString("e"), Api.GetUtfString("g"), Api.GetUtfString("bd"), Api.GetUtfString("i")));
        Server("updateinfook", Obj());
        Run(0.5f);
        // The server's updateinfook answer removes the loading popup that the submit opened.
        Assert.DoesNotContain(PopupManager.popups, p => p && p.name == "Popup_Loading(Clone)");
    }

    [Fact]
    public void TheSettingsEditSendsAnEmptyBirthdayUntilADateIsPicked()
    {
        Start();
        Info();
        Popup_Settings s = PopupManager.popup_settings(Main.gameObject);
        Run(1.5f);
        Device.imagePicked(Convert.ToBase64String(new byte[300]) + "{|}" + s.edit_user_picture.name);
        s.btn_submit.onClick.Invoke();
        // The settings form is filled from the info answer, so first name and country come from
        // the member, while the birthday stays empty until picked.
        Assert.Equal(("Ali", "TR", ""), (Api.GetUtfString("fn"), Api.GetUtfString("c"), Api.GetUtfString("bd")));
    }

    // The server asks me back to my unfinished game with Rakip.
    static void Board()
    {
        User rakip = SmartFox.AddUser("Rakip", new SFSUserVariable("puan", 3000.0));
        // A two-player game room whose o variable names the opponent; the other variables are the
        // game's own.
        Room g = SmartFox.AddRoom("t_Rakip_1200", Constants.GROUP_PREFIX + "Acemi", true, 2, new SFSRoomVariable("gp", 3), new SFSRoomVariable("b", 100),
            new SFSRoomVariable("bl", 400), new SFSRoomVariable("o", "Rakip"), new SFSRoomVariable("gs", 0));
        SmartFox.JoinUser(rakip, g);
        // jg with the room name sends the client to the board, and Until waits for the board to
        // report showComplete.
        Server("jg", Obj(("t", g.Name)));
        Until(() => BoardScreenManager.Instance.showComplete);
    }

    [Fact]
    public void TheOpponentsProfileOpensFromTheBoard()
    {
        Start();
        Board();
        BoardScreenManager.Instance.btn_opponent.onClick.Invoke();
        // The opponent button asks userinfo for the opponent's username.
        Assert.Equal("userinfo Rakip", Sent("username"));
        Server("Api", Obj(("cmd", "userinfo"), ("member", Member.Replace("Ali Veli", "Rakip Bey"))));
        Popup_UserInfo u = Popup<Popup_UserInfo>();
        // The popup shows the member's wins and losses besides the fields shared with my profile.
        Assert.Equal(("Rakip Bey", "01.02.2020", "12,345", "10", "7", "3", "70%"), (u.lbl_name.text, u.lbl_date.text, u.lbl_coins.text, u.lbl_totalgames.text, u.lbl_wins.text, u.lbl_losses.text, u.lbl_winsrate.text));
    }

    [Fact]
    public void TheLanguageChangeRelabelsTheLocalizedTexts()
    {
        Start();
        // A language picker of the scene, over labels of the main screen.
        GameObject picker = new GameObject();
        picker.transform.SetParent(Main.transform, false);
        ChangeLanguage change = picker.AddComponent<ChangeLanguage>();
        // Children gives the picker child objects; the first two Text components get the localized
        // behaviours.
        Children(picker, "Text", "title", "button");
        Text[] labels = picker.GetComponentsInChildren<Text>();
        labels[0].gameObject.AddComponent<LocalizedText>().text = Lang.Texts.settings;
        LocalizedText upper = labels[1].gameObject.AddComponent<LocalizedText>();
        upper.text = Lang.Texts.feedback;
        upper.caseOption = LocalizedText.cases.Capitalized;
        LocalizedButton flagButton = labels[1].gameObject.AddComponent<LocalizedButton>();
        labels[1].gameObject.AddComponent<Image>();
        labels[1].gameObject.AddComponent<Button>();
        Run(0.1f);
        // In English the settings key reads "MY PROFILE" and the capitalized feedback key reads
        // "Feedback".
        Assert.Equal(("MY PROFILE", "Feedback"), (labels[0].text, labels[1].text));
        change.language = LocalizedString.Languages.tr;
        // refresh applies the language to every localized text and button under the picker,
        // including the flag button's sprite.
        change.refresh();
        Assert.Equal(("HESABIM", "Destek", flagButton.TR_base), (labels[0].text, labels[1].text, labels[1].GetComponent<Image>().sprite));
        Assert.Equal("Mesajınız için teşekkür ederiz.", T(Lang.Texts.yourMessageSended));
    }

    // The selector's pages are 1-based, onPageChanged's index 0-based, so page n is "board" + n; it stops at the ends.
    [Fact]
    public void TheChosenBoardIsSavedAndTheNextGameUsesIt()
    {
        Start();
        Popup_SelectBoard s = PopupManager.popup_selectBoard(Main.gameObject);
        Run(1);
        // With no choice made yet the active board is board1.
        Assert.Equal("board1", Vars.Instance.activeBoard);
        s.btn_next.onClick.Invoke();
        s.btn_next.onClick.Invoke();
        Run(0.5f);
        // Two presses reach the last page, saved as 3 with the scroller at its right end
        // (normalized 1).
        Assert.Equal(("board3", 3, 1f), (Vars.Instance.activeBoard, PlayerPrefs.GetInt("selectedBoard"), s.boardSelecScroller.scrollRect.horizontalNormalizedPosition));
        s.btn_next.onClick.Invoke();
        s.btn_prev.onClick.Invoke();
        Run(0.5f);
        // The extra next at the last page does nothing, so prev lands on board2 at the middle
        // (normalized 0.5).
        Assert.Equal(("board2", 2, 0.5f), (Vars.Instance.activeBoard, PlayerPrefs.GetInt("selectedBoard"), s.boardSelecScroller.scrollRect.horizontalNormalizedPosition));
        s.btn_submit.onClick.Invoke();
        Run(0.5f);
        Assert.Null(Popup<Popup_SelectBoard>());
        Board();
        // The next game builds its board from the chosen prefab, so its instance is board2(Clone).
        Assert.Equal("board2(Clone)", BoardScreenManager.Instance.boardAssets.name);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheContactFormClaimsThePrizeWithTheAddressOrForfeitsIt(bool forfeit)
    {
        Start();
        Vars.Instance.tournament_room = SmartFox.AddRoom("T7", "tournaments", false, 8, new SFSRoomVariable("pr", 1000.0), new SFSRoomVariable("na", 1));
        // Claiming the prize first asks for info so that the contact form can be pre-filled.
        PopupManager.popup_tournamentWinner("Ali", "ali", Vars.Instance.tournament_room, Main.onTournamentShare, Main.onTournamentClaim, Main.gameObject, true).btn_claim.onClick.Invoke();
        Run(0.5f);
        Assert.Equal("info", Api.GetUtfString("cmd"));
        Info();
        Popup_ContactForm f = Popup<Popup_ContactForm>();
        // Name and email come from the member; the country code TR gives Turkey and the calling
        // code +90.
        Assert.Equal(("Ali Veli", "ali@x.tr", "Turkey", "+90"), (f.inp_name.text, f.inp_email.text, f.lbl_country.text, f.txt_phone_prefix.text));
        if (forfeit)
        {
            f.btn_forfeit.onClick.Invoke();
            Run(0.5f);
            Assert.Equal(T(Lang.Texts.forfeitWarningMessage), Message);
            // Confirming the warning sends tw with forfeit set and no phone.
            PressPopup(0);
            // The expected tid 7 matches the number in the room name T7.
            Assert.Equal(("tw", true, 7, false), (Api.GetUtfString("cmd"), Api.GetBool("forfeit"), Api.GetInt("tid"), Api.ContainsKey("phone")));
            Server("Api", Obj(("cmd", "tw")));
            Assert.Null(Popup<Popup_ContactForm>());
            return;
        }
        // A country picked, and a search typed, while the list is still being built: the list holds only the matches.
        f.btn_changeCountry.onClick.Invoke();
        Run(0.1f);
        // The first cell is picked while the list is still being built, and the search is typed
        // after reopening it.
        f.countryCells[0].chk_select.GetComponent<Button>().onClick.Invoke();
        Run(0.1f);
        f.btn_changeCountry.onClick.Invoke();
        Run(0.1f);
        f.inp_country_search.text = "united";
        Run(0.5f);
        Assert.Equal("United Arab Emirates,United Kingdom,United States", string.Join(",", f.countryListScroller.GetComponentsInChildren<CountryListCell>().Select(c => c.countryName)));
        // Another country from the list: its name and calling code.
        f.countryCells.Single(c => c.countryName == "United Kingdom").chk_select.GetComponent<Button>().onClick.Invoke();
        // Picking a country sets its name and calling code and returns to the form panel.
        Assert.Equal(("United Kingdom", "+44", true), (f.lbl_country.text, f.txt_phone_prefix.text, f.panel_form.activeSelf));
        f.inp_address.text = "1 High St";
        f.inp_city.text = "London";
        f.inp_telephone.text = "7700 900";
        f.btn_submit.onClick.Invoke();
        Run(0.5f);
        // The phone goes as the calling code, a space and the typed number, and the country as its
        // two-letter code GB.
        Assert.Equal(("tw", "Ali Veli", "1 High St", "London", "+44 7700 900", "GB", "ali@x.tr", false, 7), (Api.GetUtfString("cmd"), Api.GetUtfString("name"),
            Api.GetUtfString("address"), Api.GetUtfString("city"), Api.GetUtfString("phone"), Api.GetUtfString("country"), Api.GetUtfString("email"), Api.GetBool("forfeit"), Api.GetInt("tid")));
        Server("Api", Obj(("cmd", "tw")));
        // The server's tw answer closes the form with a thank-you message.
        Assert.Equal(T(Lang.Texts.contactFormSubmitMessage), Message);
    }

    // The game's web API on this machine (the settings' host and HTTP port): it records each request and answers with the given text.
    static HttpListener WebApi(string answer, List<string> requests)
    {
        // Records run on the listener's thread, so the shared list is locked while adding.
        var http = Web(out int port, r => { lock (requests) requests.Add(r); return System.Text.Encoding.UTF8.GetBytes(answer); });
        // The client reads its HTTP port as a string from settings, so the listener's port is
        // written there.
        Vars.Instance.settings.httpPort = "" + port;
        return http;
    }

    [Fact]
    public void FeedbackChecksItsLengthsThenGoesToTheWebApiAndThanks()
    {
        Start();
        List<string> web = new List<string>();
        using HttpListener http = WebApi("<response><result>ok</result></response>", web);
        string label = Utils.capitalize(T(Lang.Texts.feedback));
        Main.sideMenu.buttonContainer.GetComponentsInChildren<SideMenuButton>().Single(b => b.label.text == label).button.onClick.Invoke();
        Run(0.5f);
        Popup_Feedback f = Popup<Popup_Feedback>();
        f.inp_name.text = "Ali";
        f.inp_email.text = "a@x.tr";
        f.inp_subject.text = "Dice";
        f.inp_message.text = "Hi";
        f.btn_send.onClick.Invoke();
        Run(0.5f);
        // Every field is filled, but "Hi" is too short, so the form shows the failure text.
        Assert.Equal(T(Lang.Texts.feedbackFailed), f.lbl_errorMessage.text);
        // The failed check sends no web request.
        Assert.Empty(web);
        f.inp_message.text = "Hello there";
        f.btn_send.onClick.Invoke();
        Run(1);
        Assert.Equal(T(Lang.Texts.yourMessageSended), Message);
        // The request body is XML with the username as fb_id, and the subject gains the app
        // version and platform.
        string xml = "<request> <fb_id>" + Vars.Instance.username + "</fb_id> <name>Ali</name> <email>a@x.tr</email> <subject>Dice (v" + Utils.getVersion() +
            " Android)</subject> <message>Hello there</message> </request>";
        // The whole XML goes URL-escaped in the data parameter of the feedback call.
        Assert.Equal("/api?cmd=feedback&data=" + Uri.EscapeDataString(xml), web.Single(r => r.StartsWith("/api")));
    }
}
