/*
 * Ways the piggy bank can be opened, each tagged with its metrics name.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.PiggyBank.Core.Domain
{
	public enum OpeningWay
	{
		[MetricsName("automatically")] AUTOMATICALLY,
		[MetricsName("manual")] MANUAL
	}
}
