using System.Collections.Generic;
using Garvotor.Sylania.Loader.Infraestructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.YoutubePlayer;
using Garvotor.YoutubePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The YouTube player screen as the start wires it: made at start-up under the canvas, hidden, and reached
    /// through the YouTube player navigator (the news feed's way in). It shows and plays the link it is given; its
    /// stop button hands the caller where the video stopped.
    /// </summary>
    public class YoutubePlayerTests
    {
        private const string Link = "https://www.youtube.com/watch?v=episode1";

        [Fact]
        public void TheScreenPlaysTheLinkItIsGivenAndStopsOnItsStopButton()
        {
            FrameLoop.Reset();
            var canvas = new GameObject("Canvas", typeof(Canvas)).transform;
            var spinner = Object.Instantiate(Resources.Load<ForegroundSpinnerLoaderView>("ForegroundSpinnerLoaderView"), canvas);
            var navigator = new Navigator(new ModuleLoader(spinner), canvas, new PrefabsMapper());
            var screen = Object.Instantiate(Resources.Load<YoutubePlayerScreen>("Prefabs/" + PrefabsMapper.GetName<YoutubePlayerScreen>()), canvas);
            navigator.HideableContext = new ConstructionHideableContext(new List<Hideable> { new YoutubePlayerPresenter(screen) });
            var stops = new List<double[]>();
            Assert.False(screen.gameObject.activeSelf);

            new YoutubePlayerNavigator(navigator).OnPlayYoutubeVideo(Link, (time, duration) => stops.Add(new[] { time, duration }));
            FrameLoop.RunFrame();

            var video = screen.GetComponentInChildren<global::YoutubePlayer>().videoPlayer;
            Assert.True(screen.gameObject.activeSelf);
            Assert.Equal(Link, video.url);
            Assert.True(video.isPlaying);
            Assert.True(screen.GetComponentInChildren<RawImage>().gameObject.activeSelf);

            Assert.NotNull(Player.ScreenCommands.Touch("Canvas/FullscreenYoutubePlayer(Clone)/stopButton"));

            Assert.False(video.isPlaying);
            Assert.Single(stops);
            Assert.Null(screen.GetComponentInChildren<RawImage>());
        }
    }
}
