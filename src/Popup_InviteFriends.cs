/*
 * Lists invitable friends as selectable cells, all selected at first, and on send passes the
 * selected ids to the callback set through RegisterOnSendCallback. addInvitableFriends fills the
 * list or, when there are no cells, shows a no-friends message instead of the controls. Start
 * wires the select, deselect and send buttons.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class Popup_InviteFriends : MonoBehaviour
{
    public Text bonusMessage;
    public InputField inp_search;
    public Button btn_deselect;
    public Button btn_select;
    public Button btn_send;
    public GameObject scroller;
    public Text lbl_message;
    public CanvasGroup btn_group;
    public Text lbl_count;


    Action<string[]> onSendCallback;


    List<InvitableFriendCell> cells = new List<InvitableFriendCell>();
    void Start()
	{
		string intro = LocalizedString.getText(Lang.Texts.invite_bonus_message);
		// Fills the {x} placeholder in the localized bonus text with a fixed amount.
		intro = intro.Replace ("{x}", "10.000");
		bonusMessage.text = intro;

		btn_select.onClick.RemoveAllListeners ();
		btn_select.onClick.AddListener (selectAll);

		btn_deselect.onClick.RemoveAllListeners ();
		btn_deselect.onClick.AddListener (deselectAll);

		btn_send.onClick.RemoveAllListeners ();
		btn_send.onClick.AddListener (sendClicked);
	}


    public void init(bool b)
    {
        GetComponent<Popup>().show();
    }
    public void onClose(UnityEngine.Events.UnityAction close)
    {
        GetComponent<Popup>().onClose = close;
    }

    void selectAll()
	{
		foreach(var f in cells)
		{
			f.setSelected (true);
		}
	}

	void deselectAll()
	{
		foreach(var f in cells)
		{
			f.setSelected (false);
		}
	}


	public void addInvitableFriends(SimpleJSON.JSONNode friends)
	{

        // Shows the number of friends received against Vars.Instance.totalInvitableFriends, for
        // example "25 / 120".
        lbl_count.text = friends["data"].Count.ToString() + " / " + Vars.Instance.totalInvitableFriends;
        lbl_count.gameObject.SetActive(true);

        lbl_message.gameObject.SetActive(false);
        btn_group.interactable = true;
        bonusMessage.gameObject.SetActive(true);

        var invitedIds = PlayerPrefs.GetString("invites");
        if (invitedIds == null) { invitedIds = string.Empty; }

		// cells is not cleared here, so each call appends its new cells after those from earlier
		// calls.
		for(int i=0; i< friends["data"].Count; i++)
		{
			var node = friends["data"][i];
			var go  = Utils.addGameObject("InvitableFriendCell", scroller);
			var cell = go.GetComponent<InvitableFriendCell>();
			cell.setData(node);

			cell.setSelected(true);


			cells.Add(cell);
		}
        // The empty-state message appears only when neither this call nor any earlier one has
        // added a cell.
        if(cells.Count == 0)
        {

            lbl_message.text = LocalizedString.getText(Lang.Texts.youHaveNoInvitableFriends);
            lbl_message.gameObject.SetActive(true);
            btn_group.interactable = false;
            bonusMessage.gameObject.SetActive(false);
            lbl_count.gameObject.SetActive(false);

        }
	}

    private void sendClicked()
    {
        // With no callback registered, sending does nothing and lastInvitedIds is left untouched.
        if (onSendCallback == null)
            return;
        List<string> ids = new List<string>();
        // lastInvitedIds is replaced on every send and records each selected id together with the
        // local time of sending.
        Vars.Instance.lastInvitedIds = new JSONArray();
        foreach(var c in cells)
        {
            if (c.isSelected())
            {
                ids.Add(c.getData()["id"]);
                var obj = new JSONArray();
                obj.Add("id", c.getData()["id"].Value);
                obj.Add("date", DateTime.Now.ToString());
                Vars.Instance.lastInvitedIds.Add(obj);
            }
        }

        onSendCallback(ids.ToArray());

    }

    /// <summary>
    /// Replaces any earlier callback, so only the latest one receives the ids.
    /// </summary>
    public void RegisterOnSendCallback(Action<string[]> callback)
    {
        this.onSendCallback = callback;
    }

}
