/*
 * Keeps the active language as shared static state. changeLanguage swaps in the matching text
 * table and culture, and records the language name in Vars. getText then reads strings from that
 * table by id.
 */
using System.Globalization;
using UnityEngine;

public static class LocalizedString
{
    public enum Languages { en, tr };
    public static Languages defaultLanguage;
    public static CultureInfo cultureInfo;

    public static Lang text;

    public static void changeLanguage(Languages language)
    {
        defaultLanguage = language;
        if(defaultLanguage == Languages.en)
        {
            text = new Lang_en();
            cultureInfo = CultureInfo.GetCultureInfoByIetfLanguageTag("en-GB");
        }
        if (defaultLanguage == Languages.tr)
        {
            text = new Lang_tr();
            cultureInfo = CultureInfo.GetCultureInfoByIetfLanguageTag("tr-TR");
        }

        Vars.Instance.defaultLanguageString = Utils.toUpperCase(language.ToString());
    }

    /// <summary>
    /// Reads from the table that changeLanguage installs, so changeLanguage must run first; until
    /// then text is null.
    /// </summary>
    public static string getText(Lang.Texts id)
    {
        return text.hash[id].ToString();
    }

}
