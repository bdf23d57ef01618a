// Stands in for UniRx's UI extensions (UnityUIComponentExtensions, UnityEventExtensions): the UI stand-in's
// events as observables, and observables written into UI state.
using System;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return button.onClick.AsObservable();
        }

        /// <summary>The toggle's value now, then each change.</summary>
        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
        {
            return Observable.Defer(() => toggle.onValueChanged.AsObservable().StartWith(toggle.isOn));
        }

        /// <summary>The slider's value now, then each change.</summary>
        public static IObservable<float> OnValueChangedAsObservable(this Slider slider)
        {
            return Observable.Defer(() => slider.onValueChanged.AsObservable().StartWith(slider.value));
        }

        /// <summary>The field's text now, then each change.</summary>
        public static IObservable<string> OnValueChangedAsObservable(this InputField inputField)
        {
            return Observable.Defer(() => inputField.onValueChanged.AsObservable().StartWith(inputField.text));
        }

        public static IObservable<string> OnEndEditAsObservable(this InputField inputField)
        {
            return inputField.onEndEdit.AsObservable();
        }

        public static IObservable<string> OnValueChangedAsObservable(this TMP_InputField inputField)
        {
            return Observable.Defer(() => inputField.onValueChanged.AsObservable().StartWith(inputField.text));
        }

        public static IObservable<string> OnEndEditAsObservable(this TMP_InputField inputField)
        {
            return inputField.onEndEdit.AsObservable();
        }

        public static IDisposable SubscribeToText(this IObservable<string> source, Text text)
        {
            return source.Subscribe(value => text.text = value);
        }

        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text)
        {
            return source.Subscribe(value => text.text = value.ToString());
        }

        public static IDisposable SubscribeToInteractable(this IObservable<bool> source, Selectable selectable)
        {
            return source.Subscribe(value => selectable.interactable = value);
        }
    }

    public static class UnityEventExtensions
    {
        public static IObservable<Unit> AsObservable(this UnityEvent unityEvent)
        {
            return Observable.Create<Unit>(observer =>
            {
                UnityAction listener = () => observer.OnNext(Unit.Default);
                unityEvent.AddListener(listener);
                return Disposable.Create(() => unityEvent.RemoveListener(listener));
            });
        }

        public static IObservable<T> AsObservable<T>(this UnityEvent<T> unityEvent)
        {
            return Observable.Create<T>(observer =>
            {
                UnityAction<T> listener = value => observer.OnNext(value);
                unityEvent.AddListener(listener);
                return Disposable.Create(() => unityEvent.RemoveListener(listener));
            });
        }
    }
}
