/*
 * Saves a roulette collection for a user through UnityRouletteCollectionRepository, marks one
 * roulette active and asks for the next one. It then reads the stored collection back to check the
 * mark was kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Infrastructure;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Providers;
using UniRx;
using Xunit;

namespace Tests.Events
{
    public class RoulettesTests
    {
        public RoulettesTests()
        {
            // Each test instance points PlayerPrefs at a fresh temporary folder, so stored
            // collections from other runs are not read.
            Environment.SetEnvironmentVariable(UnityEngine.PlayerPrefs.FolderVariable,
                Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public void MarkingARouletteActiveIsKeptAndTheNextOneFollowsItInOrder()
        {
            const long userId = 61001;
            // The collection is the default roulette, then gold (1) and silver (2).
            new UnityRouletteCollectionRepository().Save(userId, new RoulettesCollection(new List<Roulette>
            {
                Roulette.CreateDefault(), Roulette.CreateInactive("gold", 1), Roulette.CreateInactive("silver", 2)
            })).Subscribe();

            Roulette marked = null;
            Roulette next = null;
            RoulettesCollectionActionProvider.ProvideMarkActiveRoulette().Execute(userId, "silver").Subscribe(it => marked = it);
            RoulettesCollectionActionProvider.ProvideGetNextRoulette().Execute(userId).Subscribe(it => next = it);

            Assert.Equal("silver", marked.Id);
            // Silver is last in the list, and the next roulette returned is the default one, which
            // comes first.
            Assert.Equal(Roulette.DefaultRouletteId, next.Id);
            RoulettesCollection stored = null;
            // A fresh repository reads from PlayerPrefs, so this shows the active mark was
            // persisted.
            new UnityRouletteCollectionRepository().FindOrThrow(userId).Subscribe(it => stored = it);
            Assert.Equal("silver", stored.GetActiveRoulette().Id);
        }
    }
}
