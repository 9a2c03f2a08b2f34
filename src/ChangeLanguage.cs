/*
 * Switches the global localization to the chosen language and redraws every localized text and
 * button beneath this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeLanguage : MonoBehaviour
{
    public LocalizedString.Languages language; 
    void Start()
    {
        language = LocalizedString.defaultLanguage;
    }

    public void refresh()
    {
        // Start resets language to the default, so refresh acts only if language is changed after
        // that.
        if (language != LocalizedString.defaultLanguage)
        {
            LocalizedString.changeLanguage(language);
            foreach (LocalizedText txt in GetComponentsInChildren<LocalizedText>())
            {
                txt.refresh();
            }

            foreach (LocalizedButton btn in GetComponentsInChildren<LocalizedButton>())
            {
                btn.refresh();
            }
        }
    }
}
