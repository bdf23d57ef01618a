/*
 * Lookup helpers over participant sequences, both matching on the contact id of each participant.
 */
using Functional.Maybe;
using System.Collections.Generic;
using System.Linq;

namespace Quadevel.Core.Domain.Conversations
{
    public static class ParticipantExtensions
    {
        public static Maybe<Participant> GetById(this IEnumerable<Participant> participants, string id)
        {
            foreach (var p in participants)
            {
                // == is ordinal string equality. The first match wins and later duplicates are
                // ignored; Nothing is returned when none match.
                if (p.GetContactId() == id)
                {
                    return p.ToMaybe();
                }
            }
            return Maybe<Participant>.Nothing;
        }

        public static bool Any(this IEnumerable<Participant> participants, string id)
        {
            return participants.Any((p) => p.GetContact().ContactId.Equals(id));
        }
    }
}
