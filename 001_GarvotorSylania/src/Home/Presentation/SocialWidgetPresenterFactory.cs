/*
 * Builds a SocialWidgetPresenter for a given strip view, pairing it with a link account presenter
 * made for that view's own link account widget. The collaborators held here, including one share
 * instance created with the factory, are handed unchanged to every presenter it creates, so all
 * strips share them.
 */
using Garvotor.Sylania.AppLinks.Domain;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Home.Infrastructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Social.Presentation;
using Garvotor.Translation;
using NatShareU.Platforms;

namespace Garvotor.Sylania.Home.Presentation
{
    /// <summary>
    /// Makes the friends strip's presenter once its view exists. Its share button shares the
    /// player's friend invite link in a translated text through the device's share (NatShare); the
    /// feature checker and metrics it is handed are not asked.
    /// </summary>
    public class SocialWidgetPresenterFactory
    {
        private readonly LinkAccountPresenterFactory linkAccountPresenterFactory;
        private readonly SocialMatchTooltipWidget tooltip;
        private readonly GetFriends getFriends;
        private readonly PlayerDetails playerDetails;
        private readonly LoaderView loader;
        private readonly DynamicLinksService dynamicLinksService;
        private readonly Translator translator;
        /// <summary>
        /// Created with the factory rather than injected, and always as a NatShareiOS instance.
        /// </summary>
        private readonly Share share = new NatShareiOS();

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
            this.dynamicLinksService = dynamicLinksService;
            this.translator = translator;
        }

        /// <summary>
        /// Called once the view exists; each call makes a new link account presenter from the
        /// view's widget but reuses the same tooltip, friends action, loader and share.
        /// </summary>
        public SocialWidgetPresenter Create(SocialWidget view)
        {
            return new SocialWidgetPresenter(view, linkAccountPresenterFactory.Create(view.GetLinkAccountWidget()),
                tooltip, getFriends, playerDetails, loader, dynamicLinksService, translator, share);
        }
    }
}
