/*
 * Runs the slide-up profile screen. A one-time init, called from Update, wires the tabs, buttons
 * and inputs; show then fills the account, games, dice and edit panels from Vars.Instance data and
 * slides the screen into view. Tabs and panels are paired purely by GameObject name, and
 * lastClickedPanel records which panel to reopen after the country picker closes. The country list
 * is built one cell per Invoke tick, while a search rebuilds it in one pass. Submitting sends an
 * updateinfo request to the Api extension; close slides the screen down, destroys it and raises
 * closedProfileScreen.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MyProfileScreen : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared when the close animation finishes, so Instance is null once the
    /// screen has gone.
    /// </summary>
    private static MyProfileScreen instance;

    public MyProfileButton[] buttons;
    public GameObject[] panels;
    public Button btn_close;
    /// <summary>
    /// Name of the tab last shown. saveCountry reactivates the panel with this name after a country
    /// is picked.
    /// </summary>
    private string lastClickedPanel;

    public Text lbl_date;
    public Text lbl_vipdate;
    public Text lbl_coins;
    public Text lbl_totalgames;
    public Text lbl_wins;
    public Text lbl_losses;
    public Text lbl_winsrate;
    public Text lbl_rating;
    public Button btn_logout;
    public GameObject gameListScroller;
    public GameObject countryListScroller;
    public ScrollRect countryScrollRect;
    public PagedScroller boardSelecScroller;
    public Button btn_changeCountry;

    public Button edit_btn_changeCountry;
    public Button edit_btn_changePicture;
    public InputField inp_firstName;
    public InputField inp_lastName;
    public InputField inp_email;
    public Button inp_birthday;
    public Button btn_submit;
    public CheckBox chk_male;
    public CheckBox chk_female;
    public List<CountryListCell> countryCells;
    public InputField inp_countrySearch;
    public Button btn_countrySearch;
    public Image edit_user_picture;
    public GameObject dicesTable;
    public UserFlag edit_img_flag;
    /// <summary>
    /// Ensures Update calls init only once.
    /// </summary>
    bool initstarted = false;

    /// <summary>
    /// Country code chosen in this session. Once it is set, setCountry uses it in place of its
    /// argument.
    /// </summary>
    string changedCountry;
    /// <summary>
    /// Remains DateTime.MinValue until a date picker returns a date; submitClicked treats that
    /// value as no birthday chosen.
    /// </summary>
    System.DateTime selectedBirthdayDate;
    /// <summary>
    /// Raised at the very end of close, after the screen has been destroyed.
    /// </summary>
    public static System.Action closedProfileScreen;

    public static MyProfileScreen Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        initstarted = false;
    }

    void Update()
    {
        // init runs on the first frame in which buttons is assigned, and never again.
        if (buttons != null && !initstarted)
        {
            initstarted = true;
            init();
        }
    }

    public void init()
    {
        btn_close.onClick.AddListener(close);

        Vars.Instance.isMySettingsOpen = false;
        // Places the screen one full height below its visible spot, so that startShowing can slide
        // it up to y = 0.
        transform.localPosition = new Vector3(transform.localPosition.x, -GetComponent<RectTransform>().rect.height);

        //tab buttons
        foreach (MyProfileButton btn in buttons)
        {
            btn.button.onClick.AddListener(() => tabButtonClicked(btn));
            // Only the tab and the panel named myAccount start active.
            btn.setSelected(btn.name == "myAccount");
        }

        //tab panels
        foreach (GameObject panel in panels)
        {
            panel.SetActive(panel.name == "myAccount");
        }


        edit_btn_changePicture.onClick.RemoveAllListeners();
        edit_btn_changePicture.onClick.AddListener(changePictureClicked);
        // buttons must be non-empty here.
        lastClickedPanel = buttons[0].name;

        chk_male.addListener(maleFemaleClicked);
        chk_female.addListener(maleFemaleClicked);


        btn_changeCountry.onClick.RemoveAllListeners();
        btn_changeCountry.onClick.AddListener(changeCountryClicked);

        // The editProfile tab is shown only for guest accounts.
        if (!Utils.isGuest())
        {
            foreach (MyProfileButton btn in buttons)
            {
                if (btn.name == "editProfile")
                {
                    btn.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            foreach (MyProfileButton btn in buttons)
            {
                if (btn.name == "editProfile")
                {
                    btn.gameObject.SetActive(true);
                }
            }
        }

        edit_btn_changeCountry.onClick.RemoveAllListeners();
        edit_btn_changeCountry.onClick.AddListener(changeCountryClicked);

        btn_logout.onClick.RemoveAllListeners();
        btn_logout.onClick.AddListener(logoutClicked);

        btn_submit.onClick.RemoveAllListeners();
        btn_submit.onClick.AddListener(submitClicked);

        inp_birthday.onClick.RemoveAllListeners();
        inp_birthday.onClick.AddListener(birthdayClicked);

        btn_countrySearch.onClick.RemoveAllListeners();
        btn_countrySearch.onClick.AddListener(searchCountry);

        // Each change to the search text reruns searchCountry, which rebuilds the whole list.
        inp_countrySearch.onValueChanged.AddListener(searchChanged);

        MainScreenManager.Instance.myVarsUpdated();


        gameObject.SetActive(false);
        show();
    }
    void searchCountry()
    {
        string search = inp_countrySearch.text;
        string country = changedCountry;
        // Stops the incremental build begun by drawMemberInfo, so it cannot keep adding cells
        // while the list is rebuilt here.
        CancelInvoke("addCountryCell");

        foreach (CountryListCell c in countryCells)
            Destroy(c.gameObject);


        countryCells = new List<CountryListCell>();
        for (int i = 0; i < Vars.Instance.countryNames.Count; i++)
        {
            SimpleJSON.JSONNode node = Vars.Instance.countryNames[i];

            // Keeps a country only when its name starts with the search text, ignoring case. For
            // example, 'tu' keeps Turkey, and an empty search keeps every country.
            if (!node["name"].Value.ToLower().StartsWith(search.ToLower()))
                continue;


            GameObject go = Utils.addGameObject("CountryListCell", countryListScroller);
            CountryListCell cell = go.GetComponent<CountryListCell>();
            cell.setData(node);

            if (node["code"].Value == country)
                cell.setSelected(true);
            else
                cell.setSelected(false);

            cell.AddListener(saveCountry);
            countryCells.Add(cell);

        }

        foreach (CountryListCell cell in countryCells)
        {
            // Each cell's position in the filtered list sets its offset. For example, the third
            // match (index 2) with 40-unit-high cells sits at y = -80.
            int index = countryCells.FindIndex((CountryListCell obj) => obj == cell);

            cell.GetComponent<RectTransform>().localPosition = new Vector3(cell.transform.localPosition.x, -(index * Utils.sizeOf(cell.gameObject).height), 0);
        }

    }

    public void CenterToItem(RectTransform obj, float ss)
    {

        RectTransform content = countryScrollRect.GetComponent<RectTransform>();

        // Turns the item's anchored y into a normalized scroll value using a fixed 1000-unit span.
        // For example, with anchorMin.y 0 and an item at y -250: 250 / 1000 = 0.25, and 1 - 0.25
        // scrolls to 0.75.
        float objectPos = content.anchorMin.y - (obj.anchoredPosition.y);
        objectPos = objectPos / 1000;
        objectPos = Mathf.Clamp01(1 - objectPos);
        countryScrollRect.verticalNormalizedPosition = objectPos;

    }
    void searchChanged(string arg0)
    {
        searchCountry();
    }

    void setCountry(string country)
    {
        // The first call, from drawMemberInfo, seeds changedCountry with the member's stored
        // country; after that the chosen code overrides the argument.
        if (changedCountry != null)
        {
            country = changedCountry;
        }
        else
        {
            changedCountry = country;
        }

        edit_img_flag.setFlagImage(country);
        // Marks only the cells already under the scroller. Cells added later by addCountryCell set
        // their own selection from changedCountry.
        CountryListCell[] countryButtons = countryListScroller.GetComponentsInChildren<CountryListCell>();
        foreach (CountryListCell c in countryButtons)
        {
            SimpleJSON.JSONNode node = c.getData();

            if (node["code"].Value == country)
                c.setSelected(true);
            else
                c.setSelected(false);

        }

        MainScreenManager.Instance.myVarsUpdated();
    }
    void changeCountryClicked()
    {
        // Passes changedCountry to setCountry, which re-applies the current choice to the flag and
        // the cells before the picker opens.
        setCountry(changedCountry);

        // Shows only the selectCountry panel; the tab buttons keep their selection state.
        foreach (GameObject go in panels)
            if (go.name == "selectCountry")
                go.SetActive(true);
            else
                go.SetActive(false);
    }

    /// <summary>
    /// Sends an updateinfo request carrying only the country and sets onlyCountryUpdated. It then
    /// closes the picker and reopens the panel named by lastClickedPanel.
    /// </summary>
    void saveCountry(string code)
    {
        Vars.Instance.onlyCountryUpdated = true;
        Sfs2X.Entities.Data.SFSObject data = new Sfs2X.Entities.Data.SFSObject();
        data.PutUtfString("cmd", "updateinfo");
        data.PutUtfString("c", code);

        Utils.sendExtRequest("Api", data);
        // Stored before setCountry runs, so the new code takes precedence there.
        changedCountry = code;

        foreach (GameObject go in panels)
            if (go.name == "selectCountry")
                go.SetActive(false);

        foreach (GameObject go in panels)
            if (go.name == lastClickedPanel)
                go.SetActive(true);


        setCountry(changedCountry);
    }

    void logoutClicked()
    {
        close();
        MainScreenManager.Instance.OnLogout();
    }
    void changePictureClicked()
    {
        if (Utils.isAndroid()){
            // Hands the name of the picture Image's GameObject to the native picker. On platforms
            // other than Android and iOS, nothing happens.
            AndroidManager.Instance.pickImage(edit_user_picture.name);
        }

        if (Utils.isIos())
            IosPlugin.pickImage(edit_user_picture.name);
    }
    void submitClicked()
    {

        // The loading popup opened here is closed by showSubmitErrors when validation fails. After
        // a successful send, nothing in this method closes it.
        PopupManager.popup_loading(MainScreenManager.Instance.gameObject, true);

        string gender = null;
        // If both boxes are selected, female wins because it is checked last.
        if (chk_male.selected)
            gender = "male";
        if (chk_female.selected)
            gender = "female";

        // If no pending encoded image exists (null or shorter than 10 characters), the picture
        // currently shown is encoded instead.
        if (Vars.Instance.lastEncoded == null || Vars.Instance.lastEncoded.Length < 10)
        {
            Vars.Instance.lastEncoded = Utils.convertPictureToBase64(this.edit_user_picture);
        }

        string birthday = null;

        try {
            if (selectedBirthdayDate != System.DateTime.MinValue)
                birthday = string.Format("{0:yyyy-MM-dd}", selectedBirthdayDate);
        }
        catch (System.Exception) { }

        Sfs2X.Entities.Data.SFSObject data = new Sfs2X.Entities.Data.SFSObject();
        data.PutUtfString("cmd", "updateinfo");
        data.PutUtfString("c", changedCountry);

        List<string> errors = new List<string>();

        // The first name needs at least two characters. A shorter name adds its localized label to
        // the errors and is not sent.
        if (inp_firstName.text == null || inp_firstName.text.Length < 2)
        {
            errors.Add(LocalizedString.getText(Lang.Texts.firstName));
        }
        else
        {
            data.PutUtfString("fn", inp_firstName.text);
        }

        // Only null is skipped, so an empty last name or email is still sent.
        if (inp_lastName.text == null) { }
        else
        {
            data.PutUtfString("ln", inp_lastName.text);
        }


        if (inp_email.text == null) { }
        else
        {
            data.PutUtfString("e", inp_email.text);
        }

        if (gender == null) { }
        else
        {
            data.PutUtfString("g", gender);
        }

        if (birthday == null){ }
        else
        {
            data.PutUtfString("bd", birthday);
        }

        // The encoded picture must be 10 to 30000 characters long. For example, a 45000-character
        // string adds the picture error, and nothing is sent.
        if (Vars.Instance.lastEncoded == null || Vars.Instance.lastEncoded.Length < 10 || Vars.Instance.lastEncoded.Length > 30000)
        {
            errors.Add(LocalizedString.getText(Lang.Texts.picture));
        }
        else
        {
            data.PutUtfString("i", Vars.Instance.lastEncoded);
        }

        // A single error stops the whole request; none of the collected fields are sent.
        if (errors.Count > 0)
        {
            showSubmitErrors(errors);
            return;
        }
        else
        {
            if (birthday == null)
            {
                // When no birthday was chosen, an empty bd field is sent instead of omitting it.
                data.PutUtfString("bd", string.Empty);
            }



            Vars.Instance.onlyCountryUpdated = false;
            Utils.sendExtRequest("Api", data);
            // Clears the pending image, so the next submit encodes the picture then shown.
            Vars.Instance.lastEncoded = string.Empty;
        }

    }

    void birthdayClicked() {
        if (Utils.isAndroid())
            AndroidManager.Instance.showDatePicker(birthdaySelected);

        if (Utils.isIos())
            IosPlugin.showDatePicker(birthdaySelected);
    }

    /// <summary>
    /// Callback for both native date pickers. It stores the date for submitClicked and shows it as
    /// day/month/year.
    /// </summary>
    public void birthdaySelected(System.DateTime date  ) {
        selectedBirthdayDate = date;
        inp_birthday.GetComponentInChildren<Text>().text = string.Format("{0:dd/MM/yyyy}", date);
    }

    void showSubmitErrors(List<string> errors)
    {
        string str = string.Empty;

        foreach (string err in errors) {
            // Joins the errors with ', ' and then trims the trailing separator. For example,
            // [First name, Picture] becomes '(First name, Picture)'. submitClicked calls this only
            // with at least one error, so the Substring length is never negative.
            str += err + ", ";
        }

        str = "(" + str.Substring(0, str.Length - 2) + ")";

        PopupManager.closeLoading();
        PopupManager.popup_messageWithButton(LocalizedString.getText(Lang.Texts.feedbackFailed) + "\n" + str , null, null, MainScreenManager.Instance.gameObject, true);
    }

    /// <summary>
    /// Deselects both gender boxes whenever either one reports a click.
    /// </summary>
    void maleFemaleClicked()
    {
        chk_male.setSelected(false);
        chk_female.setSelected(false);
    }


    /// <summary>
    /// Called by name from show after a delay of 0.1 s.
    /// </summary>
    void myVarsUpdate()
    {
        MainScreenManager.Instance.myVarsUpdated();
    }
    void tabButtonClicked(MyProfileButton btn)
    {
        // Selects the clicked tab and deselects any other selected tab. It then shows only the
        // panel whose name matches the tab's name.
        lastClickedPanel = btn.name;

        if (!btn.selected)
            btn.toggle();

        foreach (MyProfileButton b in buttons)
            if (b != btn && b.selected)
                b.toggle();

        foreach (GameObject go in panels)
            if (go.name == btn.name)
                go.SetActive(true);
            else
                go.SetActive(false);
    }

    public void close()
    {
        // Main screen elements return at once, before the 0.3 s slide down has finished.
        MainScreenManager.Instance.showMainScreenElements(true);

        transform.DOLocalMoveY(-GetComponent<RectTransform>().rect.height, 0.3f).OnComplete(() =>
        {
            CancelInvoke("slideMilestone");
            Vars.Instance.isMySettingsOpen = false;
            gameObject.SetActive(false);
            // Cleared before Destroy so that Instance stops returning this screen;
            // closedProfileScreen runs after this teardown.
            instance = null;
            Destroy(gameObject);
            Utils.gc();
            closedProfileScreen();
        });
    }

    DG.Tweening.TweenCallback onShowComplete;
    public void show(DG.Tweening.TweenCallback complete = null)
    {
        gameObject.SetActive(true);
        Invoke("myVarsUpdate", 0.1f);
        // The top change-country button is shown only for guests.
        btn_changeCountry.gameObject.SetActive(Utils.isGuest());
        onShowComplete = complete;

        // Without member info, the screen stays active but is neither filled nor slid in; only the
        // loading popup is closed.
        if(Vars.Instance.info_member != null)
        {
            drawMemberInfo();
        }
        else
        {
            PopupManager.closeLoading();
            return;
        }



        // On the first open, the screen slides up through startShowing. If isMySettingsOpen is
        // already true, the slide is skipped and the show completes after 0.5 s.
        if (!Vars.Instance.isMySettingsOpen)
            Invoke("startShowing", 0);
        else
        {
            Invoke("showComplete", 0.5f);
        }

        Vars.Instance.isMySettingsOpen = true;

    }
    string country;
    private void drawMemberInfo()
    {
        MainScreenManager.Instance.myVarsUpdated();

        // The member's country is read before the panels are drawn, because drawEditPanel uses it
        // for the flag.
        country = Vars.Instance.info_member["country"].Value;

        drawAccountPanel();
        drawGamesPanel();
        drawDicesPanel();
        drawEditPanel();


        countryCells = new List<CountryListCell>();
        setCountry(country);

        // count indexes countryNames for addCountryCell, which adds one country per call: the
        // first after 0.1 s, the rest 0.01 s apart. Destroy is deferred to the end of the frame,
        // so the old cells disappear before new ones arrive.
        count = 0;
        for (int i = 0; i < countryListScroller.transform.childCount; i++)
        {
            Destroy(countryListScroller.transform.GetChild(i).gameObject);
        }

        Invoke("addCountryCell",0.1f);
    }

    int count;
    void addCountryCell()
    {
        // countryNames must be non-empty, since the entry at count is read before any bounds
        // check.
        SimpleJSON.JSONNode node = Vars.Instance.countryNames[count];

        // Entries whose code is rb, in any case, get no cell.
        if (node["code"].Value.ToLower() != "rb")
        {
            GameObject go = Utils.addGameObject("CountryListCell", countryListScroller);
            CountryListCell cell = go.GetComponent<CountryListCell>();
            cell.setData(node);

            if (node["code"].Value == changedCountry)
                cell.setSelected(true);
            else
                cell.setSelected(false);

            cell.AddListener(saveCountry);
            countryCells.Add(cell);
        }

        // Reschedules itself until index Count-1 has been handled. For example, 200 countries take
        // 200 calls, for count 0 to 199.
        if (count < Vars.Instance.countryNames.Count-1)
        {
            count++;
            Invoke("addCountryCell",0.01f);
        }
    }

    private void drawAccountPanel()
    {
        //register_date

        string regDateText = Vars.Instance.info_member["register_date"].Value;
        // register_date must be in dd.MM.yyyy format. Any other format makes ParseExact throw, and
        // the rest of the panel is not drawn.
        System.DateTime regDate = System.DateTime.ParseExact(regDateText, "dd.MM.yyyy", null);

        string dateString = string.Format("{0:dd/MMMM/yyyy}", regDateText);
        if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr)
        {
            dateString = regDate.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
        }
        else
        {
            dateString = regDate.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-GB"));
        }

        lbl_date.text = dateString;



        // Members who are not VIP see '-' instead of an end date.
        if (Utils.isVip())
        {

            string vipEndDateText = Vars.Instance.info_member["vip_enddate"].Value;
            System.DateTime vipEndDate = System.DateTime.ParseExact(vipEndDateText, "dd.MM.yyyy", null);

            dateString = string.Format("{0:dd/MMMM/yyyy}", vipEndDateText);
            if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr)
            {
                dateString = vipEndDate.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
            }
            else
            {
                dateString = vipEndDate.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-GB"));
            }

            lbl_vipdate.text = dateString;
        }
        else
        {
            lbl_vipdate.text = "-";
        }
        // JSONNode values are assigned to the labels through SimpleJSON's implicit string
        // conversion.
        lbl_losses.text = Vars.Instance.info_member["loses"];
        // coins must be an integer string, or int.Parse throws.
        lbl_coins.text = Utils.thousandSeperator(int.Parse(Vars.Instance.info_member["coins"]));
        // For example, a wins_rate of 57 is shown as 57%.
        lbl_winsrate.text = (string)Vars.Instance.info_member["wins_rate"] + "%";
        lbl_totalgames.text = Vars.Instance.info_member["total_games"];
        lbl_wins.text = Vars.Instance.info_member["wins"];
        lbl_rating.text = "" + Vars.Instance.myRating;
    }

    private void drawEditPanel()
    {
        edit_img_flag.setFlagImage(country);
        inp_firstName.text = Vars.Instance.info_member["first_name"].Value;
        inp_lastName.text = Vars.Instance.info_member["last_name"].Value;
        // A missing or malformed birthday (expected as yyyy-MM-dd) is ignored, and the button
        // label keeps its current text.
        try {
            string bday = Vars.Instance.info_member["birthday"].Value;
            System.DateTime bdate = System.DateTime.ParseExact(bday,"yyyy-MM-dd",null);
            inp_birthday.GetComponentInChildren<Text>().text = string.Format("{0:dd/MM/yyyy}", bdate);
        }
        catch (System.Exception e) { }

        string gender = null;
        string email = null;

        try {
            gender = Vars.Instance.info_member["gender"].Value;
            // Only the exact lowercase values male and female select a box.
            if (gender == "male")
                chk_male.setSelected(true);
            else if(gender == "female")
                chk_female.setSelected(true);
        }
        catch (System.Exception e) { }

        try
        {
            email = Vars.Instance.info_member["email"].Value;
            // The literal text null stands for no email on file.
            if (email != "null")
                inp_email.text = email;
        }
        catch (System.Exception e) { }

        // Loads the current user's picture at size 180 into the edit Image, which
        // changePictureClicked and submitClicked later use.
        GameManager.Instance.downloadImage(Utils.profilePictureUrl(GameManager.Instance.sfs.MySelf, 180), edit_user_picture, false, false);
    }

    private void drawGamesPanel()
    {
        // Old rows are destroyed at the end of the frame. One GamesCellNew row is then added per
        // info_games entry.
        for (int i = 0; i < gameListScroller.transform.childCount; i++)
        {
            Destroy(gameListScroller.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < Vars.Instance.info_games.Count; i++)
        {
            SimpleJSON.JSONNode node = Vars.Instance.info_games[i];

            GameObject go = Utils.addGameObject("GamesCellNew", gameListScroller);
            GamesCell cell = go.GetComponent<GamesCell>();


            // When won is 1, wonpuan is shown as a green gain; any other value shows it as a red
            // loss. For example, a wonpuan of 3 shows as +3 or -3.
            if (node["won"].Value == "1")
            {
                cell.id.text = "+" + node["wonpuan"].Value;
                cell.id.color = Color.green;
            }
            else
            {
                cell.id.color = Color.red;
                cell.id.text = "-" + node["wonpuan"].Value;
            }

            cell.playerA.text = node["player_a"].Value;
            cell.playerB.text = node["player_b"].Value;
            cell.date.text = node["start_date"].Value;
            cell.score.text = node["score"].Value;
        }
    }

    void drawDicesPanel()
    {
        // Walks all 21 unordered dice pairs from 66 down to 11. lowdice counts down to 1, then
        // highdice drops and lowdice restarts from it, giving 66, 65 … 61, 55, 54 … 11. The first
        // pass sums the roll counts, and the second pass fills the rows.
        int highdice = 6;
        int lowdice = 6;

        int totalScore = 0;
        for (int i = 0; i < 21; i++)
        {
            // Keys are dice followed by both digits, such as dice64. Every one of the 21 keys must
            // be present and numeric.
            int score = int.Parse(Vars.Instance.info_dicestats["dice" + highdice + lowdice]);
            totalScore += score;

            if (lowdice > 1)
                lowdice--;
            else
            {
                highdice--;
                lowdice = highdice;
            }
        }

        highdice = 6;
        lowdice = 6;
        for (int i = 0; i < 21; i++)
        {
            string dicename = highdice.ToString() + lowdice.ToString();

            string score = Vars.Instance.info_dicestats["dice" + highdice + lowdice];
            // Each pair's share of all rolls, to two decimals and prefixed with %. For example, 5
            // of 200 gives %2.50. A total of 0 yields NaN, and that text is replaced with 0.
            string percent = "%" + ((float)(int.Parse(score) * 100) / (float)totalScore).ToString("F2");
            percent = percent.Replace("NaN", "0");

            // Rows are found by GameObject names such as 64, and their labels by the names Text
            // and Text (1).
            RectTransform row = dicesTable.GetComponentsInChildren<RectTransform>().FirstOrDefault(go => go.name == dicename);
            row.GetComponentsInChildren<Text>().FirstOrDefault(textObj => textObj.name == "Text").text = score;
            row.GetComponentsInChildren<Text>().FirstOrDefault(textObj => textObj.name == "Text (1)").text = percent;

            if (lowdice > 1)
                lowdice--;
            else
            {
                highdice--;
                lowdice = highdice;
            }
        }
    }

    bool waitForSetup;
    void startShowing()
    {
        waitForSetup = false;
        // Slides from the offset set in init up to y = 0 over 0.3 s, then finishes through
        // showComplete.
        transform.DOLocalMoveY(0, 0.3f).OnComplete(() =>
        {
            Invoke("showComplete", 0);
        });
    }
    private void showComplete()
    {
        // Main screen elements are hidden only once the profile screen covers them; close shows
        // them again.
        MainScreenManager.Instance.showMainScreenElements(false);
        PopupManager.closeLoading();

        if (onShowComplete != null)
            onShowComplete();
    }
}
