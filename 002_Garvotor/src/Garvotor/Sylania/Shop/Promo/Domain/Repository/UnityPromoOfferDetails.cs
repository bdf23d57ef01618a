/*
 * Stores the starter pack popup-seen flag in Unity PlayerPrefs as an int under one key, with 1
 * meaning seen. A missing key reads as not seen, and Reset deletes the key.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shop.Promo.Domain.Repository
{
	public class UnityPromoOfferDetails : PromoOfferDetail
	{
		private const string PromoOfferKey = "head_start_pack_popup_shown";
		private const int True = 1;
		private const int False = 0;

		public bool HasSeenTheStarterPack()
		{
			// A missing key defaults to False, and any stored value other than 1 also reads as not
			// seen.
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

		public void Reset()
		{
			PlayerPrefs.DeleteKey(PromoOfferKey);
		}
	}
}
