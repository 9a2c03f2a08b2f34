/*
 * Logs the name of each link clicked in the TextPic on the same object, listening only while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class testHref : MonoBehaviour
{

    public TextPic textPic;

    /// <summary>
    /// Awake runs before OnEnable, so textPic is set before the listener is added.
    /// </summary>
    private void Awake()
    {
        textPic = GetComponent<TextPic>();
    }

    void OnEnable()
    {
        textPic.onHrefClick.AddListener(OnHrefClick);
    }

    void OnDisable()
    {
        textPic.onHrefClick.RemoveListener(OnHrefClick);
    }

    void OnHrefClick(string hrefName)
    {
        Debug.Log("Click on the " + hrefName);
    }
}
