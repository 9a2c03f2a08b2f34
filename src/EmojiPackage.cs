/*
 * Holds one emoji package's number and its sprites.
 */
using UnityEngine;

public class EmojiPackage : MonoBehaviour {
	public int packageNo;
	public Sprite[] emojis;
}
