/*
 * Builds the consent modal's presenter over a lazily made widget, the Unity player details store,
 * a European Union check and metrics that record their calls, then drives it through a show, an
 * accept and a second Present. Each test gets player prefs in a fresh temporary folder and the
 * es-ES culture, and Dispose restores the culture and deletes the folder. Acceptance is checked
 * both on the widget and by reading the prefs back through a new store.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.PlayerSettings.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.TermsAndConditions;
using Garvotor.Sylania.TermsAndConditions.Presentation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The privacy consent modal as the start wires it for the landing screen: a player in the European Union who
    /// has not accepted sees it; accepting hides it, is kept on the device, and it is not shown again.
    /// </summary>
    public class TermsAndConditionsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this keeps the culture that was
        /// in force before it is switched to es-ES.
        /// </summary>
        private readonly CultureInfo culture = CultureInfo.CurrentCulture;

        public TermsAndConditionsTests()
        {
            // Each test instance points player prefs at its own new folder, so an acceptance left
            // by another run cannot keep the modal hidden.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
        }

        [Fact]
        public void APlayerInTheEuropeanUnionAcceptsTheTermsOnce()
        {
            var metrics = new RecordingMetrics();
            var view = new LazyInit<UnityTermsAndConditionsWidget>(prefab => UnityEngine.Object.Instantiate(prefab));
            var presenter = new TermsAndConditionsModalPresenter(view,
                new UnityPlayerDetails(new UnitySettingsRepository()),
                new IsEuropeanUnionMember(new RetrieveDeviceLocation(), new AllCountryCodes()), metrics);

            presenter.Present();

            var widget = view.Get();
            Assert.True(widget.gameObject.activeSelf);

            OkButton(widget).onClick.Invoke();

            Assert.False(widget.gameObject.activeSelf);
            // A new details object over a new repository reads from the prefs folder, which shows
            // that the acceptance outlasts the presenter.
            Assert.True(new UnityPlayerDetails(new UnitySettingsRepository()).TermsAndConditionsShown());

            presenter.Present();

            Assert.False(widget.gameObject.activeSelf);
            // The second Present records nothing, so the list holds exactly one show and one
            // accept.
            Assert.Equal(new[] { "show", "accept" }, metrics.Events);
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = culture;
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private static Button OkButton(UnityTermsAndConditionsWidget widget)
        {
            // The button is a non-public field; if it is renamed, GetField gives null and GetValue
            // throws.
            return (Button) typeof(UnityTermsAndConditionsWidget)
                .GetField("okButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(widget);
        }

        private class AllCountryCodes : CountryCodesRepository
        {
        }

        private class RecordingMetrics : Metrics
        {
            public readonly List<string> Events = new List<string>();

            public override void GdprShow()
            {
                Events.Add("show");
            }

            public override void GdprAccept()
            {
                Events.Add("accept");
            }
        }
    }
}
