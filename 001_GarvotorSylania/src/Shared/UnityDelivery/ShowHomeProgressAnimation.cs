/*
 * A HomeProgressAnimation variant whose IsEnabled check always reports true.
 */
namespace Garvotor.Sylania.Shared.UnityDelivery
{

    public class ShowHomeProgressAnimation : HomeProgressAnimation
    {
        public bool IsEnabled()
        {
            return true;
        }       
    }

}
