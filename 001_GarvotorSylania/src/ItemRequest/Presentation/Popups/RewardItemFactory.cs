/*
 * Spawns a reward-count item at a tap position. It loads the RewardItem prefab from Resources
 * asynchronously, instantiates it and sets it up under the container's popup parent. Create
 * returns at once, and the item appears when the load completes.
 */
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.ItemRequest.Presentation.Popups
{
    public class RewardItemFactory
    {
        private readonly SocialModulePopupContainer container;

        /// <summary>
        /// Leaves container null, which CreateInstance dereferences, so the base Create path needs
        /// the container constructor.
        /// </summary>
        public RewardItemFactory()
        {
        }

        public RewardItemFactory(SocialModulePopupContainer container)
        {
            this.container = container;
        }

        public virtual void Create(Vector2 tapPosition, int rewardQuantity)
        {
            Resources.LoadAsync<UnityRewardItemView>("RewardItem").AsAsyncOperationObservable()
                .Select(resource => (UnityRewardItemView) resource.asset)
                .Do(loadedPrefab => { CreateInstance(loadedPrefab, tapPosition, rewardQuantity); })
                .Subscribe();
        }

        private void CreateInstance(UnityRewardItemView loadedPrefab, Vector2 tapPosition, int rewardQuantity)
        {
            var rewardItem = Object.Instantiate(loadedPrefab);
            rewardItem.Setup(rewardQuantity, tapPosition, container.GetPopupContainer());
        }
    }
}
