/*
 * Internal handler contract: request an ad for a placement, check whether it is loaded, and show
 * it with event callbacks.
 */
namespace Garvotor.Ads.Framework
{
    internal interface IAdHandler
    {
        void Request(Placement placement);
        bool Show(AdEvents events);
        bool IsLoaded();
    }
}
