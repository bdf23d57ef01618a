/*
 * Starts a classic-mode game against a random opponent and, once the created game turns out to be
 * playable, reports a creation metric with the count of the player's open games. Execute reads the
 * image-question flag and the game language, asks the gateway to create the game, and hooks a side
 * effect into the result stream. Errors from the stream go through PublishError with the injected
 * error observer. The metric is sent by a second gateway query that runs on its own subscription.
 */
using System;
using System.Linq;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UniRx;
using static Garvotor.Sylania.Shared.Core.EntryPointObservableEx;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
	public class CreateGame
	{
		private readonly ClassicModeGateway classicModeGateway;
		private readonly GameLanguageService gameLanguageService;
		private readonly Metrics metrics;
		private readonly IObserver<Exception> errorPublisher;
		private readonly ClassicModeFeatureChecker featureChecker;

		/// <summary>
		/// Leaves every field null, so a subclass built this way must override Execute.
		/// </summary>
		protected CreateGame()
		{}

		public CreateGame(ClassicModeGateway classicModeGateway, GameLanguageService gameLanguageService, Metrics metrics, IObserver<Exception> errorPublisher, ClassicModeFeatureChecker featureChecker)
		{
			this.classicModeGateway = classicModeGateway;
			this.gameLanguageService = gameLanguageService;
			this.metrics = metrics;
			this.errorPublisher = errorPublisher;
			this.featureChecker = featureChecker;
		}
	    
		/// <summary>
		/// The feature flag is read when Execute is called, not when the result is subscribed to.
		/// The Do step runs for each subscription to the returned observable, so two subscribers
		/// would send the metric twice.
		/// </summary>
		public virtual IObservable<GameInMyTurn> Execute(bool isTutorial = false)
		{
			var isImageQuestions = featureChecker.IsImageQuestionsEnabled();

			return classicModeGateway.CreateGame(gameLanguageService.GetGameLanguage(), isImageQuestions)
				.Do(game =>   game.IfPlayable((_, __) => SendCreateGameMetrics(isTutorial)))
				.PublishError(errorPublisher);
		}
		
		private void SendCreateGameMetrics(bool isTutorial)
		{
			// Open games are summaries whose Outcome.EndReason is Nothing. For example, three
			// summaries with end reasons Nothing, Something and Nothing give a count of 2.
			classicModeGateway.FindGameSummariesWithQuestions()
				.Select(games => games.Where(game => game.Outcome.EndReason.IsNothing()).ToList())
				.Subscribe(games =>
				{
					metrics.CreateGameAgainstRandomFromDashboard(!gameLanguageService.HasGameLanguage(), games.Count, isTutorial);
				});
		}
	}
}
