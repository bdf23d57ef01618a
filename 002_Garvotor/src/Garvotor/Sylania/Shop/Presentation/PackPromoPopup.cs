/*
 * Popup that shows a given pack promo and can be hidden.
 */
namespace Garvotor.Sylania.Shop.Presentation
{
   public interface PackPromoPopup
   {
      void Show(PackPromo packPromo);
      void Hide();
   }
}
