/*
 * Reports the outcome of creating a clan as a CreatedClan event that holds either the new clan or
 * the exception. The private constructors force callers through CreateSuccessfully or
 * CreateWithError, and IsSuccess tells the two apart by whether a clan is set.
 */
using System;
using Functional.Maybe;

namespace Almenix.Core.Domain.Clans
{
    public class ClanCreatedEvent : ClanEvent
    {
        public Maybe<Clan> Clan { get; private set; }
        public Maybe<Exception> exception { get; private set; }

        private ClanCreatedEvent(Clan clan) : base(ClanEventType.CreatedClan, clan.Id)
        {
            Clan = clan.ToMaybe();
        }

        /// <summary>
        /// No clan exists on failure, so the event carries an empty clan id.
        /// </summary>
        private ClanCreatedEvent(Exception exception) : base(ClanEventType.CreatedClan, string.Empty)
        {
            this.exception = exception.ToMaybe();
        }

        public static ClanCreatedEvent CreateSuccessfully(Clan clan)
        {
            return new ClanCreatedEvent(clan);
        }

        public static ClanCreatedEvent CreateWithError(Exception exception)
        {
            return new ClanCreatedEvent(exception);
        }

        public bool IsSuccess()
        {
            return Clan.IsSomething();
        }
    }
}
