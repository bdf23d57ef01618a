/*
 * Three small actions for app startup and shutdown. StartView opens the first screen, choosing
 * between the conversation list and the pinned chat through the "chat-single" feature toggle.
 * Start calls Start on each Startable it was given, in array order, and returns the Stopable each
 * one hands back. The caller keeps that list and later calls Stop on its entries, which disposes
 * what was started.
 */
using Quadevel.Core.FeatureToggles;
using Quadevel.Core.Configurations;
using Quadevel.Presentation.Navigators;
using System;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Utils.Extensions;
using Functional.Maybe;
using UnityEngine;

namespace Quadevel.Core.Actions
{
    public class StartView
    {
        private readonly INavigator navigator;
        private readonly FeatureToggle featureToggle;
        
        public StartView(INavigator navigator, FeatureToggle featureToggle)
        {
            this.navigator = navigator;
            this.featureToggle = featureToggle;
        }

        public void Execute()
        {
            // The first lambda opens the conversation list. The second goes straight to the pinned
            // conversation, and only logs an error when Configuration.PinnedConversationId holds
            // no value.
            featureToggle.DoOrElse(
                "chat-single",
                () => navigator.InstantiateConversationsList(),
                () =>
                    Configuration.PinnedConversationId.Match(convId => navigator.NavigateToChat(convId, "StartView", false), () => Debug.LogError("There are not pinned conversation id"))
            );
        }
    }
    
    public class Start
    {
        private readonly Startable[] startables;
        public Start(params Startable[] startables)
        {
            this.startables = startables;
        }
        
        public List<Stopable> Execute()
        {
            var stopables = new List<Stopable>();

            startables.ToList().ForEach(startable =>
            {
                stopables.Add(startable.Start());    
            });

            return stopables;
        }       
    }
    
    public class Stopable
    {
        private readonly IDisposable[] disposables;
        
        public Stopable(params IDisposable[] disposables)
        {
            this.disposables = disposables;
        }
        
        public void Stop()
        {
            disposables.ForEach(d => d.Dispose());
        }
    }
}
