/*
 * Fills the Text component on the same GameObject with the localized string for the chosen id,
 * converted to the chosen case. refresh runs on Start and can be called again to reread
 * LocalizedString.text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public enum cases { Normal, UpperCase, LowerCase, Capitalized };

    public Lang.Texts text;
    public cases caseOption;

    // Use this for initialization
    void Start()
    {
        refresh();
    }

    public void refresh()
    {
        // Any exception raised while reading the table or setting the label is swallowed, and the
        // label keeps its previous text.
        try
        {
            if (caseOption == cases.Normal)
            {
                GetComponent<Text>().text = LocalizedString.text.hash[text].ToString();
            }
            if (caseOption == cases.UpperCase)
            {
                GetComponent<Text>().text = Utils.toUpperCase(LocalizedString.text.hash[text].ToString());
            }
            if (caseOption == cases.LowerCase)
            {
                GetComponent<Text>().text = Utils.toLowerCase(LocalizedString.text.hash[text].ToString());
            }
            if (caseOption == cases.Capitalized)
            {
                GetComponent<Text>().text = Utils.capitalize(LocalizedString.text.hash[text].ToString());
            }
        }
        catch (System.Exception e)
        {

        }
    }



}
