/*
 * Builds chat services on top of the chat library, configured from Configurations and
 * SocialFactory. Both subjects are static, so every service created here shares one notifier
 * subject and one analytics subject, and ProvideAnalyticsEventObservable exposes the events of all
 * of them.
 */
using Quadevel.Core.Infrastructure.Events;
using SocialModule.Core.Domain.Chat;
using SocialModule.Core.Domain.Events;
using SocialModule.Core.Infraestructure.Clan;
using SocialModule.Core.Domain.Social;
using UniRx;

namespace SocialModule.Core.Infraestructure.Chat
{
    public static class QuadeVelFactory
    {
        /// <summary>
        /// The event tracker writes into this subject, and ProvideAnalyticsEventObservable hands
        /// the same object out typed as an IObservable.
        /// </summary>
        static readonly ISubject<AnalyticsEvent> subject = new Subject<AnalyticsEvent>();
        static readonly ISubject<int> quadeVelNotifier = new Subject<int>();

        /// <summary>
        /// Each call builds a fresh configuration, event tracker and internet notifier, so
        /// configuration values are read at call time, while both subjects are shared.
        /// </summary>
        public static ChatService CreateQuadeVelService()
        {            
            return new QuadeVelService(ProvideQuadeVelConfiguration(), ProvideQuadeVelNotifier());
        }

        private static ISubject<int> ProvideQuadeVelNotifier()
        {
            return quadeVelNotifier;
        }

        private static QuadeVelConfiguration ProvideQuadeVelConfiguration()
        {
            return new QuadeVelConfiguration
            {
                AppCode = Configurations.AppCode,
                EventTracker = ProvideQuadeVelEventTracker(),
                Server = Configurations.ChatServer,
                LogState = Configurations.LogState,
                InternetNotifier = ProvideQuadeVelInternetNotifier()
            };
        }

        private static QuadeVelInternetNotifier ProvideQuadeVelInternetNotifier()
        {
            return new QuadeVelInternetNotifier(SocialFactory.ProvideInternetNotifier());
        }

        private static IQuadeVelEvents ProvideQuadeVelEventTracker()
        {
            return new QuadeVelEventTracker(ProvideAnalyticsEventSubject());
        }

        private static ISubject<AnalyticsEvent> ProvideAnalyticsEventSubject()
        {
            return subject;
        }

        public static IObservable<AnalyticsEvent> ProvideAnalyticsEventObservable()
        {
            return subject;
        }
    }
}
