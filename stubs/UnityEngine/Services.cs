// Stand-in for Unity's engine services (UnityEngine.Application, Debug, Input, JsonUtility, PlayerPrefs, Screen, Time, WWW) and the Android bridge (AndroidJavaObject/Class/Proxy), which logs the game's Java calls.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, IPhonePlayer = 2, Android = 3 }
    public enum KeyCode { Return = 0, Escape = 1, Quote = 2, S = 3 }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        /// <summary>
        /// identifier is a fixed value in this stub; Unity returns the identifier of the built
        /// application.
        /// </summary>
        public static string identifier => "com.game.client";
        /// <summary>
        /// CaptureScreenshot writes no file here, unlike Unity.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit() => PlayerLoop.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Input
    {
        static KeyCode pressed;
        internal static int pressedFrame = -1;
        public static bool GetKeyDown(KeyCode key) => key == pressed && pressedFrame == PlayerLoop.frame;
        // Stand-in only: a test plays the device's key (Android's back button is Escape), down in the next frame.
        public static void PressKey(KeyCode key) { pressed = key; pressedFrame = PlayerLoop.frame + 1; }
    }

    public static class JsonUtility
    {
        // As Unity's, it takes the public fields only: no properties, nothing [NonSerialized].
        static readonly JsonSerializerOptions opt = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { ti => { for (int i = ti.Properties.Count - 1; i >= 0; i--) if (!(ti.Properties[i].AttributeProvider is FieldInfo f) || f.IsNotSerialized) ti.Properties.RemoveAt(i); } }
            }
        };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, opt);
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), opt);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in this dictionary, are cleared by PlayerLoop.Reset and never reach
        /// disk, unlike Unity's PlayerPrefs, which persist between runs.
        /// </summary>
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 1080 by 1920 in this stub; Unity reports the device's real
        /// resolution.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => PlayerLoop.FrameTime;
        public static float fixedDeltaTime { get; } = 0.02f;
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        byte[] data;
        internal Task task;
        public string url { get; }
        public string error { get; private set; }
        internal bool isDone;
        public string text => data == null ? "" : System.Text.Encoding.UTF8.GetString(data);
        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    var r = await http.GetAsync(url);
                    data = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
                isDone = true;
            });
        }
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (data != null) t.LoadImage(data); return t; } }
        public AssetBundle assetBundle => error == null ? new AssetBundle { name = url } : null;
        public void LoadImageIntoTexture(Texture2D texture) { if (data != null) texture.LoadImage(data); }
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
        /// <summary>
        /// The version is ignored and nothing is cached, so each call downloads again; Unity serves
        /// a cached bundle of the same version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public void Dispose() { }
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) => Console.WriteLine("[Android] " + methodName + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default;
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }
}
