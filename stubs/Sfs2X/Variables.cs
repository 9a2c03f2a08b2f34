// Stand-in for the SmartFoxServer 2X client API's user and room variables (Sfs2X.Entities.Variables).
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Variables
{
    public interface Variable
    {
        internal string Name { get; }
        internal object Value { get; }
        bool GetBoolValue();
        double GetDoubleValue();
        int GetIntValue();
        ISFSArray GetSFSArrayValue();
        string GetStringValue();
    }

    public interface RoomVariable : Variable { }

    public interface UserVariable : Variable { }

    // The typed getters cast, as the real API's do: a value of another type throws.
    public class BaseVariable : Variable
    {
        readonly string name;
        readonly object val;

        internal BaseVariable(string name, object val) { this.name = name; this.val = val; }

        string Variable.Name => name;
        object Variable.Value => val;
        public bool GetBoolValue() => (bool)val;
        public double GetDoubleValue() => (double)val;
        public int GetIntValue() => (int)val;
        public ISFSArray GetSFSArrayValue() => (ISFSArray)val;
        public string GetStringValue() => (string)val;
    }

    public class SFSUserVariable : BaseVariable, UserVariable
    {
        public SFSUserVariable(string name, object val) : base(name, val) { }
    }

    public class SFSRoomVariable : BaseVariable, RoomVariable
    {
        public SFSRoomVariable(string name, object val) : base(name, val) { }
    }
}
