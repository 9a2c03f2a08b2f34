/*
 * A selectable settings tab that swaps its icon sprite, button sprite and text color between a
 * base set and a selected set. The object named "myAccount" selects itself at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsButton : MonoBehaviour
{

    public Sprite img_base;
    public Sprite img_selected;
    public Sprite btn_base;
    public Sprite btn_selected;
    UnityEngine.UI.Button button;
    public bool selected = false;
    public Image img;
    public Text text;
    public Color color_base;
    public Color color_selected;
    // Use this for initialization
    void Start()
    {
        button = GetComponent<UnityEngine.UI.Button>();

        if (this.name == "myAccount")
        {
            toggle();
        }

    }


    public void setSelected(bool s)
    {
        // Uses overrideSprite, so the sprites assigned in the inspector stay intact. img may be
        // null, but button and text must be set, and button is only assigned in Start.
        selected = s;
        if (selected)
        {
            if(img!=null)
                img.overrideSprite = img_selected;
            button.image.overrideSprite = btn_selected;
            
            text.color = color_selected;
        }
        else
        {
            if(img!=null)
                img.overrideSprite = img_base;
            button.image.overrideSprite = btn_base;
            text.color = color_base;
        }
    }

    public void toggle()
    {
        selected = !selected;
        setSelected(selected);
    }


}
