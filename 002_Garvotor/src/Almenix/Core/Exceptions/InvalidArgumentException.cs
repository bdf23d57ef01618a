/*
 * ArgumentException subtype that adds no behaviour of its own; a message, when given, goes
 * straight to the base class.
 */
using System;

namespace Almenix.Core.Exceptions
{
    public class InvalidArgumentException : ArgumentException
    {
        public InvalidArgumentException()
        {
        }

        public InvalidArgumentException(string message) : base(message)
        {
        }
    }
}
