/*
 * Tests saving the account and reading settings through HttpSettingsApiGateway against a loopback
 * API. xUnit builds a new instance per test, so each test gets its own preferences folder,
 * listener and gateway from the constructor, and Dispose closes the listener, clears the variable
 * and deletes the folder. Answer routes each request by method and path.
 */
using System;
using System.IO;
using Functional.Maybe;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.PlayerSettings.Core.Actions.Messages;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.PlayerSettings.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using UnityEngine;
using Xunit;
using Tuple = System.Tuple;

namespace Tests.Accounts
{
    public class PlayerSettingsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly LocalApi api;
        private readonly HttpSettingsApiGateway gateway;

        public PlayerSettingsTests()
        {
            // The variable is set before the listener, the gateway or any repository is made, so
            // everything here stores into this test's folder.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            api = new LocalApi(Answer);
            gateway = new HttpSettingsApiGateway(api, new UnityHttpGateway(new UnitySessionStore()));
        }

        [Fact]
        public void AProfileWithATakenUserNameIsNotSavedAndSaysSo()
        {
            var countryRepository = new CountryRepository();
            var save = new SaveUserAccountSettings(gateway, countryRepository, new Subject<Exception>());

            SaveUserAccountSettingsResult result = null;
            // The asserts expect the failed save still to leave the country "AR" in the
            // repository.
            save.Execute("taken", Maybe<string>.Nothing, "AR").Subscribe(saved => result = saved);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.False(result.IsSuccess);
            // The 400 answer to the taken name is expected to come back as a result carrying
            // EXISTING_USERNAME rather than as an exception.
            Assert.Equal(Error.EXISTING_USERNAME, result.Error);
            Assert.Equal("AR", countryRepository.Get().Value);
        }

        [Fact]
        public void TheSettingsShowTheDevicesSwitchesAndTheAccountsMailChoice()
        {
            var repository = new UnitySettingsRepository();
            // Music is turned off only locally; the asserts expect sound and vibration on and the
            // mail choice to follow the server's false.
            repository.Set(ToggleProperty.Music, false);
            var retrieve = new RetrieveSettings(repository, new RemoteSettingsCache(), gateway, new Subject<Exception>());

            UserSettings settings = null;
            retrieve.Execute().Subscribe(retrieved => settings = retrieved);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

            Assert.True(settings.Sound);
            Assert.False(settings.Music);
            Assert.True(settings.Vibration);
            Assert.False(settings.MailNews);
            // The server's mail choice is also written to the device's repository.
            Assert.False(repository.Get(ToggleProperty.MailNews));
        }

        private static System.Tuple<int, string> Answer(string method, string path, string body)
        {
            // Only a PUT to the user whose body names "taken" fails; the settings GET returns the
            // mail and Facebook choices; anything else gets 200 with an empty object.
            if (method == "PUT" && path.EndsWith("/users/7") && body.Contains("\"taken\""))
            {
                return Tuple.Create(400, "{\"code\":212}");
            }
            if (method == "GET" && path.EndsWith("/users/7/settings"))
            {
                return Tuple.Create(200, "{\"MAIL_NEWS\":false,\"FB_SHOW_NAME\":true,\"FB_SHOW_PICTURE\":true}");
            }
            return Tuple.Create(200, "{}");
        }

        public void Dispose()
        {
            api.Dispose();
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
