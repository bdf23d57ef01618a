/*
 * Opens the create-clan screen through ClanProvider's navigator under a fresh root transform,
 * presses its buttons as a player would, and records what the in-memory server receives. The
 * constructor resets the frame loop, the provider registry and the stored clan so each test gets a
 * new screen. It also sets the logged player, country, messages service, emblem sprites and texts
 * before navigating, because the screen reads them as it opens. The server's answers branch on the
 * message type, so the create call and the getClanById call that follows both get a matching body.
 */
using System.Linq;
using Almenix.Core.Actions.Geolocation;
using Almenix.Core.Configurations;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Clans.Dtos;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans;
using Almenix.Presentation.Clans.Countries;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Presentation.Services;
using Functional.Maybe;
using Garvotor.I18n;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Tests.Helpers;

namespace Tests.Social
{
    /// <summary>
    /// The create-clan screen as the clan navigator opens it (CreateClanController, whose presenter
    /// ClanProvider wires), against an in-memory social server.
    /// </summary>
    public class CreateClanScreenTests
    {
        private readonly AlmenixServerMessages server = new AlmenixServerMessages();
        /// <summary>
        /// Found once, right after navigation; every test presses buttons on this one instance.
        /// </summary>
        private readonly CreateClanController screen;

        public CreateClanScreenTests()
        {
            FrameLoop.Reset();
            Provider.Flush();
            ClanProvider.ProvideClanRepository().Remove();
            // As AlmeNix's log-in has them: the player and the player's country (the create form
            // starts on it; without it the form asks the geo-IP service and refills itself later).
            UserConfigurations.LoggedUserId = "me";
            UserConfigurations.LoggedUserLocation = new LocationInfo { CountryCode = "es" }.ToMaybe();
            // As AlmeNix.Init has them: the social server's messages and the emblem pictures.
            Provider.Set<MessagesService>(server);
            EmblemSpriteService.LoadSprites();
            I18N.Init(new Tests.Chat.ConversationsTests.Texts());
            Configuration.RootScreenTransform = new GameObject("AlmeNix Root", typeof(RectTransform)).transform;
            Configuration.PopupContainer = Maybe<Transform>.Nothing;
            ClanProvider.ProvideNavigator().NavigateToCreateClan("test");
            // The navigator put the screen under RootScreenTransform, so it is looked up there
            // rather than kept from the navigate call.
            screen = Configuration.RootScreenTransform.GetComponentInChildren<CreateClanController>();
        }

        [Fact]
        public void AClanTitleWithAnEmojiIsRefusedAndNothingIsSentToTheServer()
        {
            // The title carries an emoji; the test expects local validation to reject it with the
            // same hint and text key as a missing name, before any message is sent.
            screen.TitleInputField.text = "Night Owls \U0001F989";
            screen.CreateButton.onClick.Invoke();
            FrameLoop.RunFrames(2);

            Assert.Empty(server.Types);
            Assert.True(screen.MissingNameGameObject.activeSelf);
            // The expected label is the key itself, as the test's text source hands it back.
            Assert.Equal("TID_clan_forgot_name", screen.NameValidationText.text);
        }

        [Fact]
        public void ACreatedClanShowsOnItsInfoScreenWithItsOneMemberAndNoFailurePopup()
        {
            var leader = new MemberDto { id = "me", name = "me", role = "LEADER" };
            // createClan gets a ClanDTO; any other message, here getClanById, gets an InfoClanDto
            // whose only member is the leader, so the info screen counts one member.
            server.Answer = message => message.GetType() == "createClan"
                ? (object) new ClanDTO { id = "c1", code = "c-1", name = "Night Owls", emblem = "Emblem0", location = "es", type = "OPEN", conversation = "c1-chat" }
                : new InfoClanDto { id = "c1", code = "c-1", name = "Night Owls", emblem = "Emblem0", location = "es", type = "OPEN", conversation = "c1-chat", members = new[] { leader } };

            screen.TitleInputField.text = "Night Owls";
            screen.CreateButton.onClick.Invoke();
            FrameLoop.RunFrames(2);

            var info = Configuration.RootScreenTransform.GetComponentInChildren<InfoClanController>();
            Assert.Equal(new[] { "createClan", "getClanById" }, server.Types);
            Assert.Equal("Night Owls", info.ClanName.text);
            // The test expects the member count shown against a limit of 50.
            Assert.Equal("1/50", info.ClanMembersValue.text);
            // No MessagesPopup under the root means neither call surfaced an error to the player.
            Assert.Null(Configuration.RootScreenTransform.GetComponentInChildren<MessagesPopup>());
        }

        [Fact]
        public void ACountryPickedInTheListIsTheCreatedClansAndShowsOnItsInfo()
        {
            string location = null;
            server.Answer = message =>
            {
                // Keeps the location from the createClan request; later messages are not
                // CreateClanDto, so the ?? keeps the earlier value and getClanById answers with
                // the same country.
                location = (message as CreateClanDto)?.location ?? location;
                var leader = new MemberDto { id = "me", name = "me", role = "LEADER" };
                return message.GetType() == "createClan"
                    ? (object) new ClanDTO { id = "c1", code = "c-1", name = "Night Owls", emblem = "Emblem0", location = location, type = "OPEN", conversation = "c1-chat" }
                    : new InfoClanDto { id = "c1", code = "c-1", name = "Night Owls", emblem = "Emblem0", location = location, type = "OPEN", conversation = "c1-chat", members = new[] { leader } };
            };

            screen.TitleInputField.text = "Night Owls";
            screen.SelectCountryButton.onClick.Invoke();
            CountryItemController andorra = null;
            // The country list fills over several frames; frames run until exactly one row shows
            // the Andorra key, which the texts return unchanged.
            RunFramesUntil(() => (andorra = Configuration.RootScreenTransform.GetComponentsInChildren<CountryItemController>()
                .SingleOrDefault(row => row.Text.text == "TID_country_ad")) != null);
            // Clicks the row through the EventSystem's pointer-click handler, as a tap would.
            ExecuteEvents.Execute(andorra.Button.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
            screen.CreateButton.onClick.Invoke();
            RunFramesUntil(() => Configuration.RootScreenTransform.GetComponentInChildren<InfoClanController>() != null);

            // The create request carried the picked code "ad", not the logged player's "es" that
            // the form started on.
            Assert.Equal("ad", location);
            Assert.Equal("TID_clan_location: TID_country_ad",
                Configuration.RootScreenTransform.GetComponentInChildren<InfoClanController>().ClanLocation.text);
        }
    }
}
