/*
 * Injectable time source with a UTC and a non-UTC current-time query.
 */
using System;

namespace Garvotor.Sylania.Shared.Core
{
	public interface Clock
	{
		DateTime NowInUTC();
		DateTime Now();
	}
}
