using Garvotor.Sylania.AppLinks.Domain;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Social.Presentation;
using Garvotor.Translation;

namespace Garvotor.Sylania.Home.Presentation
{
    /// <summary>
    /// Makes the friends strip's presenter once its view exists. The invite link, feature checker,
    /// translator and metrics are taken for the strip's share button, which needs a Share that no
    /// file of the game implements; the button does nothing yet.
    /// </summary>
    public class SocialWidgetPresenterFactory
    {
        private readonly LinkAccountPresenterFactory linkAccountPresenterFactory;
        private readonly SocialMatchTooltipWidget tooltip;
        private readonly GetFriends getFriends;
        private readonly PlayerDetails playerDetails;
        private readonly LoaderView loader;

        public SocialWidgetPresenterFactory(LinkAccountPresenterFactory linkAccountPresenterFactory,
            SocialMatchTooltipWidget tooltip, GetFriends getFriends, PlayerDetails playerDetails,
            DynamicLinksService dynamicLinksService, FeatureChecker featureChecker, Translator translator,
            LoaderView loader, Metrics metrics)
        {
            this.linkAccountPresenterFactory = linkAccountPresenterFactory;
            this.tooltip = tooltip;
            this.getFriends = getFriends;
            this.playerDetails = playerDetails;
            this.loader = loader;
        }

        public SocialWidgetPresenter Create(SocialWidget view)
        {
            return new SocialWidgetPresenter(view, linkAccountPresenterFactory.Create(view.GetLinkAccountWidget()),
                tooltip, getFriends, playerDetails, loader);
        }
    }
}
