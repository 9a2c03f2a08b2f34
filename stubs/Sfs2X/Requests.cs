// Stand-in for the SmartFoxServer 2X client API's requests (Sfs2X.Requests, Sfs2X.Requests.Game): plain records that SmartFox.Send answers.
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Requests
{
    public interface IRequest { }

    public class LoginRequest : IRequest
    {
        public string UserName, Password;
        internal string ZoneName;
        /// <summary>
        /// The parameters argument is dropped here. The real LoginRequest carries it to the
        /// server's login handler.
        /// </summary>
        public LoginRequest(string userName, string password = "", string zoneName = null, ISFSObject parameters = null)
        { UserName = userName; Password = password; ZoneName = zoneName; }
    }

    public class JoinRoomRequest : IRequest
    {
        public object Id;
        public JoinRoomRequest(object id) { Id = id; }
    }

    public class LeaveRoomRequest : IRequest
    {
        internal Room Room;
        public LeaveRoomRequest(Room room = null) { Room = room; }
    }

    public class SubscribeRoomGroupRequest : IRequest
    {
        public string GroupId;
        public SubscribeRoomGroupRequest(string groupId) { GroupId = groupId; }
    }

    public class UnsubscribeRoomGroupRequest : IRequest
    {
        public string GroupId;
        public UnsubscribeRoomGroupRequest(string groupId) { GroupId = groupId; }
    }

    public class ExtensionRequest : IRequest
    {
        public string Command { get; }
        public ISFSObject Parameters { get; }
        /// <summary>
        /// The room argument is ignored here. The real ExtensionRequest keeps it so the server
        /// extension knows which room the call targets.
        /// </summary>
        public ExtensionRequest(string cmd, ISFSObject parameters, Room room = null) { Command = cmd; Parameters = parameters; }
    }

    public class PublicMessageRequest : IRequest
    {
        internal string Message;
        internal ISFSObject Parameters;
        internal Room Room;
        public PublicMessageRequest(string message, ISFSObject parameters = null, Room targetRoom = null) { Message = message; Parameters = parameters; Room = targetRoom; }
    }

    public class ObjectMessageRequest : IRequest
    {
        public ISFSObject Message;
        internal Room Room;
        internal ICollection<User> Recipients;
        public ObjectMessageRequest(ISFSObject obj, Room targetRoom = null, ICollection<User> recipients = null) { Message = obj; Room = targetRoom; Recipients = recipients; }
    }

    public class SetRoomVariablesRequest : IRequest
    {
        internal List<RoomVariable> Variables;
        internal Room Room;
        public SetRoomVariablesRequest(List<RoomVariable> roomVariables, Room room = null) { Variables = roomVariables; Room = room; }
    }

    public class RoomSettings
    {
        internal string Name { get; }
        public string GroupId { get; set; } = "default";
        public bool IsGame { get; set; }
        public short MaxUsers { get; set; } = 10;
        public short MaxSpectators { get; set; }
        public short MaxVariables { get; set; } = 5;
        public List<RoomVariable> Variables { get; set; } = new List<RoomVariable>();
        /// <summary>
        /// This constructor is internal here, so outside this assembly settings can only be built
        /// as SFSGameSettings. The real RoomSettings has a public constructor that takes the name.
        /// </summary>
        internal RoomSettings(string name) { Name = name; }
    }
}

namespace Sfs2X.Requests.Game
{
    public class SFSGameSettings : RoomSettings
    {
        public bool IsPublic { get; set; } = true;
        public bool LeaveLastJoinedRoom { get; set; } = true;
        public int MinPlayersToStartGame { get; set; } = 2;
        public bool NotifyGameStarted { get; set; }
        public SFSGameSettings(string name) : base(name) { }
    }

    public class CreateSFSGameRequest : IRequest
    {
        public SFSGameSettings Settings;
        public CreateSFSGameRequest(SFSGameSettings settings) { Settings = settings; }
    }
}
