/*
 * Two tests drive a Unity InputField through the native keyboard bridge. Each test resets the
 * frame loop and the manager's static instance, builds a screen holding an InputField with a
 * placeholder and a NativeInputField, wraps it with InputFieldComponent.Create, and records what
 * the component's OnTextChanged and OnNewInput streams emit. Pressing the screen's "InputHitArea"
 * button opens the keyboard, and the JSON strings sent to the manager's "OnEvent" play the native
 * side. In both tests, code 2 is expected to arrive as typing and code 0 as a send. The second
 * test closes the keyboard between two openings.
 */
using System.Collections.Generic;
using NativeInput.Core;
using NativeInput.Core.InputFields;
using Quadevel.Core.Infrastructure.Factories;
using Quadevel.Core.Utils;
using Quadevel.Presentation.Components;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Chat
{
    public class NativeInputTests
    {
        [Fact]
        public void TouchingTheChatInputOpensTheNativeKeyboardWhoseTypingAndSendReachTheChat()
        {
            // The frame loop and the manager's static instance are shared across tests, so both
            // are reset before a fresh manager is added.
            FrameLoop.Reset();
            NativeInputManager.Instance = null;
            var manager = new GameObject("NativeInputManager").AddComponent<NativeInputManager>();
            var screen = new GameObject("Chat", typeof(RectTransform));
            var field = new GameObject("Input", typeof(RectTransform));
            field.transform.SetParent(screen.transform);
            var inputField = field.AddComponent<InputField>();
            inputField.placeholder = new GameObject("Placeholder").AddComponent<Text>();
            field.AddComponent<NativeInputField>();
            // The test never creates "InputHitArea" itself but finds it under the screen below, so
            // it relies on this wrapping step to add it beside the field.
            InputFieldComponent input = InputFieldComponent.Create(Factory.GetContentSizeHelper(), inputField);
            var typed = new List<string>();
            var sent = new List<string>();
            input.OnTextChanged.Subscribe(typed.Add);
            input.OnNewInput.Subscribe(sent.Add);

            screen.transform.Find("InputHitArea").GetComponent<Button>().onClick.Invoke();
            // The JSON carries an event code and the text. Code 2 ("hol") stands for typing and
            // code 0 ("hola") for the send.
            manager.SendMessage("OnEvent", "{\"code\":2,\"data\":\"hol\"}");
            manager.SendMessage("OnEvent", "{\"code\":0,\"data\":\"hola\"}");

            // Each list holds exactly one entry, so the send is not also reported as typing and
            // the typing is not reported as a send. The send also sets the field's text.
            Assert.Equal(new[] { "hol" }, typed);
            Assert.Equal(new[] { "hola" }, sent);
            Assert.Equal("hola", inputField.text);
        }

        [Fact]
        public void AfterTheKeyboardIsClosedTypingInItsNextOpeningStillReachesTheSearch()
        {
            FrameLoop.Reset();
            NativeInputManager.Instance = null;
            var manager = new GameObject("NativeInputManager").AddComponent<NativeInputManager>();
            var screen = new GameObject("Search", typeof(RectTransform));
            QuadeVelCanvas.SetParentTransform(screen.GetComponent<RectTransform>());
            var field = new GameObject("Input", typeof(RectTransform));
            field.transform.SetParent(screen.transform);
            var inputField = field.AddComponent<InputField>();
            inputField.placeholder = new GameObject("Placeholder").AddComponent<Text>();
            field.AddComponent<NativeInputField>();
            InputFieldComponent input = InputFieldComponent.Create(Factory.GetContentSizeHelper(), inputField);
            var typed = new List<string>();
            input.OnTextChanged.Subscribe(typed.Add);
            // The same hit-area button is used for both openings of the keyboard.
            var hitArea = screen.transform.Find("InputHitArea").GetComponent<Button>();

            hitArea.onClick.Invoke();
            manager.SendMessage("OnEvent", "{\"code\":2,\"data\":\"tri\"}");
            // After HideKeyboard, the second press must hook the keyboard up again, or "trivia"
            // would never reach the typed list.
            input.HideKeyboard();
            hitArea.onClick.Invoke();
            manager.SendMessage("OnEvent", "{\"code\":2,\"data\":\"trivia\"}");

            // The second event carries the whole text "trivia", not only the letters added since
            // "tri".
            Assert.Equal(new[] { "tri", "trivia" }, typed);
        }
    }
}
