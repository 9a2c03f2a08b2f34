/*
 * Picks the English or Turkish sprite for an Image from LocalizedString.defaultLanguage, on Start
 * and whenever refresh is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedSprite : MonoBehaviour {
	public Sprite EN;
	public Sprite TR;
	// Use this for initialization
	void Start () {
		refresh ();
	}
	/// <summary>
	/// Any other language leaves the current sprite in place.
	/// </summary>
	public void refresh() {
		if (LocalizedString.defaultLanguage == LocalizedString.Languages.en) {
			GetComponent<Image> ().sprite = EN;				
		}
		
		if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr) {
			GetComponent<Image> ().sprite = TR;				
		}
	}
}
