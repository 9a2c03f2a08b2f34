/*
 * Drives a settings popup whose tabbed panels cover account details, profile editing, board choice
 * and country selection. A second after Start, the startup coroutine wires every button, fills the
 * panels from the member, game and dice data held in Vars, and shows the popup. The chosen country
 * lives in changedCountry, which setCountry, the list cells and both update requests read.
 * lastClickedPanel remembers which tab to return to after a country is picked. Profile edits and
 * country picks go to the server as "updateinfo" requests, and the static updateComplete then
 * decides whether to close the popups.
 */
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Popup_Settings : MonoBehaviour
{
    /// <summary>
    /// Tab buttons. Each one's GameObject name must equal the name of the panel it opens, because
    /// buttonClicked matches them by name. The tab at index 4 is wired only for guests.
    /// </summary>
    public SettingsButton[] buttons;
    /// <summary>
    /// Content panels, matched by GameObject name. The code also switches directly to the panels
    /// named "myAccount" and "selectCountry".
    /// </summary>
    public GameObject[] panels;
    //myAccount
    public Text lbl_name;
    public Text lbl_date;
    public Text lbl_vipdate;
    public Image user_picture;
    public Text lbl_coins;
    public Text lbl_totalgames;
    public Text lbl_wins;
    public Text lbl_losses;
    public Text lbl_winsrate;
    public Button btn_logout;
    public GameObject gameListScroller;
    public GameObject diceStatsScroller;
    public GameObject countryListScroller;
    public ScrollRect countryScrollRect;
    //selectBoard
    public PagedScroller boardSelecScroller = null;
    //myAccount
    public Text lbl_country;
    public UserFlag img_flag;
    public Button btn_changeCountry;
    public UserPicture userPicture;
    //editProfile
    public Image edit_user_picture;
    public UserPicture edit_userPicture;
    public Text edit_lbl_country;
    public UserFlag edit_img_flag;
    public Button edit_btn_changeCountry;
    public Button edit_btn_changePicture;
    public InputField inp_firstName;
    public InputField inp_lastName;
    public InputField inp_email;
    public Button inp_birthday;
    public Button btn_submit;
    public CheckBox chk_male;
    public CheckBox chk_female;
    //selectCountry
    public List<CountryListCell> countryCells;
    public InputField inp_countrySearch;
    public Button btn_countrySearch;
    /// <summary>
    /// Country code chosen in this popup. It is null until setCountry first stores the member's
    /// country, and after that setCountry shows this value instead of its argument.
    /// </summary>
    string changedCountry;

    /// <summary>
    /// Index into Vars.Instance.countryNames of the next cell that addCountryCell will build.
    /// </summary>
    int count = 0;

    IEnumerator startWithCoroutine()
    {
        // Nothing below runs until one second after Start, so the popup appears no earlier than
        // that.
        yield return new WaitForSeconds(1);
        userPicture.checkVip();
        edit_userPicture.checkVip();

        // Gives the edit picture a fresh unique name, which changePictureClicked passes to the
        // native image picker.
        edit_user_picture.name = System.Guid.NewGuid().ToString();
        // Listeners are cleared before each AddListener so that running this again does not stack
        // duplicate handlers.
        buttons[0].GetComponent<Button>().onClick.RemoveAllListeners();
        buttons[0].GetComponent<Button>().onClick.AddListener(() => { buttonClicked(buttons[0]); });
        buttons[1].GetComponent<Button>().onClick.RemoveAllListeners();
        buttons[1].GetComponent<Button>().onClick.AddListener(() => { buttonClicked(buttons[1]); });
        buttons[2].GetComponent<Button>().onClick.RemoveAllListeners();
        buttons[2].GetComponent<Button>().onClick.AddListener(() => { buttonClicked(buttons[2]); });
        buttons[3].GetComponent<Button>().onClick.RemoveAllListeners();
        buttons[3].GetComponent<Button>().onClick.AddListener(() => { buttonClicked(buttons[3]); });
        buttons[4].GetComponent<Button>().onClick.RemoveAllListeners();
        edit_btn_changePicture.onClick.RemoveAllListeners();
        edit_btn_changePicture.onClick.AddListener(changePictureClicked);
        // Until a tab is clicked, picking a country returns to the first tab's panel.
        lastClickedPanel = buttons[0].name;
        chk_male.addListener(maleFemaleClicked);
        chk_female.addListener(maleFemaleClicked);
        btn_changeCountry.onClick.RemoveAllListeners();
        

        // Members get a country button on the account panel and lose tab 4. Guests get the
        // reverse, with tab 4 wired like the other tabs.
        if (Utils.isGuest() == false)
        {
            btn_changeCountry.onClick.AddListener(changeCountryClicked);
            buttons[4].gameObject.SetActive(false);
        }
        else
        {
            btn_changeCountry.gameObject.SetActive(false);
            buttons[4].GetComponent<Button>().onClick.AddListener(() => { buttonClicked(buttons[4]); });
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
        // The list is refiltered on every edit of the search box, not only when the search button
        // is pressed.
        inp_countrySearch.onValueChanged.AddListener(searchChanged);

        // If member info has not been loaded, the panels stay unfilled but the popup is still
        // shown.
        if(Vars.Instance.info_member!=null)
            drawMemberInfo();
        GetComponent<Popup>().show();
      
    }

    /// <summary>
    /// Fills the panels from Vars.Instance: account labels and edit fields from info_member, one
    /// row per entry of info_games, and 21 dice statistic rows. It then opens myAccount, hooks up
    /// the board pager, applies the member's country and starts building the country list one cell
    /// at a time.
    /// </summary>
    void drawMemberInfo()
    {
        string date = Vars.Instance.info_member["register_date"].Value;
        // register_date is parsed as day.month.year and reformatted with a culture chosen by the
        // UI language, tr-TR for Turkish and en-GB otherwise.
        DateTime regDate = DateTime.ParseExact(date, "dd.MM.yyyy", null);
        string shownDateFrom = string.Format("{0:dd/MMMM/yyyy}", date);

        if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr)
            shownDateFrom = regDate.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
        else
            shownDateFrom = regDate.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-GB"));

        lbl_vipdate.text = shownDateFrom;
        lbl_date.text = shownDateFrom;
        lbl_name.text = Vars.Instance.info_member["name"];
        lbl_losses.text = Vars.Instance.info_member["loses"];
        lbl_coins.text = Utils.thousandSeperator(int.Parse(Vars.Instance.info_member["coins"]));
        lbl_winsrate.text = (string)Vars.Instance.info_member["wins_rate"] + "%";
        lbl_totalgames.text = Vars.Instance.info_member["total_games"];
        lbl_wins.text = Vars.Instance.info_member["wins"];
        inp_firstName.text = Vars.Instance.info_member["first_name"].Value;
        inp_lastName.text = Vars.Instance.info_member["last_name"].Value;
        // The birthday arrives as yyyy-MM-dd and is shown as dd/MM/yyyy. A missing or malformed
        // value leaves the button text unchanged because the exception is swallowed.
        try
        {
            string birthdayText = Vars.Instance.info_member["birthday"].Value;
            DateTime birthday = DateTime.ParseExact(birthdayText, "yyyy-MM-dd", null);
            inp_birthday.GetComponentInChildren<Text>().text = string.Format("{0:dd/MM/yyyy}", birthday);
        }
        catch (Exception e) { }
        string gender = null;
        string email = null;
        try
        {
            gender = Vars.Instance.info_member["gender"].Value;
            if (gender == "male")
                chk_male.setSelected(true);
            else if (gender == "female")
                chk_female.setSelected(true);
        }
        catch (Exception e) { }

        try
        {
            email = Vars.Instance.info_member["email"].Value;
            // A stored value equal to the literal text "null" is not copied into the email field.
            if (email != "null")
                inp_email.text = email;
        }
        catch (Exception e) { }

        //VIP
        if(Utils.isVip())
        {
            // For VIP members, the label set earlier to the registration date is replaced with
            // vip_enddate, parsed and formatted the same way. Other members see "-".
            date = Vars.Instance.info_member["vip_enddate"].Value;
            regDate = DateTime.ParseExact(date, "dd.MM.yyyy", null);
            shownDateFrom = string.Format("{0:dd/MMMM/yyyy}", date);

            if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr)
                shownDateFrom = regDate.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("tr-TR"));
            else
                shownDateFrom = regDate.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CreateSpecificCulture("en-GB"));

            lbl_vipdate.text = shownDateFrom;
        }
        else
        {
            lbl_vipdate.text = "-";
        }
        // Both the account picture and the edit picture load from the current SmartFox user's
        // profile picture URL.
        GameManager.Instance.downloadImage(Utils.profilePictureUrl(GameManager.Instance.sfs.MySelf), user_picture);
        GameManager.Instance.downloadImage(Utils.profilePictureUrl(GameManager.Instance.sfs.MySelf), edit_user_picture);
        for (int i = 0; i < Vars.Instance.info_games.Count; i++)
        {
            JSONNode item = Vars.Instance.info_games[i];
            GameObject gameobject = Utils.addGameObject("GamesCell", gameListScroller);
            GamesCell cell = gameobject.GetComponent<GamesCell>();
            cell.id.text = item["game_id"];
            cell.playerA.text = item["player_a"];
            cell.playerB.text = item["player_b"];
            cell.date.text = item["start_date"];
            cell.score.text = item["score"];
        }
        // The dice walk visits every unordered pair exactly once, from 6-6 down to 1-1: 6-6, 6-5 …
        // 6-1, then 5-5 … 5-1, and so on. That gives 6+5+4+3+2+1 = 21 pairs, each read from a key
        // such as "dice65".
        int pip1 = 6;
        int pip2 = 6;

        // The first pass only totals the 21 counts, so that the second pass can turn each count
        // into a share of the total.
        int sum = 0;
        for (int i = 0; i < 21; i++)
        {
            int val = int.Parse(Vars.Instance.info_dicestats["dice" + pip1 + pip2]);
            sum += val;
            if (pip2 > 1)
            {
                pip2--;
            }
            else
            {
                // When the second die reaches 1, the first die drops by one and the second
                // restarts at the same value, so 6-1 is followed by 5-5.
                pip1--;
                pip2 = pip1;
            }
        }
        // The second pass repeats the same walk and creates one cell per pair.
        pip1 = 6;
        pip2 = 6;
        for (int i = 0; i < 21; i++)
        {
            GameObject gameobject = Utils.addGameObject("DiceStatsCell", diceStatsScroller);
            DiceStatsCell cell = gameobject.GetComponent<DiceStatsCell>();
            cell.setDice(pip1, pip2);
            cell.count.text = Vars.Instance.info_dicestats["dice" + pip1 + pip2];
            // The share is count × 100 / sum, shown to two decimals. For example, 3 of 12 rolls
            // gives "%25.00".
            cell.percentage.text = "%" + ((float)(int.Parse(cell.count.text) * 100) / (float)sum).ToString("F2");
            // When every count is zero the division is 0/0, giving NaN, and the text becomes "%0".
            cell.percentage.text = cell.percentage.text.Replace("NaN", "0");
            if (pip2 > 1)
            {
                pip2--;
            }
            else
            {
                pip1--;
                pip2 = pip1;
            }
        }
        // After drawing, only the account panel is visible.
        foreach (GameObject p in panels)
        {
            if (p.name == "myAccount")
                p.SetActive(true);
            else
                p.SetActive(false);
        }

        //selectBoard
        boardSelecScroller.onPageChanged = new Action<int>(onBoardSelectChanged);
        // Page changes save the chosen board, and creation scrolls back to the saved one (see
        // onBoardSelectChanged and onBoardSelectCreated).
        boardSelecScroller.onCreated = new Action(onBoardSelectCreated);

        string country = Vars.Instance.info_member["country"];
        countryCells = new List<CountryListCell>();
        // If no country has been chosen yet, setCountry stores the member's country as
        // changedCountry.
        setCountry(country);
        count = 0;
        // Country cells are created one at a time through Invoke rather than in a single loop,
        // starting 0.1 s from now.
        Invoke("addCountryCell", 0.1f);
    }

    /// <summary>
    /// Builds the cell at index count, marks it selected if its code equals changedCountry and
    /// hooks it to saveCountry. It then schedules itself 0.01 s later until the last entry of
    /// countryNames is built. searchCountry cancels this chain.
    /// </summary>
    void addCountryCell()
    {
        JSONNode item = Vars.Instance.countryNames[count];
        GameObject cgameobject = Utils.addGameObject("CountryListCell", countryListScroller);
        CountryListCell cell = cgameobject.GetComponent<CountryListCell>();
        cell.setData(item);
        if (item["code"].Value == changedCountry)
            cell.setSelected(true);
        else
            cell.setSelected(false);
        cell.AddListener(saveCountry);
        countryCells.Add(cell);
        if (count < Vars.Instance.countryNames.Count - 1)
        {
            count++;
            Invoke("addCountryCell", 0.01f);
        }
    }

    /// <summary>
    /// On platforms that are neither Android nor iOS, this does nothing.
    /// </summary>
    private void changePictureClicked()
    {
        if (Utils.isAndroid())
        {
            AndroidManager.Instance.pickImage(edit_user_picture.name);
        }
        if (Utils.isIos())
        {
            IosPlugin.pickImage(edit_user_picture.name);
        }
    }

    /// <summary>
    /// Validates the edit form and sends an "updateinfo" request with country, names, email,
    /// gender, birthday and picture. A first name shorter than 2 characters, or an encoded picture
    /// outside 10 to 30000 characters, aborts with an error popup. Otherwise the request is sent
    /// and lastEncoded is cleared.
    /// </summary>
    private void submitClicked()
    {
        PopupManager.popup_loading(MainScreenManager.Instance.gameObject);
        string gender = null;
        // If both boxes are selected, female wins because it is checked last.
        if (chk_male.selected)
            gender = "male";
        if (chk_female.selected)
            gender = "female";

        // A missing or very short stored encoding is replaced by encoding the current edit
        // picture.
        if (Vars.Instance.lastEncoded == null || Vars.Instance.lastEncoded.Length < 10)
        {
            Vars.Instance.lastEncoded = Utils.convertPictureToBase64(edit_user_picture);     //encode uploaded image
        }

        string date = null;
        try
        {
            // DateTime.MinValue means no date was picked in this popup, so date stays null.
            if (selectedBirthdayDate != DateTime.MinValue)
                date = string.Format("{0:yyyy-MM-dd}", selectedBirthdayDate);
        }
        catch (Exception e) { }

        //send update
        SFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "updateinfo");
        obj.PutUtfString("c", changedCountry);

        List<string> errors = new List<string>();
        if (inp_firstName.text == null || inp_firstName.text.Length<2)
        {
            errors.Add(LocalizedString.getText(Lang.Texts.firstName));
        }
        else
        {
            obj.PutUtfString("fn", inp_firstName.text);
        }
        // Last name, email, gender and birthday are optional: a null value is simply left out of
        // the request.
        if (inp_lastName.text == null)
        {
        }
        else
        {
            obj.PutUtfString("ln", inp_lastName.text);
        }
        if (inp_email.text == null)
        {
        }
        else
        {
            obj.PutUtfString("e", inp_email.text);
        }
        if (gender == null)
        {
        }
        else
        {
            obj.PutUtfString("g", gender);
        }
        if (date == null)
        {
        }
        else
        {
            obj.PutUtfString("bd", date);
        }
        // For example, a 35000-character encoding adds the picture error and blocks the request.
        if (Vars.Instance.lastEncoded == null || Vars.Instance.lastEncoded.Length<10 || Vars.Instance.lastEncoded.Length>30000)
        {
            errors.Add(LocalizedString.getText(Lang.Texts.picture));
        }
        else
        {
            obj.PutUtfString("i", Vars.Instance.lastEncoded);
        }
        if (errors.Count > 0)
        {
            showSubmitErrors(errors);
            return;
        }
        // With no picked date, an empty "bd" is sent, but only once validation has passed.
        if (date == null)
            obj.PutUtfString("bd", "");

        // Marks this as a full profile update, so updateComplete will close the popups.
        Vars.Instance.onlyCountryUpdated = false;
        Utils.sendExtRequest("Api", obj);
        // Cleared so that the next submit re-encodes the picture.
        Vars.Instance.lastEncoded = "";
    }

    void birthdayClicked()
    {
        if (Utils.isAndroid())
        {
            AndroidManager.Instance.showDatePicker(birthdaySelected);
        }
        if (Utils.isIos())
        {
            IosPlugin.showDatePicker(birthdaySelected);
        }
    }
    /// <summary>
    /// Holds DateTime.MinValue until birthdaySelected runs.
    /// </summary>
    DateTime selectedBirthdayDate;
    /// <summary>
    /// Callback passed to the native date pickers. It stores the date for submitClicked and shows
    /// it as dd/MM/yyyy.
    /// </summary>
    public void birthdaySelected(DateTime date)
    {
        selectedBirthdayDate = date;
        inp_birthday.GetComponentInChildren<Text>().text = string.Format("{0:dd/MM/yyyy}", date);
    }
    /// <summary>
    /// Joins the messages into a parenthesised comma list, so ["First name", "Picture"] becomes
    /// "(First name, Picture)". It then closes the loading popup opened by submitClicked and shows
    /// a failure message. It is only called with at least one error, so there is always a trailing
    /// ", " to trim.
    /// </summary>
    void showSubmitErrors(List<string>errors)
    {
        string err = string.Empty;
        foreach (var item in errors)
        {
            err += item + ", ";
        }
        err = "("+err.Substring(0, err.Length - 2) + ")";
        PopupManager.closeLoading();
        PopupManager.popup_messageWithButton(LocalizedString.getText(Lang.Texts.feedbackFailed) + "\n"+err, null, null, MainScreenManager.Instance.gameObject);
    }

    /// <summary>
    /// Clears both gender boxes whenever either one reports a click.
    /// </summary>
    void maleFemaleClicked()
    {
        chk_male.setSelected(false);
        chk_female.setSelected(false);
    }

    private void Start()
    {
        StartCoroutine("startWithCoroutine");
    }

    /// <summary>
    /// Applies a country code to the labels, flags and any list cells already built. Once
    /// changedCountry is set it overrides the argument, so the first call fixes the member's
    /// country and later calls redraw the stored choice.
    /// </summary>
    void setCountry(string country)
    {
        if (changedCountry != null)
            country = changedCountry;
        else
            changedCountry = country;
        lbl_country.text = Utils.countryNameByCode(country);
        img_flag.setFlagImage(country);
        edit_lbl_country.text = Utils.countryNameByCode(country);
        edit_img_flag.setFlagImage(country);

        // Only cells created so far are updated here; cells built later by addCountryCell check
        // changedCountry themselves.
        CountryListCell[] cells = countryListScroller.GetComponentsInChildren<CountryListCell>();
        foreach (var item in cells)
        {
            JSONNode node = item.getData();
            if (node["code"].Value == country)
                item.setSelected(true);
            else
                item.setSelected(false);
        }
       
    }

    /// <summary>
    /// Name of the last tab clicked, used to return there after choosing a country.
    /// </summary>
    string lastClickedPanel { get; set; }

    /// <summary>
    /// Shared by the account and edit country buttons. It redraws the current choice, then shows
    /// selectCountry and hides every other panel.
    /// </summary>
    private void changeCountryClicked()
    {
        setCountry(changedCountry);
        foreach (var item in panels)
        {
            if (item.name == "selectCountry")
                item.SetActive(true);
            else
                item.SetActive(false);
        }
    }

    /// <summary>
    /// Sends a country-only "updateinfo" request for the picked code and stores it as
    /// changedCountry. It then closes selectCountry, reopens the panel named by lastClickedPanel,
    /// and redraws the labels, flags and cell selection.
    /// </summary>
    private void saveCountry(string code)
    {
        // Tells updateComplete to keep the popups open after this request.
        Vars.Instance.onlyCountryUpdated = true;
        //send request
        SFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "updateinfo");
        obj.PutUtfString("c", code);
        Utils.sendExtRequest("Api", obj);
        changedCountry = code;

        foreach (var item in panels)
        {
            if (item.name == "selectCountry")
                item.SetActive(false);
        }

        foreach (var item in panels)
        {
            if (item.name == lastClickedPanel)
                item.SetActive(true);
        }

        setCountry(changedCountry);
    }

    private void logoutClicked()
    {
        MainScreenManager.Instance.OnLogout();
        return;
    }

    private void onBoardSelectCreated()
    {
        boardSelecScroller.scrollToPage(PlayerPrefs.GetInt("selectedBoard"), false);
    }
    /// <summary>
    /// Pages are zero-based and boards one-based: page 0 selects "board1" and saves 1.
    /// </summary>
    private void onBoardSelectChanged(int page)
    {
        Vars.Instance.activeBoard = "board" + (page + 1);
        PlayerPrefs.SetInt("selectedBoard", (page + 1));
    }

    /// <summary>
    /// Selects the clicked tab, deselects every other selected tab and shows only the panel with
    /// the same name. It also reloads the edit picture when editProfile opens.
    /// </summary>
    private void buttonClicked(SettingsButton btn)
    {
        lastClickedPanel = btn.name;
        if(btn.selected==false)
            btn.toggle();

        foreach (var item in buttons)
        {
            if (item != btn)
            {
                if(item.selected == true)
                    item.toggle();
            }
        }
        foreach (var item in panels)
        {
            if (item.name == btn.name)
                item.SetActive(true);
            else
                item.SetActive(false);
        }
        if (btn.name == "editProfile")
        {
            GameManager.Instance.downloadImage(Utils.profilePictureUrl(GameManager.Instance.sfs.MySelf), edit_user_picture);
        }
    }

    /// <summary>
    /// Closes the popups after a full profile submit, but not after a country-only change.
    /// </summary>
    public static void updateComplete()
    {
        if (!Vars.Instance.onlyCountryUpdated)
            PopupManager.closePops();
    }

    /// <summary>
    /// Rebuilds the list with names starting with the search text, ignoring case. An empty search
    /// shows every country. Matching highlights changedCountry.
    /// </summary>
    void searchCountry()
    {
        string inputsearch = inp_countrySearch.text;
        string currentcountry = changedCountry;
        // Pending addCountryCell calls are cancelled first, so the gradual build cannot append
        // unfiltered cells after the search result.
        CancelInvoke("addCountryCell");
        foreach (CountryListCell c in countryCells)
        {
            Destroy(c.gameObject);
        }
        countryCells = new List<CountryListCell>();
        for (int i = 0; i < Vars.Instance.countryNames.Count; i++)
        {
            JSONNode item = Vars.Instance.countryNames[i];
            if(item["name"].Value.ToLower().StartsWith(inputsearch.ToLower()))
            {
                GameObject cgameobject = Utils.addGameObject("CountryListCell", countryListScroller);
                CountryListCell cell = cgameobject.GetComponent<CountryListCell>();
                cell.setData(item);
                if (item["code"].Value == currentcountry)
                {
                    cell.setSelected(true);
                }
                else
                    cell.setSelected(false);
                cell.AddListener(saveCountry);
                countryCells.Add(cell);
            }
        }
    }

    /// <summary>
    /// Maps an item's vertical offset to a normalized scroll position. With anchorMin.y 0 and an
    /// item at y −250, f is 250/1000 = 0.25 and the position becomes 0.75. Offsets of 1000 or more
    /// clamp to 0.
    /// </summary>
    public void CenterToItem(RectTransform obj, float ss)
    {
        RectTransform content = countryScrollRect.GetComponent<RectTransform>();
        float f = content.anchorMin.y - obj.anchoredPosition.y;
        f = f / (1000);
        f = Mathf.Clamp01(1 - f);

        countryScrollRect.verticalNormalizedPosition = f;
    }

    /// <summary>
    /// Ignores the passed text and reads the input field directly.
    /// </summary>
    private void searchChanged(string arg0)
    {
        searchCountry();
    }
}
