/*
 * Polls the server for the local clan's online member count every interval milliseconds and pushes
 * each result as a MembersConnectionStatus on a shared subject. A tick does no work while the
 * subject has no observers or the device is offline, so no requests are made while nothing
 * listens.
 */
using System;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.Connection;
using Almenix.Core.Domain.Clans;
using UniRx;

namespace Almenix.Core.Processors.Connection
{
	public class RequestOnlineMembersWithInterval : Startable
	{
		private readonly Actions.Connection.IsConnected isConnected;
		private readonly GetLocalClan getLocalClan;
		private readonly GetOnlineMembers getOnlineMembers;
		private readonly Subject<MembersConnectionStatus> membersConnectionStatusSubject;
		private readonly IScheduler scheduler;
		private readonly long interval;

		public RequestOnlineMembersWithInterval(IsConnected isConnected,
			GetLocalClan getLocalClan,
			GetOnlineMembers getOnlineMembers,
			Subject<MembersConnectionStatus> membersConnectionStatusSubject,
			IScheduler scheduler,
			long interval)
		{
			this.isConnected = isConnected;
			this.getLocalClan = getLocalClan;
			this.getOnlineMembers = getOnlineMembers;
			this.membersConnectionStatusSubject = membersConnectionStatusSubject;
			this.scheduler = scheduler;
			this.interval = interval;
		}

		public void Start()
		{
			// OnErrorRetry resubscribes the whole chain, Interval included, after a failed clan or
			// member lookup, so an error restarts the timer instead of ending the polling. Only
			// the count is kept: each published status has an empty user list, so IsOnline is
			// false on it for every id.
			Observable.Interval(TimeSpan.FromMilliseconds(interval), scheduler)
				.Where(_ => membersConnectionStatusSubject.HasObservers)
				.Where(_ => isConnected.Execute())
				.SelectMany(_ => getLocalClan.Execute())
				.SelectMany(clan => getOnlineMembers.Execute(clan.Id))
				.OnErrorRetry()
				.Select(onlineUsers => new MembersConnectionStatus(onlineUsers.GetCount()))
				.Subscribe(PublishMembersConnectionStatus);
		}

		private void PublishMembersConnectionStatus(MembersConnectionStatus membersConnectionStatus)
		{
			membersConnectionStatusSubject.OnNext(membersConnectionStatus);
		}
	}
}
