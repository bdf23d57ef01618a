/*
 * Serializable inspector holders: one wheel slot's scale tween, icon and quantity label, and a
 * quantity-and-sprite pair used to choose coin icons.
 */
using Garvotor.Sylania.UnityDelivery.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.RewardRoulette.UnityDelivery
{
    [System.Serializable]
    public class RewardSlot
    {
        public ScaleTweener animation;
        public Image image;
        public TextMeshProUGUI quantity;
    }

    [System.Serializable]
    public class CoinImages
    {
        public int quantity;
        public Sprite sprite;
    }
}
