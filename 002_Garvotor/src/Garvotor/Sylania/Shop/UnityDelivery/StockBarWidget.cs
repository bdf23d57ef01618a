/*
 * Updates the stock bar counts. The four power-ups go through ShopPowerUpWidget with an infinite
 * flag that defaults to false. Gold is plain text and has no infinite option.
 */
using UnityEngine;
using TMPro;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class StockBarWidget : MonoBehaviour
    {
        [SerializeField] private ShopPowerUpWidget extraTimesAmountText;
        [SerializeField] private ShopPowerUpWidget bombsAmountText;
        [SerializeField] private ShopPowerUpWidget skipsAmountText;
        [SerializeField] private ShopPowerUpWidget doubleGuessesAmountText;
        [SerializeField] private TextMeshProUGUI goldAmountText;

        /// <summary>
        /// For example, SetExtraTimes(0, true) hides the count and shows the infinite icon.
        /// </summary>
        public void SetExtraTimes(int extraTimes, bool infinite = false)
        {
            extraTimesAmountText.Prepare(extraTimes, infinite);
        }

        public void SetBombs(int bombs, bool infinite = false)
        {
            bombsAmountText.Prepare(bombs, infinite);
        }

        public void SetSkips(int skips, bool infinite = false)
        {
            skipsAmountText.Prepare(skips, infinite);
        }

        public void SetDoubleGuesses(int doubleguesses, bool infinite = false)
        {
            doubleGuessesAmountText.Prepare(doubleguesses, infinite);
        }

        /// <summary>
        /// Writes the number directly, for example 1250 shows "1250".
        /// </summary>
        public void SetGold(int gold)
        {
            goldAmountText.text = gold.ToString();
        }
    }
}
