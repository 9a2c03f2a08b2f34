/*
 * Fills dice statistics cells at start with face sprites for the two dice. The first two
 * characters of each cell's name are the face digits.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DiceStats : MonoBehaviour {
	public Sprite[] dicesA;
	public Sprite[] dicesB;
	

	// Use this for initialization
	void Start () {
		List<RectTransform> stats = new List<RectTransform>(this.GetComponentsInChildren<RectTransform>(true));

		foreach (RectTransform tr in stats) {
			foreach (DiceStatsCellNew dsc in tr.gameObject.GetComponentsInChildren<DiceStatsCellNew>(true)) {							
				// Example: a cell named "35" gets dicesA[2] and dicesB[4].
				int a = int.Parse (dsc.name.Substring (0, 1));
				int b = int.Parse (dsc.name.Substring (1, 1));
				// The second and third Image found under the cell receive the faces and are sized
				// to 128×128.
				dsc.GetComponentsInChildren<Image> (true) [1].sprite = dicesA [a - 1];
				dsc.GetComponentsInChildren<Image> (true) [2].sprite = dicesB [b - 1];
				dsc.GetComponentsInChildren<Image> (true) [1].GetComponent<RectTransform> ().sizeDelta = new Vector2 (128, 128);
				dsc.GetComponentsInChildren<Image> (true) [2].GetComponent<RectTransform> ().sizeDelta = new Vector2 (128, 128);				
			}
		}
	}

	void OnEnable() {
	}

	// Update is called once per frame
	void Update () {
	
	}
}
