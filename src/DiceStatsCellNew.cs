using UnityEngine;

/// <summary>
/// Marker type. DiceStats finds cells by this component and reads their names.
/// </summary>
public class DiceStatsCellNew : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
