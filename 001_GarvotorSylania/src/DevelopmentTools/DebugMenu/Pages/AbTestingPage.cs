/*
 * Debug menu page that shows the logged-in user's id and lets a developer switch a fake tag on or
 * off and type its value, storing both through InfrastructureFactory.DebugToggles(). Setup must be
 * called before OnOpen, because OnOpen invokes the stored user-id supplier directly. Each open
 * reads the stored toggle state and tag back into the controls. Later edits are written to the
 * toggles as they happen. With no user, both controls are disabled.
 */
using System;
using Garvotor.Sylania.Shared.Core.Factories;
using Functional;
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Toggle = UnityEngine.UI.Toggle;

using Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.Pages
{
    public class AbTestingPage : DebugPage
    {
        [SerializeField] private Text UserId;
        [SerializeField] private Toggle useFakeTag;
        [SerializeField] private InputField fakeTag;
        /// <summary>
        /// Supplier of the current user id; it is null until Setup runs.
        /// </summary>
        private Func<Maybe<long>> currentUserId;

        public override string PageName
        {
            get { return "A/B testing"; }
        }

        private void Awake()
        {
            // Listeners are added once here. Setting isOn in OnOpen fires onValueChanged only when
            // the value changes, and that writes the value just read back to the store.
            useFakeTag.onValueChanged.AddListener(ToggleUseFakeTag);
            fakeTag.onEndEdit.AddListener(UpdateTag);
        }

        public void Setup(Func<Maybe<long>> currentUserId)
        {
            this.currentUserId = currentUserId;
        }

        public override void OnOpen()
        {
            currentUserId()
                .Do(RefreshWithUser)
                .DoWhenAbsent(RefreshWithoutUser);

            // Read from the store on every open, so the page shows persisted values rather than
            // leftover UI state.
            var usingFacterTag = InfrastructureFactory.DebugToggles().UsingFakeTag();
            useFakeTag.isOn = usingFacterTag;
            if (usingFacterTag)
            {
                // The text field is filled only while a fake tag is in use; otherwise it keeps
                // whatever text it had.
                InfrastructureFactory.DebugToggles()
                    .GetFakeTag()
                    .Do(oldTag => { fakeTag.text = oldTag.ToString(); });
            }
        }

        private void ToggleUseFakeTag(bool usingFakeTag)
        {
            InfrastructureFactory.DebugToggles().UseFakeTag(usingFakeTag);
        }

        private void UpdateTag(string fakeTagValue)
        {
            // Text entered while the toggle is off is not stored.
            if (useFakeTag.isOn)
            {
                InfrastructureFactory.DebugToggles().SetFakeTag(fakeTagValue);
            }
        }

        private void RefreshWithUser(long userId)
        {
            UserId.text = "UserId: " + userId;
            useFakeTag.interactable = true;
            fakeTag.interactable = true;
        }

        private void RefreshWithoutUser()
        {
            UserId.text = "Not logged in";
            useFakeTag.interactable = false;
            fakeTag.interactable = false;
        }
    }
}
