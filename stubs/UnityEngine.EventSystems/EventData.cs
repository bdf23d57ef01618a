// Stands in for UnityEngine.EventSystems' event data: what a touch tells the handlers it reaches.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }

        public GameObject selectedObject
        {
            get { return eventSystem == null ? null : eventSystem.currentSelectedGameObject; }
        }

        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            // Unity's constructor starts clickCount at 0 and pointerId at -1. This stub starts
            // them at 1 and 0.
            clickCount = 1;
        }

        public Vector2 position { get; set; }

        public Vector2 pressPosition { get; set; }

        public Vector2 delta { get; set; }

        public int pointerId { get; set; }

        public int clickCount { get; set; }

        public InputButton button { get; set; }

        public GameObject pointerPress { get; set; }

        public GameObject pointerEnter { get; set; }
    }
}
