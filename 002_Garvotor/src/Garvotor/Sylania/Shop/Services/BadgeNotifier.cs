/*
 * Badge counter: badges can be added or cleared, and OnChange emits the count.
 */
using UniRx;

namespace Garvotor.Sylania.Shop.Services
{
   public interface BadgeNotifier
   {
      void Add(int badges);
      void Clear();
      IObservable<int> OnChange();
   }
}
