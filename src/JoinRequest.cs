/*
 * Holds one pending join request: game id, user id and sender name, set together by setUp and read
 * through getter-only properties. The timer starts from the configured timeout, and removeRequest
 * hands closing to the main screen manager.
 */
using System;
using UnityEngine;
public class JoinRequest : MonoBehaviour
{
    #region variables
    private int gameid;
    private int userid;
    private string senderName = null;
    public float timerTime;
    public float circleTime;
    /// <summary>
    /// The int cast truncates, so a timeout of 9.7 gives a timer of 9.
    /// </summary>
    public int timer = (int)Constants.privateJoinRequestTimeout;
    #endregion

    #region Method
    public void setUp(int gameid, int userid, String username)
    {
        this.gameid = gameid;
        this.userid = userid;
        this.senderName = username;
    }

    public int Gameid
    {
        get
        {
            return gameid;
        }
    }

    public int Userid
    {
        get
        {
            return userid;
        }
    }

    public string SenderName
    {
        get
        {
            return senderName;
        }
    }

    public void removeRequest()
    {
        // Any exception from the close call is discarded, so removeRequest never throws.
        try
        {
            MainScreenManager.Instance.closeJoinRequest();
        }
        catch (Exception)
        {

        }
    }
    #endregion
}
