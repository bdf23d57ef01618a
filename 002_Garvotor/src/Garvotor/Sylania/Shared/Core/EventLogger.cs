/*
 * Logs an event by key, with optional properties that default to null.
 */
using Garvotor.Analytics.Data;

namespace Garvotor.Sylania.Shared.Core
{
	public interface EventLogger
	{
		void LogEvent(string key, Properties properties = null);
	}
}
