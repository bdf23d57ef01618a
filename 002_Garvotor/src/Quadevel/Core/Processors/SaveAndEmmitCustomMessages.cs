/*
 * Stores each custom message, then forwards the value returned by the repository to the custom
 * message observer. Start takes the source stream as an argument. It adds its subscription to the
 * shared stopables list instead of returning it, so the owner of that list stops it.
 */
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Actions;
using System.Collections.Generic;
using System;
using UniRx;

namespace Quadevel.Core.Processors
{
    public class SaveAndEmmitCustomMessages
    {
        private readonly IObserver<CustomMessage> customMessagesObserver;
        private readonly CustomMessageRepository customMessageRepository;
        private readonly List<Stopable> stopables;

        public SaveAndEmmitCustomMessages(IObserver<CustomMessage> customMessagesObserver, CustomMessageRepository customMessageRepository, List<Stopable> stopables)
        {
            this.customMessagesObserver = customMessagesObserver;
            this.customMessageRepository = customMessageRepository;
            this.stopables = stopables;
        }

        public void Start(IObservable<CustomMessage> customMessagesObservable)
        {
            stopables.Add(new Stopable(
                customMessagesObservable.SelectMany((CustomMessage customMessage) => customMessageRepository.Put(customMessage))
                    .Subscribe((CustomMessage customMessage) => { customMessagesObserver.OnNext(customMessage); })
            ));
        }
    }
}
