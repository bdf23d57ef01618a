using Garvotor.Sylania.ItemRequest.Presentation.Popups;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Social
{
    /// <summary>
    /// The giver's "+ 1" for a contribution to a mate's request, through RewardItemFactory as Context joins it to the
    /// global popup container: its prefab's clip plays once and its end destroys it.
    /// </summary>
    public class RewardItemTests
    {
        [Fact]
        public void TheGiversRewardItemShowsItsCountAndGoesAwayWhenItsAnimationEnds()
        {
            FrameLoop.Reset();
            var container = Object.Instantiate(Resources.Load<SocialModulePopupContainer>("Prefabs/SocialModulePopupContainer"));
            container.Present();

            new RewardItemFactory(container).Create(Vector2.zero, 1);
            FrameLoop.RunFrame();
            var item = container.GetPopupContainer().GetComponentInChildren<UnityRewardItemView>();

            Assert.Equal("+ 1", item.GetComponentInChildren<TextMeshProUGUI>().text);
            FrameLoop.RunSeconds(1f);
            Assert.False(item);
            Assert.Null(container.GetPopupContainer().GetComponentInChildren<UnityRewardItemView>());
        }
    }
}
