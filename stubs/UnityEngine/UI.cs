// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems, and TextPic/UI_ScrollRectOcclusion of
// UnityEngine.UI.Extensions): components hold their values; events really add, remove and invoke listeners.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public abstract class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public class PointerEventData { public Vector2 position { get; set; } }
    public abstract class UIBehaviour : MonoBehaviour { public virtual bool IsActive() => isActiveAndEnabled; }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultMaterial;
        Material mat;
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get => mat ?? (defaultMaterial ??= new Material { name = "Default UI Material" }); set => mat = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        /// <summary>
        /// CrossFadeAlpha does nothing here, so the alpha never changes; Unity fades it over the
        /// given duration.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
        public virtual void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        public enum Type { Filled = 0 }
        public enum FillMethod { Radial360 = 0 }
        Sprite over;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => over ?? sprite; set => over = value; }
        public float fillAmount { get; set; } = 1;
        public FillMethod fillMethod { get; set; }
        public bool preserveAspect { get; set; }
        public Type type { get; set; }
    }

    public class Text : Graphic
    {
        string t = "";
        public virtual string text { get => t; set => t = value; }
        public int fontSize { get; set; } = 14;
        /// <summary>
        /// preferredHeight is estimated as lines times fontSize times 1.15, so two lines at size 14
        /// give 32.2; Unity measures the laid-out text, with wrapping and the font's metrics.
        /// </summary>
        public virtual float preferredHeight => (t.Split('\n').Length) * fontSize * 1.15f;
    }

    public class Selectable : UIBehaviour
    {
        Graphic target;
        public bool interactable { get; set; } = true;
        public virtual bool IsInteractable() => interactable;
        public Graphic targetGraphic => target ?? (go.placeholder ? target = go.GetComponent<Image>() : null);
        public Image image => targetGraphic as Image;
        public SpriteState spriteState { get; set; }
    }

    public struct SpriteState
    {
        public Sprite disabledSprite { get; set; }
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        [SerializeField] Text caption;
        public Text captionText => caption;
        public DropdownEvent onValueChanged { get; } = new DropdownEvent();
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        string t = "";
        public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();
        public string text { get => t; set { value ??= ""; if (value == t) return; t = value; onValueChanged.Invoke(value); } }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform contentRect;
        public RectTransform content => contentRect;
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    public class LayoutElement : UIBehaviour
    {
        public virtual float preferredHeight { get; set; } = -1;
        public virtual float preferredWidth { get; set; } = -1;
    }

    /// <summary>
    /// ContentSizeFitter and the layout groups lay nothing out in this stub, whereas Unity's resize
    /// the object and place its children.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class ToggleGroup : UIBehaviour { }

    public struct UIVertex
    {
        public Color32 color;
        public Vector3 position;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        public int currentVertCount => verts.Count;
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(verts); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = verts[i];
        public void SetUIVertex(UIVertex vertex, int i) => verts[i] = vertex;
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
        public class HrefClickEvent : UnityEvent<string> { }
        public HrefClickEvent onHrefClick { get; } = new HrefClickEvent();
    }

    public class UI_ScrollRectOcclusion : MonoBehaviour { }
}
