/*
 * Shows a popup listing the player's tournament tickets from Vars.Instance.myTickets, one cell per
 * ticket with name and start time, plus a count message in Turkish or English.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Popup_TicketList : MonoBehaviour
{
    MainDelegate closeListener;
    public GameObject scrollContent;
    public Text txt_message;
    public void close()
    {
        // Does nothing unless this sits inside a Popup; in that case it notifies the listener, if
        // one is set, and closes the popups.
        if (GetComponentInParent<Popup>() != null)
        {
            if (closeListener != null)
                closeListener();
            PopupManager.closePops();
        }
    }

    private void Start()
    {
        GetComponent<Popup>().show();
        foreach (var ticket in Vars.Instance.myTickets)
        {
            GameObject cell = Utils.addGameObject("TicketCell", gameObject);
            var ticketCell = cell.GetComponent<TicketCell>();
            // The cell is moved under the scroll content and its scale is reset to 1 after
            // reparenting.
            cell.transform.SetParent(scrollContent.transform);
            cell.transform.localScale = new Vector3(1, 1, 1);
            ticketCell.lbl_name.text = ticket.tournament_name;
            ticketCell.setStartTime(ticket.start_date);
        }
        string s = string.Empty;
        // English plural: 1 gives "1 ticket", 3 gives "3 tickets" and 0 gives "0 ticket".
        if (Vars.Instance.myTickets.Count > 1)
            s = "s";
        if(LocalizedString.defaultLanguage == LocalizedString.Languages.tr)
            txt_message.text = Vars.Instance.myTickets.Count + " adet turnuva biletiniz var";
        else
            txt_message.text = "You have " + Vars.Instance.myTickets.Count + " ticket" + s +" for tournaments";  
    }
}
