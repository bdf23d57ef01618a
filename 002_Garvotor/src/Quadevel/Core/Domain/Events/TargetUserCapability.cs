/*
 * Capability with a single read-only TargetUser string.
 */
namespace Quadevel.Core.Domain.Events
{
    public interface TargetUserCapability
    {
        string TargetUser { get; }
    }
}
