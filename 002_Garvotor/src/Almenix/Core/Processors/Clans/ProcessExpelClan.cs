/*
 * Reacts to the server telling the user they were expelled from their clan. Start listens for
 * "clanExpelled" events and ignores their payload. For each event it clears the stored clan,
 * announces an expel event on the shared clan subject, sends the user to the search-clan screen,
 * shows a localized popup and logs. Each event repeats the whole sequence, so a duplicate message
 * runs it again.
 */
using System;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Infrastructure.Utils;
using Almenix.Presentation.Navigations;
using Garvotor.I18n;
using UniRx;

namespace Almenix.Core.Processors.Clans
{
    public class ProcessExpelClan : Startable
    {
        private const string MessageType = "clanExpelled";
        private readonly MessagesService messagesService;
        private readonly UniRx.Subject<ClanEvent> clanEventSubject;
        private readonly UserClanRepository clanRepository;
        private readonly Navigator navigator;
        private readonly I18nTexts i18NTexts;

        public ProcessExpelClan(MessagesService messagesService, UniRx.Subject<ClanEvent> clanEventSubject,
            UserClanRepository clanRepository, Navigator navigator, I18nTexts i18NTexts)
        {
            this.messagesService = messagesService;
            this.clanEventSubject = clanEventSubject;
            this.clanRepository = clanRepository;
            this.navigator = navigator;
            this.i18NTexts = i18NTexts;
        }

        public void Start()
        {
            messagesService.ObserveEvents<object>(MessageType)
                .Subscribe(_ => {
                    // The local clan is cleared before listeners on the clan subject hear about
                    // the expulsion.
                    clanRepository.Remove();
                    clanEventSubject.OnNext(ClanEvent.BuildFromExpelClan());
                    // The string argument is handed to the navigator as is.
                    navigator.NavigateToSearchClanScreen("kick_out_popup");
                    // The popup text is looked up by key through I18nTexts, not hard-coded.
                    navigator.ShowMessagePopup(i18NTexts.GetText("TID_clan_expelled"));
                    AlmeNixLog.Info(this, "user just expelled from Clan");
                });
        }
    }
}
