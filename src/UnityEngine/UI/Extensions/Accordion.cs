/*
 * Holds an accordion group's settings, instant or tweened transitions and the tween duration, as
 * serialized fields exposed through public properties.
 */
using DG.Tweening;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// When this component is added, Unity also adds a vertical layout group, content size fitter
    /// and toggle group.
    /// </summary>
    [RequireComponent(typeof(VerticalLayoutGroup))]
    [RequireComponent(typeof(ContentSizeFitter))]
    [RequireComponent(typeof(ToggleGroup))]
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    public class Accordion : MonoBehaviour
    {
        public enum Transition
        {
            Instant,
            Tween
        }

        [SerializeField] private Transition m_Transition = Transition.Instant;
        [SerializeField] private float m_TransitionDuration = 0.3f;
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
    }
}
