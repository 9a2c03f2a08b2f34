/*
 * Binds one country JSON record to a checkbox row with a flag image. The name becomes the label
 * and the code picks the flag. When the checkbox changes and reads unselected, the country code
 * goes to a single callback.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class CountryListCell : MonoBehaviour
{
    #region Components
    public CheckBox chk_select;
    #endregion

    #region Variables
    private JSONNode data;
    public UserFlag flag;
    [HideInInspector]
    public string countryName;
    private Action<string> listener;
    #endregion

    #region Methods
    public void setData(JSONNode country)
    {
        data = country;
        chk_select.setText(country["name"].Value);
        flag.setFlagImage(country["code"].Value);
        chk_select.addListener(changed);
        // The name is cached in a public field, so callers can read it without going through the
        // JSON record.
        countryName = country["name"].Value;
    }

    private void changed()
    {
        if (!chk_select.selected)
        {
            listener(data["code"].Value);
        }
    }

    public void setSelected(bool sel)
    {
        chk_select.setSelected(sel);
    }

    public bool isSelected()
    {
        return chk_select.selected;
    }

    /// <summary>
    /// Plain assignment, so each call replaces any earlier callback and only one is kept.
    /// </summary>
    public void AddListener(Action<string> action)
    {
        listener = action;
    }

    public JSONNode getData()
    {
        return data;
    }
    #endregion
}
