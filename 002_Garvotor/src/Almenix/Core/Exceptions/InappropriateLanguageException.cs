/*
 * Signals that a clan's name or description failed the language check.
 */
using System;

namespace Almenix.Core.Exceptions
{
	public class InappropriateLanguageException : Exception
	{
	}
}
