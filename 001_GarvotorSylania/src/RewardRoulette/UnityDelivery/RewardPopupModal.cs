/*
 * Shows the spun reward in a modal. Show fills the title, icon, description and button label
 * according to whether the reward is empty or gold, plays the matching sound, and returns the
 * OK-click stream, which hides the modal on each click. Setup must run before Show, because both
 * the translator and the sound player are used there. Awake builds a quantity-to-sprite table from
 * the inspector list.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Garvotor.Sylania.RewardRoulette.Core.Domain;
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using UniRx;

namespace Garvotor.Sylania.RewardRoulette.UnityDelivery
{
    public class RewardPopupModal : MonoBehaviour
    {
        [SerializeField] private Button okButton;
        [SerializeField] private TextMeshProUGUI okButtonText;
        [SerializeField] private Image rewardImage;
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private TextMeshProUGUI description;
        [SerializeField] private Sprite emptySprite;
        [SerializeField] private CoinSprite[] coinSprites;
        [SerializeField] private AudioClip rewardSound;
        [SerializeField] private AudioClip noRewardSound;

        /// <summary>
        /// Keyed by exact coin quantity. Add in Awake throws if two inspector entries share a
        /// quantity.
        /// </summary>
        private readonly IDictionary<int, Sprite> coinsSpritesDictionary = new Dictionary<int, Sprite>();
        private Translator translator;

        private SoundPlayer soundPlayer;

        /// <summary>
        /// Serializable so the quantity-and-sprite pairs can be edited in the inspector.
        /// </summary>
        [Serializable]
        public struct CoinSprite
        {
            public int Quantity;
            public Sprite sprite;
        }

        private void Awake()
        {
            // Starts hidden, so the modal appears only through Show.
            Hide();
            foreach (var coinSprite in coinSprites)
            {
                coinsSpritesDictionary.Add(coinSprite.Quantity, coinSprite.sprite);
            }
        }

        public void Setup(SoundPlayer soundPlayer, Translator translator)
        {
            this.soundPlayer = soundPlayer;
            this.translator = translator;
        }

        public virtual IObservable<Unit> Show(Reward reward)
        {
            if (reward.Type == RewardType.Empty)
            {
                title.text = Translate("TID_won_nothing_title");
                rewardImage.sprite = emptySprite;
                description.text = Translate("TID_won_nothing_txt");
                okButtonText.text = Translate("TID_ok");
                soundPlayer.Play(noRewardSound);
            }
            else if (reward.Type == RewardType.Gold)
            {
                title.text = Translate("TID_won_coins_title");
                // An exact lookup, so each gold quantity a reward can carry needs a matching
                // CoinSprite entry; the indexer throws KeyNotFoundException otherwise.
                rewardImage.sprite = coinsSpritesDictionary[reward.Quantity];
                // The quantity is passed as a positional argument to the translated text.
                description.text = translator.TranslateByPosition("TID_won_coins_txt", reward.Quantity);
                okButtonText.text = Translate("TID_collect");
                soundPlayer.Play(rewardSound);
            }
            // Resizes the image to whichever sprite was just assigned, since the empty and coin
            // sprites can differ in size.
            rewardImage.SetNativeSize();
            gameObject.SetActive(true);
            // The stream emits on every click and hides each time. The presenter's SelectMany
            // continues from these emissions.
            return okButton.OnClickAsObservable().Do(_ => Hide());
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
        
        private string Translate(string key)
        {
            return translator.Translate(key);
        }
    }
}
