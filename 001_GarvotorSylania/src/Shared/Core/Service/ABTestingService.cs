/*
 * Checks whether a given campaign and segment pair is tagged.
 */
namespace Garvotor.Sylania.Shared.Core.Service
{
    public interface ABTestingService
    {
        bool HasTag(string campaign, string segment);
    }
}
