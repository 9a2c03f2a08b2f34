/*
 * Holds the EN and TR versions of one string. The text property picks TR only when the default
 * language is tr, and EN for every other language.
 */
using System;

[Serializable]
public class LanguageStrings
{
    #region variables
    public string EN;
    public string TR;
    #endregion

    #region Methods
    public String text
    {
        get
        {
            if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr)
            {
                return TR;
            }
            else
            {
                return EN;
            }
        }
    }
    #endregion
}
