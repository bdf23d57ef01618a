/*
 * Base class for input fields driven by NativeInputManager. Awake places an invisible button over
 * the field; pressing it opens the keyboard through the manager. Text from TextChanged and
 * NewInput events is copied into the field, and subscribers to GetObservable are told with an
 * OpenKeyboard event. Subclasses supply the concrete text, listener, activation and Selectable
 * members.
 */
using System;
using NativeInput.Core.Events;
using NativeInput.Utils.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace NativeInput.Core.InputFields
{
    public abstract class NativeInputFieldBase : MonoBehaviour, IInputField
    {
        protected Subject<NativeInputFieldEvent> subject = new Subject<NativeInputFieldEvent>();

        protected GameObject hitArea;
        protected IDisposable subcrition;

        protected virtual void Awake()
        {
            // The hit area is a sibling under the same parent, not a child. It is indexed just
            // after the field, so it draws on top and receives the taps meant for the field.
            hitArea = new GameObject(gameObject.name + "HitArea");
            hitArea.transform.SetParent(transform.parent);
            hitArea.transform.SetSiblingIndex(transform.GetSiblingIndex() + 1);
            var button = hitArea.AddComponent<Button>();
            var image = hitArea.AddComponent<Image>();
            // The image is fully transparent, but it still gives the button a raycast target to
            // catch clicks.
            image.color = Color.clear;
            button.image = image;
            hitArea.transform.localScale = transform.localScale;
            // Scale is copied above, and anchors, offsets, pivot and position are copied here, so
            // the overlay covers the field's rectangle.
            gameObject.CopyRectTransform(hitArea);

            button.OnClickAsObservable().Subscribe(_ => { OnHitAreaPressed(); });
        }

        public abstract string text { get; set; }

        public void CloseKeyboard()
        {
            NativeInputManager.Instance.Close();
        }

        public abstract void OnEndEditListener(UnityAction<string> action);
        public abstract void ActivateInputField();
        public abstract Selectable GetInput();

        protected virtual void OnHitAreaPressed()
        {
            // Open makes the manager complete the previous stream before it returns the new one.
            // The old subscription is then disposed as well, so only the current opening can write
            // into this field.
            var eventsObservable = NativeInputManager.Instance.Open(this);
            if (subcrition != null)
            {
                subcrition.Dispose();
            }

            // Only TextChanged and NewInput carry text. Height events are ignored here, because
            // writing their null Text would clear the field.
            subcrition = eventsObservable.Subscribe(e =>
            {
                if (e.IsTextChanged() || e.IsNewInput())
                {
                    text = e.Text;
                }
            });
            // The field subscribes before this is emitted, so text updates are wired up by the
            // time listeners handle OpenKeyboard.
            subject.OnNext(NativeInputFieldEvent.OpenKeyboard(this, eventsObservable));
        }

        public IObservable<NativeInputFieldEvent> GetObservable()
        {
            return subject;
        }

        protected virtual void OnDestroy()
        {
            subject.Dispose();
            // The hit area is a sibling rather than a child, so it would not be destroyed with
            // this field unless it is destroyed here.
            Destroy(hitArea);
        }


        GameObject IInputField.gameObject
        {
            get { return gameObject; }
        }
    }
}
