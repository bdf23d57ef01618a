/*
 * Key-value store for strings, ints and longs; each getter returns a Maybe so a missing key needs
 * no sentinel, and Delete removes a key.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Shared.Infrastructure
{
	public interface LocalPersistence
	{
		void Save(string key, string value);
		void Save(string key, int value);
		void Save(string key, long value);

		Maybe<string> GetString(string key);
		Maybe<int> GetInt(string key);
		Maybe<long> GetLong(string key);
		void Delete(string key);
	}
}
