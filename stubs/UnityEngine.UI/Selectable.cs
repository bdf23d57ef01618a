// Stands in for UnityEngine.UI.Selectable: a control that takes touches while it is active and interactable
// (its own flag and those of the CanvasGroups above it).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition
        {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
            Animation = 3
        }

        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        /// <summary>
        /// Only stored here: nothing tints, swaps sprites or animates.
        /// </summary>
        public Transition transition { get; set; } = Transition.ColorTint;

        protected bool isPointerDown { get; private set; }

        /// <summary>Its own flag and every CanvasGroup up to the first that ignores the groups above it.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (var current = transform; current != null; current = current.parent)
            {
                foreach (var group in current.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable)
                    {
                        return false;
                    }
                    if (group.enabled && group.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        /// <summary>
        /// Any pointer button counts here, while Unity's Selectable reacts only to the left one.
        /// Unity also sets isPointerDown even when the control is not interactable; this stub sets
        /// it only when the control is active and interactable.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isPointerDown = true;
                if (EventSystem.current != null)
                {
                    EventSystem.current.SetSelectedGameObject(gameObject, eventData);
                }
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            isPointerDown = false;
        }
    }
}
