/*
 * Chooses the string shown by a Text component. TR is used when the language is TR and TR is
 * non-empty, otherwise EN. For other application identifiers, the partner's entry in clones
 * overrides that choice by the same rule. "<br>" becomes a newline. Reading txt re-runs refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedTextSwitcher : MonoBehaviour {
	public string EN;
	public string TR;

	[System.Serializable]
	public struct texts{
		public string EN;
		public string TR;
	}
	public texts[] clones;
	
	private Text text;

	public string txt{
		get {
			refresh();
			return Content;
		}
	}

	private string Content;

	// Use this for initialization
	void Start () {
		refresh();

	}

	public void refresh(){
        // PARTNER_ID "1" maps to clones[0]. This parse sits outside the try, so a non-numeric id
        // throws.
        int partId = int.Parse(GameManager.Instance.PARTNER_ID) - 1;

        if (Vars.Instance.defaultLanguageString == "TR" && !string.IsNullOrEmpty(TR))
        {
            Content = TR;
        }
        else if (!string.IsNullOrEmpty(EN))
        {
            Content = EN;
        }

        // An index past the end of clones is swallowed here, keeping the base EN/TR text.
        try
        {
            if (Application.identifier != "com.pasha.backgammon")
            {
                if (Vars.Instance.defaultLanguageString == "TR" && !string.IsNullOrEmpty(clones[partId].TR))
                {
                    Content = clones[partId].TR;
                }
                else if (!string.IsNullOrEmpty(clones[partId].EN))
                {
                    Content = clones[partId].EN;
                }
            }
        }
        catch (System.Exception)
        {
            
        }

		Content = Content.Replace("<br>", "\n");
		
		text = GetComponent<Text>();
		if(text != null){
			text.text = Content;
		}
	}
}
