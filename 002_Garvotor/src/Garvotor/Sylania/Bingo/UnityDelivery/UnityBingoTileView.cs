/*
 * One tile of the bingo board. It shows the sprite for its category and an optional multiplier,
 * and drives an Animator through an integer "state" parameter and a "line" trigger. Initialize
 * sets the category and clears any recorded answer. EnableIfCategoryIs makes a tile clickable and
 * active only when its category matches the current one. ShowAsCorrect and ShowAsIncorrect record
 * the answer and return a timed observable that changes the state and completes afterwards.
 * OnEnable reapplies the recorded answer state, or Available when there is none.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Utilities.Rx;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Functional.Maybe;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class UnityBingoTileView : MonoBehaviour
    {
        /// <summary>
        /// These are values of the Animator's "state" integer, and the controller's transitions
        /// must use the same numbers.
        /// </summary>
        private const int AnimatorAvailable = 0;
        private const int AnimatorCorrect = 1;
        private const int AnimatorIncorrect = 2;
        private const int AnimatorActive = 3;
        private const int AnimatorInactive = 4;
        /// <summary>
        /// Both delays are in seconds and are used by the answer observables.
        /// </summary>
        private const float EndDelay = 0.5f;
        private const float StartDelay = 0.15f;
        
        private readonly int AnimatorStateKey = Animator.StringToHash("state");
        private readonly int AnimatorLineKey = Animator.StringToHash("line");
        
        /// <summary>
        /// Built in Awake from the serialized sprites. A category missing from it makes Initialize
        /// throw KeyNotFoundException.
        /// </summary>
        private Dictionary<BingoCategory, Sprite> categoriesTextures;

        [SerializeField]
        private Sprite history;
        [SerializeField]
        private Sprite geography;
        [SerializeField]
        private Sprite arts;
        [SerializeField]
        private Sprite sports;
        [SerializeField]
        private Sprite entertainment;
        [SerializeField]
        private Sprite science;
        [SerializeField]
        private Image avatar;
        [SerializeField]
        private TextMeshProUGUI multiplier;

        private Button button;
        private Animator animator;
        private BingoCategory tileCategory;

        /// <summary>
        /// Nothing until the tile is answered. Otherwise it holds true for correct and false for
        /// incorrect.
        /// </summary>
        private Maybe<bool> result;

        private void Awake()
        {
            // GetComponentInChildren searches this object as well as its children.
            button = GetComponentInChildren<Button>();
            animator = GetComponent<Animator>();
            categoriesTextures = new Dictionary<BingoCategory, Sprite>
            {
                { BingoCategory.History, history },
                { BingoCategory.Geography, geography },
                { BingoCategory.Arts, arts },
                { BingoCategory.Sports, sports },
                { BingoCategory.Entertainment, entertainment },
                { BingoCategory.Science, science }
            };
        }

        private void OnEnable()
        {
            result.Do(correct => SetAnimatorState(correct ? AnimatorCorrect : AnimatorIncorrect))
                .DoWhenAbsent(() => SetAnimatorState(AnimatorAvailable));
        }

        public void Initialize(BingoCategory category)
        {
            tileCategory = category;
            // Relies on the dictionary built in Awake, so Initialize must run after Awake.
            avatar.sprite = categoriesTextures[category];
            result = Maybe<bool>.Nothing;
            SetAnimatorState(AnimatorAvailable);
        }

        public void EnableIfCategoryIs(BingoCategory currentGameCategory)
        {
            var enable = currentGameCategory == tileCategory;
            button.enabled = enable;
            // For example, on a History tile, current category History enables the button with
            // state 3, and Sports disables it with state 4.
            SetAnimatorState(enable ? AnimatorActive : AnimatorInactive);
        }

        public void DisableClick()
        {
            button.enabled = false;
        }

        public void SetMultiplier(int value)
        {
            // For example, 3 shows "x3", while 1, 0 or a negative value shows nothing.
            multiplier.text = value > 1 ? "x" + value : string.Empty;
        }

        public IObservable<Unit> ShowAsCorrect()
        {
            // The answer is recorded immediately, before any subscription or delay, so a re-enable
            // during the delay already shows it.
            result = true.ToMaybe();
            
            // Timer waits 0.15 s and then sets the state. Delay holds its single emission for
            // another 0.5 s, so subscribers get Unit about 0.65 s after subscribing.
            return Observable
                .Timer(TimeSpan.FromSeconds(StartDelay))
                .Do(_ => SetAnimatorState(AnimatorCorrect))
                .Delay(TimeSpan.FromSeconds(EndDelay))
                .AsUnitObservable();
        }
        
        public IObservable<Unit> ShowAsIncorrect()
        {
            result = false.ToMaybe();
            
            return Observable
                .Timer(TimeSpan.FromSeconds(StartDelay))
                .Do(_ => SetAnimatorState(AnimatorIncorrect))
                .Delay(TimeSpan.FromSeconds(EndDelay))
                .AsUnitObservable();
        }

        private void SetAnimatorState(int state)
        {
            animator.SetInteger(AnimatorStateKey, state);
        }

        public void TriggerLineAnimation()
        {
            // The line trigger is independent of the state integer and fires its animation once.
            animator.SetTrigger(AnimatorLineKey);
        }
    }
}
