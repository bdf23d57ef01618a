/*
 * Shows a sliding action bar that counts selected items and reports a confirm or cancel. Open
 * activates the object, redraws the counter, plays the TweenPosition forward and returns a
 * subject. Close is reached from either button handler or Cancel; it sends one ActionEvent on that
 * subject and plays the tween back. The object deactivates itself only when the tween turns off
 * while isOpen is false.
 */
using Quadevel.Core.Infrastructure.Factories;
using Quadevel.Presentation.Views.Tweening;
using Garvotor.I18n;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Views
{
    [RequireComponent(typeof(TweenPosition))]
    public class ActionButtonBarController : MonoBehaviour
    {
        public Button OkButton;
        public Text OkLabel;
        public Text CancelLabel;
        public Text SelectCounterLabel;

        private TweenPosition tweenPosition;

        /// <summary>
        /// Every Open returns this same subject, and it is only disposed in OnDestroy, never
        /// completed.
        /// </summary>
        private readonly Subject<ActionEvent> subject = new Subject<ActionEvent>();
        private int counter;
        private bool isOpen;
        private I18nTexts i18NTexts;

        public int Height { get; private set; }

        private void Awake()
        {
            gameObject.SetActive(false);

            i18NTexts = Factory.ProvideI18nTexts();
            tweenPosition = GetComponent<TweenPosition>();
            // Finishing the opening tween leaves the bar visible because isOpen is still true;
            // only after Close clears the flag does the tween turning off hide the object.
            tweenPosition.OnEnabledChanged += enabled =>
            {
                if (!enabled && !isOpen) 
                    gameObject.SetActive(false);
            };
        }

        private void Start()
        {
            var rectTransform = gameObject.GetComponent<RectTransform>().rect;
            // Height stays 0 until Start runs, which happens only after the first Open because
            // Awake deactivates the object.
            Height = (int)rectTransform.height;
        }

        public void IncreaseCounter()
        {
            counter++;
            RefreshCounter();
        }

        public void DecreaseCounter()
        {
            counter--;
            RefreshCounter();
        }

        private void RefreshCounter()
        {
            // A counter of 3 picks "TID_x_selected_plural" with "3", while 0 or 1 keeps the
            // singular key; the OK button shows only when the counter is above 0.
            var text = "TID_x_selected" + (counter > 1 ? "_plural" : string.Empty);
            SelectCounterLabel.text = i18NTexts.GetText(text, counter.ToString());
            OkButton.gameObject.SetActive(counter > 0);
        }

        public IObservable<ActionEvent> Open(string actionName)
        {
            gameObject.SetActive(true);

            isOpen = true;

            RefreshCounter();

            OkLabel.text = actionName;

            tweenPosition.PlayForward();

            return subject;
        }

        public void Close(ActionEvent result)
        {
            isOpen = false;

            subject.OnNext(result);
            tweenPosition.PlayReverse();

            counter = 0;
        }

        public void OnButtonActionPressed()
        {
            Close(ActionEvent.FromConfirm());
        }

        public void OnButtonCancelPressed()
        {
            Close(ActionEvent.FromCancel());
        }

        public void Cancel()
        {
            Close(ActionEvent.FromCancel());
        }

        private void OnDestroy()
        {
            subject.Dispose();
        }
    }
}
