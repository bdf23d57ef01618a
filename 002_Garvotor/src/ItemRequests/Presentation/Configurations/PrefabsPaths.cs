/*
 * Prefab paths for the item request button and the item request tile.
 */
namespace ItemRequests.Presentation.Configurations
{
    public static class PrefabsPaths
    {
        public const string ItemRequestButton = "Prefabs/ItemRequestButton";
        public const string ItemRequestTile = "Prefabs/ItemRequestTile";
    }
}
