// Stands in for UnityEngine.EventSystems.EventSystem and its input module: the current event system and the
// selected object. Touches come from the Player's commands, not from a device.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentSystem;

        public static EventSystem current
        {
            get { return currentSystem ? currentSystem : null; }
            set { currentSystem = value; }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public bool alreadySelecting { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        /// <summary>Deselects the object selected before (its IDeselectHandlers) and selects this one (its ISelectHandlers).</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A nested call returns without a word here, while Unity also logs an error for it.
            if (alreadySelecting || selected == currentSelectedGameObject)
            {
                return;
            }
            alreadySelecting = true;
            try
            {
                ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.deselectHandler);
                currentSelectedGameObject = selected;
                ExecuteEvents.Execute(currentSelectedGameObject, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                alreadySelecting = false;
            }
        }

        public bool IsPointerOverGameObject()
        {
            // Always false here, unlike Unity, whose event system asks its input module whether
            // the pointer is over a UI object.
            return false;
        }

        protected override void OnEnable()
        {
            if (currentSystem == null)
            {
                currentSystem = this;
            }
        }

        protected override void OnDisable()
        {
            if (currentSystem == this)
            {
                currentSystem = null;
            }
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
    }

    public class StandaloneInputModule : BaseInputModule
    {
    }
}
