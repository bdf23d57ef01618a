/*
 * Remembers in Unity PlayerPrefs whether the starter pack popup has been shown, storing the flag
 * as the integer 1 or 0 under one key.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shop.Promo
{
    public class UnityPromoOfferDetails : PromoOfferDetail
    {
        private const string PromoOfferKey = "starter_pack_key";

        private const int True = 1;
        private const int False = 0;

        public bool HasSeenTheStarterPack()
        {
            // A missing key falls back to 0, so a fresh install reads false; any stored value
            // other than 1 also reads false.
            return Deserialize(PlayerPrefs.GetInt(PromoOfferKey, False));
        }

        public void SetStarterPopupSeen()
        {
            PlayerPrefs.SetInt(PromoOfferKey, Serialize(true));
        }

        private static bool Deserialize(int active)
        {
            return active == True;
        }

        private static int Serialize(bool value)
        {
            return value ? True : False; 
        }
        
        // este metodo es para resetear el player prefs si es necesario
        public void Reset ()
        {
            // After the key is deleted, the next HasSeenTheStarterPack call returns false again.
            PlayerPrefs.DeleteKey(PromoOfferKey);
        }
    }
}
