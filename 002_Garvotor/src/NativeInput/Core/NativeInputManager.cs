/*
 * Holds the scene-wide singleton between input fields and the platform keyboard. On Android it
 * uses NativeInputAndroid and its own subject, which OnEvent fills by parsing JSON messages. On
 * other platforms it uses NativeInputEditor and that adapter's subject. Every Open and Close first
 * completes and replaces the current stream, so each opening gets a fresh observable and old
 * subscribers end.
 */
using NativeInput.Core.Adapters;
using NativeInput.Core.Dtos;
using NativeInput.Core.Events;
using NativeInput.Core.InputFields;
using UniRx;
using UnityEngine;

namespace NativeInput.Core
{

    public class NativeInputManager : MonoBehaviour
    {
        public static NativeInputManager Instance;
        private INativeInput nativeInput;
        private Subject<NativeInputEvent> subject = new Subject<NativeInputEvent>();

        private void Awake()
        {
            // The first instance to wake becomes Instance and initializes itself. A later
            // duplicate only logs an error, stays alive and never gets an adapter.
            if (Instance == null)
            {
                Instance = this;
                Initialize();
            }
            else if (Instance != this)
            {
                Debug.LogError("Two instances of the same singleton '" + this + "'");
            }
        }

        private void Initialize()
        {
            DontDestroyOnLoad(transform.gameObject);
            // Every platform other than Android, including the editor, gets the editor adapter.
            nativeInput = Application.platform == RuntimePlatform.Android
                ? (INativeInput) new NativeInputAndroid()
                : new NativeInputEditor();
        }

        private void DisposeSubject()
        {
            // Each adapter owns a different stream: the editor adapter has its own subject, and
            // Android uses this class's subject. The reset is sent to whichever one GetObservable
            // will return.
            var nativeInputEditor = nativeInput as NativeInputEditor;
            if (nativeInputEditor != null)
            {
                nativeInputEditor.Dispose();
            }
            else
            {
                subject.OnCompleted();
                subject.Dispose();
                subject = new Subject<NativeInputEvent>();
            }
        }

        public IObservable<NativeInputEvent> Open(IInputField inputField)
        {
            DisposeSubject();
            nativeInput.Open(inputField);
            return GetObservable();
        }

        public void Close()
        {
            DisposeSubject();
            nativeInput.Close();
        }

        private void OnEvent(string data)
        {
            Debug.LogFormat("OnNativeInputAction: data:{0}", data);
            var dto = JsonUtility.FromJson<NativeInputDto>(data);
            // The code selects the event: 0 gives NewInput and 1 gives KeyboardHeightChanged, e.g.
            // {"code":1,"data":"540"} gives a height of 540. Any other code gives TextChanged.
            // float.Parse uses the current culture and throws on non-numeric text.
            subject.OnNext(
                dto.code == 0
                    ? NativeInputEvent.NewInput(dto.data)
                    : (dto.code == 1
                        ? NativeInputEvent.KeyboardHeightChanged(float.Parse(dto.data))
                        : NativeInputEvent.TextChanged(dto.data))
            );
        }

        private IObservable<NativeInputEvent> GetObservable()
        {
            var nativeInputEditor = nativeInput as NativeInputEditor;
            // Returns the stream chosen by the same rule as DisposeSubject, so callers always get
            // the subject that was just reset.
            return nativeInputEditor != null ? nativeInputEditor.GetObserbable() : subject;
        }
    }
}
