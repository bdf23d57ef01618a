/*
 * Drives the collapsible layout presenter against views loaded from prefabs, checking both what
 * the item callback receives and which items end up under the view. The first test sets up five
 * games, expects the callback for every one, three visible items and a "+2" label, then toggles
 * the section through its expand and collapse buttons. The second expects a two-game section to
 * show both games with its bottom bar off. Private view fields are read by reflection, and each
 * test starts from a reset frame loop.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Presentation.CollapsableLayout;
using Garvotor.Sylania.Shared.UnityDelivery.CollapsableLayout;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// A section of the games screen (my turn, their turn, ...) as the games screen fills it: collapsed it shows its
    /// first games and how many more there are; its bottom bar expands and collapses it.
    /// </summary>
    public class GamesScreenSectionTests
    {
        public GamesScreenSectionTests()
        {
            // xUnit builds a new instance for each test, so the shared frame loop is reset before
            // every test.
            FrameLoop.Reset();
        }

        [Fact]
        public void ACollapsedSectionShowsItsFirstGamesAndExpandsToAllOfThem()
        {
            var view = Object.Instantiate(Resources.Load<UnityCollapsableLayoutView>("Prefabs/MyTurnLayout"));
            var itemPrefab = new GameObject("GameItem").AddComponent<GameItem>();
            var shown = new List<string>();
            var presenter = new CollapsibleLayoutPresenterFactory().Create(view);
            FrameLoop.RunFrame();

            presenter.Setup(itemPrefab, new List<string> { "g1", "g2", "g3", "g4", "g5" },
                (item, game) => { item.Game = game; shown.Add(game); });
            presenter.Show();

            Assert.Equal(new[] { "g1", "g2", "g3", "g4", "g5" }, shown);
            // The callback saw all five games, yet only three items are under the view: collapsed,
            // the section keeps three visible and its label counts the rest, 5 - 3 = 2, shown as
            // "+2".
            Assert.Equal(new[] { "g1", "g2", "g3" }, VisibleGames(view));
            Assert.Equal("+2", Field<Text>(view, "hiddenItemsText").text);
            Assert.True(Field<Button>(view, "expandButton").gameObject.activeSelf);

            Field<Button>(view, "expandButton").onClick.Invoke();

            Assert.Equal(5, VisibleGames(view).Length);
            Assert.True(Field<Button>(view, "collapseButton").gameObject.activeSelf);
            Assert.False(Field<Button>(view, "expandButton").gameObject.activeSelf);

            Field<Button>(view, "collapseButton").onClick.Invoke();

            Assert.Equal(3, VisibleGames(view).Length);
        }

        [Fact]
        public void ASectionWithFewGamesHasNoBottomBar()
        {
            var view = Object.Instantiate(Resources.Load<UnityCollapsableLayoutView>("Prefabs/FinishedLayout"));
            var presenter = new CollapsibleLayoutPresenterFactory().Create(view);

            presenter.Setup(new GameObject("GameItem").AddComponent<GameItem>(), new List<string> { "g1", "g2" },
                (item, game) => item.Game = game);

            // With two games, fewer than the three seen above, both are visible and the bottom bar
            // is inactive; this test calls neither Show nor RunFrame.
            Assert.Equal(2, VisibleGames(view).Length);
            Assert.False(Field<GameObject>(view, "bottomBar").activeSelf);
        }

        private static string[] VisibleGames(UnityCollapsableLayoutView view)
        {
            // GetComponentsInChildren without the includeInactive flag skips inactive items, so
            // this lists only the games currently shown, in hierarchy order.
            return view.GetComponentsInChildren<GameItem>().Select(item => item.Game).ToArray();
        }

        /// <summary>
        /// Reads a non-public instance field of the view by name and casts it to T; with a wrong
        /// name GetField returns null and the GetValue call throws NullReferenceException.
        /// </summary>
        private static T Field<T>(UnityCollapsableLayoutView view, string name)
        {
            return (T) typeof(UnityCollapsableLayoutView)
                .GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(view);
        }

        /// <summary>
        /// Minimal item component: the setup callback stores its game here, and VisibleGames reads
        /// it back.
        /// </summary>
        public class GameItem : MonoBehaviour
        {
            public string Game;
        }
    }
}
