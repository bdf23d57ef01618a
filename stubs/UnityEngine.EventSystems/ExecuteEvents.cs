// Stands in for UnityEngine.EventSystems.ExecuteEvents: sends an event to the handlers of an object's enabled
// components, or to the nearest object up the hierarchy that has one (the way a touch reaches them).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>
        /// Unity's ExecuteEvents checks the data's type first and throws ArgumentException on a
        /// mismatch. These direct casts throw InvalidCastException instead. Either way, Execute
        /// catches the exception and logs it.
        /// </summary>
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (handler, data) => handler.OnPointerClick((PointerEventData)data);

        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (handler, data) => handler.OnPointerDown((PointerEventData)data);

        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (handler, data) => handler.OnPointerUp((PointerEventData)data);

        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (handler, data) => handler.OnBeginDrag((PointerEventData)data);

        public static readonly EventFunction<IDragHandler> dragHandler = (handler, data) => handler.OnDrag((PointerEventData)data);

        public static readonly EventFunction<IEndDragHandler> endDragHandler = (handler, data) => handler.OnEndDrag((PointerEventData)data);

        public static readonly EventFunction<ISelectHandler> selectHandler = (handler, data) => handler.OnSelect(data);

        public static readonly EventFunction<IDeselectHandler> deselectHandler = (handler, data) => handler.OnDeselect(data);

        /// <summary>Calls the handlers on the object's active, enabled components; false when there is none.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (System.Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
            return handlers.Count > 0;
        }

        /// <summary>Sends the event to the first object, from the target up, that handles it; that object, or null.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(root);
            if (handler != null)
            {
                Execute(handler, eventData, callbackFunction);
            }
            return handler;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var current = root == null ? null : root.transform; current != null; current = current.parent)
            {
                if (CanHandleEvent<T>(current.gameObject))
                {
                    return current.gameObject;
                }
            }
            return null;
        }

        public static bool CanHandleEvent<T>(GameObject target) where T : IEventSystemHandler
        {
            return Handlers<T>(target).Count > 0;
        }

        private static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
        {
            var handlers = new List<T>();
            if (target == null || !target.activeInHierarchy)
            {
                return handlers;
            }
            foreach (var component in target.GetComponents<Component>())
            {
                var behaviour = component as Behaviour;
                if (component is T && (behaviour == null || behaviour.isActiveAndEnabled))
                {
                    handlers.Add((T)(object)component);
                }
            }
            return handlers;
        }
    }
}
