/*
 * A HomeProgressAnimation variant whose IsEnabled check always reports false.
 */
namespace Garvotor.Sylania.Shared.UnityDelivery

{

    public class HideHomeProgressAnimation : HomeProgressAnimation
    {
        public bool IsEnabled()
        {
            return false;
        }       
    }

}
