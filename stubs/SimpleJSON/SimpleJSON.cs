// Stand-in for the SimpleJSON library (JSON, JSONNode, JSONArray): a small working JSON parser and writer.
// A missing key answers a lazy node that compares == null, reads as "" / 0 and is created in its parent when written to.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => JSONNode.Parse(aJSON);
    }

    public class JSONNode
    {
        public virtual JSONNode this[string aKey] { get => null; set { } }
        public virtual JSONNode this[int aIndex] => null;
        public virtual string Value => "";
        public virtual int Count => 0;
        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual void Add(JSONNode aItem) => Add("", aItem);
        public virtual int AsInt => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
        public virtual JSONArray AsArray => this as JSONArray;
        /// <summary>
        /// prefix is ignored and the output is always the compact ToString form, while the real
        /// library indents nested values with it.
        /// </summary>
        public virtual string ToJSON(int prefix) => ToString();

        public static implicit operator string(JSONNode d) => d == null ? null : d.Value;
        public static implicit operator JSONNode(string s) => new JSONData(s, true);

        static bool IsNull(JSONNode n) => n is null || n is JSONLazy || n is JSONData { quoted: false, text: "null" };
        public static bool operator ==(JSONNode a, object b)
        {
            bool an = IsNull(a), bn = b is null || b is JSONNode n && IsNull(n);
            return an ? bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object o) => this == o;
        public override int GetHashCode() => base.GetHashCode();

        internal static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s)
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            return sb.Append('"').ToString();
        }

        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            int i = 0;
            JSONNode n = Val(aJSON, ref i);
            Ws(aJSON, ref i);
            if (i < aJSON.Length) throw new Exception("JSON Parse: unexpected '" + aJSON[i] + "' at " + i);
            return n;
        }

        static void Ws(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static void Expect(string s, ref int i, char c)
        {
            Ws(s, ref i);
            if (i >= s.Length || s[i] != c) throw new Exception("JSON Parse: expected '" + c + "' at " + i);
            i++;
        }

        static JSONNode Val(string s, ref int i)
        {
            Ws(s, ref i);
            if (i >= s.Length) throw new Exception("JSON Parse: unexpected end");
            char c = s[i];
            if (c == '{' || c == '[')
            {
                JSONNode n = c == '{' ? new JSONObject() : new JSONArray();
                char end = c == '{' ? '}' : ']';
                i++;
                Ws(s, ref i);
                if (i < s.Length && s[i] == end) { i++; return n; }
                while (true)
                {
                    if (c == '{')
                    {
                        Ws(s, ref i);
                        string k = Str(s, ref i);
                        Expect(s, ref i, ':');
                        n.Add(k, Val(s, ref i));
                    }
                    else n.Add(Val(s, ref i));
                    Ws(s, ref i);
                    if (i < s.Length && s[i] == ',') { i++; continue; }
                    Expect(s, ref i, end);
                    return n;
                }
            }
            if (c == '"') return new JSONData(Str(s, ref i), true);
            int st = i;
            while (i < s.Length && ",:]}[{\"".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i])) i++;
            if (i == st) throw new Exception("JSON Parse: unexpected '" + c + "' at " + i);
            return new JSONData(s.Substring(st, i - st), false);
        }

        static string Str(string s, ref int i)
        {
            if (i >= s.Length || s[i] != '"') throw new Exception("JSON Parse: expected string at " + i);
            var sb = new StringBuilder();
            for (i++; s[i] != '"'; i++)
            {
                if (s[i] != '\\') { sb.Append(s[i]); continue; }
                char e = s[++i];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u': sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; break;
                    default: sb.Append(e); break;
                }
            }
            i++;
            return sb.ToString();
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> list = new List<JSONNode>();
        public override JSONNode this[int aIndex] => aIndex < 0 || aIndex >= list.Count ? new JSONLazy(this, null) : list[aIndex];
        public override int Count => list.Count;
        public override void Add(string aKey, JSONNode aItem) => list.Add(aItem);
        public override string ToString() => "[" + string.Join(",", list.Select(n => n?.ToString() ?? "null")) + "]";
    }

    class JSONObject : JSONNode
    {
        readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();
        public override JSONNode this[string aKey]
        {
            get => dict.TryGetValue(aKey, out JSONNode n) ? n : new JSONLazy(this, aKey);
            set => dict[aKey] = value;
        }
        public override JSONNode this[int aIndex] => aIndex < 0 || aIndex >= dict.Count ? null : dict.ElementAt(aIndex).Value;
        public override int Count => dict.Count;
        public override void Add(string aKey, JSONNode aItem) => dict[string.IsNullOrEmpty(aKey) ? Guid.NewGuid().ToString() : aKey] = aItem;
        public override string ToString() => "{" + string.Join(",", dict.Select(p => Quote(p.Key) + ":" + (p.Value?.ToString() ?? "null"))) + "}";
    }

    class JSONData : JSONNode
    {
        internal string text;
        internal bool quoted;
        public JSONData(string text, bool quoted) { this.text = text; this.quoted = quoted; }
        public override string Value => text;
        public override string ToString() => quoted ? Quote(text) : text;
    }

    // A missing key or index: reads as empty, and writing to it creates it in its parent.
    class JSONLazy : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;
        public JSONLazy(JSONNode parent, string key) { this.parent = parent; this.key = key; }
        void Set(JSONNode n) { if (key == null) parent.Add(n); else parent.Add(key, n); }
        public override JSONNode this[string aKey] { get => new JSONLazy(this, aKey); set { var o = new JSONObject(); o.Add(aKey, value); Set(o); } }
        public override JSONNode this[int aIndex] => new JSONLazy(this, null);
        public override string Value => "";
        public override void Add(JSONNode aItem) { var a = new JSONArray(); a.Add(aItem); Set(a); }
        public override void Add(string aKey, JSONNode aItem) { var o = new JSONObject(); o.Add(aKey, aItem); Set(o); }
        public override JSONArray AsArray { get { var a = new JSONArray(); Set(a); return a; } }
        public override string ToString() => "";
    }
}
