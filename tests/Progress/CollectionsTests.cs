using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Home.Presentation.Navigation;
using Garvotor.Sylania.Loader.Infraestructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Missions.Presentation.Navigation;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Progress.Infrastructure;
using Garvotor.Sylania.Progress.Presentation.Screen;
using Garvotor.Sylania.Progress.Presentation.Widget;
using Garvotor.Sylania.Progress.UnityDelivery.Modals;
using Garvotor.Sylania.Progress.UnityDelivery.Screen;
using Garvotor.Sylania.Progress.UnityDelivery.Widget;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll;
using Tests.Accounts;
using Tests.Shell;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Progress
{
    /// <summary>
    /// The collections screen as Context joins it (CollectionsPresenter over the lazy screen, the recycler and
    /// CollectionItemPresenter, the character modal), opened as the progress widget opens it once a stage is unlocked
    /// (HomeNavigator.OnNewCollectionUnlocked).
    /// </summary>
    public class CollectionsTests : IDisposable
    {
        private const string Progress = "{\"level\":8,\"points\":0,\"stage\":{\"number\":2,\"levels\":[{\"level\":7,\"points\":0}," +
            "{\"level\":8,\"points\":5}]},\"stages\":[{\"number\":1,\"rewards\":[]},{\"number\":2,\"rewards\":[{\"type\":\"gold\"," +
            "\"quantity\":100}]},{\"number\":3,\"rewards\":[{\"type\":\"lives\",\"quantity\":5}]}]}";

        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly LocalHttpServer server = new LocalHttpServer();

        public CollectionsTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void EachStageIsARowWithThePlayersNewOneUnlockingWithItsRewardsAndTheNextLocked()
        {
            var rows = OpenCollections().GetComponentsInChildren<UnityCollectionItem>().ToList();

            Assert.Equal(new[] { "1", "2", "3" }, rows.Select(row => Text(row, "title")));
            Assert.Equal("7 - 12", Text(rows[1], "levels"));
            Assert.False(rows[0].transform.Find("locked").gameObject.activeSelf);
            Assert.True(rows[1].transform.Find("unlockEffect").gameObject.activeSelf);
            Assert.Equal("gold\n", Text(rows[1], "rewards"));
            Assert.True(rows[2].transform.Find("locked").gameObject.activeSelf);
        }

        /// <summary>
        /// Touching a character the player has reached shows it big in the character modal; closing the modal hides it.
        /// </summary>
        [Fact]
        public void AReachedCharacterTouchedShowsItBigUntilClosed()
        {
            var canvas = OpenCollections();
            var stage2 = canvas.GetComponentsInChildren<UnityCollectionItem>()[1];

            stage2.transform.Find("character2/button").GetComponent<Button>().onClick.Invoke();

            var modal = canvas.GetComponentInChildren<ProgressCharacterModal>();
            var image = modal.transform.Find("characterImage").GetComponent<RawImage>();
            Assert.Equal(Color.white, image.color);
            Assert.NotNull(image.texture);

            modal.transform.Find("closeButton").GetComponent<Button>().onClick.Invoke();

            Assert.False(modal.gameObject.activeSelf);
        }

        private Transform OpenCollections()
        {
            server.Reply(200, Progress);
            var errors = new Subject<Exception>();
            var gateway = new HttpProgressGateway(new UserUrl(server.BaseUrl + "/users/7"), new UnityHttpGateway(new UnitySessionStore()), null);
            UserProgress progress = null;
            new RetrieveUserProgressWithCache(gateway, new ProgressPresenterService(new LocalProgressRepository()), errors)
                .Execute().Subscribe(value => progress = value);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(10));
            var canvas = new GameObject("Canvas", typeof(Canvas)).transform;
            var spinner = UnityEngine.Object.Instantiate(Resources.Load<ForegroundSpinnerLoaderView>("ForegroundSpinnerLoaderView"), canvas);
            var navigator = new Navigator(new ModuleLoader(spinner), canvas, new PrefabsMapper());
            var metrics = new Metrics("key", new LoggedPlayer(7, "ana"));
            var images = new Images();
            var characterModal = new LazyInit<ProgressCharacterModal>(prefab => UnityEngine.Object.Instantiate(prefab, canvas),
                modal => modal.Setup(images));
            var collections = new CollectionsPresenter(
                new LazyInit<UnityCollectionsView>(prefab => UnityEngine.Object.Instantiate(prefab, canvas)),
                new CollectionItemPresenter(images, characterModal),
                new MainNavigator(navigator), new RecyclerScrollPresenterFactory(), new RetrieveStages(gateway, errors), metrics, spinner);
            navigator.HideableContext = new ConstructionHideableContext(new List<Hideable> { collections });

            new HomeNavigator(navigator, metrics, null).OnNewCollectionUnlocked(progress);
            FrameLoop.RunFrames(90);
            return canvas;
        }

        private static string Text(Component row, string path)
        {
            return row.transform.Find(path).GetComponent<TextMeshProUGUI>().text;
        }

        public void Dispose()
        {
            server.Dispose();
            FrameLoop.Reset();
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The characters' pictures, already at hand (the game downloads them per stage).</summary>
        private sealed class Images : ImageProvider
        {
            public IProgressTexture GetSmallTexture(int levelNumber) => new ProgressTexture(new Texture2D(8, 8));
            public IProgressTexture GetBigTexture(int levelNumber) => new ProgressTexture(new Texture2D(8, 8));
            public bool HasStage(int stageNumber) => true;
        }

        private sealed class UserUrl : UrlResolver
        {
            private readonly string url;

            public UserUrl(string url)
            {
                this.url = url;
            }

            public string BaseUrl => url;
            public string UserBaseUrl() => url;
            public string GameBaseUrl() => url;
            public string GameBaseUrl(long gameId) => url;
            public string GameV3BaseUrl() => url;
            public string GameV4BaseUrl() => url;
            public string GameV3BaseUrl(long gameId) => url;
            public string GameV4BaseUrl(long gameId) => url;
        }
    }
}
