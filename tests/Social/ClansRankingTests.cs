/*
 * Builds the clans ranking page in a bare RectTransform through the social module's entry point,
 * then reads the first ranked clan's name. FrameLoop advances frames so the page can build itself
 * before the worldwide toggle is switched on. Global state is reset or set beforehand because the
 * module reads it from static places. That state covers the provider registry, the stored clan,
 * the logged user and country, sprites and texts.
 */
using Almenix.Core.Actions.Geolocation;
using Almenix.Core.Configurations;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Services;
using Clans.Items;
using Functional.Maybe;
using Garvotor.I18n;
using UnityEngine;
using Xunit;

namespace Tests.Social
{
    /// <summary>
    /// The Ranking tab's teams page as the Sylania ranking view fills it (SocialModule.ShowClanRanking),
    /// against an in-memory social server: the worldwide page lists the clans the server ranks.
    /// </summary>
    public class ClansRankingTests
    {
        [Fact]
        public void TheTeamsPageAsksTheClansRankingAndItsWorldwidePageListsTheClans()
        {
            FrameLoop.Reset();
            Provider.Flush();
            ClanProvider.ProvideClanRepository().Remove();
            UserConfigurations.LoggedUserId = "me";
            UserConfigurations.LoggedUserLocation = new LocationInfo { CountryCode = "es" }.ToMaybe();
            var server = new AlmenixServerMessages();
            // The answer ignores the message type, so the ranking request and any other request
            // the page makes all get this one-clan list.
            server.Answer = message => new SearchClanItemsDto
            {
                items = new[] { new SearchClanItemDto { id = "c1", name = "Night Owls", members = 1, emblem = "Emblem0", location = "es" } }
            };
            Provider.Set<MessagesService>(server);
            EmblemSpriteService.LoadSprites();
            MedalSpriteService.LoadSprites();
            I18N.Init(new Tests.Chat.ConversationsTests.Texts());
            var page = new GameObject("teams", typeof(RectTransform));

            global::SocialModule.Presentation.SocialModule.ShowClanRanking((RectTransform) page.transform);
            // Two frames let the page create its ClansRankingController before the test looks for
            // it.
            FrameLoop.RunFrames(2);
            var screen = page.GetComponentInChildren<Almenix.Presentation.Clans.ClansRankingController>();
            // Turning on the global toggle and running one more frame fills
            // GeneralRankingContainer with the server's clans.
            screen.GlobalRankingToggle.isOn = true;
            FrameLoop.RunFrames(1);

            Assert.Contains("getClansRanking", server.Types);
            Assert.Equal("Night Owls", screen.GeneralRankingContainer.GetComponentInChildren<ClansRankingViewItem>().ClanName.text);
        }
    }
}
