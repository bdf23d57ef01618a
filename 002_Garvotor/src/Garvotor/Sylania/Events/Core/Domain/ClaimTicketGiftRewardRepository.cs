/*
 * Contract to check and record a flag keyed by a user id that may be absent.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public interface ClaimTicketGiftRewardRepository
    {
        bool Exists(Maybe<long> userId);
        void Save(Maybe<long> userId);
    }
}
