/*
 * Presents one shop deal card built from grouped serialized parts: title, buy button, reward,
 * border, background, purchase feedback and a bought label. Most widget methods forward to the
 * nested DealButton, DealReward, DealBorder and DealBackground classes, and each of these toggles
 * its own objects and colours for the locked state. Several setters write the same text fields or
 * colours, so the last call wins. Setup must supply the Translator before SetFreeCost, the only
 * method that reads it. Clicks reach callers through OnPurchase as a UniRx stream.
 */
using Garvotor.Translation;
using JetBrains.Annotations;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Garvotor.Sylania.Shop.Deals
{
    public class ShopDealWidget : MonoBehaviour, Tradeable
    {
        [UsedImplicitly, SerializeField] private TextMeshProUGUI title;
        [UsedImplicitly, SerializeField] private DealButton button;
        [UsedImplicitly, SerializeField] private DealReward reward;
        [UsedImplicitly, SerializeField] private DealBorder border;
        [UsedImplicitly, SerializeField] private DealBackground background;
        [UsedImplicitly, SerializeField] private DealFeedback feedback;
        [UsedImplicitly, SerializeField] private GameObject boughtLabel;

        private Translator translator;

        public void Setup(Translator translator)
        {
            this.translator = translator;
        }

        /// <summary>
        /// Clicks come only while the inner Button object is active and its component enabled, and
        /// SetTradeable and SetLocked control both.
        /// </summary>
        public IObservable<Unit> OnPurchase()
        {
            return button.OnClickAsObservable();
        }

        public void SetRewardAmount(int amount)
        {
            feedback.amount.text = "+" + amount;
            reward.amount.text = "x" + amount;
        }

        /// <summary>
        /// Overwrites the texts that SetRewardAmount wrote, putting the caller's already formatted
        /// duration string on both the card and the feedback.
        /// </summary>
        public void SetRewardDurationInSeconds(string rewardDuration)
        {
            feedback.amount.text = rewardDuration;
            reward.amount.text = rewardDuration;
        }

        /// <summary>
        /// The border and the button background take the free colour, replacing any colour an
        /// earlier SetLocked set; a later SetLocked would bring back the locked or unlocked
        /// colours.
        /// </summary>
        public void SetFreeCost()
        {
            border.SetFreeColor();
            // ShowInfiniteImage(false) hides the infinite marker even if SetInfinite or SetLocked
            // showed it earlier.
            reward.ShowInfiniteImage(false);
            button.costAmount.text = translator.TranslateByPosition("TID_free");
            button.SetFreeCostColor();
        }

        /// <summary>
        /// After the feedback plays, SetTradeable(false) swaps the buy button for the bought label,
        /// so the deal cannot be clicked again.
        /// </summary>
        public void Trade()
        {
            feedback.animator.SetTrigger("play");
            SetTradeable(false);
        }

        /// <summary>
        /// True greys out the reward, border, button and background; false restores the unlocked
        /// look.
        /// </summary>
        public void SetLocked(bool value)
        {
            reward.SetLocked(value);
            border.SetLocked(value);
            button.SetLocked(value);
            background.SetLocked(value);
        }

        public void SetInfinite(bool value)
        {
            // DealReward.SetLocked also toggles this image, so whichever of the two runs last
            // decides whether it shows.
            reward.infiniteImage.gameObject.SetActive(value);
        }

        public void SetTradeable(bool value)
        {
            button.SetActive(value);
            boughtLabel.gameObject.SetActive(!value);
        }

        /// <summary>
        /// One sprite load feeds both the card and the feedback image, so the two always match.
        /// </summary>
        public void SetRewardImage(string imageName)
        {
            var path = ImagePath(imageName);
            var sprite = Resources.Load<Sprite>(path);
            reward.image.sprite = sprite;
            feedback.image.sprite = sprite;
        }

        private static string ImagePath(string imageName)
        {
            return "Sprites/DailyDeals/" + imageName;
        }

        public void SetCostAmount(int costAmount)
        {
            button.costAmount.text = costAmount.ToString();
        }

        public void ShowCostImage(bool value)
        {
            button.ShowCostImage(value);
        }

        public void SetTitle(string title)
        {
            this.title.text = title;
        }

        /// <summary>
        /// Serializable so Unity shows these grouped references in the inspector as part of the
        /// widget.
        /// </summary>
        [System.Serializable]
        private class DealFeedback
        {
            [UsedImplicitly, SerializeField] public TextMeshProUGUI amount;
            [UsedImplicitly, SerializeField] public Animator animator;
            [UsedImplicitly, SerializeField] public Image image;
        }

        [System.Serializable]
        private class DealReward
        {
            [UsedImplicitly, SerializeField] public Image image;
            [UsedImplicitly, SerializeField] public TextMeshProUGUI amount;
            [UsedImplicitly, SerializeField] public Image infiniteImage;
            [UsedImplicitly, SerializeField] private Material lockedMaterial;
            [UsedImplicitly, SerializeField] private Image glow;

            /// <summary>
            /// Locking hides the infinite marker, the amount and the glow and swaps the image
            /// material. Unlocking shows all three, whatever SetInfinite set before.
            /// </summary>
            public void SetLocked(bool value)
            {
                infiniteImage.gameObject.SetActive(!value);
                amount.gameObject.SetActive(!value);
                // A null material makes the Image fall back to the default UI material.
                image.material = value ? lockedMaterial : null;
                glow.gameObject.SetActive(!value);
            }

            public void ShowInfiniteImage(bool value)
            {
                infiniteImage.gameObject.SetActive(value);
            }
        }

        [System.Serializable]
        private class DealBorder
        {
            [UsedImplicitly, SerializeField] private Image image;
            [UsedImplicitly, SerializeField] private Color unlockedColor;
            [UsedImplicitly, SerializeField] private Color lockedColor;
            [UsedImplicitly, SerializeField] private Color costFreeColor;

            public void SetFreeColor()
            {
                image.color = costFreeColor;
            }

            public void SetLocked(bool value)
            {
                // The unlocked and locked colours come from the inspector; only SetFreeColor
                // applies the free colour.
                image.color = value ? lockedColor : unlockedColor;
            }
        }

        [System.Serializable]
        private class DealBackground
        {
            [UsedImplicitly, SerializeField] private Image image;
            [UsedImplicitly, SerializeField] private Color unlockedColor;
            [UsedImplicitly, SerializeField] private Color lockedColor;

            public void SetLocked(bool value)
            {
                image.color = value ? lockedColor : unlockedColor;
            }
        }

        [System.Serializable]
        private class DealButton
        {
            [UsedImplicitly, SerializeField] public TextMeshProUGUI costAmount;
            [UsedImplicitly, SerializeField] private Image costImage;
            [UsedImplicitly, SerializeField] private Button button;
            [UsedImplicitly, SerializeField] private Image backgroundImage;
            [UsedImplicitly, SerializeField] private Image lockImage;
            [UsedImplicitly, SerializeField] private Color unlockedColor;
            [UsedImplicitly, SerializeField] private Color lockedColor;
            [UsedImplicitly, SerializeField] private Color costFreeColor;

            /// <summary>
            /// Locking disables the Button component so clicks are ignored, and it replaces the
            /// cost text and cost icon with the lock icon.
            /// </summary>
            public void SetLocked(bool value)
            {
                button.enabled = !value;
                lockImage.gameObject.SetActive(value);
                costAmount.gameObject.SetActive(!value);
                costImage.gameObject.SetActive(!value);
                backgroundImage.color = value ? lockedColor : unlockedColor;
            }
            
            public void ShowCostImage(bool value)
            {
                costImage.gameObject.SetActive(value);
            }

            public void SetActive(bool value)
            {
                // Toggles the whole button object, unlike SetLocked, which keeps the button
                // visible but disabled.
                button.gameObject.SetActive(value);
            }

            public IObservable<Unit> OnClickAsObservable()
            {
                return button.OnClickAsObservable();
            }

            public void SetFreeCostColor()
            {
                backgroundImage.color = costFreeColor;
            }
        }
    }
}
