/*
 * String constants naming the two chat screen types, Regular and ForClan.
 */
namespace Quadevel.Core.Configurations
{
    public class ChatScreensType
    {
        public const string Regular = "Regular";
        public const string Clan = "ForClan";
    }
}
