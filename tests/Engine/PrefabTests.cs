/*
 * Checks how prefabs behave. It covers what a copy made from a Resources prefab keeps, a copy's
 * first-frame start logic, a scene load that destroys plain objects, a copy binding its own
 * children, and a plugin screen activating. FrameLoop is reset before every test, so frame counts
 * start fresh.
 */
using System.Reflection;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.YoutubePlayer;
using Quadevel.Presentation.Views;
using Recyclers.Infraestructure.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using UsersRanking.Presentation;
using Xunit;

namespace Tests.Engine
{
    public class PrefabTests
    {
        public PrefabTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void InstantiatedCopyKeepsSerializedFieldsAndStartsBeforeItsFirstUpdate()
        {
            // The private serialized fields are set on the loaded prefab itself, so the copy can
            // only have them by copying serialized state.
            var prefab = Resources.Load<OnAspectRatio>("Widgets/OnAspectRatio");
            SetSerialized(prefab, "width", 16);
            SetSerialized(prefab, "height", 9);
            SetSerialized(prefab, "action", OnAspectRatio.AspectAction.ShowOnMoreWide);
            var parent = new GameObject("Board").transform;

            var copy = new GameObjectFactory().CreateAndGetComponentWithParent<OnAspectRatio>(prefab, parent);

            Assert.Same(parent, copy.transform.parent);
            // A copy's name gets the "(Clone)" suffix.
            Assert.Equal("OnAspectRatio(Clone)", copy.name);
            // The copy stays active until its first frame. Its start logic then deactivates it for
            // the 16:9 ShowOnMoreWide settings, while the prefab itself stays active.
            Assert.True(copy.gameObject.activeSelf);
            FrameLoop.RunFrame();
            Assert.False(copy.gameObject.activeSelf);
            Assert.True(prefab.gameObject.activeSelf);
        }

        [Fact]
        public void PlaceholderPrefabHasBlankNamedAssetsAndSurvivesSceneLoadsWhenKept()
        {
            var emojis = Object.Instantiate(Resources.Load<EmojisLoaderService>("Prefabs/EmojisLoader"));
            var other = new GameObject("Screen");

            // The placeholder's texture carries the generic name "Texture", and the loader knows
            // no emoji.
            Assert.Equal("Texture", emojis.Texture.name);
            Assert.False(emojis.HasEmoji("smile"));

            // Loading "Main" destroys the plain Screen object, but the loader copy survives.
            SceneManager.LoadScene("Main");
            Assert.True(other == null);
            Assert.True(emojis != null);
        }

        [Fact]
        public void CopyOfAPlaceholderDrivesItsOwnChildrenFoundByFieldName()
        {
            var prefab = Resources.Load<SpinnerController>("Prefabs/Spinner");
            var canvas = new GameObject("Canvas", typeof(Canvas)).transform;
            // The spinner is the Canvas's first child, and Home is added after it at index 1.
            var spinner = Object.Instantiate(prefab, canvas);
            new GameObject("Home").transform.SetParent(canvas);

            spinner.ShowAndBlockScreen();

            // The Container field points at the copy's own child named Container, not at the
            // prefab's.
            Assert.Same(spinner.transform.Find("Container").gameObject, spinner.Container);
            Assert.True(spinner.Container.activeSelf);
            Assert.True(spinner.IsShown());
            // Showing moves the spinner to the last sibling index, 1, in front of Home.
            Assert.Equal(1, spinner.transform.GetSiblingIndex());
            Assert.NotSame(prefab.Container, spinner.Container);

            spinner.Hide();
            // Hiding takes effect between frame 6 and frame 7 after the call. BlockScreen stays
            // active, and the spinner returns to index 0.
            FrameLoop.RunFrames(5);
            Assert.True(spinner.IsShown());
            FrameLoop.RunFrames(2);
            Assert.False(spinner.IsShown());
            Assert.True(spinner.BlockScreen.activeSelf);
            Assert.Equal(0, spinner.transform.GetSiblingIndex());
        }

        [Fact]
        public void APluginScriptInAPlaceholderHasItsSerializedFieldsLikeTheGamesOwn()
        {
            var screen = Object.Instantiate(Resources.Load<YoutubePlayerScreen>("Prefabs/FullscreenYoutubePlayer"));

            // The player screen copy starts inactive, and Play activates it by the next frame.
            Assert.False(screen.gameObject.activeSelf);
            screen.Play("http://127.0.0.1/video", (_, __) => { });
            FrameLoop.RunFrame();
            Assert.True(screen.gameObject.activeSelf);
        }

        /// <summary>
        /// Writes a private instance field by reflection. A wrong field name makes GetField return
        /// null, so SetValue throws NullReferenceException.
        /// </summary>
        private static void SetSerialized(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
