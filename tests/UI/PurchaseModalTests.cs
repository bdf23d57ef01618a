using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.Presentation.Modal;
using Garvotor.Translation;
using Player;
using UnityEngine;
using Xunit;

namespace Tests.UI
{
    /// <summary>
    /// The purchase modal as the shop shows it: the presenter fills the widget, and a touch on its OK button,
    /// sent through the UI stand-in's pointer events, reaches the action the presenter was given.
    /// </summary>
    public class PurchaseModalTests
    {
        private const string OkButtonPath = "Canvas/PurchaseModal(Clone)/okButton";

        private readonly PurchaseModalWidget widget;
        private readonly PurchaseModalPresenter presenter;

        public PurchaseModalTests()
        {
            FrameLoop.Reset();
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            widget = UnityEngine.Object.Instantiate(Resources.Load<PurchaseModalWidget>("Prefabs/PurchaseModal"), canvas.transform);
            presenter = new PurchaseModalPresenter(widget, new KeyTranslator());
        }

        [Fact]
        public void OkButtonTouchRunsThePresentersActionOnceAndHidesTheModal()
        {
            var confirmed = 0;
            Assert.Null(ScreenCommands.Find(OkButtonPath));

            presenter.PresentPurchaseConfirmed(() => confirmed++);

            Assert.Contains(OkButtonPath + " [button]", ScreenCommands.Describe());
            Assert.Contains("Canvas/PurchaseModal(Clone)/text \"TID_purchase_successful\"", ScreenCommands.Describe());
            Assert.NotNull(ScreenCommands.Touch(OkButtonPath));
            Assert.Equal(1, confirmed);
            Assert.False(widget.gameObject.activeSelf);
            Assert.Null(ScreenCommands.Touch(OkButtonPath));
            Assert.Equal(1, confirmed);
        }

        [Fact]
        public void OkButtonTakesNoTouchWhileNotInteractable()
        {
            var confirmed = 0;
            presenter.PresentPurchaseConfirmed(() => confirmed++);
            var okButton = ScreenCommands.Find(OkButtonPath).GetComponent<UnityEngine.UI.Button>();
            okButton.interactable = false;

            ScreenCommands.Touch(OkButtonPath);

            Assert.Equal(0, confirmed);
            Assert.True(widget.gameObject.activeSelf);
        }

        /// <summary>A translator that answers each key with itself, so the test reads which text was asked for.</summary>
        private sealed class KeyTranslator : Translator
        {
            public event Action<string> OnKeyNotFound = key => { };

            public string Translate(string key)
            {
                return key;
            }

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
