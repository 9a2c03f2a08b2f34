// Stand-in for the SmartFoxServer 2X client API's data classes (Sfs2X.Entities.Data): typed key/value objects and arrays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        bool GetBool(string key);
        int GetInt(string key);
        string GetUtfString(string key);
    }

    public interface ISFSArray
    {
        ISFSObject GetSFSObject(int index);
        int Size();
        int Count { get; }
    }

    public class SFSObject : ISFSObject
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        object Get(string key) => values.TryGetValue(key, out var v) ? v : null;

        public bool ContainsKey(string key) => values.ContainsKey(key);
        /// <summary>
        /// Values go through Convert here, so a missing key reads as false, 0 or null, and a value
        /// put as one type can be read as another: PutUtfString with "5", then GetInt, gives 5.
        /// </summary>
        public bool GetBool(string key) => Convert.ToBoolean(Get(key));
        public int GetInt(string key) => Convert.ToInt32(Get(key));
        public long GetLong(string key) => Convert.ToInt64(Get(key));
        public double GetDouble(string key) => Convert.ToDouble(Get(key));
        public string GetUtfString(string key) => Get(key)?.ToString();
        public ISFSArray GetSFSArray(string key) => Get(key) as ISFSArray;
        public void PutBool(string key, bool val) => values[key] = val;
        public void PutInt(string key, int val) => values[key] = val;
        public void PutLong(string key, long val) => values[key] = val;
        public void PutDouble(string key, double val) => values[key] = val;
        public void PutUtfString(string key, string val) => values[key] = val;
        public void PutSFSArray(string key, ISFSArray val) => values[key] = val;
        public string[] GetKeys() => values.Keys.ToArray();
        public string ToJson() => JsonSerializer.Serialize(Plain(this));

        internal static object Plain(object v) => v switch
        {
            SFSObject o => o.values.ToDictionary(p => p.Key, p => Plain(p.Value)),
            SFSArray a => a.items.Select(Plain).ToList(),
            _ => v
        };
    }

    public class SFSArray : ISFSArray
    {
        internal readonly List<object> items = new List<object>();

        public void AddUtfString(string val) => items.Add(val);
        public void AddSFSObject(ISFSObject val) => items.Add(val);
        public string GetUtfString(int index) => items[index]?.ToString();
        public ISFSObject GetSFSObject(int index) => items[index] as ISFSObject;
        public int Size() => items.Count;
        public int Count => items.Count;
    }
}
