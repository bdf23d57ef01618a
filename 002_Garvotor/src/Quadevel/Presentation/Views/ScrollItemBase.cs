/*
 * Turns a press on an item's hit area into tap, long-press and stop-scroll callbacks, and tints
 * the item while it is held. InitScrollItem subscribes to the HitArea's tap-down; without that
 * call, pressed is never set. Once pressed, and while taps are enabled, Update maps the mouse in
 * the editor, or the first touch elsewhere, to a touch phase and passes it to EvaluatePress.
 * EvaluatePress times the press from Began and chooses a callback by time and distance.
 * ResetTapState restores the color and disarms the press.
 */
using Quadevel.Core.Utils;
using UnityEngine;

namespace Quadevel.Presentation.Views
{
    public abstract class ScrollItemBase : MonoBehaviour
    {
        /// <summary>
        /// Scales elapsed seconds to a lerp fraction; at 2 the tint reaches the target color after
        /// 0.5 s, since Color.Lerp clamps to 1.
        /// </summary>
        private const float VelocityTintColorDefault = 2f;
        /// <summary>
        /// Largest movement, in screen pixels, from the Began position that still counts as a tap
        /// or long press.
        /// </summary>
        private const float MaxDistince = 5f;
        private Color originalColor;
        private float tapStartTime;
        private Vector2 tapStartPos = Vector2.zero;
        private Vector2 tapLastPosition;
        protected abstract Color GetTargetColor ();
        protected abstract void ColorUpdated (Color newColor);
        protected abstract void OnPressed ();
        protected abstract void OnLongPressed ();
        protected abstract void StopScroll ();
        private bool pressed = false;
        private bool tapEnabled = true;

        protected void InitScrollItem (HitArea hitArea, Color originalColor)
        {
            this.originalColor = originalColor;

            hitArea.OnTapDown += () => { pressed = true; };
        }

        protected void TapEnabled (bool value)
        {
            tapEnabled = value;
        }

        protected virtual void Update ()
        {
            if (pressed && tapEnabled)
            {
                if (Application.isEditor)
                {
                    if (Input.GetMouseButtonUp (0) || Input.GetMouseButton (0))
                    {
                        Vector2 position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
                        // Moved is the fallback, and EvaluatePress has no case for it, so a drag
                        // changes nothing.
                        TouchPhase phase = TouchPhase.Moved;
                        // Down and up in the same frame is treated as canceled, so such a click
                        // never fires OnPressed.
                        if (Input.GetMouseButtonDown (0) && Input.GetMouseButtonUp (0))
                        {
                            phase = TouchPhase.Canceled;
                        }
                        else if (Input.GetMouseButtonUp (0))
                        {
                            phase = TouchPhase.Ended;
                        }
                        else if (Input.GetMouseButtonDown (0))
                        {
                            phase = TouchPhase.Began;
                            tapLastPosition = position;
                        }
                        else if (tapLastPosition == position)
                        {
                            // Stationary only while the pointer is exactly where the button went
                            // down, because tapLastPosition is set only on Began.
                            phase = TouchPhase.Stationary;
                        }

                        EvaluatePress (position, phase);
                    }
                }
                else if (Input.touchCount > 0)
                {
                    EvaluatePress (Input.touches[0].position, Input.touches[0].phase);
                }
            }
        }

        protected virtual float GetVelocityTintColor ()
        {
            return VelocityTintColorDefault;
        }

        private void EvaluatePress (Vector2 currentPosition, TouchPhase touchPhase)
        {
            float interval = Time.time - tapStartTime;
            float distance = (currentPosition - tapStartPos).magnitude;

            const float StationaryLimit = 0.025f;
            const float BeganLimit = 0.3f;


            switch (touchPhase)
            {
                case TouchPhase.Began:
                    tapStartTime = Time.time;
                    tapStartPos = currentPosition;
                    break;
                case TouchPhase.Canceled:
                    ResetTapState ();
                    break;
                case TouchPhase.Stationary:
                    ColorUpdated (Color.Lerp (originalColor, GetTargetColor (), interval * GetVelocityTintColor ()));
                    // Example: held still for 0.3 s or longer within 5 pixels fires a long press
                    // and resets; held for 0.1 s, it only stops the scroll.
                    if (interval >= BeganLimit && distance < MaxDistince)
                    {
                        OnLongPressed ();
                        ResetTapState ();
                    }
                    else if (interval > StationaryLimit)
                    {
                        StopScroll ();
                    }

                    break;
                case TouchPhase.Ended:
                    // Example: a release after 0.1 s within 2 pixels fires OnPressed; a release
                    // after 0.3 s or more, or 5 pixels away, only resets.
                    if (distance < MaxDistince && interval > StationaryLimit && interval < BeganLimit)
                    {
                        OnPressed ();
                    }

                    ResetTapState ();
                    break;
            }
        }

        private void ResetTapState ()
        {
            ColorUpdated (originalColor);
            pressed = false;
        }
    }
}
