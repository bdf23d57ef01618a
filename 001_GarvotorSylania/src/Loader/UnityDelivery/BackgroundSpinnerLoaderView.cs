/*
 * Adds nothing to SpinnerLoaderView; it only gives this spinner its own type.
 */
namespace Garvotor.Sylania.Loader.UnityDelivery
{
    public class BackgroundSpinnerLoaderView : SpinnerLoaderView
    {
    }
}
