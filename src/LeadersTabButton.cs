/*
 * Drives a tab button's look in three states: normal, selected and locked. Awake makes clicked the
 * button's only handler. clicked runs the external onClick and then selects the tab unless it is
 * locked. Pointer down and up show a pressed look only while the tab is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LeadersTabButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Image icon;
    public Text label;

    public Sprite normalBackground;
    public Sprite selectedBackground;
    public Sprite lockedBackground;

    public Sprite normalIcon;
    public Sprite selectedIcon;
    public Sprite lockedIcon;
    public Image lockedInfoIcon;

    public Button button;

    public UnityEngine.Events.UnityAction onClick;

    private Color normalLabelColor = Color.white;
    private Color lockedLabelColor = Color.gray;

    public bool isLocked;

    // Use this for initialization
    void Awake()
    {
        button = this.GetComponent<Button>();
        // Removing every listener, including any set in the Inspector, leaves clicked as the only
        // route to onClick.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(clicked);
    }

    void clicked()
    {
        if (onClick!=null)
        {
            onClick();
        }

        // Locked tabs still fire onClick but never switch to the selected look.
        if (!isLocked)
        {
            selected(true);
        }
    }

    /// <summary>
    /// When the icon sprite for a state is not assigned, the current icon is kept.
    /// </summary>
    public void selected(bool b)
    {
        if(b){
            button.image.sprite = selectedBackground;
            if (selectedIcon != null)
            {
                icon.sprite = selectedIcon;
            }
        }
        else{
            button.image.sprite = normalBackground;
            if (normalIcon != null)
            {
                icon.sprite = normalIcon;
            }
        }
    }

    /// <summary>
    /// Unlocking hides the info icon and restores the label colour; background and icon stay until
    /// selected() is called.
    /// </summary>
    public void locked(bool b)
    {
        isLocked = b;
        lockedInfoIcon.gameObject.SetActive(isLocked);
        if (isLocked)
        {
            button.image.sprite = lockedBackground;
            icon.sprite = lockedIcon;

            label.color = lockedLabelColor;
        }
        else
        {
            label.color = normalLabelColor;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isLocked)
        {
            button.image.sprite = selectedBackground;
            if (selectedIcon != null)
            {
                icon.sprite = selectedIcon;
            }
        }
    }

    /// <summary>
    /// Unity delivers pointer up before click, so this reset to normal runs first and clicked's
    /// selected(true) wins afterwards.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isLocked)
        {
            button.image.sprite = normalBackground;
            if (normalIcon != null)
            {
                icon.sprite = normalIcon;
            }
        }
    }
}
