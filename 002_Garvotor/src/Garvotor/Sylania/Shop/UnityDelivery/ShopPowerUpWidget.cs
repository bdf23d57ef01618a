using UnityEngine;
using TMPro;

namespace Garvotor.Sylania.Shop.UnityDelivery
{
    /// <summary>
    /// Shows a power-up count, or swaps it for an infinite icon when infinite is enabled.
    /// </summary>
    public class ShopPowerUpWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private GameObject infiniteIcon;

        public void Prepare(int amount, bool infiniteEnabled)
        {
            amountText.gameObject.SetActive(!infiniteEnabled);
            // The text is still updated while hidden, so it is current if the infinite flag is
            // later turned off.
            amountText.text = amount.ToString();
            infiniteIcon.SetActive(infiniteEnabled);
        }
    }
}
