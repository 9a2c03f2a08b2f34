/*
 * Binds one friend JSON record to a checkbox row. The name becomes the label, and a picture URL is
 * passed to the checkbox with the user id unless the picture is marked as a silhouette. Selection
 * state lives only in the checkbox.
 */
using UnityEngine;
using SimpleJSON;

public class InvitableFriendCell : MonoBehaviour
{
    #region Components
    public CheckBox chk_select;
    #endregion

    #region Variables
    private JSONNode data;
    #endregion

    #region Methods
    public void setData(JSONNode user)
    {
        data = user;
        chk_select.setText(user["name"].Value);
        // Only the exact string "true" skips the picture; any other value loads it.
        if (user["picture"]["data"]["is_silhouette"].Value != "true")
        {
            chk_select.setImageUrl(user["picture"]["data"]["url"].Value, user["id"].Value);
        }
    }

    public void setSelected(bool sel)
    {
        chk_select.setSelected(sel);
    }

    public bool isSelected()
    {
        return chk_select.selected;
    }

    public JSONNode getData()
    {
        return data;
    }
    #endregion
}
