/*
 * The test builds a canvas, a spinner loaded from Resources and a Navigator whose PrefabsMapper
 * picks the popup prefab. It registers a key-echoing translator and a recording minishop factory
 * in DependencyProvider, then asks ClassicModeNavigator for the character selection popup with
 * Science and Sports as the categories. Arts is not in that list, so it is expected to show a
 * check mark and a disabled button. Touching Science is expected to show the minishop for a crown
 * question and enable Play. Play then hands Science to the callback and closes the popup.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.ClassicMode.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.Infraestructure;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Minishop.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.ClassicMode
{
    /// <summary>
    /// The character picker as the board opens it once the crown is won: the classic mode navigator shows the prefab
    /// the prefabs mapper names, its presenter (made in the view's Awake by the provider) offers only the characters
    /// still to win, a chosen character shows the minishop for its crown question, and Play hands it back.
    /// </summary>
    public class CharacterPickerTests
    {
        /// <summary>
        /// This is the path prefix ScreenCommands uses to reach elements of the popup instance
        /// under the canvas.
        /// </summary>
        private const string Modal = "Canvas/CharacterSelectorPopUp(Clone)/";

        [Fact]
        public void OnlyTheCharactersStillToWinCanBePickedAndPlayHandsThePickedOneBack()
        {
            FrameLoop.Reset();
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            // The spinner is instantiated under the canvas and given to the ModuleLoader the
            // navigator loads screens through.
            var spinner = UnityEngine.Object.Instantiate(
                Resources.Load<ForegroundSpinnerLoaderView>("ForegroundSpinnerLoaderView"), canvas.transform);
            var navigator = new Navigator(new ModuleLoader(spinner), canvas.transform, new PrefabsMapper());
            navigator.HideableContext = new ConstructionHideableContext(new List<Hideable>());
            var minishops = new Minishops();
            // Both registrations must be in place before the navigation call below, since they are
            // read when the popup is built.
            DependencyProvider.Set<Translator>(new KeyTranslator());
            DependencyProvider.Set<MinishopWidgetPresenterFactory>(minishops);
            var picked = new List<Category>();

            // The bundle's list holds the categories that can still be picked, and picked.Add is
            // the callback Play hands the choice to.
            new ClassicModeNavigator(navigator, null).NavigateToCharacterSelectionPopup(
                new CharacterSelectionBundle(new List<Category> { Category.Science, Category.Sports }, picked.Add));
            // Two frames let the popup load and run its setup before it is inspected.
            FrameLoop.RunFrames(2);

            Assert.False(ScreenCommands.Find(Modal + "Arts/button").GetComponent<Button>().interactable);
            Assert.NotNull(ScreenCommands.Find(Modal + "Arts/checkIcon"));
            Assert.Null(ScreenCommands.Find(Modal + "Science/checkIcon"));
            Assert.False(ScreenCommands.Find(Modal + "playButton").GetComponent<Button>().interactable);
            // Touching the disabled Arts button is expected to have no effect, so ShownFor below
            // holds only Science.
            ScreenCommands.Touch(Modal + "Arts/button");
            ScreenCommands.Touch(Modal + "Science/button");
            Assert.Equal(new[] { Category.Science }, minishops.ShownFor);
            Assert.True(ScreenCommands.Find(Modal + "playButton").GetComponent<Button>().interactable);
            ScreenCommands.Touch(Modal + "playButton");
            // A second lets the popup close. Afterwards its Play button can no longer be found.
            FrameLoop.RunSeconds(1);

            Assert.Equal(new[] { Category.Science }, picked);
            Assert.Null(ScreenCommands.Find(Modal + "playButton"));
        }

        private sealed class Minishops : MinishopWidgetPresenterFactory
        {
            public readonly List<Category> ShownFor = new List<Category>();

            /// <summary>
            /// Each presenter made here shares the same ShownFor list, so the test sees every crown
            /// question presentation.
            /// </summary>
            public override MinishopWidgetPresenter Create(MinishopWidget view)
            {
                return new Minishop(ShownFor);
            }
        }

        private sealed class Minishop : MinishopWidgetPresenter
        {
            private readonly List<Category> shownFor;

            public Minishop(List<Category> shownFor)
            {
                this.shownFor = shownFor;
            }

            public override void PresentForClassicMode(bool isPresentedFromCrownQuestion, Category category)
            {
                // Only presentations made from a crown question are recorded. Others are ignored.
                if (isPresentedFromCrownQuestion)
                {
                    shownFor.Add(category);
                }
            }
        }

        private sealed class KeyTranslator : Translator
        {
            /// <summary>
            /// The event starts with an empty handler so raising it never finds it null. Every
            /// method returns its key, so shown texts equal their keys.
            /// </summary>
            public event Action<string> OnKeyNotFound = key => { };
            public string Translate(string key) { return key; }
            public string TranslateByPosition(string key, params object[] replacements) { return key; }
            public string TranslateByName(string key, Map<string, object> replacements) { return key; }
            public string TranslateByName(string key, MixedParams mixedParams) { return key; }
            public string TranslateSingularOrPlural(string key, int value) { return key; }
        }
    }
}
