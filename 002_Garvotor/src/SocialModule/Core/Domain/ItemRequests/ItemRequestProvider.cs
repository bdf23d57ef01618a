/*
 * Wires up the item request feature over the shared Provider registry. ProvideItemRequestService
 * builds one cached SocialItemRequestService from a cached messages service, the stored
 * ItemRequestModule, a cached navigator, the Execute method of a cached clan params generator and
 * the shared analytics subject. The module and the item id provider come from outside and must be
 * stored through the Set methods. SetItemToRequestIdProvider also writes the id provider straight
 * onto the cached params generator, so it reaches the service even when it is set after the
 * service was built.
 */
using Almenix.Core.Domain.Clans;
using ItemRequests;
using ItemRequests.Core.Domain;
using SocialModule.Core.Domain.Clan;
using SocialModule.Core.Domain.Social;
using SocialModule.Core.Infraestructure.ItemRequest;
using SocialModule.Presentation.ItemRequests.Navigations;
using UniRx;

namespace SocialModule.Core.Domain.ItemRequests
{
    public static class ItemRequestProvider
    {
        /// <summary>
        /// The module is read only when the service is first built. SetItemRequestModule must run
        /// before the first call, or the service keeps the default value Provider.Get returned
        /// until Provider is flushed.
        /// </summary>
        public static ItemRequestService ProvideItemRequestService()
        {
            return Provider.GetOrInstanciate<ItemRequestService>(() => new SocialItemRequestService(ProvideItemRequestMessagesService(),
                ProvideItemRequestModule(),
                ProvideItemRequestNavigator(),
                ProvideClanItemRequestParams().Execute,
                SocialFactory.ProvideAnalyticsSubject()));
        }

        private static GenerateItemRequestParamsForClan ProvideClanItemRequestParams()
        {
            return Provider.GetOrInstanciate<GenerateItemRequestParamsForClan>(() => new GenerateItemRequestParamsForClan(
                Almenix.Infrastructure.Factories.ClanProvider.ProvideGetOtherClanMembersObservable(),
                ProvideClanIdObservable()));
        }

        /// <summary>
        /// Returns a function rather than an observable, so the clan service is looked up and
        /// GetUserClan is queried each time the function is invoked.
        /// </summary>
        public static System.Func<IObservable<string>> ProvideClanIdObservable()
        {
            return () => { return SocialFactory.ProvideClanService().GetUserClan().Select(clan => clan.Id); };
        }

        /// <summary>
        /// Not stored in Provider, so each call yields a new DummyItemRequestService.
        /// </summary>
        public static ItemRequestService ProvideEmptyItemRequestService()
        {
            return new DummyItemRequestService();
        }

        public static ItemRequestModule ProvideItemRequestModule()
        {
            return Provider.Get<ItemRequestModule>();
        }

        public static void SetItemRequestModule(ItemRequestModule itemRequestModule)
        {
            Provider.Set<ItemRequestModule>(itemRequestModule);
        }

        private static MessagesService ProvideItemRequestMessagesService()
        {
            return Provider.GetOrInstanciate<MessagesService>(() => new ItemRequestMessagesService(
                SocialFactory.ProvideMessageService(),
                SocialFactory.ProvideConnectionService()));
        }

        public static ItemRequestNavigator ProvideItemRequestNavigator()
        {
            return ProvideUnityItemRequestNavigator();
        }

        private static UnityItemRequestNavigator ProvideUnityItemRequestNavigator()
        {
            return Provider.GetOrInstanciate<UnityItemRequestNavigator>(() => new UnityItemRequestNavigator());
        }

        public static System.Func<UniRx.IObservable<string>> ProvideItemToRequestIdProvider()
        {
            return Provider.Get<System.Func<UniRx.IObservable<string>>>("ItemToRequestIdProvider");
        }

        public static void SetItemToRequestIdProvider(System.Func<UniRx.IObservable<string>> itemIdProvider)
        {
            var generateItemRequestParamsForClan = ProvideClanItemRequestParams();
            generateItemRequestParamsForClan.ItemToRequestIdProvider = itemIdProvider;
            Provider.Set<System.Func<UniRx.IObservable<string>>>(itemIdProvider, "ItemToRequestIdProvider");
        }
    }
}
