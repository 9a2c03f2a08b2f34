/*
 * Shows, tracks and closes modal popups for a Unity UI through static calls. Each popup_ method
 * builds a popup through one of the two generic popup helpers and then sets its text, buttons and
 * callbacks. Each helper creates the object, records it as activeGameObject, appends it to the
 * shared popups list, logs a "Popups" analytics event when logged in (except for the loading
 * popup), stops coin animations and returns the requested component. The close methods walk that
 * list and ask each Popup to remove itself, subject to popupCanRemove and the forceUpdate flag.
 * popupRemoved keeps the list and activeGameObject in step after a popup goes away, and the close
 * methods expect a popup call to have already created the list.
 */
using System.Collections.Generic;
using System.Linq;
using Fabric.Answers;
using SimpleJSON;
using Sfs2X.Entities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Most recently shown popup object; popupRemoved moves it back to the last remaining list
    /// entry or sets it to null, and isPopupOpen, closePops and closeLoading test it first.
    /// </summary>
    public static GameObject activeGameObject;
    /// <summary>
    /// Parent passed to the latest popup helper call, overwritten on every call.
    /// </summary>
    static public GameObject parent;
    /// <summary>
    /// Names compared against popup object names with "(Clone)" stripped, or assigned to popups by
    /// the factories so the close guards can recognise them.
    /// </summary>
    static public string POPUP_LOADING = "Popup_Loading";
    static public string POPUP_UPDATE = "Popup_Update";
    static public string POPUP_TURNAMENT_WINNER = "Popup_TournamentWinner";
    /// <summary>
    /// Prefab names passed to the name-taking popup overload when the prefab's name differs from
    /// its component type.
    /// </summary>
    static string POPUP_BONUS = "Popup_Bonus";
    static string POPUP_NOVIP = "Popup_novip";
    static string POPUP_SHAREONFACEBOOK = "Popup_ShareOnFacebook";
    static string POPUP_NOtENOUGHCOINS = "Popup_notEnoughCoins";
    static string POPUP_MESSAGEWITHTWOBUTTONS = "Popup_MessageWithTwoButton";
    static string POPUP_WARNINGWITHTWOBUTTONS = "Popup_WarningWithTwoButton";

    /// <summary>
    /// Set to true by popup_update; while true, closePops and closeLoading return at once, and
    /// nothing in this class sets it back to false.
    /// </summary>
    public static bool forceUpdate;

    /// <summary>
    /// Popup objects in the order shown, so the last entry is the newest; created lazily by the
    /// first popup helper call.
    /// </summary>
    public static List<GameObject> popups;
    /// <summary>
    /// Callback raised by popup_levelUp after the level-up popup has been initialised; it is
    /// skipped when nothing is subscribed.
    /// </summary>
    public delegate void LevelUp();
    public static LevelUp OnLevelUP;

    /// <summary>
    /// Loads the prefab named after the type, so popup&lt;Popup_Settings&gt; shows
    /// "Popup_Settings". It finds T on the new object or its children, registers the object as the
    /// newest popup and returns the cast component.
    /// </summary>
    static T popup<T>(GameObject parent) where T : Component
    {
        GameObject popupObject = Utils.showPopup(typeof(T).Name, parent);
        activeGameObject = popupObject;
        PopupManager.parent = parent;
        if (popups == null)
        {
            popups = new List<GameObject>();
        }
        popups.Add(popupObject);
        T com = ((T)popupObject.GetComponentInChildren(typeof(T)));

        // Unity appends "(Clone)" to instantiated objects, so "Popup_Loading(Clone)" becomes
        // "Popup_Loading" and is excluded from analytics; a null parameter dictionary skips
        // logging entirely.
        if (Vars.Instance.loggedIn && (com.name.Replace("(Clone)", string.Empty) != POPUP_LOADING))
        {
            Dictionary<string, object> parameters = Utils.answersMainParameters();
            if (parameters != null)
            {
                string popupName = com.name.Replace("(Clone)", string.Empty);
                parameters.Add("Name", popupName);
                // GA
                Answers.LogCustom("Popups", parameters);
                Utils.LogEvent_GA("Popups", "Show Popup", popupName, 1);
            }
        }
        
        // Coin animations are stopped whenever any popup opens, after registration and logging.
        MainScreenManager.Instance.stopCoinsAnimations();
        return com;
    }

    /// <summary>
    /// Same flow as the type-named overload, but the prefab is chosen by name, so one component
    /// type can back several prefabs (for example Popup_Message behind "Popup_Bonus").
    /// </summary>
    static T popup<T>(string name, GameObject parent) where T : Component
    {
        GameObject popupObject = Utils.showPopup(name, parent);
        activeGameObject = popupObject;
        PopupManager.parent = parent;
        if (popups == null)
        {
            popups = new List<GameObject>();
        }
        popups.Add(popupObject);
        T com = ((T)popupObject.GetComponentInChildren(typeof(T)));

        if (Vars.Instance.loggedIn && (com.name.Replace("(Clone)", string.Empty) != POPUP_LOADING))
        {
            Dictionary<string, object> parameters = Utils.answersMainParameters();
            if (parameters != null)
            {
                string popupName = com.name.Replace("(Clone)", string.Empty);
                parameters.Add("Name", popupName);
                // GA
                Answers.LogCustom("Popups", parameters);
                Utils.LogEvent_GA("Popups", "Show Popup", popupName, 1);
            }
        }

        MainScreenManager.Instance.stopCoinsAnimations();
        return com;
    }

    /// <summary>
    /// Closes the newest popup unless its root has no live Popup component or it is the update
    /// popup. It checks only those two conditions, not popupCanRemove. The entry leaves the list
    /// before remove() runs, and any exception resets the list to empty without removing the
    /// objects it held.
    /// </summary>
    public static void closeLastPops()
    {
        if (popups.Count > 0)
        {
            try
            {
                Popup lastpop = popups[popups.Count - 1].GetComponent<Popup>();
                // Unity's bool conversion treats a missing or destroyed component as false.
                if (!lastpop || lastpop.popupName() == POPUP_UPDATE)
                    return;
                popups.RemoveAt(popups.Count - 1);
                if (lastpop != null)
                {
                    lastpop.remove();
                }
            }
            catch (System.Exception)
            {
                popups = new List<GameObject>();
            }
        }
    }

    /// <summary>
    /// Closes the oldest popup (index 0), and only when at least two are open, so a lone popup is
    /// never closed here. It uses the same removal rules as popupCanRemove, and the exception path
    /// resets the list as in closeLastPops.
    /// </summary>
    public static void closeFirstPops()
    {
        if (popups.Count > 1)
        {
            try
            {
                Popup lastpop = popups[0].GetComponent<Popup>();
                if (!popupCanRemove(lastpop))
                    return;
                popups.RemoveAt(0);
                if (lastpop != null)
                {
                    lastpop.remove();
                }
            }
            catch (System.Exception)
            {
                popups = new List<GameObject>();
            }
        }
    }

    /// <summary>
    /// True only for a live Popup that is neither the update popup nor the tournament winner popup
    /// and whose canRemove flag is set.
    /// </summary>
    public static bool popupCanRemove(Popup popup)
    {
        return popup && popup.popupName() != POPUP_UPDATE && popup.popupName() != POPUP_TURNAMENT_WINNER && popup.canRemove;
    }

    /// <summary>
    /// Single-popup close that goes through the same guard as the bulk close methods.
    /// </summary>
    public static void closeThis(Popup popup)
    {
        if (popupCanRemove(popup))
        {
            popup.remove();
        }
    }

    /// <summary>
    /// Asks every removable popup to close. Coin animations stop even when the method returns
    /// early. Nothing is closed during a forced update or while the SmartFox client is joining a
    /// room.
    /// </summary>
    public static void closePops()
    {

        MainScreenManager.Instance.stopCoinsAnimations();
        if (forceUpdate)
            return;
        // A room join in progress leaves all popups open.
        if (GameManager.Instance.sfs.IsJoining)
            return;
        if (activeGameObject != null)
        {
            for (int i = 0; i < popups.Count; i++)
            {
                // The Popup component is looked up on the root object; a null result is rejected
                // by popupCanRemove.
                Popup pop = popups[i].GetComponent<Popup>();
                if (popupCanRemove(pop))
                {
                    pop.remove();
                }
            }
        }
    }

    /// <summary>
    /// Removes only popups whose name, minus "(Clone)", is "Popup_Loading". Unlike closePops it
    /// ignores canRemove and runs during room joins, but it still does nothing under forceUpdate.
    /// </summary>
    public static void closeLoading()
    {
        if (forceUpdate)
            return;
        if (activeGameObject != null)
        {
            for (int i = 0; i < popups.Count; i++)
            {
                Popup pop = popups[i].GetComponent<Popup>();
                if (pop != null)
                {
                    if (pop.name.Replace("(Clone)", string.Empty) == POPUP_LOADING)
                    {
                        pop.remove();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Bookkeeping for a popup that has gone away. It clears Vars.lastEncoded, drops the object
    /// from the list (no effect if it was already taken out) and points activeGameObject at the
    /// newest remaining entry, then calls Utils.gc.
    /// </summary>
    public static void popupRemoved(GameObject pop)
    {
        Vars.Instance.lastEncoded = string.Empty;
        popups.Remove(pop);
        if (popups.Count > 0)
        {
            activeGameObject = popups[popups.Count - 1].gameObject;
        }
        else
        {
            activeGameObject = null;
        }
        Utils.gc();
    }

    /// <summary>
    /// True only when the newest popup has a Popup component on its root object; a component found
    /// only in children does not count.
    /// </summary>
    public static bool isPopupOpen()
    {
        if (activeGameObject != null)
        {
            Popup popup = activeGameObject.GetComponent<Popup>();
            if (popup != null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the message on the shown popup's text object before returning it.
    /// </summary>
    public static Popup_RegisterWithFacebook popup_RegisterWithFacebook(string message, GameObject gm)
    {
        Popup_RegisterWithFacebook com = popup<Popup_RegisterWithFacebook>(gm);
        com.textObject.text = message;
        return com;
    }

    public static Popup_NewGame popup_newGame(GameObject gm)
    {
        Popup_NewGame com = popup<Popup_NewGame>(gm);
        return com;
    }

    public static Popup_Vip popup_vip(JSONNode products, GameObject gm)
    {
        Popup_Vip com = popup<Popup_Vip>(gm);
        com.setUp(products);
        return com;
    }

    /// <summary>
    /// Fills the friend list and hooks the send and close callbacks before init, which receives
    /// whether the daily bonus popup is active.
    /// </summary>
    public static Popup_InviteFriends popup_infiteFriends(JSONNode friends, System.Action<string[]> callback, UnityAction close, GameObject gm)
    {
        Popup_InviteFriends com = popup<Popup_InviteFriends>(gm);
        com.addInvitableFriends(friends);
        com.RegisterOnSendCallback(callback);
        com.onClose(close);

        com.init(Vars.Instance.dailyBonusPopupActive);
        return com;
    }

    /// <summary>
    /// generate runs before setType; the same order is used for the respin wheel below.
    /// </summary>
    public static Popup_Wheel popup_wheel(bool spin, MainDelegate wheelCompleted, int dailyBonus, GameObject gameObject, string typ)
    {
        Popup_Wheel com = popup<Popup_Wheel>(gameObject);
        com.generate(spin, wheelCompleted, dailyBonus);
        com.setType(typ);
        return com;
    }

    public static Popup_WheelRespin popup_wheelRespin(bool spin, MainDelegate wheelCompleted, int baseAmount, GameObject gameObject, string typ)
    {
        Popup_WheelRespin com = popup<Popup_WheelRespin>(gameObject);
        com.generate(spin, wheelCompleted, baseAmount);

        com.setType(typ);
        return com;
    }

    /// <summary>
    /// Uses the name-taking overload with the type's own name, then makes sure the component's
    /// object is active.
    /// </summary>
    public static Popup_RespinSelector popup_RespinSelector(GameObject gameObject)
    {
        Popup_RespinSelector com = popup<Popup_RespinSelector>("Popup_RespinSelector", gameObject);
        com.gameObject.SetActive(true);
        return com;
    }

    public static Popup_TournamentWaitingOpponent popup_tournamentWaitingOpponent(GameObject gm)
    {
        Popup_TournamentWaitingOpponent com = popup<Popup_TournamentWaitingOpponent>(gm);
        com.show();
        return com;
    }

    public static Popup_TournamentLastMatch popup_tournamentlastMatch(GameObject gm)
    {
        Popup_TournamentLastMatch com = popup<Popup_TournamentLastMatch>(gm);
        com.show();
        return com;
    }

    /// <summary>
    /// Hosts the password content inside a Popup_NewBlack shell. The shell is what the popups list
    /// tracks, but the inner content component is returned. Listeners are added after init(false).
    /// </summary>
    public static Popup_TournamentPassword popup_tournamentPassword(System.Action<string> action, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        Popup_TournamentPassword passwordCom = com.setContent<Popup_TournamentPassword>("PopupContent_tournamentPassword", true);
        com.init(false);
        passwordCom.AddListeners(action);

        return passwordCom;
    }

    public static Popup_Leaderboard popup_leaderboard(GameObject gm)
    {
        Popup_Leaderboard com = popup<Popup_Leaderboard>(gm);
        return com;
    }

    /// <summary>
    /// Optional update prompt with "later" and "update" buttons, in that order. It is renamed to
    /// POPUP_UPDATE, the name the close guards compare against, but unlike popup_update it leaves
    /// forceUpdate false.
    /// </summary>
    public static Popup_NewBlack popup_update_optional(string msg, UnityAction later, UnityAction goToUpdate, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);

        com.txt_message.text = msg;
        com.addButton(LocalizedString.getText(Lang.Texts.later), later);
        com.addButton(LocalizedString.getText(Lang.Texts.update), goToUpdate);
        com.showHeader(false);
        com.init();
        com.name = POPUP_UPDATE;
        return com;
    }

    public static Popup_UserInfo popup_userinfo(JSONNode userinfo, GameObject gameObject)
    {
        Popup_UserInfo com = popup<Popup_UserInfo>(gameObject);
        com.setup(userinfo);
        return com;
    }

    /// <summary>
    /// Mandatory update prompt with a single update button. Setting forceUpdate makes closePops and
    /// closeLoading do nothing from then on, and the POPUP_UPDATE name keeps the single-popup
    /// closers away from it.
    /// </summary>
    public static Popup_NewBlack popup_update(string msg, UnityAction goToUpdate, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);

        com.txt_message.text = msg;
        com.addButton(LocalizedString.getText(Lang.Texts.update), goToUpdate);
        com.showHeader(false);
        com.init();
        com.name = POPUP_UPDATE;
        forceUpdate = true;
        return com;
    }

    /// <summary>
    /// Plain message with all buttons removed; onClose is registered as a close listener.
    /// </summary>
    public static Popup_NewBlack popup_message(string msg, UnityAction onClose, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);

        com.txt_message.text = msg;
        com.addCloseListener(onClose);
        com.removeButtons();
        return com;
    }

    public static Popup_TicketList popup_TicketList(GameObject gm)
    {
        Popup_TicketList com = popup<Popup_TicketList>(gm);
        return com;
    }

    public static Popup_NewBlack popup_message(string msg, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);

        com.txt_message.text = msg;
        com.removeButtons();
        return com;
    }

    public static Popup_Advert popup_advert(Sprite sp, string redirectLink, GameObject gm)
    {
        Popup_Advert com = popup<Popup_Advert>(gm);
        com.setImage(sp, redirectLink);
        return com;
    }

    /// <summary>
    /// Shows the "Popup_Bonus" prefab, whose component is Popup_Message, and sets whether coins are
    /// shown.
    /// </summary>
    public static Popup_Message popup_bonus(string msg, GameObject gm, bool showCoins)
    {
        Popup_Message com = popup<Popup_Message>(POPUP_BONUS, gm);
        com.textObject.text = msg;
        com.showCoins = showCoins;
        return com;
    }

    /// <summary>
    /// A message containing "|" is treated as two languages: "A|B" shows "B" when the default
    /// language is Turkish and "A" otherwise, and any part after the second "|" is ignored. When
    /// offline after app start, it opens the connection-lost popup on the main screen and returns
    /// null, so callers must handle a null result.
    /// </summary>
    public static Popup_Loading popup_loading(string msg, bool overlay, GameObject gm)
    {
        if (msg.Contains("|"))
        {
            string[] parts = msg.Split('|');
            if (LocalizedString.defaultLanguage == LocalizedString.Languages.tr)
            {
                msg = parts[1];
            }
            else
            {
                msg = parts[0];
            }
        }
        if (!Utils.isInternetAvailable())
        {
            if (Vars.Instance.appStarted)
            {
                string connectionLost = LocalizedString.getText(Lang.Texts.connectionLost) + "\n";
                PopupManager.popup_connectionLost(connectionLost, GameManager.Instance.connectionLostResume, MainScreenManager.Instance.gameObject);
                return null;
            }
        }
        Popup_Loading com = popup<Popup_Loading>(gm);
        com.setMessage(msg);
        com.init(overlay);
        return com;
    }

    public static Popup_AssetsDownloading popup_assetsDownloading(GameObject gm)
    {
        Popup_AssetsDownloading com = popup<Popup_AssetsDownloading>(gm);
        com.init();
        return com;
    }

    /// <summary>
    /// Same offline handling as the message overload, with an empty message and init called without
    /// an overlay argument.
    /// </summary>
    public static Popup_Loading popup_loading(GameObject gm)
    {
        if (!Utils.isInternetAvailable())
        {
            if (Vars.Instance.appStarted)
            {
                string connectionLost = LocalizedString.getText(Lang.Texts.connectionLost) + "\n";
                PopupManager.popup_connectionLost(connectionLost, GameManager.Instance.connectionLostResume, MainScreenManager.Instance.gameObject);
                return null;
            }
        }
        Popup_Loading com = popup<Popup_Loading>(gm);
        com.setMessage(string.Empty);
        com.init();
        return com;
    }

    /// <summary>
    /// Same as the previous overload but passes the overlay flag to init.
    /// </summary>
    public static Popup_Loading popup_loading(GameObject gm, bool overlay)
    {
        if (!Utils.isInternetAvailable())
        {
            if (Vars.Instance.appStarted)
            {
                string connectionLost = LocalizedString.getText(Lang.Texts.connectionLost) + "\n";
                PopupManager.popup_connectionLost(connectionLost, GameManager.Instance.connectionLostResume, MainScreenManager.Instance.gameObject);
                return null;
            }
        }
        Popup_Loading com = popup<Popup_Loading>(gm);
        com.setMessage(string.Empty);
        com.init(overlay);
        return com;
    }

    /// <summary>
    /// The connect button runs onClose. The type "connectionLost" and the object name
    /// "Popup_ConnectionLost" are set here, and that name is not one of the names the close guards
    /// protect.
    /// </summary>
    public static Popup_NewBlack popup_connectionLost(string msg, UnityAction onClose, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);

        com.txt_message.text = msg;
        com.showHeader(false);
        com.addButton(LocalizedString.getText(Lang.Texts.connect), onClose);
        com.type = "connectionLost";
        com.name = "Popup_ConnectionLost";
        com.setIcon("warning", "popupicon_Connection_lost_icon");
        return com;
    }

    public static Popup_NewBlack popup_messageWithoutExit(string msg, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        com.txt_message.text = msg;
        com.removeButtons();
        com.showHeader(false);

        return com;
    }

    /// <summary>
    /// The exit animation is disabled before anything else. The approve button and the close
    /// listener are each added only when their callback is non-null.
    /// </summary>
    public static Popup_NewBlack popup_messageWithButton_noExitAnimation(string msg, UnityAction onClick, UnityAction onClose, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        com.disableExitAnimation = true;
        com.txt_message.text = msg;
        if (onClick != null)
        {
            com.addButton(Utils.loadSprite("Approve_icon"), onClick);
        }
        if (onClose != null)
        {
            com.addCloseListener(onClose);
        }
        com.init();
        return com;
    }

    public static Popup_NewBlack popup_messageWithButton(string msg, UnityAction onClick, UnityAction onClose, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        com.txt_message.text = msg;
        if (onClick != null)
        {
            com.addButton(Utils.loadSprite("Approve_icon"), onClick);
        }
        if (onClose != null)
        {
            com.addCloseListener(onClose);
        }
        com.init();
        return com;
    }

    /// <summary>
    /// The Facebook button appears only when onClick is given; the popup uses the Facebook icon.
    /// </summary>
    public static Popup_NewBlack popup_shareOnFacebook(string msg, UnityAction onClick, UnityAction onClose, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        com.txt_message.text = msg;
        com.setIcon("normal", "popupicon_fb_icon");
        if (onClick != null)
        {
            com.showFacebookButton(onClick);
        }
        if (onClose != null)
        {
            com.addCloseListener(onClose);
        }
        com.init();
        return com;
    }

    /// <summary>
    /// Header hidden; the only button is a decline icon bound to onClose, added only when onClose
    /// is non-null.
    /// </summary>
    public static Popup_NewBlack popup_messageWithCancel(string msg, UnityAction onClose, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        com.txt_message.text = msg;
        com.showHeader(false);
        if (onClose != null)
        {
            com.addButton(Utils.loadSprite("decline_icon"), onClose);
        }
        com.init();
        return com;
    }

    public static Popup_SeasonRewards popup_seasonRewards(GameObject gameObject)
    {
        Popup_SeasonRewards com = popup<Popup_SeasonRewards>(gameObject);
        return com;
    }

    /// <summary>
    /// Uses the "Popup_novip" prefab with Popup_MessageWithButton; onClick goes to the OK button
    /// and onClose to the cancel button, each only if non-null.
    /// </summary>
    public static Popup_MessageWithButton popup_novip(string msg, UnityAction onClick, UnityAction onClose, GameObject gm)
    {
        Popup_MessageWithButton com = popup<Popup_MessageWithButton>(POPUP_NOVIP, gm);
        com.textObject.text = msg;
        if (onClick != null)
        {
            com.btn_ok.onClick.AddListener(onClick);
        }
        if (onClose != null)
        {
            com.btn_cancel.onClick.AddListener(onClose);
        }
        com.init();
        return com;
    }

    /// <summary>
    /// Same wiring as popup_novip but with the "Popup_notEnoughCoins" prefab.
    /// </summary>
    public static Popup_MessageWithButton popup_notEnoughCoins(string msg, UnityAction onClick, UnityAction onClose, GameObject gm)
    {
        Popup_MessageWithButton com = popup<Popup_MessageWithButton>(POPUP_NOtENOUGHCOINS, gm);
        com.textObject.text = msg;
        if (onClick != null)
        {
            com.btn_ok.onClick.AddListener(onClick);
        }
        if (onClose != null)
        {
            com.btn_cancel.onClick.AddListener(onClose);
        }
        com.init();
        return com;
    }

    /// <summary>
    /// The shell's close button is hidden, so the request can only be settled through the content's
    /// approve and close listeners. The shell, not the content, is returned.
    /// </summary>
    public static Popup_NewBlack popup_JoinRequest(JoinRequest request, UnityAction approveJoinRequest, UnityAction closeJoinRequest, GameObject gameObject)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gameObject);
        Popup_JoinRequest requestCom = com.setContent<Popup_JoinRequest>("PopupContent_JoinRequest", true);
        com.btn_close.gameObject.SetActive(false);
        com.init();
        requestCom.setup(request);
        requestCom.AddListeners(approveJoinRequest, closeJoinRequest);

        return com;
    }

    /// <summary>
    /// Approve then decline buttons, each added only if its callback is given; header hidden.
    /// </summary>
    public static Popup_NewBlack popup_messageWithTwoButton(string msg, UnityAction onOk, UnityAction onCancel, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        com.txt_message.text = msg;
        if (onOk != null)
        {
            com.addButton(Utils.loadSprite("Approve_icon"), onOk);
        }
        if (onCancel != null)
        {
            com.addButton(Utils.loadSprite("decline_icon"), onCancel);
        }
        com.showHeader(false);
        com.init();
        return com;
    }

    public static Popup_NewBlack popup_messageWithTwoButton(string msg, UnityAction onOk, UnityAction onCancel, GameObject gm, bool overlay)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        com.txt_message.text = msg;
        if (onOk != null)
        {
            com.addButton(Utils.loadSprite("Approve_icon"), onOk);
        }
        if (onCancel != null)
        {
            com.addButton(Utils.loadSprite("decline_icon"), onCancel);
        }
        com.showHeader(false);
        com.init(overlay);
        return com;
    }

    /// <summary>
    /// Same as the two-button overlay variant but with a warning icon.
    /// </summary>
    public static Popup_NewBlack popup_warningWithTwoButton(string msg, UnityAction onOk, UnityAction onCancel, GameObject gm, bool overlay)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        com.txt_message.text = msg;
        com.setIcon("warning", "popupicon_Opponent_Dice_icons");
        if (onOk != null)
        {
            com.addButton(Utils.loadSprite("Approve_icon"), onOk);
        }
        if (onCancel != null)
        {
            com.addButton(Utils.loadSprite("decline_icon"), onCancel);
        }
        com.showHeader(false);
        com.init(overlay);
        return com;
    }

    public static Popup_SelectBoard popup_selectBoard(GameObject gm)
    {
        Popup_SelectBoard com = popup<Popup_SelectBoard>(gm);
        return com;
    }

    /// <summary>
    /// Unlike the two-button variant, onCancel becomes a close listener rather than a decline
    /// button, and the header stays visible.
    /// </summary>
    public static Popup_NewBlack popup_messageWithButton(string msg, UnityAction onOk, UnityAction onCancel, GameObject gm, bool overlay)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        com.txt_message.text = msg;
        if (onOk != null)
        {
            com.addButton(Utils.loadSprite("Approve_icon"), onOk);
        }
        if (onCancel != null)
        {
            com.addCloseListener(onCancel);
        }
        com.init(overlay);
        return com;
    }

    /// <summary>
    /// Approve and decline buttons with header hidden, initialised without an overlay argument.
    /// </summary>
    public static Popup_NewBlack popup_RematchOffer(string msg, UnityAction onOk, UnityAction onCancel, GameObject gm)
    {
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        com.txt_message.text = msg;
        if (onOk != null)
        {
            com.addButton(Utils.loadSprite("Approve_icon"), onOk);
        }
        if (onCancel != null)
        {
            com.addButton(Utils.loadSprite("decline_icon"), onCancel);
        }
        com.showHeader(false);
        com.init();
        return com;
    }

    //PopupContent_Resign
    public static Popup_Resign popup_Resign(GameObject gm)
    {
        // Sets the resign title and warning icon on the shell and returns the content component.
        Popup_NewBlack com = popup<Popup_NewBlack>(gm);
        Popup_Resign resignCom = com.setContent<Popup_Resign>("PopupContent_Resign", true);
        com.txt_title.text = LocalizedString.getText(Lang.Texts.resign);
        com.setIcon("warning", "popupicon_Resign");
        return resignCom;
    }

    /// <summary>
    /// Button visibility is set before the listeners are attached; setup fills the results before
    /// show.
    /// </summary>
    public static Popup_GameResults popup_gameResults(GameResults gr, UnityAction onReplay, UnityAction onExit, GameObject gm, bool showButtons)
    {
        Popup_GameResults com = popup<Popup_GameResults>(gm);
        com.showButtons(showButtons);
        com.btn_exit.onClick.AddListener(onExit);
        com.btn_replay.onClick.AddListener(onReplay);

        com.setup(gr);
        com.show();
        return com;
    }

    public static Popup_YouLost popup_youlost(string msg, UnityAction onReplay, UnityAction onExit, GameObject gm, bool showButtons)
    {
        Popup_YouLost com = popup<Popup_YouLost>(gm);
        com.showButtons(showButtons);
        com.textObject.text = msg;
        com.btn_exit.onClick.AddListener(onExit);
        com.btn_replay.onClick.AddListener(onReplay);
        return com;
    }


    /// <summary>
    /// This popup's name is one that popupCanRemove refuses, so the bulk and single close methods
    /// leave it open.
    /// </summary>
    public static Popup_TournamentWinner popup_tournamentWinner(string username, string pictureurl, Room troom, UnityAction onShare, UnityAction onClaim, GameObject gm, bool showButtons)
    {
        Popup_TournamentWinner com = popup<Popup_TournamentWinner>(gm);
        com.showButtons(showButtons);
        com.setData(username, pictureurl, troom, onShare, onClaim);
        return com;
    }

    /// <summary>
    /// Initialises with the level and 0, then raises OnLevelUP if subscribed.
    /// </summary>
    public static Popup_LevelUp popup_levelUp(string level, string reward, GameObject gm)
    {
        Popup_LevelUp com = popup<Popup_LevelUp>(gm);
        com.init(level, 0);
        if (OnLevelUP != null)
            OnLevelUP();
        return com;
    }

    public static Popup_FreeCoins popup_freeCoins(GameObject gm)
    {
        Popup_FreeCoins com = popup<Popup_FreeCoins>(gm);
        com.init();
        return com;
    }

    public static Popup_YouWinNew popup_youwinNew(GameResults gr, UnityAction onReplay, UnityAction onExit, GameObject gm, bool showButtons)
    {
        Popup_YouWinNew com = popup<Popup_YouWinNew>(gm);
        com.showButtons(showButtons);
        com.btn_exit.onClick.AddListener(onExit);
        com.btn_replay.onClick.AddListener(onReplay);
        com.setup(gr);
        com.show();

        return com;
    }

    public static Popup_YouWin popup_youwin(string msg, UnityAction onReplay, UnityAction onExit, GameObject gm, bool showButtons)
    {
        Popup_YouWin com = popup<Popup_YouWin>(gm);
        com.showButtons(showButtons);
        com.textObject.text = msg;
        com.btn_exit.onClick.AddListener(onExit);
        com.btn_replay.onClick.AddListener(onReplay);
        return com;
    }

    /// <summary>
    /// In the editor with no products it shows "Popup_SpecialOffer_new" without setup. Otherwise it
    /// counts active coin offers (isoffer, status "1", grup "coins") whose store id
    /// "coins_&lt;id&gt;_1" exists, e.g. id 7 needs "coins_7_1". Exactly one match gives
    /// "Popup_SpecialOffer_new", more give the type-named prefab, and zero closes popups and
    /// returns null.
    /// </summary>
    public static Popup_SpecialOffer_3 popup_special_offer_3(SimpleJSON.JSONNode products, UnityAction onClose, GameObject gm)
    {
        Debug.Log(products);
        if (products == null && Utils.isEditor())
        {
            return popup<Popup_SpecialOffer_3>("Popup_SpecialOffer_new", gm);
        }
        int validProductsCount = 0;
        for (int i = 0; i < Vars.Instance.products.Count; i++)
        {
            SimpleJSON.JSONNode item = Vars.Instance.products[i];
            if ((string)item["isoffer"] == "1" && (string)item["grup"] == "coins" && (string)item["status"] == "1")
            {
                // Android matches against the passed products' productId; iOS matches against the
                // store's product definitions instead.
                if (Utils.isAndroid())
                {
                    for (int j = 0; j < products.Count; j++)
                    {
                        SimpleJSON.JSONNode product = products[j];
                        if (product["productId"].Value == "coins_" + item["id"].Value + "_1")
                        {
                            validProductsCount++;
                        }
                    }
                }
                if (Utils.isIos())
                {
                    for (int j = 0; j < Vars.Instance.StoreProducts.all.Length; j++)
                    {
                        Product p = Vars.Instance.StoreProducts.all[j];
                        if (p.definition.id == "coins_" + item["id"].Value + "_1")
                        {
                            validProductsCount++;
                        }
                    }
                }
            }
        }
        Popup_SpecialOffer_3 com = null;
        Debug.Log(validProductsCount);
        if (validProductsCount == 1)
        {
            com = popup<Popup_SpecialOffer_3>("Popup_SpecialOffer_new", gm);
        }
        else if (validProductsCount > 1)
        {
            com = popup<Popup_SpecialOffer_3>(gm);
        }
        if (com != null)
        {
            com.setup(products);
            com.setOnclose(onClose);
        }
        else
        {
            PopupManager.closePops();
        }
        return com;
    }

    /// <summary>
    /// The exit callback is set as onClose on the Popup component of the object that holds
    /// Popup_BuyCoins.
    /// </summary>
    public static Popup_BuyCoins popup_buyCoins(SimpleJSON.JSONNode products, UnityAction onExit, GameObject gm)
    {
        Popup_BuyCoins com = popup<Popup_BuyCoins>(gm);
        com.setup(products);
        com.GetComponent<Popup>().onClose = onExit;
        return com;
    }

    public static Popup_Settings popup_settings(GameObject gm)
    {
        Popup_Settings com = popup<Popup_Settings>(gm);
        return com;
    }

    public static Popup_ContactForm popup_contactForm(GameObject gm)
    {
        Popup_ContactForm com = popup<Popup_ContactForm>(gm);
        return com;
    }

    public static Popup_Feedback popup_feedback(System.Action<Popup_Feedback> sendAction, GameObject gm)
    {
        Popup_Feedback com = popup<Popup_Feedback>(gm);
        com.sendAction = sendAction;
        return com;
    }

    /// <summary>
    /// Sets both button labels and binds onOk and onCancel to their buttons without null checks.
    /// </summary>
    public static Popup_Double popup_double(string okText, string cancelText, UnityAction onOk, UnityAction onCancel, GameObject gm)
    {
        Popup_Double com = popup<Popup_Double>(gm);
        com.textOk.text = okText;
        com.textCancel.text = cancelText;
        com.btn_ok.onClick.AddListener(onOk);
        com.btn_cancel.onClick.AddListener(onCancel);
        return com;
    }
}
