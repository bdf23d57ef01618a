/*
 * Calls the private static Context.HandleErrors by reflection with a NetworkError. The call uses
 * an ApiErrorAlert built over a real ModalWidget prefab, a map translator, a recording navigator
 * and a logged player. The modal's private title, text and button fields are read by reflection to
 * check what it shows and to click OK.
 */
using System;
using System.Reflection;
using Garvotor.Collections;
using Garvotor.HTTP;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;
using TMPro;
using Tests.Accounts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// An API error as the start handles it (Context's error handler over the general modal): a network error
    /// shows the network alert; its OK hides every screen and takes a logged player home.
    /// </summary>
    public class ApiErrorAlertTests
    {
        public ApiErrorAlertTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void ANetworkErrorShowsTheAlertWhoseOkTakesALoggedPlayerHome()
        {
            var modal = UnityEngine.Object.Instantiate(
                Resources.Load<ModalWidget>("Prefabs/" + PrefabsMapper.GetName<ModalWidget>()));
            var navigator = new RecordingNavigator();
            // Counts calls to the hide-every-screen callback.
            var hidden = 0;
            PlayerDetails player = new LoggedPlayer(7, "ana");
            var alert = new ApiErrorAlert(modal, () => hidden++, new MapTranslator(Map.Of(Entry.Create("TID_error", "Error"),
                Entry.Create("TID_network_not_available", "No connection"), Entry.Create("TID_ok", "OK"))), navigator, player);

            // If the method is renamed, GetMethod returns null and Invoke throws
            // NullReferenceException. The third argument is passed as null.
            typeof(Context).GetMethod("HandleErrors", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { alert, player, null, new NetworkError("timeout") });

            Assert.True(modal.gameObject.activeSelf);
            Assert.Equal("Error", Field<TextMeshProUGUI>(modal, "title").text);
            Assert.Equal("No connection", Field<TextMeshProUGUI>(modal, "text").text);
            // The cancel button is hidden, so OK is the only choice.
            Assert.False(Field<Button>(modal, "cancelButton").gameObject.activeSelf);

            Field<Button>(modal, "okButton").onClick.Invoke();

            Assert.False(modal.gameObject.activeSelf);
            // OK calls the hide callback once and, because the player is logged in, goes home
            // rather than to the landing screen.
            Assert.Equal(1, hidden);
            Assert.Equal("home", navigator.Went);
        }

        private static T Field<T>(ModalWidget modal, string name)
        {
            // GetField returns null for a missing field, so the call throws
            // NullReferenceException; a field of another type fails the cast.
            return (T) typeof(ModalWidget).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(modal);
        }

        private class RecordingNavigator : AuthenticationNavigator
        {
            /// <summary>
            /// Holds the last destination asked for: "home" or "landing".
            /// </summary>
            public string Went;

            public override void GoToHome()
            {
                Went = "home";
            }

            public override void GoToLanding()
            {
                Went = "landing";
            }
        }
    }
}
