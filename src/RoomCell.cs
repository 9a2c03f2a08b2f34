/*
 * Shows one room as a row in a lobby list and turns clicks on that row into a join or a close
 * request. A row is filled either from an Sfs2X Room, through its room variables, or from an
 * SFSObject with short keys. setUp reparents the row and reads the local user's name in setUpMain,
 * then calls replaceRoom, which hands off to replaceRoomNew when isNewDesign is set. setPlayerB
 * and disable change a row that is already filled. buttonClicked uses the owner, id, bet limit and
 * privacy saved by the last refresh to call MainScreenManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Util;
using Sfs2X.Entities;

public class RoomCell : MonoBehaviour
{
    public GameObject cell;
    /// <summary>
    /// Set by setUp(Room) or by getRoom; if getRoom finds no room with a matching id, it keeps its
    /// earlier value.
    /// </summary>
    Sfs2X.Entities.Room room;
    public Text lbl_playerA;
    public Text lbl_playerB;
    public Text lbl_matchTo;
    public Text lbl_bet;
    public Text lbl_betLimit;
    public GameObject parent;
    /// <summary>
    /// Only 0 shows the row's button for joining or closing; any other value hides the button.
    /// </summary>
    int gameStatus;
    /// <summary>
    /// Owner name, taken from the owner room variable or the "o" key; buttonClicked compares it
    /// with fbid to choose between closing and joining.
    /// </summary>
    public string playerA_fb_id;
    string playerA;
    string playerB;
    int gamePoint;
    int bet;
    int betLimit;
    bool privateGame;
    int id;
    int maxSpectators;
    public Button button;
    /// <summary>
    /// The local user's name from sfs.MySelf, set in setUpMain or setUpMainNew; it must be set
    /// before a refresh so the owner check works.
    /// </summary>
    string fbid;
    bool isPrivate;
    /// <summary>
    /// Set only by setPlayerB and disable; setUp and replaceRoom leave it unchanged.
    /// </summary>
    public int order;
    /// <summary>
    /// True after a refresh gets past its guard; setPlayerB and disable set it back to false.
    /// </summary>
    bool active;
    public bool isClosed;

    public GameObject playerBGroup;
    public UserFlag flagA;
    public UserFlag flagB;

    /// <summary>
    /// Selects which fields are used: the new layout uses btn_join, btn_close, the pictures and
    /// playerUnknown, while the old layout uses playerBGroup and finds its labels by child name.
    /// </summary>
    public bool isNewDesign;
    public GameObject btn_join;
    public GameObject vipA;
    public GameObject vipB;
    public GameObject btn_close;
    public GameObject playerUnknown;
    public GameObject playerBFrame;
    public Sprite unknownCountry;
    public GameObject lockIcon;
    public Image pictureA;
    public Image pictureB;

    public RoomCell()
    {

    }


    public int getId()
    {
        return id;
    }

    public bool isActive()
    {
        return active;
    }

    public int getOrder()
    {
        return order;
    }

    /// <summary>
    /// The order matters: setUpMain reparents the row and sets fbid before replaceRoom compares the
    /// owner with fbid.
    /// </summary>
    public void setUp(Room room, GameObject parent)
    {
        this.room = room;
        this.parent = parent;
        setUpMain();
        replaceRoom(room);
    }

    /// <summary>
    /// The old-layout rows take their colours from the last clicked room button, and these lookups
    /// are not wrapped in try, so a missing child named here throws to the caller.
    /// </summary>
    public void setUpMain()
    {
        if(isNewDesign)
        {
            setUpMainNew();
            return;
        }

        playerBGroup.SetActive(true);
        cell.transform.SetParent(parent.transform, false);
        fbid = GameManager.Instance.sfs.MySelf.Name;
        Color color = MainScreenManager.Instance.roomButtonsContainer.lastClickedRoomButton.list_light.color;
        // SetParent runs first, so childCount includes this row. In an empty parent the first row
        // sees 1 and stays light, and the second sees 2 and turns dark, which gives alternating
        // rows.
        if (parent.transform.childCount % 2 == 0)
            color = MainScreenManager.Instance.roomButtonsContainer.lastClickedRoomButton.list_dark.color;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "PlayerA").color = color;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "PlayerB").color = color;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "MatchTo").color = color;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "Bet").color = color;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "BetLimit").color = color;
    }

    void setUpMainNew()
    {
        cell.transform.SetParent(parent.transform, false);
        fbid = GameManager.Instance.sfs.MySelf.Name;
    }

    /// <summary>
    /// Searches the client's RoomList one by one for the id under the "id" key and stops at the
    /// first match.
    /// </summary>
    void getRoom(SFSObject dataObj)
    {
        List<Room> roomlist = GameManager.Instance.sfs.RoomList;
        foreach (Room r in roomlist)
        {
            if (r.Id == dataObj.GetInt("id"))
            {
                this.room = r;
                break;
            }
        }
    }

    /// <summary>
    /// Uses the same order as the Room overload, after getRoom has tried to find the matching Room
    /// object.
    /// </summary>
    public void setUp(SFSObject dataObj, GameObject parent)
    {
        getRoom(dataObj);

        this.parent = parent;
        setUpMain();
        replaceRoom(dataObj);
    }

    void replaceRoomNew(Room room)
    {
        // While a board is up or no room has been joined, the refresh is skipped and the row keeps
        // its old content and state.
        if (Vars.Instance.board_initialized || GameManager.Instance.sfs.LastJoinedRoom == null) return;
        // A missing room variable makes GetVariable return null, and the chained Get...Value
        // throws. The catch only logs the trace, so active and isClosed may already be set while
        // the labels are still old.
        try
        {
            this.active = true;
            this.isClosed = false;
            cell.GetComponent<CanvasGroup>().alpha = 1f;
            flagA.gameObject.SetActive(true);
            flagB.gameObject.SetActive(true);
            id = room.Id;
            maxSpectators = room.MaxSpectators;
            gameStatus = room.GetVariable(SfsVars.gamestatus).GetIntValue();
            playerA_fb_id = room.GetVariable(SfsVars.owner).GetStringValue();
            isPrivate = room.GetVariable(SfsVars.privategame).GetBoolValue();
            if (gameStatus == 0)
            {
                button.gameObject.SetActive(true);
                button.interactable = true;
                button.GetComponent<CanvasGroup>().alpha = 1f;

                // The owner sees the close button and every other user sees join.
                btn_close.SetActive(playerA_fb_id.ToString() == fbid);
                btn_join.SetActive(playerA_fb_id.ToString() != fbid);

                lockIcon.SetActive(isPrivate);

                // Listeners are cleared first so repeated refreshes do not stack handlers, which
                // would make one click call buttonClicked several times.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(delegate ()
                {
                    // The button is blocked right away against double clicks, and buttonClicked
                    // turns it back on two seconds later.
                    button.interactable = false;
                    buttonClicked();
                });
            } else
            {
                button.gameObject.SetActive(false);
            }

            cell.transform.SetParent(parent.transform, false);
            if (room.GetVariable(SfsVars.playera) != null)
            {
                playerA = room.GetVariable(SfsVars.playera).GetStringValue();
                lbl_playerA.text = playerA;
                // The "ca" room variable feeds player A's flag; player B's flag is not set on this
                // path.
                if (room.GetVariable("ca") != null)
                {
                    flagA.setFlagImage(room.GetVariable("ca").GetStringValue());
                }
                // The picture loads only if a user in PlayerList has the name stored as player A;
                // otherwise pictureA keeps what it showed before.
                foreach (User u in room.PlayerList)
                {
                    if (u.Name == playerA)
                    {
                        GameManager.Instance.downloadImage (Utils.profilePictureUrl (u, 180), pictureA, false, false);
                        break;
                    }
                }
            }
            // Cleared first so a previous player B's name does not stay when the room has no
            // second player.
            lbl_playerB.text = string.Empty;
            if (room.GetVariable(SfsVars.playerb) != null)
            {
                playerB = room.GetVariable(SfsVars.playerb).GetStringValue();
                lbl_playerB.text = playerB;

                foreach (User u in room.PlayerList)
                {
                    if (u.Name == playerB)
                    {
                        GameManager.Instance.downloadImage (Utils.profilePictureUrl (u, 180), pictureB, false, false);
                        break;
                    }
                }
            }
            // These reads have no null check, so a room without any of these variables ends in the
            // catch.
            gamePoint = room.GetVariable(SfsVars.gamepoint).GetIntValue();
            bet = room.GetVariable(SfsVars.bet).GetIntValue();
            betLimit = room.GetVariable(SfsVars.betlimit).GetIntValue();
            privateGame = room.GetVariable(SfsVars.privategame).GetBoolValue();

            lbl_bet.text = Utils.thousandSeperator(bet); 
            lbl_betLimit.text = Utils.thousandSeperator(betLimit); 
            lbl_matchTo.text = gamePoint.ToString(); 
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// Reads the same data as the Room overload from SFSObject keys: id, msp, gs, o, pg, pa, ca,
    /// cta, pb, pbu, cb, ctb, gp, b and bl, each stored in the field it is assigned to below.
    /// </summary>
    public void replaceRoomNew(SFSObject dataObj)
    {
        if (Vars.Instance.board_initialized || GameManager.Instance.sfs.LastJoinedRoom == null) return;
        try
        {
            // This keeps room in step with the list, but everything after this point reads only
            // dataObj.
            getRoom(dataObj);

            this.active = true;
            this.isClosed = false;
            cell.GetComponent<CanvasGroup>().alpha = 1f;
            flagA.gameObject.SetActive(true);
            flagB.gameObject.SetActive(true);
            id = dataObj.GetInt("id");
            maxSpectators = dataObj.GetInt("msp");
            gameStatus = dataObj.GetInt("gs");
            playerA_fb_id = dataObj.GetUtfString("o");
            isPrivate = dataObj.GetBool("pg");
            if (gameStatus == 0)
            {
                button.gameObject.SetActive(true);
                button.interactable = true;
                button.GetComponent<CanvasGroup>().alpha = 1f;

                btn_close.SetActive(playerA_fb_id.ToString() == fbid);
                btn_join.SetActive(playerA_fb_id.ToString() != fbid);

                lockIcon.SetActive(isPrivate);

                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(delegate()
                {
                    button.interactable = false;
                    buttonClicked();
                });
            }
            else
            {
                button.gameObject.SetActive(false);
            }

            cell.transform.SetParent(parent.transform, false);
            if (dataObj.GetUtfString("pa") != null)
            {
                playerA = dataObj.GetUtfString("pa");
                lbl_playerA.text = playerA;
                if (dataObj.GetUtfString("ca") != null) {
                    flagA.setFlagImage(dataObj.GetUtfString("ca"));
                }

                    // The URL is built from the owner key "o" together with "ca" and "cta", not
                    // from the "pa" name shown in the label.
                    GameManager.Instance.downloadImage (Utils.profilePictureUrl(dataObj.GetUtfString("o"), dataObj.GetUtfString("ca"), dataObj.GetUtfString("cta"), 180), pictureA, false, false);
            }

            lbl_playerB.text = string.Empty;
            if (dataObj.GetUtfString("pb") != null)
            {
                playerB = dataObj.GetUtfString("pb");
                lbl_playerB.text = playerB;

                // Once a second player is present, join and close are hidden even if the status
                // branch above showed one of them.
                btn_join.SetActive(false);
                btn_close.SetActive(false);
                playerBFrame.SetActive (true);
                playerUnknown.SetActive(false);

                    GameManager.Instance.downloadImage (Utils.profilePictureUrl(dataObj.GetUtfString("pbu"), dataObj.GetUtfString("cb"), dataObj.GetUtfString("ctb"), 180), pictureB, false, false);
            } else
            {
                // With no player B, a placeholder and the unknownCountry flag take the second
                // slot.
                playerBFrame.SetActive (false);
                playerUnknown.SetActive(true);
                flagB.setFlagImage (unknownCountry);
            }
            gamePoint = dataObj.GetInt("gp");
            bet = dataObj.GetInt("b");
            betLimit = dataObj.GetInt("bl");
            privateGame = dataObj.GetBool("pg");

            lbl_bet.text = Utils.thousandSeperator(bet); 
            lbl_betLimit.text = Utils.thousandSeperator(betLimit); 
            lbl_matchTo.text = gamePoint.ToString(); 
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// The new-layout check comes before the guard, so replaceRoomNew applies its own copy of the
    /// guard.
    /// </summary>
    public void replaceRoom(Room room)
    {
        if(isNewDesign)
        {
            replaceRoomNew(room);
            return;
        }
        if (Vars.Instance.board_initialized || GameManager.Instance.sfs.LastJoinedRoom == null) return;
        try
        {
            this.active = true;
            this.isClosed = false;
            cell.GetComponent<CanvasGroup>().alpha = 1f;
            flagA.gameObject.SetActive(true);
            flagB.gameObject.SetActive(true);
            id = room.Id;
            maxSpectators = room.MaxSpectators;
            gameStatus = room.GetVariable(SfsVars.gamestatus).GetIntValue();
            playerA_fb_id = room.GetVariable(SfsVars.owner).GetStringValue();
            isPrivate = room.GetVariable(SfsVars.privategame).GetBoolValue();
            // The labels are found again by child name on every refresh, replacing the inspector
            // references. A missing child gives null, so the .text writes below throw and end in
            // the catch.
            lbl_playerA = cell.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "PlayerA");
            lbl_playerB = cell.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "PlayerB");
            lbl_matchTo = cell.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "MatchTo"); 
            lbl_bet = cell.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "Bet");
            lbl_betLimit = cell.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "BetLimit");
            // Player B's group is visible by default and hidden for open rooms, where the button
            // takes its place.
            playerBGroup.GetComponent<CanvasGroup> ().alpha = 1f;
            if (gameStatus == 0)
            {
                button.gameObject.SetActive(true);
                button.interactable = true;
                button.GetComponent<CanvasGroup>().alpha = 1f;
                playerBGroup.GetComponent<CanvasGroup> ().alpha = 0f;
                if (playerA_fb_id.ToString() == fbid)
                {
                    // The owner gets a green button with the localized close text, and everyone
                    // else gets a white one with the play text.
                    button.image.color = Utils.Color(0, 255, 0);
                    button.GetComponentInChildren<Text>().text = LocalizedString.getText(Lang.Texts.close);
                    
                } else
                {
                    button.image.color = Utils.Color(255, 255, 255);
                    button.GetComponentInChildren<Text>().text = LocalizedString.getText(Lang.Texts.play);
                }

                // The lock is shown or hidden through alpha, not SetActive. Color is a struct, so
                // the copy is changed and then assigned back.
                Color lockColor = button.GetComponentsInChildren<Image>().FirstOrDefault(obj => obj.name == "LockIcon").color;
                if (isPrivate) {
                    lockColor.a = 1f;
                    button.GetComponentsInChildren<Image>().FirstOrDefault(obj => obj.name == "LockIcon").color = lockColor;
                } else {
                    lockColor.a = 0f;
                    button.GetComponentsInChildren<Image>().FirstOrDefault(obj => obj.name == "LockIcon").color = lockColor;
                }

                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(delegate()
                   {
                       button.interactable = false;
                       buttonClicked();
                   });
            }
            else
            {
                button.gameObject.SetActive(false);
            }

            cell.transform.SetParent(parent.transform, false);
            if (room.GetVariable(SfsVars.playera) != null)
            {
                playerA = room.GetVariable(SfsVars.playera).GetStringValue();
                lbl_playerA.text = playerA;
                if (room.GetVariable("ca") != null)
                {
                    flagA.setFlagImage(room.GetVariable("ca").GetStringValue());
                }
            }
            lbl_playerB.text = string.Empty;
            if (room.GetVariable(SfsVars.playerb) != null)
            {
                playerB = room.GetVariable(SfsVars.playerb).GetStringValue();
                lbl_playerB.text = playerB;
            }
            gamePoint = room.GetVariable(SfsVars.gamepoint).GetIntValue();
            bet = room.GetVariable(SfsVars.bet).GetIntValue();
            betLimit = room.GetVariable(SfsVars.betlimit).GetIntValue();
            privateGame = room.GetVariable(SfsVars.privategame).GetBoolValue();

            lbl_bet.text = Utils.thousandSeperator(bet); 
            lbl_betLimit.text = Utils.thousandSeperator(betLimit); 
            lbl_matchTo.text = gamePoint.ToString(); 
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// This is the old-layout version of replaceRoom(Room), fed by the SFSObject keys used in
    /// replaceRoomNew(SFSObject).
    /// </summary>
    public void replaceRoom(SFSObject dataObj)
    {
        if(isNewDesign)
        {
            replaceRoomNew(dataObj);
            return;
        }
        if (Vars.Instance.board_initialized || GameManager.Instance.sfs.LastJoinedRoom == null) return;
        try
        {
            this.active = true;
            this.isClosed = false;
            cell.GetComponent<CanvasGroup>().alpha = 1f;
            flagA.gameObject.SetActive(true);
            flagB.gameObject.SetActive(true);
            id = dataObj.GetInt("id");
            maxSpectators = dataObj.GetInt("msp");
            gameStatus = dataObj.GetInt("gs");
            playerA_fb_id = dataObj.GetUtfString("o");
            isPrivate = dataObj.GetBool("pg");
            lbl_playerA = cell.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "PlayerA");
            lbl_playerB = cell.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "PlayerB");
            lbl_matchTo = cell.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "MatchTo"); 
            lbl_bet = cell.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "Bet");
            lbl_betLimit = cell.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "BetLimit");
            playerBGroup.GetComponent<CanvasGroup> ().alpha = 1f;
            if (gameStatus == 0)
            {
                button.gameObject.SetActive(true);
                button.interactable = true;
                button.GetComponent<CanvasGroup>().alpha = 1f;
                playerBGroup.GetComponent<CanvasGroup> ().alpha = 0f;
                if (playerA_fb_id.ToString() == fbid)
                {
                    button.image.color = Utils.Color(0, 255, 0);
                    button.GetComponentInChildren<Text>().text = LocalizedString.getText(Lang.Texts.close);

                } else
                {
                    button.image.color = Utils.Color(255, 255, 255);
                    button.GetComponentInChildren<Text>().text = LocalizedString.getText(Lang.Texts.play);
                }

                Color lockColor = button.GetComponentsInChildren<Image>().FirstOrDefault(obj => obj.name == "LockIcon").color;
                if (isPrivate) {
                    lockColor.a = 1f;
                    button.GetComponentsInChildren<Image>().FirstOrDefault(obj => obj.name == "LockIcon").color = lockColor;
                } else {
                    lockColor.a = 0f;
                    button.GetComponentsInChildren<Image>().FirstOrDefault(obj => obj.name == "LockIcon").color = lockColor;
                }

                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(delegate()
                   {
                       button.interactable = false;
                       buttonClicked();
                   });
            }
            else
            {
                button.gameObject.SetActive(false);
            }

            cell.transform.SetParent(parent.transform, false);
            if (dataObj.GetUtfString("pa") != null)
            {
                playerA = dataObj.GetUtfString("pa");
                lbl_playerA.text = playerA;
                if (dataObj.GetUtfString("ca") != null) {
                    flagA.setFlagImage(dataObj.GetUtfString("ca"));
                }
            }
            lbl_playerB.text = string.Empty;
            if (dataObj.GetUtfString("pb") != null)
            {
                playerB = dataObj.GetUtfString("pb");
                lbl_playerB.text = playerB;
            }
            gamePoint = dataObj.GetInt("gp");
            bet = dataObj.GetInt("b");
            betLimit = dataObj.GetInt("bl");
            privateGame = dataObj.GetBool("pg");

            lbl_bet.text = Utils.thousandSeperator(bet); 
            lbl_betLimit.text = Utils.thousandSeperator(betLimit); 
            lbl_matchTo.text = gamePoint.ToString(); 
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// Fills the second seat on a row that is already shown and marks the row as not active. In the
    /// old layout dataObj is not read. In the new layout it supplies the "pbu", "cb" and "ctb" keys
    /// for player B's picture.
    /// </summary>
    public void setPlayerB(SFSObject dataObj ,int order, string playerB, string playerBCountry)
    {
        this.order = order;
        lbl_playerB.text = playerB;
        flagB.setFlagImage(playerBCountry);
        button.gameObject.SetActive(false);
        lbl_playerB.gameObject.SetActive(true);
        flagB.gameObject.SetActive(true);

        if(!isNewDesign)
            playerBGroup.GetComponent<CanvasGroup>().alpha = 1f;
        else {
            btn_join.SetActive(false);
            btn_close.SetActive(false);
            playerBFrame.SetActive (true);
            playerUnknown.SetActive(false);
            GameManager.Instance.downloadImage (Utils.profilePictureUrl(dataObj.GetUtfString("pbu"), dataObj.GetUtfString("cb"), dataObj.GetUtfString("ctb"), 180), pictureB, false, false);
        }

        // From here on isActive reports false, so the row no longer counts as open for joining.
        active = false;
    }

    public void enableButton()
    {
        button.interactable = true;
    }

    /// <summary>
    /// Invoke finds enableButton by its name string, so renaming that method would stop the button
    /// from being turned back on, with no compile error. The owner closes the game and anyone else
    /// joins it.
    /// </summary>
    public void buttonClicked()
    {
        base.Invoke("enableButton", 2);
        if (fbid == playerA_fb_id)
        {
            closeMyGame();
        } else
        {
            joinAGame();
        }
    }

    /// <summary>
    /// Only status 5 dims the whole row to 0.3 alpha; every other status keeps the current row
    /// alpha but still hides the button, player A's label and both flags.
    /// </summary>
    public void disable(int order, int status)
    {
        try
        {
            this.order = order;
            active = false;
            isClosed = true;
            if (status == 5)
            {
                cell.GetComponent<CanvasGroup>().alpha = 0.3f;
            }
            // The button is hidden and deactivated, so a disabled cell takes no clicks.
            button.GetComponent<CanvasGroup>().alpha = 0f;
            button.gameObject.SetActive(false);
            lbl_playerA.text = string.Empty;
            flagA.gameObject.SetActive(false);
            flagB.gameObject.SetActive(false);
        }
        catch (Exception ex)
        {

        }
    }

    /// <summary>
    /// The GameObject is only deactivated, not destroyed, and none of the refresh methods set it
    /// active again.
    /// </summary>
    public void remove()
    {
        try
        {
            cell.SetActive(false);
        }
        catch (Exception ex)
        {

        }
    }

    public void closeMyGame()
    {
        // Passes this row along, so MainScreenManager decides whether the owner's game may be
        // closed.
        MainScreenManager.Instance.canExitGame(this);
    }

    public void joinAGame()
    {
        // Uses id, betLimit and privateGame as saved by the last successful refresh, not values
        // read again from the server.
        MainScreenManager.Instance.joinGame(id, betLimit, privateGame);
    }
}
