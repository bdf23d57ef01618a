/*
 * Turns an input field's text changes into an observable. Each subscriber first receives the
 * current text, then every later change. Disposing the subscription removes the onValueChanged
 * listener.
 */
using UniRx;
using UnityEngine.UI;

namespace Commons.Extensions {
    public static class InputFieldExtensions {
        public static IObservable<string> OnValueChangedAsObservable(this InputField inputField) {
            return Observable.CreateWithState<string, InputField>(inputField, (i, observer) => {
                observer.OnNext(i.text);
                return i.onValueChanged.AsObservable().Subscribe(observer);
            });
        }
    }
}
