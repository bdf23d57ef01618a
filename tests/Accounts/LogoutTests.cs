/*
 * Logs out a player saved in real Unity player details, against a loopback API that answers every
 * request with 200 and "{}" and records the path of POST requests. Afterwards the logout must have
 * been posted for user 7, and the stored id and profile must be gone.
 */
using System;
using System.IO;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Notifications.Infrastructure;
using Garvotor.Sylania.PlayerSettings.Infrastructure;
using Garvotor.Sylania.Progress.Presentation.Widget;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Authentication.Core.Actions;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Accounts
{
    public class LogoutTests
    {
        [Fact]
        public void LoggingOutTellsTheServerThenForgetsThePlayer()
        {
            var folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
            // Each run gets its own preferences folder, so the saved player belongs to this test
            // alone.
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            string posted = null;
            using (var api = new LocalApi((method, path, body) =>
                   {
                       if (method == "POST") posted = path;
                       return System.Tuple.Create(200, "{}");
                   }))
            {
                var playerDetails = new UnityPlayerDetails(new UnitySettingsRepository());
                // Saves id 7, the same user id the LocalApi resolver builds its addresses with.
                playerDetails.Save(7, "known@example.com", UserProfile.NotFromFacebook(7, "known"));
                var logout = new Logout(new HttpAuthenticationGateway(api, new UnityHttpGateway(new UnitySessionStore())),
                    playerDetails, new AndroidPushNotifications(), new ProgressPresenterService(new LocalProgressRepository()));

                var done = false;
                logout.Execute().Subscribe(_ => done = true);
                // Waits, for at most ten seconds, until the HTTP call and the clearing of the
                // player have settled.
                FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));

                Assert.True(done);
                Assert.Equal("/sylania/users/7/logout", posted);
                Assert.False(playerDetails.GetId().HasValue);
                Assert.False(playerDetails.GetProfile().HasValue);
            }
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
        }
    }
}
