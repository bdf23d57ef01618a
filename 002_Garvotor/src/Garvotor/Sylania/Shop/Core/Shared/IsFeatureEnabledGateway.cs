/*
 * Reports whether the feature tied to a given currency is enabled.
 */
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Core.Shared
{
	public interface IsFeatureEnabledGateway
	{
		bool Execute(Currency currency);
	}
}
