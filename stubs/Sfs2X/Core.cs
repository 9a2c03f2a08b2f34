// Stand-in for the SmartFoxServer 2X client API's events (Sfs2X.Core) and utilities (Sfs2X.Util).
using System.Collections;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        internal string Type { get; }
        public IDictionary Params { get; }

        internal BaseEvent(string type, IDictionary args) { Type = type; Params = args ?? new Hashtable(); }
    }

    public class SFSEvent : BaseEvent
    {
        public static readonly string CONNECTION = "connection";
        public static readonly string CONNECTION_LOST = "connectionLost";
        public static readonly string CONNECTION_RETRY = "connectionRetry";
        public static readonly string CONNECTION_RESUME = "connectionResume";
        public static readonly string CONNECTION_ATTEMPT_HTTP = "connectionAttemptHttp";
        public static readonly string SOCKET_ERROR = "socketError";
        public static readonly string LOGIN = "login";
        public static readonly string LOGIN_ERROR = "loginError";
        public static readonly string ROOM_JOIN = "roomJoin";
        public static readonly string ROOM_JOIN_ERROR = "roomJoinError";
        public static readonly string ROOM_ADD = "roomAdd";
        public static readonly string ROOM_REMOVE = "roomRemove";
        public static readonly string ROOM_FIND_RESULT = "roomFindResult";
        public static readonly string USER_ENTER_ROOM = "userEnterRoom";
        public static readonly string USER_EXIT_ROOM = "userExitRoom";
        public static readonly string USER_VARIABLES_UPDATE = "userVariablesUpdate";
        public static readonly string ROOM_VARIABLES_UPDATE = "roomVariablesUpdate";
        public static readonly string EXTENSION_RESPONSE = "extensionResponse";
        public static readonly string OBJECT_MESSAGE = "objectMessage";
        public static readonly string PUBLIC_MESSAGE = "publicMessage";
        public static readonly string ROOM_GROUP_SUBSCRIBE = "roomGroupSubscribe";
        public static readonly string ROOM_GROUP_UNSUBSCRIBE = "roomGroupUnsubscribe";
        public static readonly string ROOM_GROUP_SUBSCRIBE_ERROR = "roomGroupSubscribeError";
        public static readonly string PING_PONG = "pingPong";

        /// <summary>
        /// The constructor is internal, so outside this assembly no SFSEvent can be built, and
        /// BaseEvent's Type can't be read there either.
        /// </summary>
        internal SFSEvent(string type, IDictionary args) : base(type, args) { }
    }
}

namespace Sfs2X.Util
{
    public static class ClientDisconnectionReason
    {
        public static readonly string IDLE = "idle";
        public static readonly string KICK = "kick";
        public static readonly string BAN = "ban";
        public static readonly string MANUAL = "manual";
        public static readonly string UNKNOWN = "unknown";
    }

    public class ConfigData
    {
        /// <summary>
        /// The setter is internal here, so code outside this assembly always reads 127.0.0.1.
        /// </summary>
        public string Host { get; internal set; } = "127.0.0.1";
    }
}

namespace Sfs2X.Logging { internal class Marker { } }
