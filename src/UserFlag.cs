/*
 * Sets a flag image and an optional country-name label from a country code, or sets the image
 * directly from a sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserFlag : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {

    }

    public void setFlagImage(string country)
    {
        name = System.Guid.NewGuid().ToString();
        if (country == null) country = string.Empty;

        Image img = this.GetComponent<Image>();
        // Builds a temporary Flags object under this one only to fetch the sprite, then clears
        // Flags.Instance and destroys it; Destroy takes effect at the end of the frame.
        var flags = Utils.addGameObject("Flags", gameObject).GetComponent<Flags>();
        var spr = flags.getFlag(country);
        Flags.Instance = null;
        Destroy(flags.gameObject);
        if (spr != null)
        {
            img.sprite = spr;
        }


        var cl = img.color;
        // Forces full opacity even when no sprite was found, so the existing sprite stays visible.
        cl.a = 1;
        img.color = cl;
		
		Text txt = this.GetComponentInChildren<Text>();
		if(txt!=null)
			txt.text = Utils.countryNameByCode(country);
    }

    public void setFlagImage(Sprite spr)
    {
        Image img = this.GetComponent<Image>();
        img.sprite = spr;
    }

}
