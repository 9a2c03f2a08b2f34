/*
 * A toggle control that flips a selected flag on each button click, swaps the check sprite and
 * notifies one registered callback. A click goes through clicked, which inverts selected and calls
 * setSelected, so user clicks and calls from code share the same image update, callback and label
 * swap. addListener replaces every click listener with the given action followed by clicked, so
 * the caller's action runs before the toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using UnityEngine.Events;

public class CheckBox : MonoBehaviour {
    public Sprite img_base;
    public Sprite img_checked;
    Button button;
    public bool selected;
    Image img;
    public LanguageStrings selectedTexts;
    public LanguageStrings deselectedTexts;
    System.Action<bool> onChange;

	// Use this for initialization
	void Start () {
        // Skipped when addListener has already fetched the button, because that path registers
        // clicked itself and a second registration would toggle the box straight back.
        if (button == null) {
            button = GetComponent<Button>();
            button.onClick.AddListener(clicked);
        }
        // Prefers a child Image named "checkbox" and falls back to this object's own Image.
        img = GetComponentsInChildren<Image>().FirstOrDefault(obj => obj.name == "checkbox");
        if (img == null) { img = GetComponent<Image>(); }
	    changeCheckImage();
	}

    public void onChangeListener(Action<bool> action) {
        // Only one callback is kept; a later call replaces the earlier one.
        onChange = action;
    }

    public void addListener(UnityAction action) {
        if (button == null) {
            button = GetComponent<Button>();
        }
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
        button.onClick.AddListener(clicked);
    }

    public void setSelected(bool sel) {
        selected = sel;
        changeCheckImage();
        if (onChange != null) { onChange(sel); }

        // The label swap only happens when selectedTexts has non-empty text, and any exception
        // here, such as a missing child Text, is swallowed so the selection change above still
        // stands.
        try {
            if (!string.IsNullOrEmpty(selectedTexts.text)) {
                if (sel == false) {
                    GetComponentInChildren<Text>().text = selectedTexts.text;
                } else {
                    GetComponentInChildren<Text>().text = deselectedTexts.text;
                }
            }   
        } catch (Exception) { }
    }

    public void setText(string str) {
        Text text = GetComponentsInChildren<Text>().FirstOrDefault(obj => obj.name == "TextObject");
        text.text = str;
    }

    public void setImageUrl(string url, string id) {
        Image img = GetComponentsInChildren<Image>().FirstOrDefault(obj => obj.name == "Image");
        img.name = id;
        GameManager.Instance.downloadImage(url, img, false, false);
    }

    void clicked() {
        selected = !selected;
        setSelected(selected);
    }

    void changeCheckImage() {
        if (img == null) { return; } 
        if (selected == true) {
            img.overrideSprite = img_checked;
        } else {
            img.overrideSprite = img_base;
        }
    }
}
