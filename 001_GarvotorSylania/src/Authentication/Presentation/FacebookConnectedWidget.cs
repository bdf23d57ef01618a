/*
 * View for the Facebook-connected panel. It reports the name and photo visibility toggles and
 * unlink requests through events. It is filled from a UserProfile and a UserSettings.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public interface FacebookConnectedWidget
    {
        event Action<bool> OnShowMyNameValueChanged;
        event Action<bool> OnShowMyPhotoValueChanged;
        event Action OnUnlink;

        void Hide();
        void Show();
        void SetupProfile(UserProfile profile);
        void SetupToggles(UserSettings userSettings);
    }
}
