/*
 * Shows a deal that is not yet available: SetImage loads a sprite by name from the
 * Sprites/DailyDeals resources folder into the reward image, and SetTitle writes the caption text.
 */
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Garvotor.Sylania.Shop.Deals
{
    public class LockedShopDealWidget : MonoBehaviour, Tradeable
    {
        [UsedImplicitly, SerializeField] private Image rewardImage;
        [UsedImplicitly, SerializeField] private TextMeshProUGUI titleText;

        public void SetImage(string imageName)
        {
            var path = ImagePath(imageName);
            // Resources.Load returns null when no sprite exists at the path, which leaves the
            // image blank.
            var sprite = Resources.Load<Sprite>(path);
            rewardImage.sprite = sprite;
        }
        
        public void SetTitle(string title)
        {
            titleText.text = title;
        }

        private static string ImagePath(string imageName)
        {
            return "Sprites/DailyDeals/" + imageName;
        }

        public void SetTradeable(bool value){}
        public void Trade(){}
    }
}
