/*
 * One reward slot: it shows the amount with a leading plus sign and loads its image texture from
 * Resources.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.LuckySpin.UnityDelivery
{
    [System.Serializable]
    internal class RewardFeedbackWidgetItem
    {
        [SerializeField] RawImage image;
        [SerializeField] TextMeshProUGUI amount;
        
        public void SetAmount(int amount)
        {
            // For example, an amount of 25 is shown as "+25".
            this.amount.text = "+" + amount;
        }

        public void SetImage(string imageName)
        {
            // A name such as "gold" resolves to Sprites/Roulette/gold under a Resources folder.
            string imagePath = ImagePath(imageName);
            image.texture = Resources.Load<Texture>(imagePath);
        }

        static string ImagePath(string imageName)
        {
            return "Sprites/Roulette/" + imageName;
        }
    }
}
