/*
 * Holds the last country code put, in memory only; Get wraps it in a Maybe that is empty while
 * none is set.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.PlayerSettings.Core
{
	public class CountryRepository
	{
		private string country;

		public virtual void Put(string country)
		{
			this.country = country;
		}
		
		public Maybe<string> Get()
		{
			return country.ToMaybe();
		}
	}
}
