/*
 * Shows one tournament ticket's name and start time; setStartTime writes the date string exactly
 * as given.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketCell : MonoBehaviour
{
    public Text lbl_name;
    public Text lbl_startTime;

    public void setStartTime(string start_date)
    {
        lbl_startTime.text = start_date;
    }
}
