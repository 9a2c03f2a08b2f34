using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


/// <summary>
/// Has no state. Unity still calls the empty Update every frame.
/// </summary>
public class GameControls : MonoBehaviour
{
	
	// Update is called once per frame
	void Update ()
	{
	    
	}
    
}
