/*
 * Routes SmartFoxServer client events to the game's screens and shared state: connection changes,
 * login, room entry and exit, room and user variable changes, object messages, chat and extension
 * responses. Each handler reads the event's Params dictionary, casts the entries to the types it
 * expects, and writes results into the Vars singleton before calling MainScreenManager,
 * BoardScreenManager, PopupManager or GameManager. Most branches check Vars flags such as
 * board_initialized, gameStarted and joined_gameid to decide whether the lobby or the board gets
 * the update. onLogin registers the ping-pong listener, and onJoin adds or removes the user-exit
 * listener depending on which room group was joined. GameManager.Instance.sfs must exist before
 * the singleton is first built, because the constructor reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Logging;
using Sfs2X.Util;
using SimpleJSON;
using UnityEngine.Purchasing;

/// <summary>
/// Lazily created singleton whose methods are used as SmartFox event listeners; it holds no game
/// state of its own apart from the client reference.
/// </summary>
public class SmartFoxEvents
{
    /// <summary>
    /// Created on the first read of Instance and not reset anywhere in this class.
    /// </summary>
    static SmartFoxEvents instance;
    /// <summary>
    /// Captured once in the constructor. Only onConnection reads this field; the other handlers
    /// fetch GameManager.Instance.sfs on each call, so they see whatever client GameManager holds
    /// at that moment.
    /// </summary>
    SmartFox sfs;

    public SmartFoxEvents()
    {

        sfs = GameManager.Instance.sfs;
    }




    /// <summary>
    /// Reconnection succeeded, so the countdown value in Vars goes back to zero.
    /// </summary>
    public void OnConnectionResume(BaseEvent evt)
    {
        Vars.Instance.reconnect_timer = 0;
    }




    /// <summary>
    /// Copies the client's reconnection window, in seconds, into Vars when the client starts
    /// retrying, so other code can read how long the retry may last.
    /// </summary>
    public void OnConnectionRetry(BaseEvent evt)
    {
        Vars.Instance.reconnect_timer = GameManager.Instance.sfs.GetReconnectionSeconds();
    }

   
    /// <summary>
    /// The first read creates the instance, and its constructor copies GameManager.Instance.sfs, so
    /// the first access has to happen after that client exists.
    /// </summary>
    public static SmartFoxEvents Instance
    {
        get
        {

            if (instance == null)
            {

                instance = new SmartFoxEvents();
            }
            return instance;
        }
    }

    /// <summary>
    /// Runs after a successful login. It stores the user name, turns on the lag monitor, listens
    /// for its pings and then hands the event to the lobby screen. With no MySelf it returns before
    /// any of that, so no ping listener is added and the lobby is not told.
    /// </summary>
    public void onLogin(BaseEvent evt)
    {


        if (GameManager.Instance.sfs.MySelf == null)
        {
            return;
        }
        // The stored name is later compared with room owner and sender variables in onJoin,
        // onRoomVarsUpdate, onExtensionResponse and onObjectMessage.
        Vars.Instance.username = GameManager.Instance.sfs.MySelf.Name;
        // PING_PONG events are produced by the lag monitor, so it has to be enabled for the
        // listener added below to receive anything.
        GameManager.Instance.sfs.EnableLagMonitor(true);



        GameManager.Instance.sfs.AddEventListener(SFSEvent.PING_PONG, Instance.pingPongHandler);


        MainScreenManager.Instance.OnLogin(evt);

    }

    /// <summary>
    /// Each lag-monitor reply resets GameManager.lastPingPong to zero.
    /// </summary>
    public void pingPongHandler(BaseEvent evt)
    {
        GameManager.Instance.lastPingPong = 0;
    }

    /// <summary>
    /// Login failures are passed straight to GameManager with the original event.
    /// </summary>
    public void onLoginError(BaseEvent evt)
    {
        GameManager.Instance.onLoginError(evt);
    }

    /// <summary>
    /// Handles a user entering any room the client knows about. It returns when no room has been
    /// joined yet. For the joined room, a player arriving before the game started either starts the
    /// game at once or sets game_owner_start, depending on whether the board finished showing. For
    /// any game room, a player arriving before the board exists triggers initGame; otherwise the
    /// board's player list is refreshed.
    /// </summary>
    public void onUserEnterRoom(BaseEvent evt)
    {



        // Both casts assume the event carries "room" and "user"; a missing or wrong-typed entry
        // throws out of the handler.
        Room room = (Room)evt.Params["room"];
        User user = (User)evt.Params["user"];

        if (GameManager.Instance.sfs.LastJoinedRoom == null)
        {
            return;
        }

        bool hasGameSettings = false;
        if (GameManager.Instance.sfs.LastJoinedRoom != null)
        {
            if (room.IsGame)
            {
                hasGameSettings = user.IsPlayer;

            }
        }




        // Rooms are matched by Id, so the start logic runs only for the room this client last
        // joined.
        if (room.Id == GameManager.Instance.sfs.LastJoinedRoom.Id)
        {
            if (user.IsPlayer)
            {
                if (!Vars.Instance.gameStarted)
                {
                    // showComplete decides timing: when the board is already fully shown the game
                    // starts now, otherwise game_owner_start records that it should start once the
                    // board is ready.
                    if (BoardScreenManager.Instance.showComplete)
                        BoardScreenManager.Instance.start_Game_with_false();
                    else
                        Vars.Instance.game_owner_start = true;
                }
            }







        }
        // This check is not limited to the last joined room, so a player entering any game room
        // before board_initialized also reaches initGame.
        if (room.IsGame)
        {
            if (user.IsPlayer && !Vars.Instance.board_initialized)
            {
                // This pairs with onJoin, which leaves a one-player room uninitialized and waits
                // for the opponent to arrive here.
                MainScreenManager.Instance.initGame(room);


            }
            else
            {

                BoardScreenManager.Instance.updatePlayerList();

            }
        }
    }


    /// <summary>
    /// Socket errors are only logged; no state is changed and no popup is shown.
    /// </summary>
    public void onSocketError(BaseEvent evt)
    {






        Utils.Log("SOCKET ERROR");
    }


    /// <summary>
    /// On success it logs client details and lets GameManager continue the connection flow. On
    /// failure it logs the host and error message, disconnects the client and reuses
    /// onConnectionLost with a null event, so the user sees the generic connection-lost text
    /// without a reason line.
    /// </summary>
    public void onConnection(BaseEvent evt)
    {




        // The "success" entry is cast directly to bool, so the event must carry it.
        if ((bool)evt.Params["success"])
        {
            Utils.Log("Connection established successfully");
            Utils.Log("SFS2X API version: " + sfs.Version);
            Utils.Log("Connection mode is: " + sfs.ConnectionMode);


            GameManager.Instance.onConnection(evt);

        }
        else
        {


            Utils.Log("Connection failed; is the server running at all?");
            Utils.Log("IP: " + GameManager.Instance.sfs.Config.Host);

            Utils.Log(evt.Params["errorMessage"]);
            GameManager.Instance.sfs.Disconnect();
            // A null event skips the reason lookup in onConnectionLost, leaving only the localized
            // connection-lost text plus a newline.
            onConnectionLost(null);


        }
    }

   
    /// <summary>
    /// Any connection-attempt event is treated the same as a lost connection, again with no reason
    /// text.
    /// </summary>
    public void onConnectionAttemp(BaseEvent evt)
    {
        onConnectionLost(null);
    }


    /// <summary>
    /// Builds the localized message, pauses a running board, clears the joined game and lobby name
    /// and removes GameManager's listeners. The board screen, if active, handles the loss itself;
    /// otherwise a popup is shown the first time only. connectionLostShown is set on every call, so
    /// later calls in the lobby add no popup until something else clears the flag.
    /// </summary>
    public void onConnectionLost(BaseEvent evt)
    {

        string message = LocalizedString.getText(Lang.Texts.connectionLost) + "\n";


        // With a non-null event the reason decides which extra line is appended; a manual
        // disconnect appends nothing, and a reason not listed also appends nothing.
        if (evt != null)
        {
            if (evt.Params["reason"] != ClientDisconnectionReason.MANUAL)
            {

                if (evt.Params["reason"] == ClientDisconnectionReason.IDLE)
                    message += LocalizedString.getText(Lang.Texts.youHaveExceededIdleTime);
                else if (evt.Params["reason"] == ClientDisconnectionReason.KICK)
                    message += LocalizedString.getText(Lang.Texts.pleaseCheckYourConnection);
                else if (evt.Params["reason"] == ClientDisconnectionReason.BAN)
                    message += LocalizedString.getText(Lang.Texts.youHaveVeenBanned);
                else if (evt.Params["reason"] == ClientDisconnectionReason.UNKNOWN)
                    message += LocalizedString.getText(Lang.Texts.dueToUnknownReason);



            }
        }

        // The board is paused before joined_gameid is cleared below.
        if (Vars.Instance.board_initialized)
        {
            BoardScreenManager.Instance.pause_Game();
        }
        Vars.Instance.joined_gameid = 0;

        Vars.Instance.lobbyname = string.Empty;

        // Listener removal happens before either screen is told about the loss.
        GameManager.Instance.removeListeners();
        if (BoardScreenManager.Instance.isActiveAndEnabled)
        {
            BoardScreenManager.Instance.connectionLost();
        }
        else
        {
            if (!Vars.Instance.connectionLostShown)
            {

                // The popup is parented to the lobby's GameObject and its resume action is
                // GameManager.connectionLostResume.
                PopupManager.popup_connectionLost(message, GameManager.Instance.connectionLostResume, MainScreenManager.Instance.gameObject);

            }
        }


        // Set after both branches, including the board branch that shows no popup here.
        Vars.Instance.connectionLostShown = true;


    }



    /// <summary>
    /// Reacts only to this client's own user variables. last_tid carries the tournament id: it is
    /// copied into joined_tournament, a change to zero after exitTournamentClicked sends the lobby
    /// back, and a change while lobbyname is "Turnuva" refreshes the tournament list. Coins are
    /// refreshed for every own-variable update, with or without last_tid.
    /// </summary>
    public void onUserVarsUpdate(BaseEvent evt)
    {

        ArrayList changedVars = (ArrayList)evt.Params["changedVars"];

        User user = (User)evt.Params["user"];


        // Updates without a user or without a changed-variable list are ignored entirely.
        if (user != null && changedVars != null)
        {
            if (user.IsItMe)
            {



                // ContainsVariable guards the GetVariable calls below, which would otherwise
                // return null and fail on GetIntValue.
                if (GameManager.Instance.sfs.MySelf.ContainsVariable("last_tid"))
                {


                    if (changedVars.IndexOf("last_tid") != -1)
                    {


                        if(Vars.Instance.exitTournamentClicked)
						{
                            // Only a transition to 0 counts as leaving; another tournament id
                            // leaves the lobby where it is.
                            if(GameManager.Instance.sfs.MySelf.GetVariable("last_tid").GetIntValue() == 0)
							{
                                MainScreenManager.Instance.backClicked(0.0f);
							}
						}
                    }

                    // Copied on every own-variable update, even when last_tid itself did not
                    // change.
                    Vars.Instance.joined_tournament = user.GetVariable("last_tid").GetIntValue();




                    if (changedVars.IndexOf("last_tid") != -1 && Vars.Instance.lobbyname == "Turnuva")
                    {
                        MainScreenManager.Instance.refreshTournamentList();
                    }
                }



                // Runs for every own-variable update, whether or not last_tid exists.
                GameManager.Instance.updateMyCoins();
            }
        }









    }

    /// <summary>
    /// Passes the found rooms to the lobby list with true as the first argument; onGroupSubscribed
    /// calls the same method with false and no rooms.
    /// </summary>
    public void onRoomFindResult(BaseEvent evt)
    {



        List<Room> rooms = (List<Room>)evt.Params["rooms"];
        MainScreenManager.Instance.refreshGameList(true, rooms);
    }



    /// <summary>
    /// Decides what a successful join means from the room's group. A "default" lobby room stores
    /// the lobby and switches the group subscription; the "tournaments" room either resumes an
    /// unfinished game or shows the tournament; a game room registers the exit listener and starts
    /// the board once it has two players or is a tournament game.
    /// </summary>
    public void onJoin(BaseEvent evt)
    {

        Room roomJoined = (Room)evt.Params["room"];
        Debug.Log("#####Game started " + roomJoined.Name);



      



        // Lobby rooms do not need exit notifications, so the listener added for game rooms is
        // removed and pending game and join-request ids are cleared.
        if (roomJoined.GroupId == "default")
        {


            GameManager.Instance.sfs.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, Instance.onUserLeaveRoom);


            Vars.Instance.lastJoinedRoom = roomJoined;
            Vars.Instance.joined_gameid = 0;
            Vars.Instance.joinrequest_gameid = 0;
            Vars.Instance.lobbyname = roomJoined.Name;



     
            // The group to follow is Constants.GROUP_PREFIX plus the lobby name, except the
            // tournaments lobby, which maps to the "tournaments" group.
            string group = Constants.GROUP_PREFIX + Vars.Instance.lobbyname;
            if (Vars.Instance.lobbyname == Constants.ROOM_TOURNAMENTS)
            {
                group = "tournaments";
            }
            string subscribedGroup = MainScreenManager.Instance.selectedGroup.subscribedGroup;

            // When the wanted group differs from the current subscription, the old group is
            // unsubscribed, a fresh ItemGroup records the new name, and the lobby's "ta" and "tb"
            // room variables are read; both must exist, or GetIntValue on a null variable throws.
            if (group != subscribedGroup)
            {


                GameManager.Instance.sfs.Send(new UnsubscribeRoomGroupRequest(subscribedGroup));
                MainScreenManager.Instance.selectedGroup = new ItemGroup(roomJoined);

                subscribedGroup = group;

                MainScreenManager.Instance.selectedGroup.subscribedGroup = subscribedGroup;
                Vars.Instance.defhamleA = roomJoined.GetVariable("ta").GetIntValue();
                Vars.Instance.defhamleB = roomJoined.GetVariable("tb").GetIntValue();


                MainScreenManager.Instance.showRooms(0.5f);
            }
            else if (GameManager.Instance.sfs.RoomManager.GetRoomGroups().IndexOf(group) < 0)
            {
                MainScreenManager.Instance.selectedGroup = new ItemGroup(roomJoined);


            }




            // A subscribe request is sent only when the selected group is "tournaments"; through
            // the first branch that holds when the lobby name equals Constants.ROOM_TOURNAMENTS.
            if (MainScreenManager.Instance.selectedGroup.subscribedGroup == "tournaments")
            {


                GameManager.Instance.sfs.Send(new SubscribeRoomGroupRequest(group));

            }



        }
        else if (roomJoined.GroupId == "tournaments")
        {
            // Leaving a game for the tournaments room, so game exits are no longer tracked.
            GameManager.Instance.sfs.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, Instance.onUserLeaveRoom);

            // hasUnfinishedGame is set by the "jtg"/"jg" extension response when it could not join
            // at once; here that deferred join is sent and the flag consumed, so it happens at
            // most once per response.
            if (Vars.Instance.hasUnfinishedGame)
            {
                Vars.Instance.hasUnfinishedGame = false;
                Vars.Instance.openFromUnfinished = true;

                GameManager.Instance.sfs.Send(new JoinRoomRequest(Vars.Instance.unfinishedGameId));
            }
            else
            {


                // Normal entry: the room becomes tournament_room, which onRoomVarsUpdate compares
                // against, and the lobby subscription is dropped and reset to "default".
                Vars.Instance.lobbyname = roomJoined.Name;
                Vars.Instance.tournament_room = roomJoined;


                MainScreenManager.Instance.showTournament(roomJoined);
     
                MainScreenManager.Instance.unsubscribeGroup(true);
                MainScreenManager.Instance.selectedGroup.subscribedGroup = "default";









            }

        }
        else if (roomJoined.IsGame)
        {
			// Any exception from registering the exit listener is discarded and the join
			// continues.
			try
			{   
				GameManager.Instance.sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, Instance.onUserLeaveRoom);    
			}
			catch
			{
                
			}

          
            // A non-zero joined_gameid is what onPublicMessage and the "gameLog" extension branch
            // check before acting.
            Vars.Instance.joined_gameid = roomJoined.Id;


            if(roomJoined.GroupId == "games_Turnuva")
			{
                // Tournament game rooms take the lobby name "T" plus the "tid" room variable, e.g.
                // tid 12 gives "T12", the same form onRoomVarsUpdate parses back into a number.
                Vars.Instance.lobbyname = "T" + roomJoined.GetVariable("tid").GetIntValue();
                MainScreenManager.Instance.lastClickedRoomname = Vars.Instance.lobbyname;
			}

            // Ordinary rooms with one player stay uninitialized here; onUserEnterRoom calls
            // initGame when the second player arrives.
            if (roomJoined.PlayerList.Count == 2 || roomJoined.GroupId == "games_Turnuva")
            {
               

                // These three room variables must exist on every game room. A missing one makes
                // GetVariable yield null, and GetIntValue then throws before initGame.
                Vars.Instance.gamepoint = roomJoined.GetVariable(SfsVars.gamepoint).GetIntValue();
                Vars.Instance.bet = roomJoined.GetVariable(SfsVars.bet).GetIntValue();
                Vars.Instance.betlimit = roomJoined.GetVariable(SfsVars.betlimit).GetIntValue();




                MainScreenManager.Instance.initGame(roomJoined);

				// updatePuans runs only for the owner of a full two-player tournament game whose
				// board is already initialized.
				if (roomJoined.GetVariable(SfsVars.owner).GetStringValue() == Vars.Instance.username &&
					
                    roomJoined.GroupId == "games_Turnuva" &&
					 roomJoined.PlayerList.Count == 2
					 && Vars.Instance.board_initialized
					 )
				{
					BoardScreenManager.Instance.updatePuans();
				}
            }



        }
    }

    /// <summary>
    /// Works in three stages. Tournament rooms seen from the lobby update the tournament list and
    /// may trigger an automatic join. Rooms in the subscribed lobby group forward status changes to
    /// the lobby. Then, only while the board is initialized and this client plays in the room, the
    /// variables drive opponent assets, resign offers and dice. Exceptions are caught and logged
    /// only in that last stage.
    /// </summary>
    public void onRoomVarsUpdate(BaseEvent evt)
    {
        Room room = (Room)evt.Params["room"];
        ArrayList changedVars = (ArrayList)evt.Params["changedVars"];
        bool hasPoint = false;





        // Logs the subscribed group, the room's group and the room name for each update.
        Utils.Log("GROUP: " + MainScreenManager.Instance.selectedGroup.subscribedGroup + " / " + room.GroupId + " / Room: " + room.Name);


        // Tournament lobby rooms are handled completely in this block, which ends in a return in
        // every path.
        if (room.GroupId == "tournaments" && !Vars.Instance.board_initialized && !room.IsGame)
        {





            Vars.Instance.tournamentUpdated = true;
            // The room name minus every "T" must be a number, e.g. "T12" gives 12; any other name
            // makes int.Parse throw, and this stage is not inside the try below.
            int tourid = int.Parse(room.Name.Replace("T", string.Empty));

            // With no tournament room chosen yet, a change to "ts" or "cr" refreshes the list. If
            // "ts" changed on the user's own tournament, that room becomes tournament_room, and
            // when ts is 1 a join to "T"+id is sent unless a join is already running, the board
            // exists or a "jtg" response was received.
            if (Vars.Instance.tournament_room == null)
            {
                if (changedVars.IndexOf("ts") != -1 || changedVars.IndexOf("cr") != -1)
                {


                    MainScreenManager.Instance.refreshTournamentList();
                    if (changedVars.IndexOf("ts") != -1 && tourid == Vars.Instance.joined_tournament)
                    {


                        Vars.Instance.tournament_room = room;

                        if (room.GetVariable("ts").GetIntValue() == 1 && !GameManager.Instance.sfs.IsJoining && !Vars.Instance.board_initialized && !Vars.Instance.jtgReceived)
                        {


                            GameManager.Instance.sfs.Send(new JoinRoomRequest("T" + tourid));
                        }

                    }

                    return;
                }
            }
            // Reached only when neither "ts" nor "cr" changed, or tournament_room was already set;
            // a "ps" change then replaces the room's entry in the lobby.
            if (Vars.Instance.tournament_room == null && changedVars.IndexOf("ps") != -1)
            {
                MainScreenManager.Instance.replaceTournamentRoom(room);
            }
            else if (Vars.Instance.tournament_room != null && "T" + tourid == Vars.Instance.tournament_room.Name)
            {

                // For the chosen tournament room, ts equal to 2 clears joined_tournament.
                if (room.GetVariable("ts").GetIntValue() == 2)
                {
                    Vars.Instance.joined_tournament = 0;

                }


            }


            return;
        }




        // Lobby stage: while no board is shown, a change to the playerb or gamestatus variable of
        // a room in the subscribed group is forwarded to the lobby. Execution then continues, and
        // the next stage returns at once without a board.
        if (MainScreenManager.Instance.selectedGroup.subscribedGroup == room.GroupId)
        {

            if (!Vars.Instance.board_initialized)
            {
                if (changedVars.IndexOf(SfsVars.playerb) != -1 || changedVars.IndexOf(SfsVars.gamestatus) != -1)
                {
                    MainScreenManager.Instance.onRoomStatusChanged(evt);
                }
            }



        }



        try
        {
            if (!Vars.Instance.board_initialized)
            {
                return;
            }
            // Only rooms where this client is a player reach the in-game handling.
            if (GameManager.Instance.sfs.MySelf.IsPlayerInRoom(room))
            {



                // The opponent's board and dice assets are applied once: when room variable "o" is
                // not this user, any "bid" and "did" values are passed on, and
                // opponentBoardChanged stops later updates from repeating it.
                if (room.GetVariable("o").GetStringValue() != Vars.Instance.username && !BoardScreenManager.Instance.opponentBoardChanged)
                {
                    if (room.ContainsVariable("bid"))
                    {
                        BoardScreenManager.Instance.changeOpponentAsset(room.GetVariable("bid").GetIntValue());
                    }
                    if (room.ContainsVariable("did"))
                    {
                        BoardScreenManager.Instance.changeOpponentAsset(room.GetVariable("did").GetIntValue());
                    }
                    BoardScreenManager.Instance.opponentBoardChanged = true;
                }




                // A resign offer from the opponent. Example: resign_val 2 with bet equal to
                // betlimit, a displayed score of 3 and gamepoint 5 gives 2 + 3 >= 5, so resign_val
                // becomes 4. The score label is parsed with int.Parse, so non-numeric text throws
                // and lands in the catch.
                if (changedVars.IndexOf(SfsVars.resignval) != -1)
                {
                    Vars.Instance.resign_val = room.GetVariable(SfsVars.resignval).GetIntValue();
                    if(Vars.Instance.resign_val > 0 && Vars.Instance.bet == Vars.Instance.betlimit && (Vars.Instance.resign_val + int.Parse(BoardScreenManager.Instance.lbl_scoreA.text) >= Vars.Instance.gamepoint))
					{
                        Vars.Instance.resign_val = 4;
					}
                    // Zero after this user sent its own resign offer means the offer ended: flags
                    // clear, popups close and the game resumes. A positive value with no offer of
                    // ours pauses the game and shows the opponent's offer.
                    if (Vars.Instance.resign_val == 0 && Vars.Instance.gameStarted && Vars.Instance.resign_sended)
                    {

                        Vars.Instance.resign_sended = false;
                        Vars.Instance.resign_val = 0;
                        PopupManager.closePops();
                        BoardScreenManager.Instance.resume_Game();
                    }
                    else if (Vars.Instance.resign_val > 0 && !Vars.Instance.resign_sended && Vars.Instance.gameStarted)
                    {
                        BoardScreenManager.Instance.pause_Game();
                        BoardScreenManager.Instance.opponentWantsToResign();

                    }



                }
                else if (changedVars.IndexOf("e") != -1 && Vars.Instance.eli_kazandim)
                {
                    BoardScreenManager.Instance.eli_Kazandim(false);
                }
                else if (changedVars.IndexOf(SfsVars.gamecmd) != -1 && hasPoint)
                {

                    string senderName = room.GetVariable(SfsVars.senderName).GetStringValue();
                    if (senderName != Vars.Instance.username)
                    {

                        BoardScreenManager.Instance.doGameUpdate(room, room.GetVariable(SfsVars.gamecmd).GetIntValue());
                    }


                }
                else if (changedVars.IndexOf("d") != -1)
                {
                    Utils.Log(room.GetVariable("d").GetStringValue() + "-->");


                    if (room.GetVariable("d").GetStringValue() != "0")
                    {
                        if (changedVars.IndexOf("sg") != -1)
                        {
                            Vars.Instance.sgReceived = true;
                            if (Vars.Instance.game_starter || room.PlayerList.Count == 1)
                            {
                                Vars.Instance.sgReceived = false;
                                BoardScreenManager.Instance.start_Game_Dices();
                            }
                                


                            Vars.Instance.game_starter = false;





                        }
                        else
                        {


                            Utils.Log("My TURN: " + Vars.Instance.myTurn + " / " + Vars.Instance.gameStarted);

                            if (!Vars.Instance.myTurn)
                            {

                                BoardScreenManager.Instance.setrakipDices_new();

                            }
                            else
                            {

                                BoardScreenManager.Instance.rollDiceAct();
                            }
                        }
                    }


                }



            }



        }
        catch (System.Exception e)
        {
            // Only the stack trace is logged; the update is otherwise dropped.
            Utils.Log(e.StackTrace);
        }
    }

    /// <summary>
    /// Room removals reach the lobby only while no board is shown.
    /// </summary>
    public void onRoomRemoved(BaseEvent evt)
    {

        if (!Vars.Instance.board_initialized)
        {

            MainScreenManager.Instance.onRoomRemoved(evt);
        }

    }

    /// <summary>
    /// Dispatches server extension responses on the "cmd" string, with the payload in "params" cast
    /// to SFSObject. Commands that match no branch are ignored. Several branches only update the
    /// lobby when it is the active screen and no board is initialized, so those responses are lost
    /// while a game is open.
    /// </summary>
    public void onExtensionResponse(BaseEvent evt)
    {



        string cmd = (string)evt.Params["cmd"];
        SFSObject response = (SFSObject)evt.Params["params"];


        // Game-log messages are ignored unless a game is joined, the user has not clicked exit,
        // and both the last joined room and MySelf exist.
        if (cmd == "gameLog")
        {

            if (Vars.Instance.joined_gameid > 0)
            {
                if (Vars.Instance.exit_clicked)
                {

                    return;
                }
                if (GameManager.Instance.sfs.LastJoinedRoom == null)
                {
                    return;
                }

                if (GameManager.Instance.sfs.MySelf == null)
                {
                    return;
                }




                int messageCmd = response.GetInt("cmd");

                string senderName = response.GetUtfString("senderName");

                // Inner command 5 activates this user's turn via activateMyTurnKup and shows
                // popUp_Kup, but only when it is not already this user's turn.
                if (messageCmd == 5)
                {
                    if (!Vars.Instance.myTurn)
                    {
                        BoardScreenManager.Instance.activateMyTurnKup(senderName);
                        BoardScreenManager.Instance.popUp_Kup();
                    }

                }
                else if (messageCmd == 2)
                {

                    int secondsPassed = Utils.gecenSure(Vars.Instance.room.GetVariable(SfsVars.lasthamletime).GetStringValue());
                    int endGameRequest = response.GetInt("e");
                    BoardScreenManager.Instance.setRakipTime(response.GetInt("t"), senderName);
                    BoardScreenManager.Instance.rakipHamleNew(senderName, response.GetUtfString("hamlemat"), secondsPassed);
                    if (endGameRequest < 15)
                    {
                        BoardScreenManager.Instance.activateMyTurn(senderName, (response.GetUtfString("hamlemat").Split(' ').Length - 1));

                    }




                }
                else if (messageCmd == 3)
                {
                    BoardScreenManager.Instance.setRakipTime(response.GetInt("t"), senderName);
                    BoardScreenManager.Instance.activateMyTurnStart(senderName);



                }
                else if (messageCmd == 51)
                {
                    PopupManager.closePops();
                    if (GameManager.Instance.sfs.MySelf.IsPlayer)
                    {
                        Utils.playSound(GameManager.Instance.sound_take);

                        BoardScreenManager.Instance.setKup(Vars.Instance.oppname);
                        BoardScreenManager.Instance.activateMyTurnKup(senderName);

                        BoardScreenManager.Instance.rollDiceClicked();



                    }
                    else
                    {

                        BoardScreenManager.Instance.setKup(senderName);
                    }
                }
                else if (messageCmd == 52)
                {
                    PopupManager.closePops();
                    if (GameManager.Instance.sfs.MySelf.IsPlayer)
                    {
                        Utils.playSound(GameManager.Instance.sound_drop);

                        BoardScreenManager.Instance.eli_Kazandim(true);
                    }
                    else
                    {

                        BoardScreenManager.Instance.endGame();
                    }


                }
                else if (messageCmd == 7)
                {
                    PopupManager.closePops();
                    BoardScreenManager.Instance.set_Score(response.GetInt("a"), response.GetInt("b"), senderName, response.GetBool("c"));

                    if (GameManager.Instance.sfs.MySelf.IsPlayer)
                    {

                        BoardScreenManager.Instance.eliKaybettim(true,false);
                    }
                    else
                    {

                        BoardScreenManager.Instance.endGame();
                    }
                }



                else if (messageCmd == 9)
                {
                    PopupManager.closePops();




                      try{

                    Vars.Instance.myRating = response.GetInt("r");
                    BoardScreenManager.Instance.set_Score(response.GetInt("a"), response.GetInt("b"), senderName, false);
                    BoardScreenManager.Instance.oyunBitti();
                    BoardScreenManager.Instance.popUp_Lost(response.GetInt("l"));
                    MainScreenManager.Instance.checkForMilestone(response.GetInt("wpc"));

                      }catch(System.Exception e)
                      {
                        Utils.Log("9999 error:"+e.Message);  
                      }
                    
                    



                }
                else if (messageCmd == 10)
                {
                    Vars.Instance.myRating = response.GetInt("r");
                    BoardScreenManager.Instance.popUp_Won(response.GetInt("w"));
                    MainScreenManager.Instance.checkForMilestone(response.GetInt("wpc"));

                }



            }
        }
        else if (cmd == "pingresponse")
        {
            // A ping reply resets GameManager's idle tracking.
            GameManager.Instance.resetIdle();
        }
        else if (cmd == "nr")
        {
            // Both ranks arrive as longs and are cast to int for the notification.
            BottomNotificationController.Instance.showLeaderboardNotification((int)response.GetLong("mr_w"), (int)response.GetLong("mr_wo"));
        }
        else if (cmd == "pr")
        {
            MainScreenManager.Instance.newVersionAvailable(response.GetInt("r"));
        }
        else if (cmd == "tsecs")
        {
            // Rebuilds tournamentSeconds from scratch on each response; each entry maps "t" to
            // "s", and a repeated "t" keeps the last value.
            ISFSArray list = response.GetSFSArray("l");
            Vars.Instance.tournamentSeconds = new Dictionary<int, int>();

            for (int i = 0; i < list.Count; i++)
            {

                Vars.Instance.tournamentSeconds[list.GetSFSObject(i).GetInt("t")] = list.GetSFSObject(i).GetInt("s");
                TournamentRemainingSecond trs = new TournamentRemainingSecond();
            }
            MainScreenManager.Instance.addTournamentSeconds();
        }

        else if (cmd == "Api")
        {
            string apiCmd = response.GetUtfString("cmd");
            Utils.Log("API: " + apiCmd);
            if (apiCmd == "cb")
            {
                // Only the status "ok" applies the bonus; any other status is dropped silently.
                if (response.GetUtfString("s") == "ok")
                {
                    Vars.Instance.added_bonus = response.GetInt("b");
                    MainScreenManager.Instance.collectBonusSuccessful(response.GetInt("b"), response.GetInt("cb"), response.GetInt("cb_cnt"));
                }
            }
            else if (apiCmd == "leaderboard")
            {
                if (!Vars.Instance.board_initialized && MainScreenManager.Instance.isActiveAndEnabled)
                {
                    MainScreenManager.Instance.showLeaderboard(response.GetUtfString("leaderboard"), response.GetUtfString("topplayers"), response.GetUtfString("topplayers_w"));
                }
            }
            else if (apiCmd == "lb")
            {


                // Stores the user's leaderboard figures. A negative or zero "p" is stored as 0,
                // e.g. -3.5 becomes 0.
                Vars.Instance.totalPlayedInWeek = response.GetInt("tpw");
                Vars.Instance.totalPlayedMatchCount = response.GetInt("tp");



                Vars.Instance.leaderboardResetRemaining = response.GetLong("rd");
                Vars.Instance.leaderboardMyRank = response.GetLong("mr");
                Vars.Instance.leaderboardMyWorldRank = response.GetLong("mr_w");
                Vars.Instance.leaderboardMyPuan = (response.GetDouble("p") > 0) ? response.GetDouble("p") : 0;
                Vars.Instance.leaderboardMyRating = response.GetInt("r");

                // "lbo" and "lbu" are parsed only when present, so an earlier value stays in Vars
                // when the key is missing.
                if(response.ContainsKey("lbo"))
				{
                    Vars.Instance.leaderboardOver = JSON.Parse(response.GetUtfString("lbo"));
                }
                if (response.ContainsKey("lbu"))
                {
                    Vars.Instance.leaderboardUnder = JSON.Parse(response.GetUtfString("lbu"));
                }

                if (!Vars.Instance.board_initialized && MainScreenManager.Instance.isActiveAndEnabled)
                {
                    MainScreenManager.Instance.showLeaderboard_new(response.GetUtfString("lb"));
                }
            }

            else if (apiCmd == "tw")
            {
                MainScreenManager.Instance.contactFormSended();
            }
            else if (apiCmd == "info")
            {
                if (!Vars.Instance.board_initialized && MainScreenManager.Instance.isActiveAndEnabled)
                {
                    MainScreenManager.Instance.showMyInfo(response.GetUtfString("member"), response.GetUtfString("games"), response.GetUtfString("dicestats"));
                }
            }
            else if (apiCmd == "myfriends")
            {
                if (!Vars.Instance.board_initialized && MainScreenManager.Instance.isActiveAndEnabled)
                {
                    MainScreenManager.Instance.updateMyFiends(response.GetSFSArray("myfriends"), response.GetSFSArray("sended"));
                }
            }
            else if (apiCmd == "payment")
            {
                // On "ok", a pending tournament purchase callback is called with the stored room
                // id and then cleared so it fires once.
                if (response.GetUtfString("payment") == "ok")
                {
                    Utils.Log("PAYMENT SUCCESSFUL");
                    PopupManager.popup_message(LocalizedString.getText(Lang.Texts.paymentSuccessfull), MainScreenManager.Instance.gameObject);
                    Purchase_sfs lastPurchase = Utils.lastPurchase;
                    if(lastPurchase.tournamentBuySuccess != null)
					{
                        lastPurchase.tournamentBuySuccess(lastPurchase.troomid);
                        lastPurchase.tournamentBuySuccess = null;
                    }
                    // A paid respin opens its wheel (Popup_RespinSelector matches the id).
                    if (Popup_RespinSelector.OnPurchaseResponse != null)
                    {
                        Popup_RespinSelector.OnPurchaseResponse(lastPurchase.p);
                    }
                }
                else
                {
                    Utils.Log("PAYMENT INVALID");
                    PopupManager.popup_message(LocalizedString.getText(Lang.Texts.paymentInvalid), MainScreenManager.Instance.gameObject);
                }
            }
            else if (apiCmd == "userinfo")
            {
                // User info is shown only on the board; in the lobby this response is dropped.
                if (Vars.Instance.board_initialized)
                {


                    BoardScreenManager.Instance.userInfoResponse(response.GetUtfString("member"));




                }
            }
            else if (apiCmd == "updateinfo")
            {
                Popup_Settings.updateComplete();
            }
            else if (apiCmd == "ts")
			{
                // The registered callback receives the "s" flag; with no callback the response is
                // ignored.
                if(Vars.Instance.tournamentIsStartedCallback != null)
				{
                    Vars.Instance.tournamentIsStartedCallback(response.GetBool("s"));
				}
			}
        }
        else if (cmd == "joinGameResponse")
        {

            // Join requests for a game this user owns, and their outcomes, all keyed by the inner
            // "cmd".
            int messageCmd = response.GetInt("cmd");

            string senderName = response.GetUtfString("senderName");


            if (messageCmd == 1)
            {
                // The list is created lazily on the first request.
                if (Vars.Instance.joinRequests == null)
                {
                    Vars.Instance.joinRequests = new List<JoinRequest>();
                }

                // Each request gets its own new GameObject carrying a JoinRequest component; the
                // latest request's game and sender ids are also kept in Vars.
                JoinRequest jr = new GameObject().AddComponent<JoinRequest>();
                jr.setUp(response.GetInt("gameid"), response.GetInt("senderId"), senderName);


                Vars.Instance.joinRequests.Add(jr);
                Vars.Instance.joinrequest_gameid = response.GetInt("gameid");
                Vars.Instance.joinrequest_userid = response.GetInt("senderId");


                if (!Vars.Instance.board_initialized && MainScreenManager.Instance.isActiveAndEnabled)
                {

                    // The request popup is shown only on the active lobby.
                    MainScreenManager.Instance.showPopupGameRequest();

                }
                else
                {
                    // Marked active so that removeJoinRequest declines this request.
                    Vars.Instance.joinRequestActive = true;
                    MainScreenManager.Instance.removeJoinRequest(jr);

                }
            }
            else if (messageCmd == 2 && Vars.Instance.joinrequest_gameid > 0)
            {

                Vars.Instance.joinrequest_gameid = 0;
                Vars.Instance.joinrequest_userid = 0;
                PopupManager.closePops();

                GameManager.Instance.sfs.Send(new JoinRoomRequest(response.GetInt("gameid")));

            }
            else if (messageCmd == 3 && Vars.Instance.joinrequest_gameid > 0)
            {

                Vars.Instance.joinrequest_gameid = 0;
                Vars.Instance.joinrequest_userid = 0;

                PopupManager.popup_message(LocalizedString.getText(Lang.Texts.gameOwnerCanceled), MainScreenManager.Instance.gameObject);

            }
            else if (messageCmd == 4)
            {

                MainScreenManager.Instance.joinRequestCancelled(response.GetInt("senderId"));

            }



        }

        else if (cmd == "dombili")
        {

            // The startup payload. myItems starts as an empty array so that a missing or empty
            // "vp" leaves no items from before.
            Vars.Instance.myItems = JsonHelper.getJsonArray<Vars.MyItem>("[]");


            Vars.Instance.totalPlayedInWeek = response.GetInt("tpw");

            if (!string.IsNullOrEmpty(response.GetUtfString("vp")))
            {
                Vars.Instance.myItems = JsonHelper.getJsonArray<Vars.MyItem>(response.GetUtfString("vp"));
            }

            Vars.Instance.activeSpecialOfferBackground = response.GetUtfString("soi");

            // A ping is sent partway through, before the rest of the payload is stored.
            GameManager.Instance.sendPing();
            string offer = response.GetUtfString("p");
            if (response.ContainsKey("au"))
            {
                Vars.Instance.advertUrl = response.GetUtfString("au");
            }
            if (response.ContainsKey("aul"))
            {
                Vars.Instance.advertRedirectLink = response.GetUtfString("aul");
            }
            if (response.ContainsKey("aut"))
            {
                Vars.Instance.advertTitle = response.GetUtfString("aut");
            }
            if (response.ContainsKey("sl"))
            {
                Vars.Instance.shareLink = response.GetUtfString("sl");
            }

            Vars.Instance.totalPlayedMatchCount = response.GetInt("tp");

            Vars.Instance.ld = response.GetUtfString("ld");
            // serverTimeDiff is local time minus server time, e.g. local 12:00:05 against server
            // 12:00:00 gives 5 seconds. An unparsable "ld" makes DateTime.Parse throw and the
            // remaining startup steps are skipped.
            System.DateTime serverdate = System.DateTime.Parse(response.GetUtfString("ld"));
            Vars.Instance.login_date = serverdate;
            Vars.Instance.localLoginTime = System.DateTime.Now;
            Vars.Instance.serverTimeDiff = Vars.Instance.localLoginTime.Subtract(serverdate);

            if (response.ContainsKey("db"))
            {
                if (response.GetInt("db") > 0)
                {

                    MainScreenManager.Instance.dailyBonusAdded(response.GetInt("db"));
                    Vars.Instance.db_day = response.GetInt("db_day");
                    Vars.Instance.friends_count = response.GetInt("db_fb");

                    // Total daily bonus is db times the multiplier for db_day plus db_fb times the
                    // per-friend bonus, e.g. 100 × 2 for day 3 plus 4 × 50 gives 400. db_day
                    // counts from 1 and must be within the multiplier array.
                    Vars.Instance.totalDailyBonus = response.GetInt("db") * Vars.Instance.settings.dailybonus_multipliers[response.GetInt("db_day") - 1] +response.GetInt("db_fb") * Vars.Instance.settings.dailybonus_fb;
                }
            }


            if (response.ContainsKey("ve"))
            {
                Vars.Instance.vipExpireDate = response.GetUtfString("ve");
            }

            Vars.Instance.collectBonusSeconds = response.GetInt("cb");
            Vars.Instance.collectBonusCount = response.GetInt("cb_cnt");

            // The ticket list is always replaced, so a failed parse below leaves it empty or
            // partly filled.
            Vars.Instance.myTickets = new List<TournamentTicket>();

            try
            {
                // In the editor parsing is attempted even without "tt"; any exception from reading
                // or parsing is caught and ignored.
                if (response.ContainsKey("tt") || Utils.isEditor())
                {
                    string tournamenttickets = response.GetUtfString("tt");

                    JSONNode tickets = SimpleJSON.JSON.Parse(tournamenttickets);
                    for (int i = 0; i < tickets.Count; i++)
                    {
                        Vars.Instance.myTickets.Add(UnityEngine.JsonUtility.FromJson<TournamentTicket>(tickets[i].ToJSON(0)));
                    }

                }
            }
            catch (System.Exception)
            {

            }


            MainScreenManager.Instance.startupPopupsReceived(offer);





            // The lobby is told the startup data is complete only after every field above has been
            // stored.
            MainScreenManager.Instance.dombiliCompleted();


        }
        else if (cmd == "vp")
        {
            // Item responses: "c" is the action, "pid" the item and "s" the target user.
            string actionType = response.GetUtfString("c");

            int itemId = response.GetInt("pid");

            string targetUser = response.GetUtfString("s");

            // Action "l" replaces the store price list and opens the store on the board if it is
            // active in the hierarchy, otherwise in the lobby.
            if (actionType == "l")
            {
                Vars.Instance.storePrices = JsonHelper.getJsonArray<StoreItem>(response.GetUtfString("l"));

                if (!BoardScreenManager.Instance.gameObject.activeInHierarchy)
                {
                    MainScreenManager.Instance.showStore();

                }
                else
                {
                    BoardScreenManager.Instance.showStore();

                }

            }

            // This is a separate if, so an "l" response also passes through this chain. Gifts go
            // to the chat gift panel; items for this user or with no target go to the store
            // listener; items for another user change the opponent's asset on an active board.
            if (actionType == "g")
            {
                ChatGiftPanel.Instance.useSendgift(itemId, targetUser);
            }
            else if (targetUser == Vars.Instance.username || string.IsNullOrEmpty(targetUser))
            {
                if (PashaStore.Instance.buyUseSuccessListener != null)
                {
                    PashaStore.Instance.buyUseSuccessListener(itemId);

                }

            }
            else
            {


                if (BoardScreenManager.Instance.isActiveAndEnabled)
                {
                    BoardScreenManager.Instance.changeOpponentAsset(itemId);

                }
            }



        }
        else if (cmd == "bonus")
        {
            // A missing "wb" resets the last-week rank to 0 rather than keeping the old value.
            Vars.Instance.added_bonus = response.GetInt("bonus");

            if (response.ContainsKey("wb"))
            {
                Vars.Instance.lastWeekRankForBonus = response.GetInt("wb");
            }
            else
            {
                Vars.Instance.lastWeekRankForBonus = 0;
            }
            MainScreenManager.Instance.bonusAdded();
        }
        else if (cmd == "sendmeping")
        {
            GameManager.Instance.sendPing();
        }
        else if (cmd == "rooms")
        {

        }
        else if (cmd == "userCounts")
        {
            GameManager.Instance.userCountsChanged(evt);


        }
        else if (cmd == "productList")
        {
            // The product list fans out to up to three receivers: the Utils callback, the respin
            // popup and whichever screen is active, with the board receiving it whenever the lobby
            // is not active.
            if (Utils.getProductsOnComplete != null)
            {
                Utils.getProductsOnComplete();

            }

            if (Popup_RespinSelector.ProductResponce != null)
            {
                Popup_RespinSelector.ProductResponce(response.GetUtfString("products"));
            }

            if (!Vars.Instance.board_initialized && MainScreenManager.Instance.isActiveAndEnabled)
            {
                MainScreenManager.Instance.productsResponse(response.GetUtfString("products"));
            }
            else
            {
                BoardScreenManager.Instance.productsResponse(response.GetUtfString("products"));
            }
        }
        else if (cmd == "jtg" || cmd == "jg")
        {

            // Both "jtg" and "jg" mark jtgReceived, which stops onRoomVarsUpdate from sending its
            // own tournament join.
            Vars.Instance.jtgReceived = true;

            if (cmd == "jg")
            {
                Vars.Instance.jgReceived = true;
            }

            Utils.sendLogMessage("jglog", cmd + " / " + response.GetUtfString("t") + " AppStarted: " + Vars.Instance.appStarted + " isJoining: " + GameManager.Instance.sfs.IsJoining);



            // Dice owner and game number are updated only when "do" is present.
            if (response.ContainsKey("do"))
            {
                Vars.Instance.dice_owner = response.GetUtfString("do");
                Vars.Instance.gameno = response.GetInt("gno");
            }

            Vars.Instance.unfinishedGameId = response.GetUtfString("t");
            // If the app has started and no join is running, the unfinished game is joined now;
            // otherwise hasUnfinishedGame defers it to onJoin's tournaments branch.
            if (Vars.Instance.appStarted && !GameManager.Instance.sfs.IsJoining)
            {
                Vars.Instance.openFromUnfinished = true;

                GameManager.Instance.sfs.Send(new JoinRoomRequest(response.GetUtfString("t")));
            }
            else
            {
                Vars.Instance.hasUnfinishedGame = true;
            }
        }
        else if (cmd == "eg")
        {
            // Only r equal to 1 closes the user's game in the lobby.
            if (response.GetInt("r") == 1)
            {
                MainScreenManager.Instance.closeMyGame();
            }
        }
        else if (cmd == "date")
        {
            System.DateTime serverdate = System.DateTime.Parse(response.GetUtfString("sd"));

            // Recomputes the local-minus-server time difference from "sd".
            Vars.Instance.serverTimeDiff = System.DateTime.Now.Subtract(serverdate);
        }
        else if(cmd == "jtp")
		{
            // The two checks on "verified" cover both values, so exactly one of the lobby calls
            // runs.
            if (!response.GetBool("verified"))
            {
                MainScreenManager.Instance.passwordFalse();
            }else if(response.GetBool("verified"))
			{
                MainScreenManager.Instance.passwordCorrect();
            }
        }else if(cmd == "treg")
		{
            // Only a false "r" is reported; a successful registration does nothing here.
            if (!response.GetBool("r"))
            {
                MainScreenManager.Instance.tournamentCantRegister();
            }
		}else if(cmd == "updateinfook")
		{
            PopupManager.closeLoading();
		}else if(cmd == "lp")
		{

            // Restores a board position: the login date and dice owner are stored, then the "lp"
            // string goes to the board.
            System.DateTime serverdate = System.DateTime.Parse(response.GetUtfString("ld"));

            Vars.Instance.dice_owner = response.GetUtfString("do");

            Vars.Instance.login_date = serverdate;



            BoardScreenManager.Instance.setPosition(response.GetUtfString("lp"));
        }
        else if (cmd == "r")
        {


            string dataJson = response.ToJson();

            // Lobby room updates by inner command: 1 adds, 2 changes and 3 removes a room; other
            // values do nothing.
            int messageCmd = response.GetInt("cmd");




            if (messageCmd == 1)
            {
                MainScreenManager.Instance.onRoomAdded(response);
            }
            if (messageCmd == 2)
            {

                MainScreenManager.Instance.onRoomChanged(response);
            }
            if (messageCmd == 3)
            {


                MainScreenManager.Instance.onRoomRemoved(response);
            }


         }else if(cmd == "arooms")
		{
            // Each element of "list" goes through the same onRoomAdded path as an "r" response
            // with command 1.
            ISFSArray roomlist = response.GetSFSArray("list");


            for(int i =0; i < roomlist.Size(); i++)
			{
                SFSObject roomdata = (SFSObject)roomlist.GetSFSObject(i);
                MainScreenManager.Instance.onRoomAdded(roomdata);

            }


		}

    }




    /// <summary>
    /// Handles object messages sent within a joined room. It returns when no room is joined or exit
    /// was clicked, reads the inner "cmd", and switches on it; values other than 1, 8, 53, 91 and
    /// 92 are ignored.
    /// </summary>
    public void onObjectMessage(BaseEvent evt)
    {



        if (GameManager.Instance.sfs.LastJoinedRoom == null)
        {
            return;
        }

        if (Vars.Instance.exit_clicked)
        {

            return;
        }


        string msg = string.Empty;

        ISFSObject dataObj = (SFSObject)evt.Params["message"];
        User sender = (User)evt.Params["sender"];


        int messageCmd = dataObj.GetInt("cmd");

        // The sender is cast from Params and used without a null check.
        string senderName = sender.Name;
        Utils.Log("SFS EVENT: OBJECT MESSAGE: " + messageCmd);

        switch (messageCmd)
        {

            case 1:



                // Dice values and the turn flag are stored for everyone, but only players animate
                // the dice.
                Vars.Instance.dice1 = dataObj.GetInt("1");
                Vars.Instance.dice2 = dataObj.GetInt("2");
                Vars.Instance.myTurn = dataObj.GetBool("myTurn");
                if (GameManager.Instance.sfs.MySelf.IsPlayer)
                    BoardScreenManager.Instance.startDices();


                break;


            // Inner command 8 reaches only players.
            case 8:
                if (GameManager.Instance.sfs.MySelf.IsPlayer)
                {

                    BoardScreenManager.Instance.sure_Bitti_Kazandim();
                }
                break;
            // Inner command 53 closes popups and updates the scores.
            case 53:
                PopupManager.closePops();
                BoardScreenManager.Instance.set_Score(dataObj.GetInt("a"), dataObj.GetInt("b"), senderName, dataObj.GetBool("c"));
                break;
            // Inner command 91 is a rematch offer. It is shown only to a player with an
            // initialized board, no game running and no rematch of its own sent. A player whose
            // coins are below betlimit, e.g. 40 against a limit of 50, cancels the rematch
            // instead.
            case 91:


                if (Vars.Instance.board_initialized && !Vars.Instance.exit_clicked)
                {


                    if (GameManager.Instance.sfs.LastJoinedRoom != null)
                    {
                        if (GameManager.Instance.sfs.MySelf.IsPlayer)
                        {

                            if (!Vars.Instance.gameStarted)
                            {
                                if (!Vars.Instance.rematch_sended)
                                {
                                    double mycoin = Utils.getMyCoin();

                                    if (mycoin < Vars.Instance.betlimit)
                                    {
                                        BoardScreenManager.Instance.CancelRematch();

                                        // Returning here ends the method, the same as the break
                                        // after the switch.
                                        return;
                                    }
                                    else
                                    {

                                        BoardScreenManager.Instance.popup_RematchOffer();

                                    }


                                }
                            }

                        }
                    }
                }



                break;
            // Inner command 92 accepts a rematch: scores reset and rematch_sended clears. The room
            // owner restarts the game with start_Game(true) and other players call
            // onRematchAccept, both only when no game is running.
            case 92:
                PopupManager.closePops();
                BoardScreenManager.Instance.resetScores();
                Vars.Instance.rematch_sended = false;
                if ((GameManager.Instance.sfs.LastJoinedRoom.GetVariable(SfsVars.owner).GetStringValue() == Vars.Instance.username) && !Vars.Instance.gameStarted)
                {



                    BoardScreenManager.Instance.start_Game(true);


                }
                else
                {

                    if (!Vars.Instance.gameStarted)
                    {
                        BoardScreenManager.Instance.onRematchAccept();
                    }
                }

                break;


        }

    }

    /// <summary>
    /// Chat is forwarded only while a game is joined and its board is initialized; other public
    /// messages are dropped.
    /// </summary>
    public void onPublicMessage(BaseEvent evt)
    {
        User sender = (User)evt.Params["sender"];
        if (Vars.Instance.joined_gameid > 0 && Vars.Instance.board_initialized)
        {
            BoardScreenManager.Instance.addChat(sender, (string)evt.Params["message"]);
        }
    }

    /// <summary>
    /// Registered only while in a game room, via onJoin. When another player leaves a game room
    /// this client plays in with the board shown, gamestatus 5 reports the opponent's departure,
    /// and a game that has not started with gamepoint above 1 and status below 5 is started via
    /// start_Game_with_false. This client's own exit clears joined_gameid. Every exception is
    /// swallowed.
    /// </summary>
    public void onUserLeaveRoom(BaseEvent evt)
    {
        try
        {
            Room room = (Room)evt.Params["room"];
            User user = (User)evt.Params["user"];


            if (room.IsGame)
            {
                if (GameManager.Instance.sfs.MySelf.IsPlayer)
                {
                    if (user.IsPlayer)
                    {



                        if (GameManager.Instance.sfs.MySelf.IsJoinedInRoom(room) && !user.IsItMe)
                        {
                            if (Vars.Instance.board_initialized)
                            {
                                // A room without the gamestatus variable is treated as status 0.
                                int gameStatus = 0;


                                if (room.ContainsVariable(SfsVars.gamestatus))
                                {
                                    gameStatus = room.GetVariable(SfsVars.gamestatus).GetIntValue();
                                }

                                if (gameStatus == 5)
                                {
                                    BoardScreenManager.Instance.opponentLeave();
                                }
                                else if (!Vars.Instance.gameStarted && Vars.Instance.gamepoint > 1 && room.GetVariable(SfsVars.gamestatus).GetIntValue() < 5)
                                {

                                    BoardScreenManager.Instance.start_Game_with_false();

                                }
                            }
                        }


                    }
                }
            }
            // Runs for every game-room exit, including ones where this client is a spectator.
            if (room.IsGame)
            {
                if (user.IsItMe)
                {
                    Vars.Instance.joined_gameid = 0;
                }
            }
        }
        catch (System.Exception)
        {
        }

    }

    /// <summary>
    /// Unsubscription needs no follow-up.
    /// </summary>
    public void onGroupUnsubscribed(BaseEvent evt)
    {


    }

    /// <summary>
    /// A new group subscription refreshes the lobby list, but only while the lobby is active and no
    /// board is shown.
    /// </summary>
    public void onGroupSubscribed(BaseEvent evt)
    {
        if (!Vars.Instance.board_initialized && MainScreenManager.Instance.isActiveAndEnabled)
        {

            MainScreenManager.Instance.refreshGameList(false, null);
        }
    }

    /// <summary>
    /// Subscription errors are ignored.
    /// </summary>
    public void onGroupSubscribeError(BaseEvent evt)
    {

    }

    /// <summary>
    /// A failed join is only logged; no Vars flag is reset and the user sees nothing.
    /// </summary>
    public void onJoinError(BaseEvent evt)
    {

        Debug.Log("JOIN ERROR: ");

    }















}
