// Stand-in for Unity's assets and asset-side components (UnityEngine.Resources, Sprite, Texture/Texture2D, Material, Shader, AudioClip, AudioSource,
// AnimationClip, Animator, RuntimeAnimatorController, AssetBundle, Camera, CanvasGroup, StateMachineBehaviour, TextAsset): blank art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object { }
    // Nothing is heard: a played clip is dropped.
    public sealed class AudioSource : Behaviour { public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { } }
    public class AnimationClip : Object { public float length { get; internal set; } }
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0]; }
    public abstract class StateMachineBehaviour : Object { }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController controller;
        public RuntimeAnimatorController runtimeAnimatorController => controller;
        /// <summary>
        /// This stub does nothing here, whereas Unity's Animator.Play switches to the named state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { }
    }

    public sealed class Camera : Behaviour
    {
        internal static Camera cam;
        /// <summary>
        /// When no live camera exists, this stub makes one, while Unity's Camera.main returns null
        /// if no enabled camera is tagged MainCamera.
        /// </summary>
        public static Camera main => Alive(cam) ? cam : cam = new GameObject("Main Camera", true).AddComponent<Camera>();
        public float aspect { get; } = (float)Screen.width / Screen.height;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
    }

    public class Material : Object
    {
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader { get; set; }
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// This gives a new Shader even for an unknown name, where Unity's Shader.Find returns
        /// null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width => w;
        public virtual int height => h;
    }

    public enum TextureFormat { RGBA32 = 0 }

    public sealed class Texture2D : Texture
    {
        internal byte[] data;
        Texture2D() { }
        public Texture2D(int width, int height) { w = width; h = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Any non-empty bytes count as loaded, and only a PNG header sets the size, while Unity
        /// decodes the image and returns false for data it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            this.data = data;
            // PNG keeps its size in the IHDR chunk.
            if (data != null && data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return data != null && data.Length > 0;
        }
        // The bytes it was loaded from; a texture never loaded gives none.
        public byte[] EncodeToPNG() => data ?? new byte[0];
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { name = texture?.name, texture = texture };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AssetBundle : Object
    {
        // One asset, named after the bundle's URL, and as blank as the art that Resources loads from that path.
        public string[] GetAllAssetNames() => new[] { name };
        public Object LoadAsset(string name) => LoadAsset(name, typeof(GameObject));
        public Object LoadAsset(string name, Type type) => Resources.Load(name, type);
        public void Unload(bool unloadAllLoadedObjects) { }
        public Object mainAsset => Resources.Blank(name, typeof(GameObject));
    }

    public static class Resources
    {
        internal static Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        /// <summary>
        /// Every type but TextAsset gets a blank object for any path, unlike Unity, which returns
        /// null when nothing is there.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (cache.TryGetValue((path, systemTypeInstance), out var o) && Object.Alive(o)) return o;
            if (systemTypeInstance == typeof(TextAsset))
            {
                var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
                var f = Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                    .FirstOrDefault(x => Path.ChangeExtension(Path.GetRelativePath(dir, x), null).Replace('\\', '/') == path) : null;
                return cache[(path, systemTypeInstance)] = f == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) };
            }
            return cache[(path, systemTypeInstance)] = Blank(path, systemTypeInstance);
        }

        // A prefab or art asset: blank, not in the scene (no messages, not found by Find) until instantiated.
        internal static Object Blank(string path, Type type)
        {
            var name = path?.Split('/').Last();
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var g = new GameObject(name, true) { asset = true };
                return type == typeof(GameObject) ? g : g.GetComponent(type);
            }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }
}
