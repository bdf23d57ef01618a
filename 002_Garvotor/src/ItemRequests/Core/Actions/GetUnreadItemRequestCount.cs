using System;
using System.Collections.Generic;
using System.Linq;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Utils;
using UniRx;

namespace ItemRequests.Core.Actions
{
    public class GetUnreadItemRequestCount
    {
        private readonly ItemRequestReadRepository itemRequestReadRepository;

        private readonly ItemRequestRepository itemRequestRepository;

        private readonly IObservable<ItemRequestEvent> itemRequestChangesObservable;

        private readonly IObservable<ItemRequestReadEvent> itemRequestReadChangesObservable;

        public GetUnreadItemRequestCount(ItemRequestReadRepository itemRequestReadRepository,
            ItemRequestRepository itemRequestRepository,
            IObservable<ItemRequestEvent> itemRequestChangesObservable,
            IObservable<ItemRequestReadEvent> itemRequestReadChangesObservable)
        {
            this.itemRequestReadRepository = itemRequestReadRepository;
            this.itemRequestRepository = itemRequestRepository;
            this.itemRequestChangesObservable = itemRequestChangesObservable;
            this.itemRequestReadChangesObservable = itemRequestReadChangesObservable;
        }

        public IObservable<int> Execute()
        {
            return
                Observable.Merge(
                    itemRequestChangesObservable
                        .SelectMany(evt => GetAllItemRequests()).SelectMany(all => GetAllReads(),
                            (all, reads) => all.Except(reads).Count()),
                    itemRequestReadChangesObservable.SelectMany(evt => GetAllReads())
                        .SelectMany(reads => GetAllItemRequests(), (reads, all) => all.Except(reads).Count())
                );
        }

        private IObservable<List<string>> GetAllReads()
        {
            return itemRequestReadRepository.GetAll();
        }

        private IObservable<List<string>> GetAllItemRequests()
        {
            return itemRequestRepository.FindAll().Select(SelectIds);
        }

        private static List<string> SelectIds(List<ItemRequest> itemRequests)
        {
            var timeReference = DateTimeHelper.Now();

            return itemRequests
                .Where(itemRequest => !itemRequest.IsRequestedBy(UserConfigurations.LoggedUserId))
                .Where(itemRequest => itemRequest.IsActive())
                .Where(itemRequest => itemRequest.ShouldExpire(timeReference))
                .Select(itemRequest => itemRequest.Id)
                .ToList();
        }

    }
}
