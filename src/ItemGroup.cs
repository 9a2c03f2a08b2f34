/*
 * Builds a group descriptor from a server room: its name, a subscription key made by prefixing
 * that name, bet limits read from the room variables and a display title.
 */
using System;
using Sfs2X.Entities;
using Sfs2X.Entities.Variables;

public class ItemGroup
{
    #region Nested type: BETLimits
    public struct BETLimits
    {
        public int min;
        public int max;

        public BETLimits(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
    }
    #endregion

    #region Variables
    public string groupTitle;
    public String roomName;
    public string subscribedGroup;
    public BETLimits betLimits;
    #endregion

    #region Constructors
    public ItemGroup(Room room)
    {
        // A null room gives the placeholder name "def", zero bet limits and a null title.
        if (room == null)
        {
            roomName = "def";
            subscribedGroup = Constants.GROUP_PREFIX + roomName;
            return;
        }
        roomName = room.Name;
        subscribedGroup = Constants.GROUP_PREFIX + roomName;
        // Any exception while reading either variable is swallowed, and betLimits keeps its zero
        // default for both limits, since the struct is only assigned once both reads succeed.
        try
        {
            betLimits = new BETLimits(room.GetVariable("min_bet").GetIntValue(), room.GetVariable("max_bet").GetIntValue());
        }
        catch (Exception)
        {
        }
        groupTitle = Utils.getRoomTitle(roomName);
    }
    #endregion
}
