/*
 * Swaps a UI button's base image and its pressed, highlighted and disabled sprites between an
 * English set and a Turkish set, chosen by LocalizedString.defaultLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
public class LocalizedButton : MonoBehaviour {
	public Sprite EN_base;
	public Sprite EN_highlighted;
	public Sprite EN_pressed;
	public Sprite EN_disabled;

	public Sprite TR_base;
	public Sprite TR_highlighted;
	public Sprite TR_pressed;
	public Sprite TR_disabled;
	// Use this for initialization
	void Start () {
		refresh ();
	}
	/// <summary>
	/// This method is public, so it can be called again after the language changes. A language that
	/// is neither en nor tr leaves the Image unchanged but still assigns a SpriteState with no
	/// sprites.
	/// </summary>
	public void refresh() {
		SpriteState ss = new SpriteState ();
		if (LocalizedString.defaultLanguage == LocalizedString.Languages.en) {
			ss.pressedSprite = EN_pressed;
			ss.highlightedSprite = EN_highlighted;
			ss.disabledSprite = EN_disabled;
			
			GetComponent<Image> ().sprite = EN_base;				
		}
		
		if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr) {
			ss.pressedSprite = TR_pressed;
			ss.highlightedSprite = TR_highlighted;
			ss.disabledSprite = TR_disabled;			
			GetComponent<Image> ().sprite = TR_base;				
		}
		GetComponent<Button> ().spriteState = ss;
	}
}
