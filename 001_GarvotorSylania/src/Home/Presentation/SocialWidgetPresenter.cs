/*
 * Present shows the strip and loads the friends behind the loader, and the caller's Disposer owns
 * that load. Each friend item's tap shows the tooltip at the item's screen position and turns the
 * chosen mode into OnPlayClassicMode or OnPlayBattleMode with that friend's id. The share button
 * is wired once at construction and runs independently of Present.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.AppLinks.Domain;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Home.Infrastructure;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Social.Presentation;
using Garvotor.Sylania.Social.UnityDelivery;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.Home.Presentation
{
    /// <summary>
    /// The friends strip of the games screen: one item per friend; a tap opens the tooltip to
    /// play that friend in classic or battle mode. Players who are not social also see the link
    /// account widget there. Its share button shares a text with the player's friend invite link.
    /// </summary>
    public class SocialWidgetPresenter
    {
        private readonly SocialWidget view;
        private readonly LinkAccountPresenter linkAccountPresenter;
        private readonly SocialMatchTooltipWidget tooltip;
        private readonly GetFriends getFriends;
        private readonly PlayerDetails playerDetails;
        private readonly LoaderView loader;
        private readonly DynamicLinksService dynamicLinksService;
        private readonly Translator translator;
        private readonly Share share;

        /// <summary>
        /// Both events carry the chosen friend's profile id; the empty delegates let them be raised
        /// with no subscriber.
        /// </summary>
        public event Action<long> OnPlayClassicMode = delegate { };
        public event Action<long> OnPlayBattleMode = delegate { };

        public SocialWidgetPresenter(SocialWidget view, LinkAccountPresenter linkAccountPresenter,
            SocialMatchTooltipWidget tooltip, GetFriends getFriends, PlayerDetails playerDetails, LoaderView loader,
            DynamicLinksService dynamicLinksService, Translator translator, Share share)
        {
            this.view = view;
            this.linkAccountPresenter = linkAccountPresenter;
            this.tooltip = tooltip;
            this.getFriends = getFriends;
            this.playerDetails = playerDetails;
            this.loader = loader;
            this.dynamicLinksService = dynamicLinksService;
            this.translator = translator;
            this.share = share;
            // Subscribed once here, so every share tap runs ShareApp whether or not Present has
            // been called.
            view.ShareApp += ShareApp;
        }

        public void Present(Disposer subscriptions)
        {
            view.Show(!playerDetails.IsSocial());
            linkAccountPresenter.PresentFromGamesTab();
            // ShowLoading keeps the loader up while friends load; the subscription goes into the
            // caller's Disposer, which decides when it ends.
            subscriptions.Add(getFriends.Execute().ShowLoading(loader).Subscribe(ShowFriends));
        }

        private void ShareApp()
        {
            // The invite link arrives asynchronously; TranslateByPosition puts it into the
            // TID_share_app text, and only then is the text shared.
            dynamicLinksService.GetFriendInviteLink()
                .Subscribe(link => share.Text(translator.TranslateByPosition("TID_share_app", link)));
        }

        private void ShowFriends(List<UserProfile> friends)
        {
            // The view makes one item per friend and the loop walks the items, so items and
            // friends line up by index. Example: 3 friends give items 0 to 2, with item 1 showing
            // friends[1].
            var items = view.InstantiateUserItems(friends.Count);
            for (var index = 0; index < items.Count; index++)
            {
                var item = items[index];
                item.Show(friends[index]);
                // item is declared inside the loop, so each handler keeps its own item for the
                // tooltip position.
                item.OnClick += profile => ChooseMode(item, profile);
            }
        }

        private void ChooseMode(SocialWidgetItem item, UserProfile profile)
        {
            // The tooltip's result picks the mode; a result that is neither Classic nor Battle
            // raises no event.
            tooltip.Show(item.GetScreenPosition()).Subscribe(mode =>
            {
                if (mode == TooltipModeSelected.Classic)
                {
                    OnPlayClassicMode(profile.Id);
                }
                else if (mode == TooltipModeSelected.Battle)
                {
                    OnPlayBattleMode(profile.Id);
                }
            });
        }
    }
}
