using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation.Toast;
using Garvotor.Sylania.Shared.UnityDelivery;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// A toast as the start wires it: the toast presenter over the flying message made from its prefab shows the
    /// text over the screen, then flies off.
    /// </summary>
    public class ToastTests
    {
        public ToastTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void AToastShowsItsTextOverTheScreen()
        {
            var flyingMessage = Object.Instantiate(
                Resources.Load<FlyingMessage>("Prefabs/" + PrefabsMapper.GetName<FlyingMessage>()));
            flyingMessage.gameObject.SetActive(false);

            new ToastPresenter(flyingMessage).Present("Your friend rejected the duel");

            Assert.True(flyingMessage.gameObject.activeSelf);
            Assert.Equal("Your friend rejected the duel", flyingMessage.GetComponentInChildren<TextMeshProUGUI>(true).text);
            FrameLoop.RunFrames(150);
            Assert.False(flyingMessage.gameObject.activeSelf);
        }
    }
}
