/*
 * Builds and tracks the lobby's room buttons. createRoomButton starts one RoomButtonAssetLoader
 * for each room in Vars.defaultRooms. roomButtons is the list that the name lookups, setEnabled
 * and changeRoomPlayersCountText all search by roomName. Clicks are passed through
 * roomButtonClicked to the single listener set by addRoomButtonClickListener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's room buttons, one for each room of the "default" group in Vars.defaultRooms.
/// </summary>
public class RoomButtonsContainer : MonoBehaviour
{
    public List<RoomButton> roomButtons = new List<RoomButton>();
    public RoomButton lastClickedRoomButton;
    Action<RoomButton> clickListener;

    public RoomButton btn_roomBeginner
    {
        // The beginner button is simply the first entry in roomButtons, so list order decides it;
        // it is null while the list is empty.
        get { return roomButtons.FirstOrDefault(); }
    }

    public RoomButton btn_roomTournament
    {
        get { return roomButtonByName(Constants.ROOM_TOURNAMENTS); }
    }

    public void addRoomButtonClickListener(Action<RoomButton> listener)
    {
        // Only one listener is kept, so a second call replaces the first.
        clickListener = listener;
    }

    public void createRoomButton()
    {
        foreach (Room room in Vars.Instance.defaultRooms)
        {
            GameObject loader = Utils.addGameObject("RoomButtonAssetLoader", gameObject);
            // The asset URL is assets_url followed by the room name, and the version is looked up
            // in roomAssetVersions by that same name; when roomAssetVersions is null, the version
            // is 1.
            int version = Vars.Instance.settings.roomAssetVersions?.FirstOrDefault(v => v.Key == room.Name).Value ?? 1;
            loader.GetComponent<RoomButtonAssetLoader>().StartloadRoomButtonAsset(room, Vars.Instance.settings.assets_url + room.Name, version);
        }
    }

    public void removeAllButtons()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Destroy takes effect only at the end of the frame, so childCount does not shrink
            // during the loop and every child is reached.
            Destroy(transform.GetChild(i).gameObject);
        }
        roomButtons.Clear();
    }

    public void setEnabled(bool b)
    {
        foreach (RoomButton btn in roomButtons)
        {
            // A locked button stays non-interactable even when b is true.
            btn.button.interactable = b && !btn.isLocked;
        }
    }

    public RoomButton getRoomButton(string name)
    {
        return roomButtonByName(name);
    }

    public RoomButton roomButtonByName(string name)
    {
        return roomButtons.FirstOrDefault(btn => btn.roomName == name);
    }

    public void roomButtonClicked(RoomButton btn)
    {
        if (clickListener != null)
            clickListener(btn);
    }

    public void changeRoomPlayersCountText(string roomName, int count)
    {
        RoomButton btn = roomButtonByName(roomName);
        if (btn == null)
            return;
        // Finds the Text child named "PlayersCount" and sets it to the count plus the localized
        // word, for example 12 gives "12 " followed by the players text.
        Text playerCount = btn.button.GetComponentsInChildren<Text>().FirstOrDefault(textObject => textObject.name == "PlayersCount");
        playerCount.text = count + " " + LocalizedString.getText(Lang.Texts.players);
    }
}
