/*
 * Setup binds each tab to a lazy content holder, built from a content builder and a visible
 * callback, and hooks up the buttons and the shared tabs-change stream. It starts on the clan tab.
 * Show is the single path for switching tabs: it calls the previous tab's hide action, activates
 * only the chosen content, then records the new tab and its hide action before executing it. The
 * fields current and hideCurrent are the state OnVisible and OnInvisible act on, so Setup must run
 * first. The subscription to tab changes is disposed when the object is destroyed.
 */
using System;
using SocialModule.Core.Domain.Events;
using SocialModule.Core.Domain.Social;
using SocialModule.Core.FeatureToggles;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace SocialModule.Presentation.Tabs
{
    /// <summary>
    /// The social module's three tabs (clan, chat, item requests). Each tab's content is built the
    /// first time it is shown; the visible tab is told when it shows and hides.
    /// </summary>
    public class SocialModuleTabsScreenController : MonoBehaviour
    {
        [SerializeField] private Button clanTab = null;
        [SerializeField] private Button chatTab = null;
        [SerializeField] private Button itemRequestTab = null;
        [SerializeField] private RectTransform clanContent = null;
        [SerializeField] private RectTransform chatContent = null;
        [SerializeField] private RectTransform itemRequestContent = null;

        private SocialService socialService;
        private SocialModuleTabContentLazy clan;
        private SocialModuleTabContentLazy chat;
        private SocialModuleTabContentLazy itemRequest;
        private SocialModuleTabContentLazy current;
        /// <summary>
        /// Starts as a no-op so OnInvisible before Setup does nothing. OnVisible has no such
        /// default: current stays null until Setup.
        /// </summary>
        private Action hideCurrent = () => { };
        private IDisposable tabsChanges;

        public void Setup(SocialService socialService)
        {
            this.socialService = socialService;
            clan = new SocialModuleTabContentLazy(() => socialService.AddClanToParent(clanContent), socialService.OnClanVisible);
            chat = new SocialModuleTabContentLazy(AddChat, socialService.OnChatVisible);
            itemRequest = new SocialModuleTabContentLazy(() => socialService.AddItemRequestToParent(itemRequestContent),
                socialService.OnItemRequestVisible);
            // Button clicks pass the referral "tab"; the item request tab always uses its own
            // fixed referral.
            clanTab.onClick.AddListener(() => ShowClanView("tab"));
            chatTab.onClick.AddListener(() => ShowChatView("tab"));
            itemRequestTab.onClick.AddListener(ShowItemRequestView);
            tabsChanges = SocialFactory.ProvideSocialModuleTabsChangeObservable().Subscribe(OnTabsChange);
            // Mirrors what Show(clan, ...) would set up, but does not execute the clan tab; its
            // content is first built when OnVisible or a Show call executes it.
            current = clan;
            clanContent.gameObject.SetActive(true);
            chatContent.gameObject.SetActive(false);
            itemRequestContent.gameObject.SetActive(false);
            hideCurrent = socialService.OnClanInvisible;
        }

        public void ShowClanView(string referral)
        {
            Show(clan, clanContent, socialService.OnClanInvisible, referral);
        }

        public void ShowChatView(string referral)
        {
            Show(chat, chatContent, socialService.OnChatInvisible, referral);
        }

        public void ShowItemRequestView()
        {
            Show(itemRequest, itemRequestContent, socialService.OnItemRequestInvisible, "item_request_tab");
        }

        public void OnVisible(string referral)
        {
            current.Execute(referral);
        }

        public void OnInvisible()
        {
            hideCurrent();
        }

        private void Show(SocialModuleTabContentLazy tab, RectTransform content, Action hide, string referral)
        {
            // The previous tab is hidden first. Clicking the tab that is already shown therefore
            // hides it and then executes it again with the new referral.
            hideCurrent();
            // Comparing content references leaves exactly one content object active.
            clanContent.gameObject.SetActive(content == clanContent);
            chatContent.gameObject.SetActive(content == chatContent);
            itemRequestContent.gameObject.SetActive(content == itemRequestContent);
            current = tab;
            hideCurrent = hide;
            tab.Execute(referral);
        }

        /// <summary>
        /// With the single chat on, the tab lists every conversation; otherwise it is the clan's
        /// conversation, or the no-chat screen for a player without a clan.
        /// </summary>
        private void AddChat()
        {
            SocialFactory.ProvideFeatureToggles().DoOrElse(SocialFeatures.ChatSingle,
                () => socialService.AddConversationListToParent(chatContent),
                () => socialService.GetClanConversationId()
                    .DefaultIfEmpty(string.Empty)
                    .Take(1)
                    .Subscribe(conversationId =>
                    {
                        if (string.IsNullOrEmpty(conversationId))
                        {
                            // The provider is a function; calling it creates the screen, which is
                            // parented without keeping its world position.
                            SocialFactory.GetChatWithoutClanScreenProvider()().transform.SetParent(chatContent, false);
                        }
                        else
                        {
                            socialService.AddClanChatToParent(chatContent, conversationId);
                        }
                    }));
        }

        /// <summary>
        /// A change that matches none of the three tabs is ignored.
        /// </summary>
        private void OnTabsChange(SocialModuleTabsChange change)
        {
            if (change.IsClanTab())
            {
                ShowClanView("tabs_change");
            }
            else if (change.IsChatTab())
            {
                ShowChatView("tabs_change");
            }
            else if (change.IsItemRequestTab())
            {
                ShowItemRequestView();
            }
        }

        private void OnDestroy()
        {
            // The subscription is null when Setup never ran on this object.
            if (tabsChanges != null)
            {
                tabsChanges.Dispose();
            }
        }
    }
}
