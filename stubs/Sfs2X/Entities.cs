// Stand-in for the SmartFoxServer 2X client API's users, rooms and their managers (Sfs2X.Entities, Sfs2X.Entities.Managers).
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface Room
    {
        int Id { get; }
        string Name { get; }
        string GroupId { get; }
        bool IsGame { get; }
        bool IsJoined { get; }
        int MaxSpectators { get; }
        int UserCount { get; }
        internal List<User> UserList { get; }
        List<User> PlayerList { get; }
        bool ContainsVariable(string name);
        RoomVariable GetVariable(string name);
        List<RoomVariable> GetVariables();
    }

    public interface User
    {
        internal int Id { get; }
        string Name { get; }
        bool IsItMe { get; }
        bool IsPlayer { get; }
        bool IsJoinedInRoom(Room room);
        bool IsPlayerInRoom(Room room);
        bool ContainsVariable(string name);
        UserVariable GetVariable(string varName);
    }

    public class SFSRoom : Room
    {
        public int Id { get; internal set; }
        public string Name { get; set; }
        public string GroupId { get; set; } = "default";
        public bool IsGame { get; set; }
        internal int MaxUsers { get; set; }
        public int MaxSpectators { get; set; }
        internal bool AutoRemove;
        public List<User> UserList { get; } = new List<User>();
        internal readonly Dictionary<string, RoomVariable> Variables = new Dictionary<string, RoomVariable>();

        public bool IsJoined => UserList.Any(u => u.IsItMe);
        public List<User> PlayerList => UserList.Where(u => u.IsPlayerInRoom(this)).ToList();
        public int UserCount => UserList.Count(u => ((SFSUser)u).PlayerIds[this] >= 0);
        public bool ContainsVariable(string name) => Variables.ContainsKey(name);
        public RoomVariable GetVariable(string name) => Variables.TryGetValue(name, out var v) ? v : null;
        public List<RoomVariable> GetVariables() => Variables.Values.ToList();
    }

    public class SFSUser : User
    {
        public int Id { get; internal set; }
        public string Name { get; internal set; }
        public bool IsItMe { get; internal set; }
        // Player id in each joined room: above 0 a player, 0 in a room that is not a game, -1 a spectator.
        internal readonly Dictionary<Room, int> PlayerIds = new Dictionary<Room, int>();
        internal readonly Dictionary<string, UserVariable> Variables = new Dictionary<string, UserVariable>();

        /// <summary>
        /// A player in any room the user is in. The real client's IsPlayer looks only at the player
        /// id in the last joined room.
        /// </summary>
        public bool IsPlayer => PlayerIds.Values.Any(p => p > 0);
        public bool IsJoinedInRoom(Room room) => room != null && room.UserList.Contains(this);
        public bool IsPlayerInRoom(Room room) => room != null && PlayerIds.TryGetValue(room, out var p) && p > 0;
        public bool ContainsVariable(string name) => Variables.ContainsKey(name);
        public UserVariable GetVariable(string varName) => Variables.TryGetValue(varName, out var v) ? v : null;
    }
}

namespace Sfs2X.Entities.Managers
{
    public interface IRoomManager
    {
        Room GetRoomByName(string name);
        List<string> GetRoomGroups();
        List<Room> GetRoomListFromGroup(string groupId);
    }

    public interface IUserManager
    {
        User GetUserById(int userId);
    }
}

// Named only in using lines. A namespace reaches another assembly only through a type in it, hence the empty markers.
namespace Sfs2X.Entities.Invitation { internal class Marker { } }
namespace SandboxNetwork { internal class Marker { } }
