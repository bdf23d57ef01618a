/*
 * Opens the language selection popup through its presenter and works its buttons. The prefab is
 * loaded from Resources and, when its language items are empty, filled by reflection with an
 * English and a Spanish item. Each test points the preferences at a fresh temporary folder, so no
 * saved language carries over between tests. One test picks Spanish and accepts; the other picks
 * Spanish, closes, reopens and accepts, and expects English to be saved.
 */
using System;
using System.IO;
using System.Reflection;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Modals;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Accounts
{
    public class GameLanguageTests
    {
        [Fact]
        public void ThePlayerPicksSpanishAndAcceptsAndTheGameLanguageIsSpanish()
        {
            var folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            var modalPrefab = Resources.Load<UnityLanguageSelectionModal>("Prefabs/LanguageSelectionPopup");
            if (Get(modalPrefab, "languageItems") == null || ((Array) Get(modalPrefab, "languageItems")).Length == 0)
            {
                // The popup's prefab as the project holds it: one button per language.
                Set(modalPrefab, "languageItems", new[] { Item(modalPrefab, "en"), Item(modalPrefab, "es") });
            }
            var presenter = new LanguageSelectionModalPresenter(
                new LazyInit<UnityLanguageSelectionModal>(prefab => UnityEngine.Object.Instantiate(prefab)),
                new UnityGameLanguageService(new UnityApplicationLanguage()));

            presenter.Present();
            // Thirty frames give the popup time to be created and shown before the test looks for
            // it.
            FrameLoop.RunFrames(30);
            var modal = (UnityLanguageSelectionModal) presenter.GetView();
            var items = modal.GetComponentsInChildren<LanguageItem>(true);
            Assert.True(modal.gameObject.activeSelf);
            // Index 1 is the second item, the Spanish one when the items were filled here.
            Assert.Equal("Español", items[1].GetComponentInChildren<Text>(true).text);
            items[1].GetComponent<Button>().onClick.Invoke();
            ((Button) Get(modal, "acceptButton")).onClick.Invoke();
            FrameLoop.RunFrames(30);

            // A fresh service reads the language back, so the assert checks what was saved, not
            // what the popup holds.
            Assert.Equal("es", new UnityGameLanguageService(new UnityApplicationLanguage()).GetGameLanguage());
            Assert.False(modal.gameObject.activeSelf);
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
        }

        [Fact]
        public void APickClosedWithoutAcceptingIsNotSavedWhenThePlayerReopensAndAccepts()
        {
            var folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
            var modalPrefab = Resources.Load<UnityLanguageSelectionModal>("Prefabs/LanguageSelectionPopup");
            if (Get(modalPrefab, "languageItems") == null || ((Array) Get(modalPrefab, "languageItems")).Length == 0)
            {
                Set(modalPrefab, "languageItems", new[] { Item(modalPrefab, "en"), Item(modalPrefab, "es") });
            }
            var presenter = new LanguageSelectionModalPresenter(
                new LazyInit<UnityLanguageSelectionModal>(prefab => UnityEngine.Object.Instantiate(prefab)),
                new UnityGameLanguageService(new UnityApplicationLanguage()));

            presenter.Present();
            FrameLoop.RunFrames(30);
            var modal = (UnityLanguageSelectionModal) presenter.GetView();
            modal.GetComponentsInChildren<LanguageItem>(true)[1].GetComponent<Button>().onClick.Invoke();
            ((Button) Get(modal, "closeButton")).onClick.Invoke();
            FrameLoop.RunFrames(30);
            // The test keeps the modal from the first GetView, so it expects this second Present
            // to show that same instance before accept is pressed.
            presenter.Present();
            FrameLoop.RunFrames(30);
            ((Button) Get(modal, "acceptButton")).onClick.Invoke();
            FrameLoop.RunFrames(30);

            Assert.Equal("en", new UnityGameLanguageService(new UnityApplicationLanguage()).GetGameLanguage());
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
        }

        private static LanguageItem Item(Component modal, string code)
        {
            // Adds a Button to the loaded item, sets its private languageCode and parents it under
            // the modal without keeping its world position, so both clicks and
            // GetComponentsInChildren reach it.
            var item = Resources.Load<LanguageItem>("Prefabs/LanguageItem-" + code);
            item.gameObject.AddComponent<Button>();
            Set(item, "languageCode", code);
            item.transform.SetParent(modal.transform, false);
            return item;
        }

        /// <summary>
        /// Reads a private instance field; a name that does not exist makes GetField return null
        /// and the call throw NullReferenceException, and Set below behaves the same way.
        /// </summary>
        private static object Get(object target, string field) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
