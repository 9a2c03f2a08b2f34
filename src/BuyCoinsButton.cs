/*
 * Tints the button's child label white while a pointer is held down on it and restores a fixed
 * brown on release; Start caches that label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BuyCoinsButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    Text text;

    // Use this for initialization
    void Start () {
	    text = GetComponentInChildren<Text>();
	}

    public void OnPointerDown(PointerEventData eventData) {
        text.color = Color.white;
    }        
   
    public void OnPointerUp(PointerEventData eventData) {
        text.color = Utils.Color(89, 49, 18);
    }
}
