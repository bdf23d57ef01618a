/*
 * When a clan-expelled message arrives, removes the locally stored clan and then publishes an
 * expel event on the shared clan event subject.
 */
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Domain.Clans;
using UniRx;

namespace Almenix.Core.Processors.Clans
{
	public class ListenExpelClan : Startable
	{
		private const string ClanExpelledMessage = "clanExpelled";
		private readonly MessagesService messagesService;
		private readonly UserClanRepository clanRepository;
		private readonly Subject<ClanEvent> clanEventSubject;

		public ListenExpelClan(MessagesService messagesService, UserClanRepository clanRepository,
			Subject<ClanEvent> clanEventSubject)
		{
			this.messagesService = messagesService;
			this.clanRepository = clanRepository;
			this.clanEventSubject = clanEventSubject;
		}

		public void Start()
		{
			// The local clan is removed before the event is pushed, so listeners that react to the
			// event run after the removal call has been made.
			messagesService.ObserveEvents<object>(ClanExpelledMessage)
				.Do(_ => clanRepository.Remove())
				.Do(_ => clanEventSubject.OnNext(ClanEvent.BuildFromExpelClan()))
				.Subscribe();
		}
	}
}
