/*
 * Checks that asking the team for a life is refused with a toast while the lives are full. Lives
 * start at 5 with 5, and the toast prefab is given a ToastView and Text if it lacks them. A
 * TeamsPresenter is built over a lazily created TeamsView, with a translator that hands keys back
 * unchanged. The request function from ItemRequestProvider is then called twice: once at 5 lives
 * and once after the lives drop to 4. The assertions expect the raw full-lives key on the toast
 * and one "live" request in total.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Social.Core;
using Garvotor.Sylania.Social.Presentation;
using Garvotor.Sylania.Social.UnityDelivery.Views;
using Garvotor.Translation;
using SocialModule.Core.Domain.ItemRequests;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Accounts
{
    public class TeamsTests
    {
        [Fact]
        public void AskingTheTeamForALifeIsRefusedWithAToastWhileTheLivesAreFull()
        {
            // FrameLoop is static state shared by every test in the process, so it is cleared
            // before anything is scheduled on it.
            FrameLoop.Reset();
            var inventory = new InventoryService(new SystemClock());
            // The lives the test treats as full; they are lowered to a first value of 4 before the
            // second request.
            inventory.Set(Currency.Lives, new LivesInventoryCurrency(5, 5, false));
            // The toast prefab as the project's resources hold it: a ToastView with its message text.
            var toastLayout = (GameObject) Resources.Load("Common/ToastLayout");
            // Adds the view and its Text only when they are missing, so the prefab never carries a
            // second ToastView; the assertion reads Message.text.
            if (!toastLayout.GetComponent<ToastView>())
            {
                toastLayout.AddComponent<ToastView>().Message = toastLayout.AddComponent<Text>();
            }
            var starter = new ItemRequestStarter(new KeyTranslator(), new Notifications());
            starter.Initialize();
            // The first delegate creates the view from its prefab and the second sets it up.
            // Neither runs until Get is called below.
            var teamsView = new LazyInit<TeamsView>(prefab => UnityEngine.Object.Instantiate(prefab),
                view => view.Setup(new KeyTranslator()));
            // The presenter is not kept; the test reaches it only through ItemRequestProvider and
            // the view.
            new TeamsPresenter(teamsView, null, inventory, starter, null, null, null, null);
            // This gives back a function, and each call to it makes a new request observable.
            var requestItem = ItemRequestProvider.ProvideItemToRequestIdProvider();

            var requested = new List<string>();
            requestItem().Subscribe(requested.Add);
            // The true argument makes Unity search inactive children too, so the toast is found
            // even while it is hidden.
            var toast = teamsView.Get().GetComponentInChildren<ToastView>(true);
            inventory.Set(Currency.Lives, new LivesInventoryCurrency(4, 5, false));
            requestItem().Subscribe(requested.Add);

            // KeyTranslator returns keys unchanged, so the toast shows the key itself.
            Assert.Equal("TID_full_lives", toast.Message.text);
            Assert.Equal(new[] { "live" }, requested);
        }

        /// <summary>
        /// Schedule does nothing, so no notification is ever scheduled during the test.
        /// </summary>
        private class Notifications : LocalNotificationsService
        {
            public override void Schedule(int secondsFromNow, string notificationType, string message) { }
        }

        /// <summary>
        /// Every method returns its key untouched. OnKeyNotFound starts with an empty handler, so
        /// raising it never meets a null delegate.
        /// </summary>
        private sealed class KeyTranslator : Translator
        {
            public event Action<string> OnKeyNotFound = key => { };
            public string Translate(string key) { return key; }
            public string TranslateByPosition(string key, params object[] replacements) { return key; }
            public string TranslateByName(string key, Map<string, object> replacements) { return key; }
            public string TranslateByName(string key, MixedParams mixedParams) { return key; }
            public string TranslateSingularOrPlural(string key, int value) { return key; }
        }
    }
}
