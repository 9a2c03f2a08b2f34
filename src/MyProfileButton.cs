/*
 * Drives the look of one profile tab. setSelected swaps the sprite and text colour between the
 * base and selected styles, and toggle flips that state. Pointer down shows a pressed look, and
 * pointer up restores the style that matches selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MyProfileButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public Sprite img_base;
    public Sprite img_selected;
    public Button button;
    public Sprite img_pressed;
    public bool selected;

    public Image img;
    public Text text;
    public Color color_base;
    public Color color_selected;
    // Use this for initialization
    void Start () {
        // MyProfileScreen.init reads this cached Button to attach the tab's click listener.
        button = GetComponent<Button>();
    }
	
    public void setSelected(bool s)
    {
        selected = s;

        if (selected)
        {
            // img is optional and is checked for null. text is used without a check, so it must be
            // assigned.
            if (img != null)
                img.sprite = img_selected;

            text.color = color_selected;
        }
        else 
        {
            if (img != null)
                img.sprite = img_base;          

            text.color = color_base;
        }
    }

    public void toggle()
    {
        selected = !selected;
        setSelected(selected);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The pressed sprite is applied only when one is set; otherwise only the text colour
        // changes while the tab is held.
        if (img_pressed != null)
            img.sprite = img_pressed;

        text.color = color_selected;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing restores the tab's own look: selected or base.
        if (img_pressed != null)
            img.sprite = selected ? img_selected : img_base;

        text.color = selected ? color_selected : color_base;
    }

}
