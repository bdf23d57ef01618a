// Stands in for Ogury's Presage SDK for Unity (PresageLib): its start-up call with the asset key. No ad
// network is reached here.
namespace PresageLib
{
    public static class Presage
    {
        public static void Initialize(string assetKey)
        {
        }
    }
}
