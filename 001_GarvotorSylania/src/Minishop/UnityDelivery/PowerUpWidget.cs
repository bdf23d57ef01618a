/*
 * Draws one power-up button. Show sets the balance text, then picks one of two modes. With an
 * active item pass, it shows the infinite icon and a countdown tooltip, and the button has no
 * click handler. Without a pass, it shows the balance text and one click handler. Last, it applies
 * enabled or locked styling: background colour, icon material, the optional glow and the lock
 * icon.
 */
using System;
using Garvotor.Sylania.DevelopmentTools;
using Garvotor.Sylania.Minishop.Core.Domain;
using Functional.Maybe;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Minishop.UnityDelivery
{
    public class PowerUpWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Button button;
        [SerializeField] private Image background;
        [SerializeField] private Color backgroundEnabled;
        [SerializeField] private Color backgroundDisabled;
        [SerializeField] private GameObject lockedIcon;
        [SerializeField] private Image icon;

        /// <summary>
        /// Optional; it is toggled only when it is assigned.
        /// </summary>
        [CanBeNull] [SerializeField] private Image bright;
        [SerializeField] private Material greyShadowMaterial;

        [SerializeField] private GameObject infiniteIcon;
        [SerializeField] private RemainingTimeMinishopTooltipView tooltip;

        public virtual void Show(int balance, Action onClickEvent, bool isEnabled, Maybe<ItemPass> itemPass)
        {
            text.text = GenerateButtonText(balance);
            InfiniteToggle(itemPass, onClickEvent);
            button.interactable = isEnabled;
            SetBackgroundByState(isEnabled);
        }

        private void InfiniteToggle(Maybe<ItemPass> itemPass, Action onClickEvent)
        {
            var hasValue = itemPass.HasValue;
            if (hasValue)
            {
                // Milliseconds are cut down to whole seconds, so 90500 ms becomes 90.
                var seconds = (int) TimeSpan.FromMilliseconds(itemPass.Value.RemainingMillisToExpire).TotalSeconds;
                tooltip.Show(seconds);
                // While a pass is active, every listener is removed, so pressing the button does
                // nothing.
                button.onClick.RemoveAllListeners();
            }
            else
            {
                tooltip.Hide();
                // Earlier listeners are cleared first, so the button keeps a single handler.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => { onClickEvent(); });
            }

            // The balance text and the infinite icon are shown one at a time: the text without a
            // pass, the icon with one.
            text.gameObject.SetActive(!hasValue);
            infiniteIcon.SetActive(hasValue);
        }

        private string GenerateButtonText(int itemBalance)
        {
            // A balance of 0 shows "+", and 5 shows "x5".
            return itemBalance == 0 ? "+" : "x" + itemBalance;
        }

        private void SetBackgroundByState(bool isEnabled)
        {
            background.color = isEnabled ? backgroundEnabled : backgroundDisabled;
            // A null material brings back the default look, and a disabled button greys its icon
            // with the shadow material.
            icon.material = isEnabled ? null : greyShadowMaterial;

            if (bright != null)
            {
                bright.gameObject.SetActive(isEnabled);
            }

            lockedIcon.SetActive(!isEnabled);
        }
    }
}
