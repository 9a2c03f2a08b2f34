/*
 * Drives a button whose label and multiplier text come from Constants.kupTexts. A single callback
 * set through AddListener runs on click, and setKupLocation moves the button to one of three named
 * scene markers.
 */
using UnityEngine;
using UnityEngine.UI;

public class KupButton : MonoBehaviour
{


    MainDelegate callback;
    UnityEngine.UI.Button button;
    public UnityEngine.UI.Text text;
    public UnityEngine.UI.Text pointerText;
    public GameObject pointerPopup;

    void Awake()
    {
        button = GetComponent<UnityEngine.UI.Button>();
        button.onClick.AddListener(clicked);
        // Starts disabled, with its pointer popup hidden, until setEnabled(true) is called.
        setEnabled(false);
    }


    // Use this for initialization
    void Start()
    {

    }

    public void setKup(int kup){
		text.text = Constants.kupTexts[kup];		
		// The multiplier is twice the label's number, so "8" shows "16X"; the one exception is 64,
		// which shows "2X". The entry must parse as an int.
		int kupValue=int.Parse(Constants.kupTexts[kup]);
		if(kupValue!=64)
			pointerText.text = (kupValue*2).ToString()+"X";
		else
			pointerText.text = "2X";
	}

    public void setEnabled(bool enb)
    {
        button.interactable = enb;
        pointerPopup.SetActive(enb);
    }



    public bool isEnabled()
    {
        return button.IsInteractable();
    }


    public void setKupLocation(string owner)
    {
        GameObject kupPosition;
        if (owner == GameManager.Instance.sfs.MySelf.Name)
        {
            kupPosition = GameObject.Find("kupPosition_black");

        }
        else if (Vars.Instance.kupval > 0)
        {
            kupPosition = GameObject.Find("kupPosition_white");
        }
        else
        {
            kupPosition = GameObject.Find("kupPosition_start");
        }

        // GameObject.Find returns null when no active object has that name, so the chosen marker
        // must be present in the scene.
        this.transform.position = kupPosition.transform.position;

    }


    public void showKupSelection(bool show)
    {

    }

    void clicked()
    {

        if (callback != null)
            callback();
    }

    public void AddListener(MainDelegate cb)
    {
        // Replaces any earlier callback rather than adding to it.
        callback = cb;
    }


}
