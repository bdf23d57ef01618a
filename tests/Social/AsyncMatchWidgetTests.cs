using System.Collections.Generic;
using System.Linq;
using Almenix.Core;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.Countries;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Emblems;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.MatchRequests;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Social
{
    /// <summary>
    /// A clan member's challenge button, as the member tiles hold it: the widget builds its
    /// presenter from the providers, and the match it creates reaches the host through AsyncMatch.
    /// </summary>
    public class AsyncMatchWidgetTests
    {
        [Fact]
        public void ChallengingAClanMateRaisesAnAsyncMatchInThePlayersClan()
        {
            FrameLoop.Reset();
            // Another test's clan actions, kept in the provider, hold its own clan repository.
            Provider.Flush();
            UserConfigurations.LoggedUserId = "me";
            // The player's clan in memory (ClanProvider keeps it in PlayerPrefs, which ClanTests use).
            var clans = new InMemoryUserClanRepository();
            Provider.Set<UserClanRepository>(clans);
            clans.Put(new Clan { Id = "c1", Members = new List<Member>(), Emblem = new InMemoryEmblemService().First(),
                Location = new Country("es", "TID_country_es") }).Subscribe();
            // The repository keeps it on the thread pool, whose work the next frame waits for.
            FrameLoop.RunFrame();
            var matches = new List<AsyncMatchCreatedEvent>();
            var analytics = new List<AnalyticsEvent>();
            // AsyncMatch.Instance keeps the subject of the provider it first met, which a flush replaces.
            AsyncMatchProvider.ProvideAsyncMatchObservable().Subscribe(matches.Add);
            AlmeNix.ObserveClanAnalyticsEvents().Subscribe(analytics.Add);
            var widget = Object.Instantiate(Resources.Load<AsyncMatchWidgetController>("AsyncMatchWidget"));

            widget.Bind("me", "me");
            Assert.False(widget.gameObject.activeSelf);
            widget.Bind("me", "mate");
            Assert.True(widget.gameObject.activeSelf);
            widget.ChallengeBtn.onClick.Invoke();

            var match = Assert.Single(matches);
            Assert.Equal(new[] { "c1", "me", "mate" }, new[] { match.ClanId, match.RequestBy, match.Target });
            Assert.Equal("async_match_result", ((ClanAnalyticsEvent)analytics.Single()).Name);
        }
    }
}
