/*
 * Claims daily lucky-spin prizes from a gateway with fixed answers. It checks that each claim is
 * added to the inventory while a policy of two spins counts them down. RetrieveLuckySpin runs
 * before ClaimLuckySpinPrize, both against one LuckySpinService. The gateway answers with
 * Observable.Return, so results can be read right after Subscribe.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.LuckySpin.Actions;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Garvotor.Sylania.LuckySpin.Infraestructure;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.ClassicMode
{
    public class LuckySpinTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));

        public LuckySpinTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void EachDailySpinClaimedFromTheServerPutsItsRewardsInTheInventoryUntilTheSpinsRunOut()
        {
            var inventory = new InventoryService(null);
            // Two spins are available: after the first claim HasNextSpinsAvailable holds, and
            // after the second NoMoreSpinsAvailable does.
            var policy = new DefaultLuckySpinAvailableSpinsPolicy(2);
            var service = new LuckySpinService(new Server(), policy, new Subject<Exception>());
            var claim = new ClaimLuckySpinPrize(service, new AddCurrency(inventory, new Metrics("key", new LoggedPlayer(42, "ana"))));

            new RetrieveLuckySpin(service).Execute().Subscribe();
            LuckySpinClaim first = null;
            // Server.ClaimPrize uses Observable.Return, so first is set before the next line;
            // without that it would still be null there.
            claim.Execute().Subscribe(claimed => first = claimed);
            Assert.Equal(3, first.GetId());
            Assert.True(policy.HasNextSpinsAvailable());
            claim.Execute().Subscribe();

            // Each claim pays 50 gold and 1 skip, so two claims give 100 gold and 2 skips.
            Assert.Equal(100, inventory.Get(Currency.Gold));
            Assert.Equal(2, inventory.Get(Currency.Skips));
            Assert.True(policy.NoMoreSpinsAvailable());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class Server : LuckySpinGateway
        {
            public UniRx.IObservable<LuckySpinConfiguration> RetrieveConfiguration()
            {
                return Observable.Return(new LuckySpinConfiguration(new List<LuckySpinPrize>
                {
                    new LuckySpinPrize(3, 50, "gold"), new LuckySpinPrize(4, 1, "skip")
                }, 0));
            }

            public UniRx.IObservable<LuckySpinClaim> ClaimPrize()
            {
                // Every claim answers with prize id 3 and the same two rewards, no matter how many
                // claims came before.
                return Observable.Return(new LuckySpinClaim(3, new List<Reward>
                {
                    new Reward(Currency.Gold, 50), new Reward(Currency.Skips, 1)
                }));
            }
        }
    }
}
