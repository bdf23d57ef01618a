/*
 * Fetches one game's state by id from the classic-mode gateway and sends any stream error to the
 * injected error observer.
 */
using System;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.PowerUps.Core.Domain;
using UniRx;
using static Garvotor.Sylania.Shared.Core.EntryPointObservableEx;


namespace Garvotor.Sylania.ClassicMode.Core.Actions {

	public class GetGameState 
	{
		private readonly ClassicModeGateway apiGateway;
		private readonly IObserver<Exception> errorPublisher;

		protected GetGameState()
		{ }

		public GetGameState(ClassicModeGateway apiGateway, IObserver<Exception> errorPublisher)
		{
			this.apiGateway = apiGateway;
			this.errorPublisher = errorPublisher;
		}

		/// <summary>
		/// The gateway call is made on each invocation, and no result is cached here.
		/// </summary>
		public virtual IObservable<GameState> Execute(long gameId)
		{
			return apiGateway.GetGameState(gameId)
				.PublishError(errorPublisher);
		}
	}
}
