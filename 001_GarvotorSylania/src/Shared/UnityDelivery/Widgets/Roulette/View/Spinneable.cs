/*
 * Lets an object be spun by dragging a pointer around its center. Each drag event rotates it about
 * Z by the change in the pointer's angle. When the drag ends, the last per-event change is sorted
 * into a spin direction and pushed to whoever subscribed through OnSwipe. A false Rotable blocks
 * all three handlers, and nothing is emitted until OnSwipe has created the subject.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.View
{
    public class Spinneable : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        private ISubject<SpinDirection> onSwipeSubject;
        protected Func<Boolean> Rotable;

        private const Single Sensibility = 2.0f;
        private Single previousDegrees;
        private Single lastAngularVelocity;

        protected IObservable<SpinDirection> OnSwipe()
        {
            // Each call replaces the subject, so earlier subscribers stop getting directions.
            onSwipeSubject = new Subject<SpinDirection>();
            return onSwipeSubject;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (Rotable != null && !Rotable())
            {
                return;
            }

            // Seeds the reference angle so the first OnDrag delta is measured from the press
            // point, not a stale angle.
            previousDegrees = GetPointerDegrees(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (Rotable != null && !Rotable())
            {
                return;
            }

            var deltaDegrees = GetDeltaDegreesSinceLastUpdate(eventData);
            var rotationDegrees = new Vector3(0.0f, 0.0f, deltaDegrees);
            transform.Rotate(rotationDegrees);
            // Only the last event's delta is kept, so the emitted direction follows the final
            // movement before release.
            lastAngularVelocity = deltaDegrees;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (onSwipeSubject == null)
            {
                return;
            }

            if (Rotable != null && !Rotable())
            {
                return;
            }

            if (IsAntiClockWise())
            {
                onSwipeSubject.OnNext(SpinDirection.Anticlockwise);
            }
            else if (IsClockWise())
            {
                onSwipeSubject.OnNext(SpinDirection.Clockwise);
            }
        }

        private Single GetDeltaDegreesSinceLastUpdate(PointerEventData eventData)
        {
            var degrees = GetPointerDegrees(eventData);
            var deltaDegrees = degrees - previousDegrees;
            previousDegrees = degrees;
            return deltaDegrees;
        }

        private Single GetPointerDegrees(PointerEventData eventData)
        {
            var directionFromCenter = DirectionFromCenter(eventData);
            // Atan2 returns -180 to 180, so crossing the negative X axis makes the delta jump by
            // about 360.
            var degrees = Mathf.Atan2(directionFromCenter.y, directionFromCenter.x) * Mathf.Rad2Deg;
            return degrees;
        }

        private Vector2 DirectionFromCenter(PointerEventData eventData)
        {
            Vector2 touchPosition = Camera.main.ScreenToWorldPoint(eventData.position);
            Vector2 position = transform.position;
            return touchPosition - position;
        }

        private Boolean IsAntiClockWise()
        {
            // A delta beyond ±180 comes from that wrap: going from 179 to -179 gives -358, really
            // a 2-degree anticlockwise move. Deltas within ±2 match neither check, so nothing is
            // emitted.
            return (lastAngularVelocity > Sensibility && lastAngularVelocity < 180.0f)
                   || lastAngularVelocity < -180;
        }

        private Boolean IsClockWise()
        {
            return (lastAngularVelocity < -Sensibility && lastAngularVelocity > -180.0f)
                   || lastAngularVelocity > 180;
        }
    }
}
