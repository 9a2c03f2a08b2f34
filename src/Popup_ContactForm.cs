/*
 * Runs a contact form popup that sends name, address, city, phone, email and country with cmd "tw"
 * to the "Api" extension, or sends a forfeit request after a confirmation warning. A second panel
 * lists Vars.Instance.countryNames, filled one cell every 0.01 seconds by addCountryCell or all at
 * once by searchCountry. changedCountry holds the chosen country code, and setCountry keeps the
 * label, flag, phone prefix and cell highlights in line with it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using SimpleJSON;


public class Popup_ContactForm : MonoBehaviour
{
    public GameObject panel_form;
    public GameObject panel_country;
    public InputField inp_address;
    public InputField inp_city;
    public InputField inp_telephone;
    public InputField inp_email;
    public InputField inp_country_search;
    public Button btn_country_search;
    public Button btn_submit;
    public Button btn_forfeit;
    public Button btn_changeCountry;
    public Button btn_flag;
    public InputField inp_name;

    public UserFlag flag;
    public Text txt_phone_prefix;

    public GameObject countryListScroller;
    public ScrollRect countryScrollRect;
    public Button btn_back;
    public Text lbl_country;

    public List<CountryListCell> countryCells;

    private void Start()
    {
        GetComponent<Popup>().show();
        MainScreenManager.Instance.formIsActive = true;
        panel_form.SetActive(true);
        panel_country.SetActive(false);

        btn_flag.onClick.AddListener(changeCountryClicked);
        btn_changeCountry.onClick.AddListener(changeCountryClicked);
        btn_country_search.onClick.RemoveAllListeners();
        btn_country_search.onClick.AddListener(searchCountry);

        btn_submit.onClick.AddListener(submitClicked);
        btn_forfeit.onClick.AddListener(forfeitClicked);
        btn_back.onClick.AddListener(backClicked);

        inp_country_search.onValueChanged.AddListener(searchChanged);

        inp_name.text = Vars.Instance.info_member["first_name"].Value + " " + Vars.Instance.info_member["last_name"].Value;
        inp_email.text = Vars.Instance.info_member["email"].Value;

        var country = Vars.Instance.info_member["country"].Value;

        countryCells = new List<CountryListCell>();

        // changedCountry is still null on this first call, so setCountry takes the member's stored
        // country as the selection.
        setCountry(Vars.Instance.info_member["country"].Value);
        // count is how many cells the incremental loader has added, and zero starts it again from
        // the first country.
        count = 0;
    }

    int count;
    /// <summary>
    /// Adds the cell for countryNames[count] and highlights it if it matches changedCountry. It
    /// then calls itself again 0.01 seconds later until every country is added, so 200 countries
    /// take at least two seconds to fill.
    /// </summary>
    void addCountryCell()
    {
        if (count >= Vars.Instance.countryNames.Count)
        {return;}

        var node = Vars.Instance.countryNames[count];

        var go = Utils.addGameObject("CountryListCell", countryListScroller);
        var cell = go.GetComponent<CountryListCell>();
        cell.setData(node);
        if (node["code"].Value == changedCountry)
        {
            cell.setSelected(true);
        }
        else
        {
            cell.setSelected(false);
        }
        cell.AddListener(saveCountry);

        // If the country panel has been hidden, the new cell is not tracked in countryCells and
        // the chain stops without advancing count.
        if(panel_country.activeSelf)
            countryCells.Add(cell);
        else
            return;

        count++;

        if(count < Vars.Instance.countryNames.Count)
            Invoke("addCountryCell",0.01f);
    }

    void submitClicked()
    {
        PopupManager.popup_loading(MainScreenManager.Instance.gameObject, true);

        var obj = new SFSObject();
        obj.PutUtfString("cmd", "tw");
        obj.PutUtfString("name",inp_name.text);
        obj.PutUtfString("address", inp_address.text);
        obj.PutUtfString("city", inp_city.text);
        // The phone is sent as the prefix, a space, then the typed number, for example "+1
        // 5551234".
        obj.PutUtfString("phone", txt_phone_prefix.text + " " + inp_telephone.text);
        obj.PutUtfString("country", changedCountry);
        obj.PutUtfString("email", inp_email.text);
        obj.PutBool("forfeit", false);

        if (Vars.Instance.tournament_room != null)
        {
            // The tournament id is the room name with every "T" removed, so "T42" gives 42.
            // int.Parse throws if anything other than digits remains, and 0 is sent when there is
            // no tournament room.
            obj.PutInt("tid", int.Parse(Vars.Instance.tournament_room.Name.Replace("T", string.Empty)));
        }
        else
        {

            obj.PutInt("tid", 0);
        }


        Utils.sendExtRequest("Api", obj);

        MainScreenManager.Instance.formIsActive = false;
    }
    
    void forfeitApprove()
    {
        Vars.Instance.forfeitClicked = true;

        PopupManager.popup_loading(MainScreenManager.Instance.gameObject, true);

        var obj = new SFSObject();
        obj.PutUtfString("cmd", "tw");
        obj.PutBool("forfeit", true);

        if (Vars.Instance.tournament_room != null)
        {
            obj.PutInt("tid", int.Parse(Vars.Instance.tournament_room.Name.Replace("T", string.Empty)));
        }
        else
        {

            obj.PutInt("tid", 0);
        }

        Utils.sendExtRequest("Api", obj);

        MainScreenManager.Instance.formIsActive = false;
    }
    void forfeitCancel()
    {

    }
    void forfeitClicked()
    {
        // On confirm the warning calls forfeitApprove. On cancel it calls the empty forfeitCancel,
        // which leaves the form open.
        PopupManager.popup_warningWithTwoButton(LocalizedString.getText(Lang.Texts.forfeitWarningMessage),forfeitApprove,forfeitCancel,MainScreenManager.Instance.gameObject,true);
    }

    void searchChanged(string arg0)
    {
        searchCountry();
    }

    void searchCountry()
    {
        var searchQuery = inp_country_search.text;
        var selected = changedCountry;
        // Stops the incremental loader so it cannot append cells to the filtered results; count is
        // left unchanged.
        CancelInvoke("addCountryCell");

        foreach(var item in countryCells)
        {
            Destroy(item.gameObject);
        }
        countryCells = new List<CountryListCell>();

        for (int i = 0; i < Vars.Instance.countryNames.Count; i++)
        {
            var node = Vars.Instance.countryNames[i];

            // Matches the start of the country name without regard to case, so "ger" matches
            // "Germany", and an empty query matches every country.
            if (node["name"].Value.ToLower().StartsWith(searchQuery.ToLower()))
            {
                var go  = Utils.addGameObject("CountryListCell", countryListScroller);
                var cell = go.GetComponent<CountryListCell>();
                cell.setData(node);
                if (node["code"].Value == selected) {
                    cell.setSelected(true);
                }
                else
                {
                    cell.setSelected(false);
                }
                cell.AddListener(saveCountry);
                countryCells.Add(cell);
            }
        }
    
    }


	void Update()
	{
	}



	/// <summary>
	/// Once changedCountry is set, the argument is ignored and the stored selection is used
	/// instead; only a call made while changedCountry is null takes the argument.
	/// </summary>
	void setCountry(string country)
	{
        if (changedCountry != null)
        {
            country = changedCountry;
        }
        else
        {
            changedCountry = country;
        }

		lbl_country.text = Utils.countryNameByCode(country);
		flag.setFlagImage (country);

		var callingCodes = JSON.Parse(Constants.callingCodes);
		// The prefix is "+" followed by the calling code stored under this country code in
		// Constants.callingCodes.
		txt_phone_prefix.text = 	"+" + (string)callingCodes[country];
        var childs = countryListScroller.GetComponentsInChildren<CountryListCell>();
        foreach(var c in childs)
        {
            var node = c.getData();
            if(node["code"].Value == country)
            {
                c.setSelected(true);
            }
            else
            {
                c.setSelected(false);
            }
        }
	}

	string changedCountry;

	void changeCountryClicked()
	{
        setCountry(changedCountry);

		panel_form.SetActive (false);
		panel_country.SetActive (true);
		addCountryCell ();
	}

	void backClicked()
	{
        foreach (var item in countryCells)
        {
            Destroy(item.gameObject);
        }
        countryCells = new List<CountryListCell>();
        // Resetting count and cancelling the pending Invoke lets the next opening rebuild the list
        // from the first country.
        count = 0;
        CancelInvoke("addCountryCell");

		panel_form.SetActive (true);
		panel_country.SetActive (false);
	}

	void saveCountry(string code)
	{
        foreach (var item in countryCells)
        {
            Destroy(item.gameObject);
        }
        countryCells = new List<CountryListCell>();
        count = 0;
        CancelInvoke("addCountryCell");
        // changedCountry must be assigned before setCountry runs, otherwise setCountry would keep
        // showing the previous code.
        Vars.Instance.onlyCountryUpdated = true;
        changedCountry = code;
		panel_form.SetActive (true);
		panel_country.SetActive (false);
		setCountry (changedCountry);
	}
}
