/*
 * Category carousel used for picking a bingo category. SpinToCategory plays a spin sound and
 * tweens the carousel's x position over 2.5 seconds with a circular ease-out. Each value is
 * wrapped into one carousel width so the strip appears to loop. Only after the last tween value
 * does it set the label to the text from translator.FindCategoryKey. The label is cleared every
 * time the widget is enabled.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Infrastructure;
using Garvotor.Sylania.Bingo.Presentation.Widgets;
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.UnityDelivery.Widgets
{
    public class UnityCategoryPickerWidget : MonoBehaviour, CategoryPickerWidget
    {
        [SerializeField]
        private TextMeshProUGUI categoryLabel;
        [SerializeField]
        private AudioClip carouselSpinSound;
        [SerializeField]
        private Transform carousel;
        
        private TranslatorAdapter translator;
        
        /// <summary>
        /// The range from -756 to 18 is exactly one carouselWidth (774), which is the span
        /// SnapCarouselPos wraps into.
        /// </summary>
        private const float maxCarouselPos = 18f;
        private const float minCarouselPos = -756f;
        private const float carouselWidth = 774f;

        private SoundPlayer soundPlayer;

        /// <summary>
        /// The six categories sit one sixth of the width (129) apart: Entertainment 18, Geography
        /// -111, Science -240, History -369, Sports -498, Arts -627.
        /// </summary>
        private readonly Dictionary<BingoCategory, float> categoriesPositions = new Dictionary<BingoCategory, float>
        {
            { BingoCategory.Entertainment, maxCarouselPos },
            { BingoCategory.Geography, maxCarouselPos - carouselWidth / 6 },
            { BingoCategory.Science, maxCarouselPos - 2 * carouselWidth / 6 },
            { BingoCategory.History, maxCarouselPos - 3 * carouselWidth / 6 },
            { BingoCategory.Sports, maxCarouselPos - 4 * carouselWidth / 6 },
            { BingoCategory.Arts, maxCarouselPos - 5 * carouselWidth / 6 }
        };

        private void Awake()
        {
            translator = BingoConfigurationProvider.GetTranslatorAdapter();
            soundPlayer = BingoConfigurationProvider.GetSoundPlayer();
        }

        private void OnEnable()
        {
            categoryLabel.text = string.Empty;
        }

        public IObservable<Unit> SpinToCategory(BingoCategory category)
        {            
            return SpinCarouselTo(category)
                .Do(_ => categoryLabel.text = translator.FindCategoryKey(category));
        }

        private IObservable<Unit> SpinCarouselTo(BingoCategory category)
        {
            soundPlayer.Play(carouselSpinSound);
            
            // The tween starts five widths to the right so the strip spins through about five
            // loops. For example, from 18 it starts at 3888.
            var fromX = carousel.localPosition.x + 5 * carouselWidth;
            var toX = categoriesPositions[category];

            // Last waits for the final tween value, so the returned observable emits once, when
            // the spin has ended.
            return RxTween.Make(fromX, toX, 2.5f, Easings.CircOut)
                .Do(x => carousel.localPosition = new Vector3(SnapCarouselPos(x), 0, 0))
                .Last()
                .AsUnitObservable();
        }

        private float SnapCarouselPos(float position)
        {
            // For example, 1000 maps to (1756 % 774) - 756 = -548. Targets already in range map to
            // themselves, so -111 stays -111 and the spin lands exactly.
            return (position - minCarouselPos) % carouselWidth + minCarouselPos;
        }
    }
}
