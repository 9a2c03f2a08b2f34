// Stand-in for the SmartFoxServer 2X client API's user and room variables (Sfs2X.Entities.Variables).
using System;
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities.Variables
{
    public interface Variable
    {
        string Name { get; }
        object Value { get; }
        bool GetBoolValue();
        double GetDoubleValue();
        int GetIntValue();
        ISFSArray GetSFSArrayValue();
        string GetStringValue();
    }

    public interface RoomVariable : Variable { }

    public interface UserVariable : Variable { }

    public class BaseVariable : Variable
    {
        public string Name { get; }
        public object Value { get; }

        public BaseVariable(string name, object val) { Name = name; Value = val; }

        public bool GetBoolValue() => Convert.ToBoolean(Value);
        public double GetDoubleValue() => Convert.ToDouble(Value);
        public int GetIntValue() => Convert.ToInt32(Value);
        public ISFSArray GetSFSArrayValue() => Value as ISFSArray;
        public string GetStringValue() => Value?.ToString();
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
