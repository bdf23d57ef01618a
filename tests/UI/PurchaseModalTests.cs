/*
 * Builds a canvas, a spinner-backed Navigator and a ShopNavigator, then opens the purchase-success
 * modal through OnPurchaseSuccessful. ScreenCommands finds, describes and touches UI elements by
 * hierarchy path. Every prefab name resolves to the purchase modal, and the translator returns
 * keys unchanged. Because of that, the test reads the raw text key and can count how often the OK
 * action runs. One test checks that a touch runs the action once and closes the modal; the other
 * checks that a button made non-interactable takes no touch.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Loader.Infraestructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Translation;
using Player;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.UI
{
    /// <summary>
    /// The purchase modal as the shop shows it: the shop navigator opens it over the screen, its presenter fills
    /// it, and a touch on its OK button, sent through the UI stand-in's pointer events, reaches the action the
    /// navigator was given.
    /// </summary>
    public class PurchaseModalTests
    {
        private const string ModalPath = "Canvas/PurchaseModal(Clone)";
        /// <summary>
        /// Paths follow the clone names Unity gives instantiated prefabs under the Canvas object.
        /// </summary>
        private const string OkButtonPath = ModalPath + "/okButton";

        private readonly ShopNavigator shopNavigator;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own canvas, navigator
        /// and modal.
        /// </summary>
        public PurchaseModalTests()
        {
            FrameLoop.Reset();
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            var spinner = UnityEngine.Object.Instantiate(
                Resources.Load<ForegroundSpinnerLoaderView>("ForegroundSpinnerLoaderView"), canvas.transform);
            // The translator is installed before the navigator exists, so the modal's text already
            // comes out as its key.
            ShopConfigurationProvider.SetTranslator(new KeyTranslator());
            var navigator = new Navigator(new ModuleLoader(spinner), canvas.transform, new Prefabs());
            // An empty hideable list gives the navigator a context in which opening the modal has
            // nothing else to hide.
            navigator.HideableContext = new ConstructionHideableContext(new List<Hideable>());
            shopNavigator = new ShopNavigator(navigator);
        }

        [Fact]
        public void OkButtonTouchRunsThePresentersActionOnceAndHidesTheModal()
        {
            var confirmed = 0;
            Assert.Null(ScreenCommands.Find(OkButtonPath));

            shopNavigator.OnPurchaseSuccessful(() => confirmed++);

            Assert.Contains(OkButtonPath + " [button]", ScreenCommands.Describe());
            Assert.Contains(ModalPath + "/text \"TID_purchase_successful\"", ScreenCommands.Describe());
            // A touch that lands returns non-null, and it runs the action once and closes the
            // modal.
            Assert.NotNull(ScreenCommands.Touch(OkButtonPath));
            Assert.Equal(1, confirmed);
            Assert.Null(ScreenCommands.Find(ModalPath));
            // With the modal gone the path no longer resolves, so the touch returns null and the
            // count stays at 1.
            Assert.Null(ScreenCommands.Touch(OkButtonPath));
            Assert.Equal(1, confirmed);
        }

        [Fact]
        public void OkButtonTakesNoTouchWhileNotInteractable()
        {
            var confirmed = 0;
            shopNavigator.OnPurchaseSuccessful(() => confirmed++);
            var okButton = ScreenCommands.Find(OkButtonPath).GetComponent<UnityEngine.UI.Button>();
            // Turning interactable off after the modal is open means the touch below reaches a
            // button that refuses it: confirmed stays 0 and the modal stays open.
            okButton.interactable = false;

            ScreenCommands.Touch(OkButtonPath);

            Assert.Equal(0, confirmed);
            Assert.NotNull(ScreenCommands.Find(ModalPath));
        }

        /// <summary>Every view is made from the placeholder prefab the engine stand-in gives for its name.</summary>
        private sealed class Prefabs : IPrefabsMapper
        {
            /// <summary>
            /// Any view type resolves to the same path, so whatever the navigator asks for is built
            /// from the purchase modal prefab.
            /// </summary>
            public string GetName<T>() where T : class
            {
                return "Prefabs/PurchaseModal";
            }

            public void RegisterPrefabs(Map<Type, string> values)
            {
            }
        }

        /// <summary>A translator that answers each key with itself, so the test reads which text was asked for.</summary>
        private sealed class KeyTranslator : Translator
        {
            /// <summary>
            /// Starts with a no-op handler, so the event never holds null.
            /// </summary>
            public event Action<string> OnKeyNotFound = key => { };

            public string Translate(string key)
            {
                return key;
            }

            /// <summary>
            /// Replacements are ignored, so any assertion on the shown text compares against the
            /// bare key.
            /// </summary>
            public string TranslateByPosition(string key, params object[] replacements)
            {
                return key;
            }

            public string TranslateByName(string key, Map<string, object> replacements)
            {
                return key;
            }

            public string TranslateByName(string key, MixedParams mixedParams)
            {
                return key;
            }

            public string TranslateSingularOrPlural(string key, int value)
            {
                return key;
            }
        }
    }
}
