/*
 * Runs the debug menu in a build whose version string is an RC. The menu is opened through
 * DebugModePresenter and touch commands, then its page selector is used to reach the General page.
 * The environment variables for the PlayerPrefs folder and the version are set in the constructor
 * and restored in Dispose, with the previous version kept in a field. One test types a custom API
 * address and checks both the kept PlayerPrefs value and the path of the request a gateway sends.
 * The other checks which environment options start selected and what choosing development changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Functional.Maybe;
using Garvotor.Sylania.Ads.Infrastructure.Factories;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.Presentation;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Tutorial.Presentation;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The debug menu as the start shows it in an RC build (Context.ShowDebugCanvas): its toggle opens the panel,
    /// its page selector's list opens the General page, and a custom API address typed on the General page is kept under PlayerPrefs "api_environment", where the
    /// game's gateways then send their requests.
    /// </summary>
    public class DebugMenuTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so Dispose can restore the version used by other tests.
        /// </summary>
        private readonly string version = Environment.GetEnvironmentVariable(Application.VersionVariable);
        private readonly LocalHttpServer server = new LocalHttpServer();

        public DebugMenuTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            // An RC version string, so the start shows the debug menu.
            Environment.SetEnvironmentVariable(Application.VersionVariable, "1.0.0-RC1");
            FrameLoop.Reset();
            // The start's API environments, read from this run's PlayerPrefs.
            DependencyProvider.Set(new ApiEnvironments());
        }

        [Fact]
        public void ACustomApiAddressChosenInTheMenuIsKeptAndUsedByTheGateways()
        {
            var menu = OpenGeneralPage();
            var environments = menu.GetComponentInChildren<ApiEnvironmentsComponent>();
            environments.GetComponentInChildren<TMP_InputField>().text = server.BaseUrl + "/api";
            Assert.NotNull(Player.ScreenCommands.Touch("DebugCanvas/DebugMenu/Menu/GeneralPage/apiEnvironments/customizeButton"));

            Assert.Equal(server.BaseUrl + "/api", PlayerPrefs.GetString("api_environment"));
            // An empty password, with the result and the error both ignored; only the path of the
            // request matters.
            InfrastructureFactory.AuthenticationGateway()
                .LogInWithEmail("ann@example.com", "", Maybe<string>.Nothing, "UTC").Subscribe(_ => { }, _ => { });
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
            // The base address's /api path is kept in front of the gateway's own /sylania/ path.
            Assert.StartsWith("/api/sylania/", server.Requests.Single().Path);
        }

        [Fact]
        public void TheMenuMarksTheAddressTheGameUsesAndAServerChoiceKeepsTheChosenProxy()
        {
            var menu = OpenGeneralPage();

            // Initially staging and the proxy option are marked, and production is not.
            Assert.True(Option(menu, "staging").IsSelected());
            Assert.True(Option(menu, "eterProxy").IsSelected());
            Assert.False(Option(menu, "production").IsSelected());

            Assert.NotNull(Player.ScreenCommands.Touch("DebugCanvas/DebugMenu/Menu/GeneralPage/apiEnvironments/development/selectOptionButton"));

            // Choosing development while the proxy stays selected yields the development proxy
            // endpoint and the Development microservices environment.
            Assert.Equal(ApiEnvironments.DevEterProxyEnvironment, InfrastructureFactory.ApiEnvironments().EnvironmentEndpoint());
            Assert.Equal(ApiEnvironments.ApiEnvironment.Development, InfrastructureFactory.ApiEnvironments().GetMicroservicesEnvironment());
        }

        /// <summary>The start's debug menu (Context.ShowDebugCanvas), opened by its toggle on the General page.</summary>
        private static DebugMenu OpenGeneralPage()
        {
            // Holds the banner detector the ads service needs.
            var canvas = new GameObject("Canvas", typeof(Canvas));
            // The start made the ads service (with the scene's banner detector) before the menu's ads page opens.
            AdsFactory.CreateRewardedVideoService(InfrastructureFactory.Metrics(), canvas.AddComponent<BannerShowerDetector>());
            var context = new GameObject("Context");
            // The debug canvas is instantiated under a "Context" object, which the touch paths
            // below address as "DebugCanvas/...".
            var debugCanvas = new LazyInit<DebugCanvas>(prefab => UnityEngine.Object.Instantiate(prefab, context.transform));
            new DebugModePresenter(debugCanvas, null, Maybe<TutorialPresenter>.Nothing, () => { }).Present();

            Assert.NotNull(Player.ScreenCommands.Touch("DebugCanvas/DebugMenu/toggle"));
            var menu = debugCanvas.Get().DebugMenu;
            var pages = menu.GetComponentInChildren<Dropdown>();
            // The page selector's click lists the pages; choosing General opens it without an exception.
            Assert.NotNull(Player.ScreenCommands.Touch("DebugCanvas/DebugMenu/Menu/PageSelector"));
            var exceptions = new List<string>();
            // Records only messages of type Exception logged while General is being chosen.
            Application.LogCallback record = (message, trace, type) => { if (type == LogType.Exception) exceptions.Add(message); };
            Application.logMessageReceived += record;
            // The dropdown's list items are named "Item {index}: {text}", so the index of
            // "General" is looked up in the options first.
            var general = "Item " + pages.options.FindIndex(option => option.text == "General") + ": General";
            Assert.NotNull(Player.ScreenCommands.Touch("DebugCanvas/DebugMenu/Menu/PageSelector/Dropdown List/Viewport/Content/" + general));
            // Removed right after the touch so later log messages are not recorded.
            Application.logMessageReceived -= record;
            Assert.Empty(exceptions);
            // The dropdown's value confirms that the selection landed on General.
            Assert.Equal("General", pages.options[pages.value].text);
            return menu;
        }

        private static EnvironmentOption Option(DebugMenu menu, string name)
        {
            // Options are child objects named after their environment under the General page's
            // apiEnvironments.
            return menu.transform.Find("Menu/GeneralPage/apiEnvironments/" + name).GetComponent<EnvironmentOption>();
        }

        public void Dispose()
        {
            server.Dispose();
            // Restores the saved version, which may be null if it was unset before.
            Environment.SetEnvironmentVariable(Application.VersionVariable, version);
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
