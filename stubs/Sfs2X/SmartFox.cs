// Stand-in for the SmartFoxServer 2X client class Sfs2X.SmartFox. It also stands in for the game server, which is not rebuilt:
// it answers its own API's requests as a server's core would, from a small in-memory zone of rooms and users. The zone is
// static, shared by every client, so it outlives a SmartFox (the game makes a new one on logout and reconnect). It never opens
// a socket. The game's server extension is not rebuilt: an ExtensionRequest is only recorded. Events wait in a queue until
// ProcessEvents(), as in Unity's thread-safe mode; the client's own view (IsConnected, MySelf, LastJoinedRoom, its groups)
// changes when the event is processed, the zone's at once.
//
// Stand-in-only calls, so a test or a run plays the server's part:
//   instance: Sent (every request sent), LastExtension(cmd = null), DeliverExtension(cmd, data, room = null)
//     (EXTENSION_RESPONSE "cmd", "params", "room"), DeliverObjectMessage(sender, message), DeliverPublicMessage(sender, room,
//     message, data = null), LoseConnection(reason) (CONNECTION_LOST with that reason, e.g. ClientDisconnectionReason.IDLE).
//   static, the zone: Rooms, AddRoom(name, groupId, isGame, maxUsers, vars) (ROOM_ADD to the group's subscribers),
//     AddUser(name, vars), JoinUser(user, room, spectator = false) (USER_ENTER_ROOM to the clients in the room), LeaveUser(user, room)
//     (USER_EXIT_ROOM to the clients in the room; the leaver keeps his player id until they have handled it),
//     SetRoomVariables(room, vars) (ROOM_VARIABLES_UPDATE to the clients in the room or its group), SetUserVariables(user, vars)
//     (USER_VARIABLES_UPDATE to the user's client and those sharing a room with it), RemoveRoom(room) (ROOM_REMOVE),
//     LoginError (a login fails with that message), ResetServer().
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Requests.Game;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox : IRoomManager, IUserManager
    {
        public static readonly List<SFSRoom> Rooms = new List<SFSRoom>();
        internal static readonly List<SFSUser> Users = new List<SFSUser>();
        internal static List<string> DefaultGroups = new List<string> { "default" };
        public static string LoginError;
        internal const int FramesPerSecond = 20;
        static readonly List<SmartFox> clients = new List<SmartFox>();
        static int nextId;

        readonly Queue<BaseEvent> queue = new Queue<BaseEvent>();
        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly List<Room> joined = new List<Room>();
        readonly List<string> groups = new List<string>(), serverGroups = new List<string>();
        SFSUser user;
        bool lag;
        int lagInterval, frames;

        public List<IRequest> Sent = new List<IRequest>();
        public ConfigData Config { get; } = new ConfigData();
        public string ConnectionMode => "socket";
        public string Version => "stand-in";
        public bool IsConnected { get; private set; }
        public bool IsJoining { get; private set; }
        public User MySelf { get; private set; }
        public Room LastJoinedRoom => joined.LastOrDefault();
        public List<Room> RoomList => Rooms.Where(r => groups.Contains(r.GroupId) || joined.Contains(r)).ToList<Room>();
        public IRoomManager RoomManager => this;
        public IUserManager UserManager => this;

        /// <summary>
        /// The port is ignored and the connection always succeeds. The real client opens a socket
        /// and can report CONNECTION with success false.
        /// </summary>
        public void Connect(string host, int port)
        {
            Config.Host = host;
            if (!clients.Contains(this)) clients.Add(this);
            Enqueue(SFSEvent.CONNECTION, "success", true);
        }

        public void Disconnect() => LoseConnection(ClientDisconnectionReason.MANUAL);

        public void LoseConnection(string reason)
        {
            if (!clients.Remove(this)) return;
            IsConnected = false;
            EndSession();
            Enqueue(SFSEvent.CONNECTION_LOST, "reason", reason);
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            if (!listeners.TryGetValue(eventType, out var l)) listeners[eventType] = l = new List<EventListenerDelegate>();
            l.Add(listener);
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            if (listeners.TryGetValue(eventType, out var l)) l.Remove(listener);
        }

        public void RemoveAllEventListeners() => listeners.Clear();

        /// <summary>
        /// queueSize is ignored. ProcessEvents queues a PING_PONG once every interval × 20 calls (4
        /// gives 80 calls), and its lagValue is always 0, where the real client measures the round
        /// trip and averages it.
        /// </summary>
        public void EnableLagMonitor(bool enabled, int interval = 4, int queueSize = 10) { lag = enabled; lagInterval = interval; frames = 0; }

        /// <summary>
        /// This always returns 0 here, whatever reconnection time the real client would have set.
        /// </summary>
        public int GetReconnectionSeconds() => 0;

        public void ProcessEvents()
        {
            if (lag && clients.Contains(this) && ++frames >= lagInterval * FramesPerSecond) { frames = 0; Enqueue(SFSEvent.PING_PONG, "lagValue", 0); }
            for (int n = queue.Count; n > 0 && queue.Count > 0; n--)
            {
                var e = queue.Dequeue();
                Apply(e.Type, e.Params);
                if (listeners.TryGetValue(e.Type, out var l))
                    foreach (var d in l.ToArray()) d(e);
                if (e.Type == SFSEvent.USER_EXIT_ROOM && e.Params["user"] is SFSUser u && e.Params["room"] is Room r && !r.UserList.Contains(u)) u.PlayerIds.Remove(r);
            }
        }

        // The client's own view changes when its event is processed.
        void Apply(string t, IDictionary p)
        {
            if (t == SFSEvent.CONNECTION) IsConnected = (bool)p["success"] && clients.Contains(this);
            else if (t == SFSEvent.LOGIN) { MySelf = (User)p["user"]; groups.AddRange(DefaultGroups); }
            else if (t == SFSEvent.CONNECTION_LOST) { MySelf = null; joined.Clear(); groups.Clear(); }
            else if (t == SFSEvent.ROOM_JOIN) { IsJoining = false; joined.Add((Room)p["room"]); }
            else if (t == SFSEvent.ROOM_JOIN_ERROR) IsJoining = false;
            else if (t == SFSEvent.USER_EXIT_ROOM && p["user"] == MySelf || t == SFSEvent.ROOM_REMOVE) joined.Remove((Room)p["room"]);
            else if (t == SFSEvent.ROOM_GROUP_SUBSCRIBE) groups.Add((string)p["groupId"]);
            else if (t == SFSEvent.ROOM_GROUP_UNSUBSCRIBE) groups.Remove((string)p["groupId"]);
        }

        public void Send(IRequest request)
        {
            Sent.Add(request);
            if (!clients.Contains(this) || user == null && !(request is LoginRequest)) return;
            switch (request)
            {
                case LoginRequest l:
                    if (user != null || LoginError != null) { Enqueue(SFSEvent.LOGIN_ERROR, "errorMessage", LoginError ?? "Already logged in", "errorCode", (short)1); break; }
                    user = new SFSUser { Id = ++nextId, Name = string.IsNullOrEmpty(l.UserName) ? "Guest#" + nextId : l.UserName, IsItMe = true };
                    Users.Add(user);
                    serverGroups.AddRange(DefaultGroups);
                    Enqueue(SFSEvent.LOGIN, "user", user, "zone", l.ZoneName, "data", new SFSObject());
                    break;
                case JoinRoomRequest j:
                    IsJoining = true;
                    Join(j.Id is Room ? j.Id as SFSRoom : Rooms.Find(r => j.Id is int i ? r.Id == i : r.Name == j.Id as string), LastJoinedRoom);
                    break;
                // IsPublic, MinPlayersToStartGame, NotifyGameStarted and MaxVariables have no
                // effect here, though a real server applies them to the new game room.
                case CreateSFSGameRequest c:
                    var s = c.Settings;
                    var room = new SFSRoom { Id = ++nextId, Name = s.Name, GroupId = s.GroupId, IsGame = s.IsGame, MaxUsers = s.MaxUsers, MaxSpectators = s.MaxSpectators, AutoRemove = true };
                    foreach (var v in s.Variables) room.Variables[v.Name] = v;
                    Add(room);
                    IsJoining = true;
                    Join(room, s.LeaveLastJoinedRoom ? LastJoinedRoom : null);
                    break;
                case LeaveRoomRequest lr:
                    var left = lr.Room ?? LastJoinedRoom;
                    if (user.IsJoinedInRoom(left)) Leave(user, left);
                    break;
                case SubscribeRoomGroupRequest sg:
                    if (serverGroups.Contains(sg.GroupId)) { Enqueue(SFSEvent.ROOM_GROUP_SUBSCRIBE_ERROR, "errorMessage", "Group already subscribed: " + sg.GroupId); break; }
                    serverGroups.Add(sg.GroupId);
                    Enqueue(SFSEvent.ROOM_GROUP_SUBSCRIBE, "groupId", sg.GroupId, "newRooms", Rooms.Where(r => r.GroupId == sg.GroupId).ToList<Room>());
                    break;
                case UnsubscribeRoomGroupRequest ug:
                    if (serverGroups.Remove(ug.GroupId)) Enqueue(SFSEvent.ROOM_GROUP_UNSUBSCRIBE, "groupId", ug.GroupId);
                    break;
                case SetRoomVariablesRequest rv:
                    SetRoomVariables(rv.Room ?? LastJoinedRoom, rv.Variables.ToArray());
                    break;
                case PublicMessageRequest pm:
                    var pr = pm.Room ?? LastJoinedRoom;
                    EnqueueTo(InRoom(pr), SFSEvent.PUBLIC_MESSAGE, "sender", user, "message", pm.Message, "room", pr, "data", pm.Parameters ?? new SFSObject());
                    break;
                case ObjectMessageRequest om:
                    EnqueueTo(InRoom(om.Room ?? LastJoinedRoom).Where(x => x != this && (om.Recipients == null || om.Recipients.Contains(x.user))), SFSEvent.OBJECT_MESSAGE, "sender", user, "message", om.Message);
                    break;
            }
        }

        void Join(SFSRoom r, Room leave)
        {
            int pid = r == null ? -2 : !r.IsGame ? (r.UserList.Count < r.MaxUsers ? 0 : -2)
                : r.PlayerList.Count < r.MaxUsers ? FreeId(r) : r.UserList.Count - r.PlayerList.Count < r.MaxSpectators ? -1 : -2;
            if (pid == -2 || user.IsJoinedInRoom(r))
            {
                Enqueue(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", r == null ? "Room not found" : "Cannot join room " + r.Name, "errorCode", (short)(r == null ? 19 : 20));
                return;
            }
            if (leave != null && user.IsJoinedInRoom(leave)) Leave(user, leave);
            Enter(user, r, pid);
            Enqueue(SFSEvent.ROOM_JOIN, "room", r);
        }

        void EndSession()
        {
            foreach (var r in Rooms.Where(r => r.UserList.Contains(user)).ToList()) Leave(user, r, this);
            Users.Remove(user);
            serverGroups.Clear();
            user = null;
        }

        public ExtensionRequest LastExtension(string cmd = null) => Sent.OfType<ExtensionRequest>().LastOrDefault(e => cmd == null || e.Command == cmd);

        public void DeliverExtension(string cmd, ISFSObject data, Room room = null) => Enqueue(SFSEvent.EXTENSION_RESPONSE, "cmd", cmd, "params", data, "room", room);

        public void DeliverObjectMessage(User sender, ISFSObject message) => Enqueue(SFSEvent.OBJECT_MESSAGE, "sender", sender, "message", message);

        public void DeliverPublicMessage(User sender, Room room, string message, ISFSObject data = null) =>
            Enqueue(SFSEvent.PUBLIC_MESSAGE, "sender", sender, "room", room, "message", message, "data", data ?? new SFSObject());

        public Room GetRoomById(int id) => RoomList.Find(r => r.Id == id);
        public Room GetRoomByName(string name) => RoomList.Find(r => r.Name == name);
        List<string> IRoomManager.GetRoomGroups() => groups.ToList();
        List<Room> IRoomManager.GetRoomListFromGroup(string groupId) => RoomList.Where(r => r.GroupId == groupId).ToList();
        User IUserManager.GetUserById(int userId) => joined.SelectMany(r => r.UserList).FirstOrDefault(u => u.Id == userId);

        void Enqueue(string type, params object[] kv)
        {
            var h = new Hashtable();
            for (int i = 0; i < kv.Length; i += 2) h[kv[i]] = kv[i + 1];
            queue.Enqueue(new SFSEvent(type, h));
        }

        // The zone, shared by every client.
        static void EnqueueTo(IEnumerable<SmartFox> cs, string type, params object[] kv) { foreach (var c in cs.ToList()) c.Enqueue(type, kv); }
        static List<SmartFox> InRoom(Room r) => clients.Where(c => c.user != null && r != null && r.UserList.Contains(c.user)).ToList();
        static List<SmartFox> Knowing(Room r) => clients.Where(c => c.user != null && (c.serverGroups.Contains(r.GroupId) || r.UserList.Contains(c.user))).ToList();

        static int FreeId(SFSRoom r)
        {
            int i = 1;
            while (r.UserList.Any(u => ((SFSUser)u).PlayerIds[r] == i)) i++;
            return i;
        }

        static void Enter(SFSUser u, SFSRoom r, int pid)
        {
            EnqueueTo(InRoom(r), SFSEvent.USER_ENTER_ROOM, "user", u, "room", r);
            r.UserList.Add(u);
            u.PlayerIds[r] = pid;
        }

        static void Leave(SFSUser u, Room room, SmartFox except = null)
        {
            var r = (SFSRoom)room;
            var told = InRoom(r).Where(c => c != except).ToList();
            EnqueueTo(told, SFSEvent.USER_EXIT_ROOM, "user", u, "room", r);
            r.UserList.Remove(u);
            if (told.Count == 0) u.PlayerIds.Remove(r);
            if (r.AutoRemove && r.UserList.Count == 0) RemoveRoom(r);
        }

        static void Add(SFSRoom r)
        {
            Rooms.Add(r);
            EnqueueTo(Knowing(r), SFSEvent.ROOM_ADD, "room", r);
        }

        public static Room AddRoom(string name, string groupId, bool isGame, int maxUsers, params RoomVariable[] vars)
        {
            var r = new SFSRoom { Id = ++nextId, Name = name, GroupId = groupId, IsGame = isGame, MaxUsers = maxUsers };
            foreach (var v in vars) r.Variables[v.Name] = v;
            Add(r);
            return r;
        }

        public static User AddUser(string name, params UserVariable[] vars)
        {
            var u = new SFSUser { Id = ++nextId, Name = name };
            foreach (var v in vars) u.Variables[v.Name] = v;
            Users.Add(u);
            return u;
        }

        public static void JoinUser(User u, Room r, bool spectator = false) =>
            Enter((SFSUser)u, (SFSRoom)r, !r.IsGame ? 0 : spectator ? -1 : FreeId((SFSRoom)r));

        public static void LeaveUser(User u, Room r) => Leave((SFSUser)u, r);

        public static void SetRoomVariables(Room r, params RoomVariable[] vars)
        {
            var sr = (SFSRoom)r;
            foreach (var v in vars)
                if (v.Value == null) sr.Variables.Remove(v.Name); else sr.Variables[v.Name] = v;
            EnqueueTo(Knowing(r), SFSEvent.ROOM_VARIABLES_UPDATE, "room", r, "changedVars", new ArrayList(vars.Select(v => v.Name).ToList()));
        }

        public static void SetUserVariables(User u, params UserVariable[] vars)
        {
            var su = (SFSUser)u;
            foreach (var v in vars)
                if (v.Value == null) su.Variables.Remove(v.Name); else su.Variables[v.Name] = v;
            EnqueueTo(clients.Where(c => c.user == u || c.user != null && Rooms.Any(r => r.UserList.Contains(u) && r.UserList.Contains(c.user))),
                SFSEvent.USER_VARIABLES_UPDATE, "user", u, "changedVars", new ArrayList(vars.Select(v => v.Name).ToList()));
        }

        public static void RemoveRoom(Room r)
        {
            var sr = (SFSRoom)r;
            EnqueueTo(Knowing(r), SFSEvent.ROOM_REMOVE, "room", r);
            foreach (var u in sr.UserList) ((SFSUser)u).PlayerIds.Remove(r);
            sr.UserList.Clear();
            Rooms.Remove(sr);
        }

        public static void ResetServer()
        {
            Rooms.Clear();
            Users.Clear();
            clients.Clear();
            nextId = 0;
            DefaultGroups = new List<string> { "default" };
            LoginError = null;
        }
    }
}
