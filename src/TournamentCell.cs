/*
 * Renders one tournament row in a lobby list from a SmartFoxServer Room's room variables and
 * routes its buttons to MainScreenManager. setUp, or replaceRoom on a later refresh, first resets
 * the row, then reads variables such as "n", "m", "pr", "ep", "ts" and "pn" into labels, icons and
 * button states; when isNewDesign is set, setUpNew and replaceRoomNew are used instead. A
 * countdown is registered with GameManager's timer under the room number, and each tick calls
 * addStartTime, which rebuilds the start label from Vars.Instance.tournamentSeconds.
 * Vars.Instance.joined_tournament is state shared with the rest of the lobby: comparing it with
 * the room name decides whether register, unregister or view is shown and whether each can be
 * clicked.
 */
using System.Timers;
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Sfs2X.Entities;
using UnityEngine.UI;
using Sfs2X.Requests;
using Sfs2X.Entities.Variables;
using UnityEngine.Events;
using Timer = System.Timers.Timer;

/// <summary>
/// Each instance drives one row; `cell` is the visual row that gets reparented under `parent`, and
/// show, hide and remove always act on both `cell` and this component's own gameObject.
/// </summary>
public class TournamentCell : MonoBehaviour
{
   
    //Image
    public Image bigIcon; 
    /// <summary>
    /// The new design resets the icon to cupSilver on each refresh, switches to cupSpecial when "t"
    /// is 2, and then to cupGold when "ep" is above 0, so a type-2 tournament with a positive "ep"
    /// ends up gold.
    /// </summary>
    public Sprite cupGold;
    public Sprite cupSpecial;
    public Sprite cupSilver;
    // cell
    public GameObject cell;
    // room
    public Room room;
    public Text lbl_name;
    public Text lbl_players;
    public Text lbl_length;
    public Text lbl_fee;
    public Text lbl_prize;
    public UserFlag winnerFlag;
    //parent
    GameObject parent;
    int gameStatus;
    string playerA_fb_id;
    // player A name
    string playerA;
    // player B name
    string playerB;
    // Game point
    int gamePoint;
    // bet
    int bet;
    // bet limit
    int betLimit;
    // is game private
    bool privateGame;
    public int password { get; set; }
    int id;
    int maxSpectators;
    public Button btn_register;
    public Button btn_buyTicket;
    public Image img_ticketBought;
    string fbid;
    bool isPrivate;
    int order;
    /// <summary>
    /// Set by show and cleared by hide and disable; isActive also requires the Unity active flags,
    /// so this alone does not mean the row is visible.
    /// </summary>
    public bool active;
    public Button btn_view;
    public Button btn_unregister;
    public int vip;
    public Image vipIcon;
    public Image giftIcon;
    public Image priceIcon;
    /// <summary>
    /// Only the old-design path uses these two colors, applying them to lbl_name and lbl_name_div2
    /// depending on whether "t" is 2.
    /// </summary>
    public Color specialTournamentColor;
    public Color normalTournamentColor;
    /// <summary>
    /// Read from "cr" on each refresh; when false, onRegTournament shows a waiting message instead
    /// of registering, except for a tournament with a positive "ep" whose ticket is not yet bought.
    /// </summary>
    bool canRegister;
    public Text lbl_winner;
    public Image icon_lock;
    public GameObject lbl_name_div2_container;
    public Text lbl_name_div2;
    /// <summary>
    /// Reset to false at the start of each refresh and set only by setHaveTicket, so it reflects
    /// just the latest room data.
    /// </summary>
    public bool hasTicket;
    /// <summary>
    /// Chooses between the setUpNew/replaceRoomNew path and the old path in setUp and replaceRoom.
    /// </summary>
    public bool isNewDesign;
    public GameObject winnerContainer;


    public int getId()
    {
        return id;
    }

