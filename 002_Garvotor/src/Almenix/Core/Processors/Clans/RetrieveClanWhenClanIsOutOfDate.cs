/*
 * Refreshes the stored clan when the server says it is out of date. Start listens for
 * "updatedRequired" events. Each one triggers a remote fetch, and a successful result is saved to
 * the local repository and announced as a ClanJustUpdatedEvent. A failed fetch is caught per
 * event, so later events still trigger fetches.
 */
using System;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Infrastructure.Utils;
using UniRx;
using UnityEngine;

namespace Almenix.Core.Processors.Clans
{
    public class RetrieveClanWhenClanIsOutOfDate : Startable
    {
        private const string MessageType = "updatedRequired";
        private readonly MessagesService messagesesService;
        private readonly GetRemoteClan getRemoteClan;
        private readonly UniRx.ISubject<ClanEvent> clanEventSubject;
        private readonly UserClanRepository userClanRepository;

        public RetrieveClanWhenClanIsOutOfDate(
            MessagesService messagesesService,
            GetRemoteClan getRemoteClan,
            UniRx.ISubject<ClanEvent> clanEventSubject,
            UserClanRepository userClanRepository
        )
        {
            this.messagesesService = messagesesService;
            this.getRemoteClan = getRemoteClan;
            this.clanEventSubject = clanEventSubject;
            this.userClanRepository = userClanRepository;
        }

        public void Start()
        {
            // SelectMany flattens one fetch per event. If events overlap, several fetches can run
            // at once, and their results arrive in completion order.
            messagesesService.ObserveEvents<object>(MessageType)
                .SelectMany(_ => getRemoteClan.Execute()
                    .CatchIgnore((Exception exception) => { Debug.Log("WEBSOCKET - RetrieveClanWhenClanIsOutOfDate ex:" + exception); }))
                .Subscribe(clan => {
                        userClanRepository.Put(clan);
                        clanEventSubject.OnNext(ClanJustUpdatedEvent.Create(clan));
                        AlmeNixLog.Info(this, "user just Updated TheClan");
                    },
                    exception => { Debug.Log("WEBSOCKET - RetrieveClanWhenClanIsOutOfDate ex:" + exception); });
        }
    }
}
