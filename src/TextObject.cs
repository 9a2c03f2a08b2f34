/*
 * Pairs a UI Text component with a float fontAspect value.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextObject {

	public Text textComponent;
	
	public float fontAspect;
	
}
