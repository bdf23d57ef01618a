/*
 * Produces item request parameters for a clan by zipping the item id, the other members and the
 * clan id. Every Execute call invokes each supplying function again.
 */
using System;
using ItemRequests.Core.Domain;
using UniRx;

namespace SocialModule.Core.Domain.Clan {
    public class GenerateItemRequestParamsForClan {

        private readonly Func<UniRx.IObservable<string[]>> otherClanMembersObservableFunc;
        private readonly Func<UniRx.IObservable<string>> clanIdObservableFunc;

        public GenerateItemRequestParamsForClan(Func<UniRx.IObservable<string[]>> otherClanMembersObservableFunc, Func<UniRx.IObservable<string>> clanIdObservableFunc) {
            this.otherClanMembersObservableFunc = otherClanMembersObservableFunc;
            this.clanIdObservableFunc           = clanIdObservableFunc;
        }

        public Func<IObservable<string>> ItemToRequestIdProvider { get; set; }

        public IObservable<ItemRequestCreationParams> Execute() {
            // ItemToRequestIdProvider must be set first. The group tag is the clan id with a
            // "clan_" prefix, so id 42 gives "clan_42".
            return ItemToRequestIdProvider.Invoke().Zip(otherClanMembersObservableFunc.Invoke(), clanIdObservableFunc.Invoke(),
                (itemId, members, clanId) =>new ItemRequestCreationParams(itemId, members, "clan_" + clanId));
        }
    }
}
