/*
 * Keeps the current invitation in memory as a single Maybe slot; Put replaces it, even with
 * Nothing, and Clear empties it.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Invitations.Core.Domain
{
    public class InvitationRepository
    {
        private Maybe<Invitation> invitation;

        public InvitationRepository() { }

        public virtual void Put(Maybe<Invitation> invitation) { this.invitation = invitation; }

        public virtual Maybe<Invitation> Get() { return invitation; }

        public virtual void Clear() { invitation = Maybe<Invitation>.Nothing; }
    }
}
