using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    [RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    public class Accordion : MonoBehaviour
    {
        [SerializeField]
        private Transition m_Transition;
        [SerializeField]
        private float m_TransitionDuration = 0.3f;

        public Accordion()
        {
        }

        public enum Transition
        {
            /// <summary>
            /// Instant jump to state.
            /// </summary>
            Instant,

            /// <summary>
            /// Tween the state changes.
            /// </summary>
            Tween
        }

        /// <summary>
        /// Gets or sets the transition type.
        /// </summary>
        /// <value>The transition.</value>
        public Transition transition
        {
            get
            {
                return m_Transition;
            }

            set
            {
                m_Transition = value;

            }
        }

        /// <summary>
        /// Gets or sets the transition duration.
        /// </summary>
        /// <value>The transition duration.</value>

        public float transitionDuration
        {
            get
            {
                return m_TransitionDuration;
            }

            set
            {
                m_TransitionDuration = value;
            }

        }
    }

}
