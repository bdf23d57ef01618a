/*
 * Remembers for each user whether the ticket gift reward has been claimed, as a stored value of 1
 * under a key built from the user id. Both methods read idUser.Value, so they need a Maybe that
 * holds a value.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.Events.Infrastructure.Responses
{
    public class UnityClaimTicketGiftRewardRepository : ClaimTicketGiftRewardRepository
    {
        private readonly UnityLocalPersistence localPersistence;
        private const string ClaimTicketGiftReward = "claim_ticket_gift_reward";

        public UnityClaimTicketGiftRewardRepository(UnityLocalPersistence localPersistence)
        {
            this.localPersistence = localPersistence;
        }

        /// <summary>
        /// Exists reads PlayerPrefs directly, while Save writes through UnityLocalPersistence. The
        /// two agree only if that persistence stores 1 as a PlayerPrefs int under the same key. A
        /// key that has never been set reads as 0, which gives false.
        /// </summary>
        public bool Exists(Maybe<long> idUser)
        {
            var claimed = PlayerPrefs.GetInt(GetKey(idUser.Value), 0);
            return claimed == 1;
        }

        public void Save(Maybe<long> idUser)
        {
            localPersistence.Save(GetKey(idUser.Value), 1);
        }
        
        /// <summary>
        /// For example, id 42 gives "42_claim_ticket_gift_reward".
        /// </summary>
        private string GetKey(long idUser)
        {
            return idUser + "_" + ClaimTicketGiftReward;
        }
    }
}
