/*
 * Exception with no message or extra data; its type alone signals the condition.
 */
using System;

namespace Almenix.Core.Exceptions
{
    public class InapropiateLanguageException : Exception
    {
    }
}
