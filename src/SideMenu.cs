/*
 * Slides a button container in from the left and back out with a 0.3 second DOTween move, with
 * isMenuOpen tracking the state. Each open tells MainScreenManager through sideMenuOpened. Every
 * button made by addButton toggles the menu, which closes it when it is open, before running its
 * own action.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The side menu: it slides in from the left when opened; each button closes it and runs its action.
/// </summary>
public class SideMenu : MonoBehaviour
{
    public GameObject buttonContainer;
    public Button btn_menu;
    public bool isMenuOpen;

    void Start()
    {
        btn_menu.onClick.AddListener(openCloseClicked);
    }

    public SideMenuButton addButton(string icon, string label, UnityAction action)
    {
        SideMenuButton btn = Utils.addGameObject("SideMenuButton", buttonContainer).GetComponent<SideMenuButton>();
        btn.icon.sprite = Utils.loadSprite(icon);
        btn.label.text = label;
        btn.button.onClick.AddListener(() =>
        {
            openCloseClicked();
            action();
        });
        return btn;
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        // Closing first leaves isMenuOpen false, so the next show starts from the closed state.
        if (isMenuOpen)
            openCloseClicked();
        gameObject.SetActive(false);
    }

    public void openCloseClicked()
    {
        isMenuOpen = !isMenuOpen;
        if (isMenuOpen)
            MainScreenManager.Instance.sideMenuOpened();
        // The closed position is x equal to minus the container's width; for example, a container
        // 300 wide rests at -300.
        buttonContainer.rectTransform().DOAnchorPos(new Vector2(isMenuOpen ? 0 : -buttonContainer.width(), 0), 0.3f);
    }
}