    /// <summary>
    /// All four conditions must hold; activeSelf checks only the objects' own flags, so a row under
    /// an inactive parent can still report true as long as this component counts as enabled and
    /// active.
    /// </summary>
    public bool isActive()
    {
        if(!active || !this.isActiveAndEnabled || !cell.activeSelf || !gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    public int getOrder()
    {
        return order;
    }

    private void setUpNew(Room room, GameObject parent)
    {
        // With no logged-in user, no joined room or a null room, the cell is left as it was and is
        // not even shown.
        if (GameManager.Instance.sfs.MySelf == null || GameManager.Instance.sfs.LastJoinedRoom == null || room == null) return;
        show();
        this.room = room;
        this.parent = parent;
        replaceRoomNew(room);
    }

    public void setUp(Room room, GameObject parent)
    {
        // Clears row-click handlers before either path runs; replaceRoomNew adds buttonClicked
        // only for finished tournaments, so without this step a reused row would keep a stale
        // handler or stack duplicates.
        GetComponent<Button>().onClick.RemoveAllListeners();
        if(isNewDesign)
        {
            setUpNew(room, parent);
            return;
        }
        if (GameManager.Instance.sfs.MySelf == null || GameManager.Instance.sfs.LastJoinedRoom == null || room == null) return;
        show();
        this.room = room;
        this.parent = parent;
        // Alternating colors
       
        Color c = Utils.getCellColorLight();
        // Parity of the list size at setup time picks the shade, for example 4 cells give the dark
        // color and 5 give the light one.
        if (MainScreenManager.Instance.tournamentRoomCells.Count % 2 == 0)
        {
            c = Utils.getCellColorDark();
        }

        // Visibility for ticket registration
        img_ticketBought.gameObject.SetActive(false);
        btn_buyTicket.gameObject.SetActive(false);
      
        // Each named child image must exist: FirstOrDefault returns null when no child has that
        // name, and setting .color on it then throws a NullReferenceException.
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "PlayerA").color = c;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "PlayerB").color = c;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "MatchTo").color = c;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "Bet").color = c;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "BetLimit").color = c;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "Prize").color = c;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "View").color = c;




        // setUp only stores parent and colors the row; replaceRoom does the variable parsing and
        // reparents the cell under the stored parent.
        replaceRoom(room);
    }

    /// <summary>
    /// Called at the end of both refresh paths when the room has an "is" variable, so its
    /// recoloring and button state override what the refresh set. It shows the buy-ticket button
    /// when "ep" is positive, downloads the gift icon, paints the named child images one fixed
    /// color, moves the row first among its siblings and switches to the bought state if
    /// Utils.hasTicket reports a ticket.
    /// </summary>
    public void setForSpecialTournament()
    {
        var ep = room.GetVariable("ep").GetDoubleValue();
        if (ep > 0)
        {
            btn_buyTicket.gameObject.SetActive(true);
            btn_buyTicket.onClick.RemoveAllListeners();
            btn_buyTicket.onClick.AddListener(buyTicketClicked);
        }
        else
        {

        }
        if(room.ContainsVariable("ic"))
        {
            giftIcon.gameObject.SetActive(true);
            
            GameManager.Instance.downloadImage(string.Format(Constants.TournamentGiftIconURL , room.GetVariable("ic").GetStringValue()), giftIcon);
        }
        // The hex literal always parses, so the bool result of TryParseHtmlString is ignored and
        // tColor is filled by the out parameter.
        Color tColor = new Color();
        ColorUtility.TryParseHtmlString("#16484cFF", out tColor);
        
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "PlayerA").color = tColor;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "PlayerB").color = tColor;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "MatchTo").color = tColor;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "Bet").color = tColor;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "BetLimit").color = tColor;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "Prize").color = tColor;
        cell.GetComponentsInChildren<Image>().FirstOrDefault(image => image.name == "View").color = tColor;
        // Moves this component's transform to index 0 among its siblings, so a layout group places
        // the row first.
        transform.SetAsFirstSibling();
        if (Utils.hasTicket(room))
        {
            setHaveTicket();
        }
        
    }

    /// <summary>
    /// Puts the row in the ticket-bought state: the buy button and price icon give way to the
    /// register button and the bought image.
    /// </summary>
    private void setHaveTicket()
    {
        img_ticketBought.gameObject.SetActive(true);
        btn_buyTicket.gameObject.SetActive(false);
        btn_register.gameObject.SetActive(true);
        priceIcon.gameObject.SetActive(false);
        hasTicket = true;
    }

    /// <summary>
    /// Buying goes through the same checks as registering; onRegTournament decides whether to show
    /// the waiting message or call MainScreenManager.
    /// </summary>
    private void buyTicketClicked()
    {
        onRegTournament();
    }

    /// <summary>
    /// Needs a CanvasGroup on btn_view for the dimming; any exception is swallowed, so if the alpha
    /// step fails, enabled and interactable have already been changed.
    /// </summary>
    public void enableView(bool b)
    {
        try
        {

            btn_view.enabled = b;
            btn_view.interactable = b;
            if (b) btn_view.GetComponent<CanvasGroup>().alpha = 1f;
            else btn_view.GetComponent<CanvasGroup>().alpha = 0.5f;
        }
        catch(Exception ex)
        {

        }
    }

    /// <summary>
    /// Zero-pads to two characters for the clock: 5 gives "05" and 12 stays "12".
    /// </summary>
    public string pad(int number)
    {
        var str = number.ToString();
        if (str.Length == 1) str = "0" + str;
        return str;
    }

    /// <summary>
    /// b = true restarts the countdown: the old timer keyed by room id is deleted and a new one
    /// added. Room names are expected as "T" followed by digits, e.g. "T42" gives roomId 42; any
    /// other form makes int.Parse throw.
    /// </summary>
    public void checkForRemainingSeconds(bool b)
    {
        if(b) GameManager.Instance.timer.deleteTimer(room.Name.Replace("T", string.Empty));
        roomId = int.Parse(room.Name.Replace("T", string.Empty));
        // Without an entry for this room, or with zero or fewer seconds left, the start label is
        // hidden and no timer is added. With b false and seconds left, nothing changes at all.
        if(Vars.Instance.tournamentSeconds == null || !Vars.Instance.tournamentSeconds.ContainsKey(roomId))
        {
            lbl_name_div2_container.SetActive(false);
            return;
        }
        if (Vars.Instance.tournamentSeconds[roomId] <= 0)
        {
            lbl_name_div2_container.SetActive(false);
            return;
        }
        if (b)
        {
            // addStartTime reads the dictionary on every tick rather than this copy, so the label
            // changes only when the dictionary entry changes.
            totalSeconds = Vars.Instance.tournamentSeconds[roomId];
            // Registered under the same digit string that the delete above uses; addStartTime is
            // called once right away so the label appears before the first tick.
            GameManager.Instance.timer.addTimer(roomId.ToString(), onTick, gameObject, false, true);
            addStartTime();

        }
       
    }
    int selectedTournamentSeconds = 0;

    /// <summary>
    /// The elapsed value is ignored; each tick just reformats from the shared seconds dictionary.
    /// </summary>
    private void onTick(int elapsed)
    {
        addStartTime();
    }

    int roomId = 0;
   

    int totalSeconds;
    string tname;
    public double ep;
    string starttime;
    public int productId;
    /// <summary>
    /// Read from "ts": 0 shows register or unregister, any higher value shows the view button and
    /// the "started" text, and 2 also allows the winner display and the "finished" text.
    /// </summary>
    int _tstatus;
    int remainingSeconds;
    /// <summary>
    /// Formats the seconds as an optional day count plus H:MM:SS, for example 90061 seconds gives
    /// "1 day 1:01:01" after the start-date prefix, with "{s}" replaced by "s" only for more than
    /// one day. Hours are not padded.
    /// </summary>
    private void addStartTime()
    {
        // Only this lookup guards the dictionary, so the method expects tournamentSeconds to be
        // non-null, as checkForRemainingSeconds ensures before its first call.
        if (!Vars.Instance.tournamentSeconds.ContainsKey(roomId)) return;


        var time = TimeSpan.FromSeconds(Vars.Instance.tournamentSeconds[roomId]);
       
            string startText = LocalizedString.getText(Lang.Texts.startdate) + ": ";
            if (time.Days > 0)
            {
                startText += time.Days + " " + LocalizedString.getText(Lang.Texts.day).Replace("{s}", time.Days > 1 ? "s" : string.Empty) + " ";
            }
            startText += time.Hours + ":" + pad(time.Minutes) + ":" + pad(time.Seconds);
        
        lbl_name_div2.text = startText;
        lbl_name_div2_container.SetActive(true);
        // Register stays clickable only while joined_tournament is below 1, meaning the user holds
        // no tournament number.
        if (canRegister == true)
        {
            btn_register.interactable = Vars.Instance.joined_tournament < 1;
        }
        else
        {
            btn_register.interactable = Vars.Instance.joined_tournament < 1;
        }
        // A countdown at zero or below replaces the clock with "00:00".
        if (time.TotalSeconds <= 0)
        {
            lbl_name_div2.text = LocalizedString.getText(Lang.Texts.startdate) + ": 00:00";
        }
        // These checks run after the clock text so the status wins; the finished check comes last,
        // so status 2 ends on "finished" rather than "started".
        if (_tstatus > 0)
        {
            CancelInvoke("addStartTime");
            lbl_name_div2.text = LocalizedString.getText(Lang.Texts.tournamentStarted);
        }
        if(_tstatus == 2)
        {
            CancelInvoke("addStartTime");
            lbl_name_div2.text = LocalizedString.getText(Lang.Texts.tournamentFinished);
        }
    }
    
    /// <summary>
    /// Read from "pn" on each refresh; it chooses regProtectedTournament over regTournament and
    /// drives the lock icon.
    /// </summary>
    public bool passwordProtected;
    /// <summary>
    /// New-design refresh: it reparents and resets ticket, cup and winner state, then restarts the
    /// countdown before the early return, so a skipped refresh still leaves a reset row under the
    /// right parent.
    /// </summary>
    private void replaceRoomNew(Room room)
    {
        cell.transform.SetParent(parent.transform,false);
        hasTicket = false;
        bigIcon.sprite = cupSilver;
        winnerContainer.SetActive(false);
        // A missing winnerFlag or lbl_winner reference is swallowed here and the refresh
        // continues.
        try
        {
            winnerFlag.gameObject.SetActive(false);
            lbl_winner.text = string.Empty;
        }
        catch (Exception ex)
        {
        }
        
        checkForRemainingSeconds(true);
        // While board_initialized is set or no room is joined, none of the room variables are
        // read.
        if (Vars.Instance.board_initialized || GameManager.Instance.sfs.LastJoinedRoom == null)
        {
            return;
        }
        
       
        passwordProtected = room.GetVariable("pn").GetBoolValue();
        show();
        cell.GetComponent<CanvasGroup>().alpha = 1f;

        // parse variables
        string winnerId = null;
        string winnerFlagId = null;
        if (room.ContainsVariable("w"))
        {
            winnerId = room.GetVariable("w").GetStringValue();
        }
        

        id = room.Id;
        maxSpectators = room.MaxSpectators;
        tname = room.GetVariable("n").GetStringValue();
        int maxPlayers = room.GetVariable("m").GetIntValue();
        double prize = room.GetVariable("pr").GetDoubleValue();
        int type = room.GetVariable("t").GetIntValue();
        ep = room.GetVariable("ep").GetDoubleValue();
        // Both type and tournamentType read "t"; type picks the player-count format and
        // tournamentType picks the gift icon and cup.
        int tournamentType = room.GetVariable("t").GetIntValue();
        canRegister = room.GetVariable("cr").GetBoolValue();
        if(room.ContainsVariable("pi"))
        {
            productId = room.GetVariable("pi").GetIntValue();
        }

        
        starttime = room.GetVariable("s").GetStringValue();
        lbl_name.text = tname;
        vip = room.GetVariable("v").GetIntValue();
        if (vip == 1) vipIcon.gameObject.SetActive(true); else vipIcon.gameObject.SetActive(false);
        
        if(tournamentType == 2)
        {
            giftIcon.gameObject.SetActive(true);
            
            bigIcon.sprite = cupSpecial;
        }
        else
        {
            giftIcon.gameObject.SetActive(false);
        }
        // The gift image is downloaded whenever "ic" exists, even when the gift icon was just
        // hidden because "t" is not 2.
        if (room.ContainsVariable("ic"))
        {

            GameManager.Instance.downloadImage(string.Format(Constants.TournamentGiftIconURL, room.GetVariable("ic").GetStringValue()), giftIcon);
        }
        _tstatus = room.GetVariable("ts").GetIntValue();
        // A finished tournament with a winner name hides the three buttons and makes the whole row
        // open the tournament view. The handler is removed again when the user has joined a
        // tournament, and the view button hidden here is turned back on below because status 2 is
        // above 0.
        if (_tstatus == 2  && room.ContainsVariable("wn"))
        {
            winnerContainer.SetActive(true);
            btn_view.gameObject.SetActive(false);
            btn_register.gameObject.SetActive(false);
            btn_unregister.gameObject.SetActive(false);
            lbl_winner.text = room.GetVariable("wn").GetStringValue();
            if(room.ContainsVariable("wc"))
            {
                winnerFlagId = room.GetVariable("wc").GetStringValue();
            }
            GetComponent<Button>().onClick.AddListener(buttonClicked);
            if(Vars.Instance.joined_tournament > 0)
            {
                GetComponent<Button>().onClick.RemoveAllListeners();
            }
        }

        if (winnerFlagId != null)
        {
            winnerFlag.gameObject.SetActive(true);
            winnerFlag.setFlagImage(winnerFlagId);
        }
        // Details
        int numPlayers = room.GetVariable("ps").GetIntValue(); 
        string playersleft = string.Empty;
        // For type 2 it shows players remaining, "ps" minus "so", so 16 and 5 give "11"; otherwise
        // it shows "ps/m", such as "12/32".
        if (type == 2)
        {
            int players = numPlayers - room.GetVariable("so").GetIntValue();  
            playersleft = "" + players;
        }
        else
        {
            playersleft = numPlayers + "/" + maxPlayers;
        }
        
        string gp = "" + room.GetVariable("gp").GetIntValue();

        // The enrollment value is cast to int, which truncates 99.9 to 99 before formatting.
        string lbl_enroll_fee= Utils.numberFormat((int)room.GetVariable("e").GetDoubleValue());
        string prizeText = "";
       
        lbl_length.text = (gp);
        // A positive "ep" shows the raw double plus " USD", such as "4.99 USD", and replaces the
        // cup with the gold one.
        if (ep > 0)
        {
            lbl_fee.text = ep + " USD";
            priceIcon.gameObject.SetActive(true);
            bigIcon.sprite = cupGold;
        }
        else
        {
            lbl_fee.text = lbl_enroll_fee;
            priceIcon.gameObject.SetActive(false);
        }
        // The prize is truncated to an int in the same way before numberFormat.
        lbl_prize.text = Utils.numberFormat((Int32)prize);
        lbl_players.text = (playersleft);

        // Check My Games And Show Buttons
        btn_register.gameObject.SetActive(false);
        btn_unregister.gameObject.SetActive(false);
        btn_view.gameObject.SetActive(false);

        // During registration a row whose name equals "T" plus the joined number shows unregister,
        // which cannot be clicked when "ep" is positive. Any other row shows register, disabled
        // and dimmed to 0.8 while the user is in another tournament.
        if (room != null && _tstatus == 0)
        {
            if ("T" + Vars.Instance.joined_tournament == room.Name)
            {
                if (ep > 0)
                {
                    btn_unregister.gameObject.SetActive(true);
                    btn_unregister.interactable = false;
                }
                else
                {
                    btn_unregister.gameObject.SetActive(true);
                    btn_unregister.interactable = true;
                }
            }
            else
            {
               
                btn_register.gameObject.SetActive(true);
                if (Vars.Instance.joined_tournament > 0)
                {
                    btn_register.enabled = false;
                    btn_register.interactable = false;
                    btn_register.GetComponent<CanvasGroup>().alpha = 0.8f;
                }
                else
                {
                    btn_register.enabled = true;
                    btn_register.interactable = true;
                    btn_register.GetComponent<CanvasGroup>().alpha = 1f;

                }
            }

        }

        // Once a tournament has started, a user in no tournament gets an enabled view button and
        // loses the VIP icon; a user who joined one sees the button at half opacity and disabled.
        if (_tstatus > 0 || room == null)
        {
            if (Vars.Instance.joined_tournament < 1)
            {
                btn_view.gameObject.SetActive(true);
                vipIcon.gameObject.SetActive(false);
                if (room != null)
                {
                    btn_view.enabled = true;
                    btn_view.interactable = true;
                    btn_view.GetComponent<CanvasGroup>().alpha = 1f;
                }
                else
                {
                    btn_view.enabled = false;
                    btn_view.interactable = false;
                    btn_view.GetComponent<CanvasGroup>().alpha = 0.8f;
                }
            }
            else if (Vars.Instance.joined_tournament > 0)
            {
                btn_view.gameObject.SetActive(true);
                btn_view.enabled = false;
                btn_view.interactable = false;
                btn_view.GetComponent<CanvasGroup>().alpha = 0.5f;
            }
        }


        // The lock shows only for "pn" rooms whose view button is not active, for example during
        // registration, and it then hides the VIP icon.
        if (btn_view.IsActive() || !passwordProtected)
        {
            icon_lock.gameObject.SetActive(false);
        }
        else if (passwordProtected)
        {
            icon_lock.gameObject.SetActive(true);
            vipIcon.gameObject.SetActive(false);

        }

        // Add Listeners Buttons
        btn_register.onClick.RemoveAllListeners();
        btn_unregister.onClick.RemoveAllListeners();
        btn_view.onClick.RemoveAllListeners();
        btn_register.onClick.AddListener(() => onRegTournament());
        btn_unregister.onClick.AddListener(() => onUnRegTournament());
        btn_view.onClick.AddListener(() => onShowTournament());
        if(room.ContainsVariable("is"))
        {
            setForSpecialTournament();
        }
        
    }

    private void buttonClicked()
    {
        onShowTournament();
    }

    /// <summary>
    /// Old-design refresh; unlike replaceRoomNew it stops completely when winnerFlag is missing,
    /// reparents only after parsing, colors the name labels, never changes the cup sprite, and
    /// never shows the winner container.
    /// </summary>
    public void replaceRoom(Room room)
    {
        if (isNewDesign)
        {
            replaceRoomNew(room);
            return;
        }
        try
        {
            winnerFlag.gameObject.SetActive(false);
        }
        catch (Exception ex)
        {
            return;
        }
        hasTicket = false;
        checkForRemainingSeconds(true);
        lbl_winner.text = string.Empty;
        if (Vars.Instance.board_initialized || GameManager.Instance.sfs.LastJoinedRoom == null)
        {
            return;
        }
        
       
        passwordProtected = room.GetVariable("pn").GetBoolValue();
        show();
        cell.GetComponent<CanvasGroup>().alpha = 1f;

        // parse variables
        string winnerId = null;
        string winnerFlagId = null;
        if (room.ContainsVariable("w"))
        {
            winnerId = room.GetVariable("w").GetStringValue();
        }

        id = room.Id;
        maxSpectators = room.MaxSpectators;
        tname = room.GetVariable("n").GetStringValue();
        int maxPlayers = room.GetVariable("m").GetIntValue();
        double prize = room.GetVariable("pr").GetDoubleValue();
        int type = room.GetVariable("t").GetIntValue();
        ep = room.GetVariable("ep").GetDoubleValue();
        int tournamentType = room.GetVariable("t").GetIntValue();
        canRegister = room.GetVariable("cr").GetBoolValue();
        if (room.ContainsVariable("pi"))
        {
            productId = room.GetVariable("pi").GetIntValue();
        }

        starttime = room.GetVariable("s").GetStringValue();
        lbl_name.text = tname;
        vip = room.GetVariable("v").GetIntValue();
        if (vip == 1) vipIcon.gameObject.SetActive(true); else vipIcon.gameObject.SetActive(false);
        if (tournamentType == 2)
        {
            giftIcon.gameObject.SetActive(true);
        }
        else
        {
            giftIcon.gameObject.SetActive(false);
        }
        if (room.ContainsVariable("ic"))
        {

            GameManager.Instance.downloadImage(string.Format(Constants.TournamentGiftIconURL, room.GetVariable("ic").GetStringValue()), giftIcon);
        }
        if(tournamentType == 2)
        {
            // Type-2 tournaments get specialTournamentColor on both name labels; all others get
            // normalTournamentColor.
            lbl_name.color = specialTournamentColor;
            lbl_name_div2.color = specialTournamentColor;
        }
        else
        {
            lbl_name.color = normalTournamentColor;
            lbl_name_div2.color = normalTournamentColor;
        }
        _tstatus = room.GetVariable("ts").GetIntValue();
        if (_tstatus == 2 && room.ContainsVariable("wn"))
        {
            lbl_winner.text = room.GetVariable("wn").GetStringValue();
            if (room.ContainsVariable("wc"))
            {
                winnerFlagId = room.GetVariable("wc").GetStringValue();
            }
        }

        if (winnerFlagId != null)
        {
            winnerFlag.gameObject.SetActive(true);
            winnerFlag.setFlagImage(winnerFlagId);
        }
        // Details
        int numPlayers = room.GetVariable("ps").GetIntValue();
        string playersleft = string.Empty;
        if (type == 2)
        {
            int players = numPlayers - room.GetVariable("so").GetIntValue();
            playersleft = "" + players;
        }
        else
        {
            playersleft = numPlayers + "/" + maxPlayers;
        }
        
        string gp = "" + room.GetVariable("gp").GetIntValue();

        string lbl_enroll_fee = Utils.numberFormat((int)room.GetVariable("e").GetDoubleValue());
        string prizeText = "";

        lbl_length.text = (gp);
        if(ep > 0)
        {
            lbl_fee.text = ep + " USD";
            priceIcon.gameObject.SetActive(true);
        }
        else
        {
            lbl_fee.text = lbl_enroll_fee;
            priceIcon.gameObject.SetActive(false);
        }
        
        lbl_prize.text = Utils.numberFormat((Int32)prize);
        lbl_players.text = (playersleft);

        // Move To Correct Position
        cell.transform.SetParent(parent.transform, false);

        // Check My Games And Show Buttons
        btn_register.gameObject.SetActive(false);
        btn_unregister.gameObject.SetActive(false);
        btn_view.gameObject.SetActive(false);
        
        if (room != null && _tstatus == 0)
        {
            if ("T" + Vars.Instance.joined_tournament == room.Name)
            {
                if (ep > 0)
                {
                    btn_unregister.gameObject.SetActive(true);
                    btn_unregister.interactable = false;
                }
                else
                {
                    btn_unregister.gameObject.SetActive(true);
                    btn_unregister.interactable = true;
                }
            }
            else
            {
                btn_register.gameObject.SetActive(true);
                if (Vars.Instance.joined_tournament > 0)
                {
                    btn_register.enabled = false;
                    btn_register.interactable = false;
                    btn_register.GetComponent<CanvasGroup>().alpha = 0.8f;
                }
                else
                {
                    btn_register.enabled = true;
                    btn_register.interactable = true;
                    btn_register.GetComponent<CanvasGroup>().alpha = 1f;

                }
            }

        }

        // A user who has joined a tournament gets no view button here, because the empty branch
        // leaves it hidden from the reset above.
        if (_tstatus > 0 || room == null)
        {
            if (Vars.Instance.joined_tournament < 1)
            {
                btn_view.gameObject.SetActive(true);
                vipIcon.gameObject.SetActive(false);
                if (room != null)
                {
                    btn_view.enabled = true;
                    btn_view.interactable = true;
                    btn_view.GetComponent<CanvasGroup>().alpha = 1f;
                }
                else
                {
                    btn_view.enabled = false;
                    btn_view.interactable = false;
                    btn_view.GetComponent<CanvasGroup>().alpha = 0.8f;
                }
            }
            else
            {

            }
        }


        if (btn_view.IsActive() || !passwordProtected)
        {
            icon_lock.gameObject.SetActive(false);
        }
        else if (passwordProtected)
        {
            icon_lock.gameObject.SetActive(true);
            vipIcon.gameObject.SetActive(false);

        }

        // Add Listeners Buttons
        btn_register.onClick.RemoveAllListeners();
        btn_unregister.onClick.RemoveAllListeners();
        btn_view.onClick.RemoveAllListeners();
        btn_register.onClick.AddListener(() => onRegTournament());
        btn_unregister.onClick.AddListener(() => onUnRegTournament());
        btn_view.onClick.AddListener(() => onShowTournament());

        if (room.ContainsVariable("is"))
        {
            setForSpecialTournament();
        }
    }

    /// <summary>
    /// Registration that is not open yet shows a waiting message with tregbefore put in place of
    /// "!!", unless "ep" is positive and no ticket is held, in which case a purchase can go ahead.
    /// "ep" is read fresh from the room variable instead of the cached field.
    /// </summary>
    void onRegTournament()
    {
        if (!canRegister && (room.GetVariable("ep").GetDoubleValue() == 0 || hasTicket))
        {
            PopupManager.popup_message(LocalizedString.getText(Lang.Texts.registrationWillActivate30Minutes).Replace("!!", Vars.Instance.settings.tregbefore), MainScreenManager.Instance.gameObject);
            return;
        }
        // Register is disabled before the request so a second click cannot send it twice;
        // enableRegisterButton is the public way to turn it back on.
        btn_register.interactable = false;

        // Open Password Popup If Tournament Is Password Protected
        if (passwordProtected)
        {
            MainScreenManager.Instance.regProtectedTournament(room);
        }
        else
        {
            MainScreenManager.Instance.regTournament(room);
        }
    }

    /// <summary>
    /// Unregisters by the SmartFox room id, not by the number taken from the "T" name.
    /// </summary>
    void onUnRegTournament()
    {
        MainScreenManager.Instance.unregTournament(room.Id);
    }

    /// <summary>
    /// Passes this cell along so MainScreenManager can refer back to the row that opened the view.
    /// </summary>
    void onShowTournament()
    {
        MainScreenManager.Instance.joinTournament(room, this);
    }

    /// <summary>
    /// Records the order for getOrder and clears active; alpha 0 only hides the register button
    /// visually and reads "playerb" from the current room.
    /// </summary>
    public void disable(int order)
    {
        this.order = order;
        active = false;
        btn_register.GetComponent<CanvasGroup>().alpha = 0f;
        playerB = room.GetVariable(SfsVars.playerb).GetStringValue();
    }

    /// <summary>
    /// Both objects and the flag change together; an exception, such as from a destroyed cell, is
    /// swallowed after active has already been set.
    /// </summary>
    public void hide()
    {
        try
        {
            active = false;
            cell.SetActive(false);
            gameObject.SetActive(false);
        }
        catch (Exception ex)
        {
           
        }
    }

    /// <summary>
    /// Called at the start of each refresh so a row hidden earlier reappears before its data is
    /// filled.
    /// </summary>
    public void show()
    {
        try
        {
            active = true;
            cell.SetActive(true);
            gameObject.SetActive(true);
        }
        catch (Exception ex)
        {

        }
    }

    public void enableRegisterButton()
    {
        btn_register.interactable = true;
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the objects are still usable for
    /// the rest of this frame.
    /// </summary>
    public void remove()
    {
        try
        {
            Destroy(cell);
            Destroy(gameObject);
        }
        catch (Exception ex)
        {
            return;
        }
        
    }

    /// <summary>
    /// The joined game id is cleared first; a LeaveRoomRequest with no room argument leaves the
    /// last joined room.
    /// </summary>
    public void closeMyGame()
    {
        Vars.Instance.joined_gameid = 0;
        GameManager.Instance.sfs.Send(new LeaveRoomRequest());
    }

  
    /// <summary>
    /// Uses the id saved from room.Id on the last full refresh.
    /// </summary>
    public void joinAGame()
    {
        MainScreenManager.Instance.joinGame(id, betLimit, privateGame);
    }

}
