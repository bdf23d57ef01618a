/*
 * Factory for the online-members polling processor, the in-memory connection-status repository and
 * the status subject, each obtained through Provider.GetOrInstanciate with a lambda that builds
 * it. The poller gets the subject as its output. Outside callers receive the subject only as an
 * IObservable, so they can subscribe to statuses but cannot push them.
 */
using Almenix.Core.Domain.Clans;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Processors.Connection;
using UniRx;

namespace Almenix.Infrastructure.Factories
{
    /// <summary>
    /// Read-only wrapper around a single long value.
    /// </summary>
    internal class SafeNativeLong
    {
        private readonly long Long;

        public SafeNativeLong(long @long)
        {
            Long = @long;
        }

        public long GetLong()
        {
            return Long;
        }
    }

    public class ConnectionProvider
    {
        /// <summary>
        /// Two seconds between polls.
        /// </summary>
        public const long DefaultRequestOnlineMembersIntervalInMilliseconds = 2000;
        /// <summary>
        /// Holds a key name, not a duration; the interval the poller actually uses comes from
        /// ClanProvider.
        /// </summary>
        public const string RequestOnlineMembersIntervalInMilliseconds = "RequestOnlineMembersIntervalKey";

        public static RequestOnlineMembersWithInterval ProvideRequestOnlineMembersWithInterval()
        {
            return Provider.GetOrInstanciate<RequestOnlineMembersWithInterval>(() =>
                new RequestOnlineMembersWithInterval(ClanProvider.ProvideIsConnected(),
                    ClanProvider.ProvideGetLocalClan(),
                    ClanProvider.ProvideGetOnlineMembers(),
                    ProvideMembersConnectionStatusSubject(),
                    Scheduler.DefaultSchedulers.TimeBasedOperations,
                    ClanProvider.ProvideRequestOnlineMembersIntervalInMilliseconds()));
        }

        public static MembersConnectionStatusRepository ProvideMembersConnectionStatusRepository()
        {
            return Provider.GetOrInstanciate<MembersConnectionStatusRepository>(() => new InMemoryMembersConnectionStatusRepository());
        }

        /// <summary>
        /// Returns the result of ProvideMembersConnectionStatusSubject upcast to IObservable, which
        /// hides OnNext from callers.
        /// </summary>
        public static IObservable<MembersConnectionStatus> ProvideMembersConnectionStatusObservable()
        {
            return ProvideMembersConnectionStatusSubject();
        }

        private static Subject<MembersConnectionStatus> ProvideMembersConnectionStatusSubject()
        {
            return Provider.GetOrInstanciate<Subject<MembersConnectionStatus>>(() => new Subject<MembersConnectionStatus>());
        }
    }
}
