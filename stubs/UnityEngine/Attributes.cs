// Stand-in for Unity's inspector/editor attributes (UnityEngine) and for namespaces that src names only in using lines.
using System;

namespace UnityEngine
{
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public sealed class HideInInspector : Attribute { }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
    public sealed class SerializeField : Attribute { }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public sealed class TextAreaAttribute : Attribute { }
}
// A namespace reaches the metadata only with a type in it.
namespace UnityEngine.SceneManagement { static class Marker { } }
namespace UnityEngine.Networking { static class Marker { } }
namespace UnityEngine.SocialPlatforms { static class Marker { } }
namespace UnityEngine.Serialization { static class Marker { } }
