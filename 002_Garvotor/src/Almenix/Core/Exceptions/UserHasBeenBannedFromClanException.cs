/*
 * ClanInfoPresenter shows the banned-user text for this error.
 */
using System;

namespace Almenix.Core.Exceptions
{
	public class UserHasBeenBannedFromClanException : Exception
	{
	}
}
