/*
 * Starts a classic-mode game against a known opponent id and, once the created game is playable,
 * records a friend-game metric tagged with where the request came from. The flow matches the
 * random-opponent action. Execute reads the image-question flag and the language, calls the
 * gateway, then adds a Do side effect and PublishError. The metric lookup subscribes separately to
 * the game summaries and counts those that have no end reason.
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
	public class CreateGameAgainstOpponent
	{
		private readonly ClassicModeGateway classicModeGateway;
		private readonly GameLanguageService gameLanguageService;
		private readonly Metrics metrics;
		private readonly IObserver<Exception> errorPublisher;
		private readonly ClassicModeFeatureChecker featureChecker;

		protected CreateGameAgainstOpponent()
		{	}

		public CreateGameAgainstOpponent(ClassicModeGateway classicModeGateway, GameLanguageService gameLanguageService, Metrics metrics, IObserver<Exception> errorPublisher, ClassicModeFeatureChecker featureChecker)
		{
			this.classicModeGateway = classicModeGateway;
			this.gameLanguageService = gameLanguageService;
			this.metrics = metrics;
			this.errorPublisher = errorPublisher;
			this.featureChecker = featureChecker;
		}
		
		/// <summary>
		/// The location argument is passed through to the metric untouched. It is captured by the
		/// Do callback and only used if the game is playable.
		/// </summary>
		public virtual IObservable<GameInMyTurn> Execute(long opponentId, Metrics.GameAgainstFriendLocation location)
		{
			var isImageQuestions = featureChecker.IsImageQuestionsEnabled();
			
			return classicModeGateway.CreateGameAgainstOpponent(gameLanguageService.GetGameLanguage(), opponentId, isImageQuestions)
				.Do(game => game.IfPlayable((_, __) => SendCreateGameMetrics(location)))
				.PublishError(errorPublisher);
		}
		
		private void SendCreateGameMetrics(Metrics.GameAgainstFriendLocation location)
		{
			classicModeGateway.FindGameSummariesWithQuestions()
				.Select(games => games.Where(game => game.Outcome.EndReason.IsNothing()).ToList())
				.Subscribe(games =>
				{
					// The first argument is true when no game language has been set. The count
					// comes from the summaries still open after filtering.
					metrics.CreateGameAgainstFriend(!gameLanguageService.HasGameLanguage(), games.Count, location);
				});
		}
	}
}
