/*
 * Debug page that shows one toggle per configured roulette id and adds or removes that id in the
 * current player's roulette collection when a toggle changes. Awake resolves the repository and
 * player id and fills in a default id if the list is empty. OnOpen rebuilds every row from
 * scratch, but only once Awake has run. Each row's start state and each change do their own
 * asynchronous repository lookup. Nothing is written when the player has no collection stored.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Repositories;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Providers;
using UnityEngine;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Functional.Maybe;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Pages
{
    public class CustomRoulettesPage : DebugPage
    {
        [SerializeField] private DebugToggleComponent toggle;
        [SerializeField] private Transform togglesContainer;
        [SerializeField] private List<string> availableRoulettes;
        
        private Maybe<long> userId; 
        
        private RoulettesCollectionRepository rouletteCollectionRepository;

        /// <summary>
        /// Guards OnOpen, because the repository and userId are only set in Awake.
        /// </summary>
        private bool isAwaked;

        public override string PageName => "Custom Roulettes";

        void Awake()
        {
            // An empty inspector list becomes ["DefaultRoulette"]; a list such as ["a","b"] stays
            // as it is.
            availableRoulettes = availableRoulettes.DefaultIfEmpty("DefaultRoulette").ToList();
            rouletteCollectionRepository = RoulettesCollectionRepositoryProvider.ProvideRoulettesCollectionRepository();
            userId = SharedServicesProvider.ProvidePlayerDetails().GetId();
            isAwaked = true;
        }

        public override void OnOpen()
        {
            if (isAwaked)
            {
                RefreshToggles();
            }
        }
        
        private void RefreshToggles()
        {
            ClearToggles();
            
            AddAvailableRoulettes();
        }

        private void AddAvailableRoulettes()
        {
            foreach (var rouletteId in availableRoulettes)
            {
                AddToggleComponentRow(rouletteId);
            }
        }

        private void ClearToggles()
        {
            // Unity's Destroy takes effect at the end of the frame, so the loop can remove
            // children while it walks them.
            foreach (Transform transformObject in togglesContainer)
            {
                Destroy(transformObject.gameObject);
            }
        }

        private void AddToggleComponentRow(string rouletteId)
        {
            var toggleComponent = Instantiate(toggle, togglesContainer);
            // The row exists at once but is set up only when the lookup emits, and again on every
            // later emission.
            IsRouletteEnabled(rouletteId).Subscribe(isActive =>
            {
                toggleComponent.Setup(rouletteId, isActive, OnToggleChanged, false);
            });
        }

        private IObservable<bool> IsRouletteEnabled(string rouletteId)
        {
            // A player with no stored collection maps to false, so every toggle starts off.
            return rouletteCollectionRepository.FindFor(userId.Value)
                .SelectMany(maybeCollection =>
                    maybeCollection.SelectOrElse<RoulettesCollection, IObservable<bool>>(
                        collection => Observable.Return(collection.Exist(rouletteId)), () => Observable.Return(false)));
        }
     
        private void OnToggleChanged(string rouletteId, bool isRouletteEnabled)
        {
            if (isRouletteEnabled)
            {
                // If the player has no collection, switching a toggle on does nothing and nothing
                // is created.
                rouletteCollectionRepository.FindFor(userId.Value)
                    .Subscribe(maybeCollection => { maybeCollection.Do(collection => { AddRouletteIfNotExist(rouletteId, collection); }); });
            }
            else
            {
                rouletteCollectionRepository.FindFor(userId.Value)
                    .Subscribe(maybeCollection => { maybeCollection.Do(collection => { RemoveRouletteIfExist(rouletteId, collection); }); });
            }
        }

        private void AddRouletteIfNotExist(string rouletteId, RoulettesCollection collection)
        {
            if (!collection.Exist(rouletteId))
            {
                collection.Add(rouletteId);
                SaveRoulette(collection);
            }
        }
        
        private void RemoveRouletteIfExist(string rouletteId, RoulettesCollection collection)
        {
            if (collection.Exist(rouletteId))
            {
                // Saves whenever the id existed, whether or not RemoveIfNotActive actually removed
                // it.
                collection.RemoveIfNotActive(rouletteId);
                SaveRoulette(collection);
            }
        }

        private void SaveRoulette(RoulettesCollection collection)
        {
            rouletteCollectionRepository.Save(userId.Value, collection);
        }
    }
}
