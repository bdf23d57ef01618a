/*
 * Fills an inventory with 250 gold and 3 lives, then makes the header prefab and its presenter
 * over that inventory. It checks the gold and lives texts after Present, and again after the
 * inventory changes with no further Present call. Reflection reads the header's private text
 * fields. Notifications and the Elo rating check are replaced by classes that do nothing or answer
 * false.
 */
using System;
using System.Reflection;
using Garvotor.Collections;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Presentation;
using Garvotor.Sylania.Inventory.UnityDelivery.Widgets;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.UserHeader.Presentation;
using Garvotor.Sylania.UserHeader.UnityDelivery;
using Garvotor.Translation;
using TMPro;
using Tests.Accounts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Messages = Garvotor.Sylania.Inventory.Core.Actions.Messages;

namespace Tests.Shell
{
    /// <summary>
    /// The home screen's header as the start wires it over the inventory: it shows the player's gold and lives and
    /// follows each change of the inventory while it shows.
    /// </summary>
    public class UserHeaderTests
    {
        public UserHeaderTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void TheHeaderShowsTheGoldAndLivesAndFollowsTheInventory()
        {
            var inventory = new InventoryService(new SystemClock());
            inventory.Set(Currency.Gold, new Messages.DefaultInventoryCurrency(250));
            // The first argument, 3, is the lives count the header is expected to show.
            inventory.Set(Currency.Lives, new Messages.LivesInventoryCurrency(3, 5, false));
            var translator = new MapTranslator(Map.Of(Entry.Create("TID_full", "Full")));
            var getCurrency = new GetCurrency(inventory);
            var view = UnityEngine.Object.Instantiate(
                Resources.Load<UnityUserHeaderView>("Prefabs/" + PrefabsMapper.GetName<UnityUserHeaderView>()));
            var presenter = new UserHeaderPresenter(getCurrency, new LoggedPlayer(7, "ana"), view,
                new LivesCounterWidgetFactory(getCurrency, new LivesRefillService(new NoNotifications(), translator),
                    null, translator),
                inventory, null, new NoEloRating());

            presenter.Present();

            Assert.Equal("250", Field<Text>(view, "goldText").text);
            Assert.Equal("3", LivesText(view));

            // 250 + 50 gives the 300 expected below, and 3 − 1 gives 2. No frames run before the
            // assertions, so the header must update while these calls run.
            inventory.Add(Currency.Gold, 50);
            inventory.Subtract(Currency.Lives, 1);

            Assert.Equal("300", Field<Text>(view, "goldText").text);
            Assert.Equal("2", LivesText(view));
        }

        private static string LivesText(UnityUserHeaderView view)
        {
            var widget = Field<UnityLivesCounterWidget>(view, "livesCounterWidget");
            // The lives text is a private field of the lives counter widget, which is itself a
            // private field of the header, so it takes two reflection reads.
            return ((TextMeshProUGUI) typeof(UnityLivesCounterWidget)
                .GetField("livesAmountText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(widget)).text;
        }

        private static T Field<T>(UnityUserHeaderView view, string name)
        {
            // Reads a non-public instance field by name and casts it to T; a wrong name makes
            // GetField return null and GetValue throw.
            return (T) typeof(UnityUserHeaderView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(view);
        }

        private class NoNotifications : LocalNotificationsService
        {
            /// <summary>
            /// Scheduling is swallowed, so the lives refill service makes no local notification.
            /// </summary>
            public override void Schedule(int secondsFromNow, string notificationType, string message)
            {
            }
        }

        // Remote config with Elo rating off (the flag is read from the app config server).
        private class NoEloRating : FeatureChecker
        {
            public override bool IsEloRatingEnabled()
            {
                return false;
            }
        }
    }
}
