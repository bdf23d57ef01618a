/*
 * Implements the roulette screen in Unity. Both spin buttons raise OnSpin and the cancel button
 * raises OnCancel. Show places the rewards at random among the seven wheel positions, fills in
 * their labels and icons, and picks the free or video button and texts. StartSpinning locks the
 * buttons and starts the wheel. FinishSpinning finds the wheel position holding the reward's Slot,
 * waits for the wheel to land there, pulses that slot and adds a half-second delay. rouletteSlots
 * links Show and FinishSpinning, so Show must come first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.UnityDelivery.Widgets;
using Garvotor.Sylania.RewardRoulette.Core.Domain;
using Garvotor.Translation;
using Garvotor.UnityTranslationClient;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Button;
using Random = System.Random;

namespace Garvotor.Sylania.RewardRoulette.UnityDelivery
{
    public class UnityRewardRouletteView : MonoBehaviour, RewardRouletteView
    {
        [SerializeField] private ParameterizedLocalizedTextMeshPro title;
        [SerializeField] private ParameterizedLocalizedTextMeshPro info;
        [SerializeField] private Button freeSpinButton;
        [SerializeField] private Button videoSpinButton;
        [SerializeField] private Button cancelButton;
        [SerializeField] private RewardRoulette roulette;
        [SerializeField] private AudioClip spinSound;
        [SerializeField] private RewardSlot[] rewardSlots;
        [SerializeField] private CoinImages[] coinImages;

        private SoundPlayer soundPlayer;
        /// <summary>
        /// Maps a wheel position to the reward placed there. The reward's own Slot is what spin
        /// results refer to.
        /// </summary>
        private Dictionary<int, Reward> rouletteSlots;

        public event Action OnSpin;
        public event Action OnCancel;

        public void Setup(SoundPlayer soundPlayer)
        {
            this.soundPlayer = soundPlayer;
            roulette.Setup(soundPlayer);
        }

        private void Awake()
        {
            // Free and video buttons raise the same event; the presenter decides whether an ad
            // runs first.
            freeSpinButton.onClick.AddListener(() => OnSpin());
            videoSpinButton.onClick.AddListener(() => OnSpin());
            cancelButton.onClick.AddListener(() => OnCancel());
            // Hidden until the presenter calls Show.
            Hide();
        }

        public virtual void Show(IEnumerable<Reward> rewards, bool isVideo)
        {
            rouletteSlots = GetShuffledRouletteSlots(rewards);
            UpdateSlotsInRoulette();
            freeSpinButton.gameObject.SetActive(!isVideo);
            videoSpinButton.gameObject.SetActive(isVideo);
            // The mode parameter switches the title and info texts between their free and video
            // variants.
            title.RefreshWith(MixedParamsBuilder.NewInstance()
                .SetNamedValue("mode", isVideo ? "_02" : string.Empty).Build());
            info.RefreshWith(MixedParamsBuilder.NewInstance()
                .SetNamedValue("mode", isVideo ? "video_txt_02" : "free_txt").Build());
            // Re-enables the buttons that StartSpinning disabled on a previous spin.
            SetButtonsInteractable(true);
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void StartSpinning()
        {
            soundPlayer.Play(spinSound);
            SetButtonsInteractable(false);
            roulette.StartSpinning();
        }

        public virtual IObservable<Unit> FinishSpinning(int rewardSlot)
        {
            var rouletteSlot = GetRouletteSlotForRewardSlot(rewardSlot);
            return roulette
                .FinishSpinning(rouletteSlot)
                .Do(_ => GetAnimationForSlot(rouletteSlot).Play().Subscribe())
                .Delay(TimeSpan.FromSeconds(0.5));
        }

        private ScaleTweener GetAnimationForSlot(int rouletteSlot)
        {
            return rewardSlots[rouletteSlot].animation;
        }

        private void SetButtonsInteractable(bool interactable)
        {
            freeSpinButton.interactable = interactable;
            videoSpinButton.interactable = interactable;
            cancelButton.interactable = interactable;
        }

        private Dictionary<int, Reward> GetShuffledRouletteSlots(IEnumerable<Reward> rewards)
        {
            var slots = new Dictionary<int, Reward>();
            var rng = new Random();
            // Seven positions, matching SlotCount on the wheel, so at most seven rewards can be
            // placed.
            var availableSlots = new List<int> {0, 1, 2, 3, 4, 5, 6};
            foreach (var reward in rewards)
            {
                // Draws a position without replacement, so each reward gets a different position.
                var idx = rng.Next(availableSlots.Count);
                var slot = availableSlots[idx];
                slots[slot] = reward;
                availableSlots.Remove(slot);
            }

            return slots;
        }

        private int GetRouletteSlotForRewardSlot(int rewardSlot)
        {
            // Linear search by the reward's Slot. It throws IndexOutOfRangeException when no shown
            // reward has that slot.
            foreach (var key in rouletteSlots.Keys)
            {
                if (rouletteSlots[key].Slot == rewardSlot)
                {
                    return key;
                }
            }

            throw new IndexOutOfRangeException();
        }

        private void UpdateSlotsInRoulette()
        {
            // Writes each placed reward's quantity text and icon into the wheel slot at its
            // position.
            for (var i = 0; i < rouletteSlots.Count; i++)
            {
                var quantity = rouletteSlots[i].Quantity;
                rewardSlots[i].quantity.text = quantity.ToString();
                rewardSlots[i].image.sprite = GetSpriteForQuantity(quantity);
                rewardSlots[i].image.SetNativeSize();
            }
        }

        private Sprite GetSpriteForQuantity(int quantity)
        {
            // Picks the largest configured quantity that does not exceed the reward's quantity.
            // Example: images for 10, 50 and 100 with quantity 75 give the 50 sprite. Quantity 5
            // gives null.
            var bestQuantity = -1;
            Sprite bestSprite = null;
            foreach (var coinImage in coinImages)
            {
                if (coinImage.quantity <= quantity && coinImage.quantity > bestQuantity)
                {
                    bestQuantity = coinImage.quantity;
                    bestSprite = coinImage.sprite;
                }
            }

            return bestSprite;
        }
    }
}
