/*
 * Connects the widget's click to navigation and fills the widget from a duel refresh. Two
 * RefreshBattle instances are injected: Present uses refreshBattleWithCache and a click uses
 * refreshBattle before it navigates. Every subscription goes into the shared disposer, so the
 * disposer controls how long they live.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
    /// <summary>
    /// The duel button of the games popup. Presenting it shows whether a duel is on (from the
    /// cached battle); a click asks the server for the current duel and resumes it, or opens the
    /// lobby to start one. Hidden while battle mode is off.
    /// </summary>
    public class BattleButtonWidgetPresenter
    {
        private readonly BattleButtonWidget widget;
        private readonly Disposer subscriptions;
        private readonly FeatureChecker featureChecker;
        private readonly LoaderView loader;
        private readonly BattleNavigator battleNavigator;
        private readonly RefreshBattle refreshBattle;
        private readonly RefreshBattle refreshBattleWithCache;
        private readonly Metrics metrics;
        /// <summary>
        /// Set on each Present and sent with the click metric; a click before any Present reports
        /// the default value.
        /// </summary>
        private Metrics.GamesNavigationLocation location;

        public BattleButtonWidgetPresenter(BattleButtonWidget widget, Disposer subscriptions,
            FeatureChecker featureChecker, LoaderView loader, BattleNavigator battleNavigator,
            RefreshBattle refreshBattle, RefreshBattle refreshBattleWithCache, SoundPlayer soundPlayer,
            Translator translator, Metrics metrics)
        {
            this.widget = widget;
            this.subscriptions = subscriptions;
            this.featureChecker = featureChecker;
            this.loader = loader;
            this.battleNavigator = battleNavigator;
            this.refreshBattle = refreshBattle;
            this.refreshBattleWithCache = refreshBattleWithCache;
            this.metrics = metrics;
            // Setup and the click handler run once here and not in Present, so repeated Present
            // calls add no extra handlers.
            widget.Setup(soundPlayer, translator);
            widget.OnClick += OnClick;
        }

        public void Present(Metrics.GamesNavigationLocation location)
        {
            // The location is stored before the feature check, so it is updated even when the
            // widget ends up hidden.
            this.location = location;
            if (!featureChecker.IsBattleModeEnabled())
            {
                widget.Hide();
                return;
            }

            // Each Present adds a new subscription to the disposer. An error shows the no-data
            // state, and an empty result shows the no-game state through ShowBattle.
            subscriptions.Add(refreshBattleWithCache.Execute(BattleMatchMode.DUEL)
                .Subscribe(ShowBattle, _ => widget.ShowWhenNoData()));
        }

        private void ShowBattle(Maybe<BattleGame> battle)
        {
            battle.Do(game =>
                {
                    widget.Show(game.State);
                    widget.ShowTimer(game.SecondsLeft());
                })
                .DoWhenAbsent(widget.ShowWhenNoGame);
        }

        private void OnClick(bool isTutorial)
        {
            metrics.ClickBattleGameButton(location, isTutorial);
            // The loader shows while the refresh runs. SelectMany then switches to the navigation
            // observable, which resumes the current duel or opens the lobby when there is none.
            subscriptions.Add(refreshBattle.Execute(BattleMatchMode.DUEL)
                .ShowLoading(loader)
                .SelectMany(battle => battle.SelectOrElse(
                    game => battleNavigator.NavigateToResumedGame(game),
                    () => battleNavigator.NavigateToLobby()))
                .Subscribe());
        }
    }
}
