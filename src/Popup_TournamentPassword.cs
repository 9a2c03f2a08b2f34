/*
 * Asks for a tournament password. OK closes the popups, then passes the typed text to the callback
 * set by AddListeners.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Popup_TournamentPassword : MonoBehaviour
{
    public Text textObject;

    private MainDelegate onCancel;
    public Button btn_ok;
    public InputField inp_password;
    private System.Action<string> onOk;

    void Start()
    {
        btn_ok.onClick.AddListener(onOkClicked);
    }
    public void onOkClicked()
    {
        PopupManager.closePops();
        if (onOk!=null)
            onOk(inp_password.text);
    }
    public void AddListeners(System.Action<string> onOk)
    {
        this.onOk = onOk;
    }
}
