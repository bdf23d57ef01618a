/*
 * Bundles a game summary and two display flags for the end-of-game modal, together with rematch
 * and close callbacks. Apply forwards only the summary and the flags, through NotifyPresenter. The
 * modal keeps the bundle and later calls OnRematch or OnClose from its own Rematch and Close
 * methods.
 */
using System;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
	public class EndOfGameBundle : ViewBundle<UnityEndOfGameModal>
	{
		private readonly GameSummary summary;
		/// <summary>
		/// Passed to NotifyPresenter as its second argument, and from there to the ViewOpened
		/// event.
		/// </summary>
		private readonly bool fx;
		private readonly bool showReward;
		public readonly Action<long> OnRematch;
		public readonly Action OnClose;
		
		public EndOfGameBundle(GameSummary summary, bool fx, bool showReward, Action<long> rematch, Action close)
		{
			this.summary = summary;
			this.fx = fx;
			this.showReward = showReward;
			OnRematch = rematch;
			OnClose = close;
		}
		
		public void Apply(UnityEndOfGameModal view)
		{
			view.NotifyPresenter(summary, fx, showReward);
		}
	}
}
