/*
 * Sizes a chat row's layout height to fit its message text plus the vertical offsets of the name
 * and message labels.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class Chat_Cell : MonoBehaviour {
	public Text text;
	public Text lbl_name;
	/// <summary>
	/// Assigning the text first matters, because resize reads text.preferredHeight, which depends
	/// on the new string.
	/// </summary>
	public void setText (string str){		
		text.text = str;
		resize ();
	}

	public void resize(){
		try {
			LayoutElement element = this.GetComponent<LayoutElement> ();
			// Example: text needs 60, name label sits at y = -10 and text at y = -30, so the
			// height is 60 + 20 + 30 = 110. Any exception here, such as a missing LayoutElement,
			// is caught and ignored.
			element.preferredHeight = text.preferredHeight + Math.Abs (lbl_name.transform.localPosition.y) *2f +Math.Abs(text.transform.localPosition.y);
		} catch (System.Exception ex) {
		}
			
	}
}
