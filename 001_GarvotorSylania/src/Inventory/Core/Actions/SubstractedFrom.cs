/*
 * Says where a spent amount is taken from. The MetricsName tags differ from the member names:
 * Stock is tagged "free".
 */
using System.Diagnostics.CodeAnalysis;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum SubstractedFrom { 
        [MetricsName("free")]    Stock,
        [MetricsName("gold")]    Gold
    }
}
