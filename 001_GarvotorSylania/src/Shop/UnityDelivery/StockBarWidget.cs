/*
 * Writes current stock counts for five currencies into their own text fields. Each setter converts
 * the integer with default formatting, e.g. 12 becomes "12", and the setters are independent, so
 * they can be called in any order.
 */
using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    public class StockBarWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI extraTimesAmountText;
        [SerializeField] private TextMeshProUGUI bombsAmountText;
        [SerializeField] private TextMeshProUGUI skipsAmountText;
        [SerializeField] private TextMeshProUGUI doubleGuessesAmountText;
        [SerializeField] private TextMeshProUGUI goldAmountText;

        public void SetExtraTimes(int extratimes)
        {
            extraTimesAmountText.text = extratimes.ToString();
        }

        public void SetBombs(int bombs)
        {
            bombsAmountText.text = bombs.ToString();
        }

        public void SetSkips(int skips)
        {
            skipsAmountText.text = skips.ToString();
        }

        public void SetDoubleGuesses(int doubleguesses)
        {
            doubleGuessesAmountText.text = doubleguesses.ToString();
        }

        public void SetGold(int gold)
        {
            goldAmountText.text = gold.ToString();
        }
    }
}
