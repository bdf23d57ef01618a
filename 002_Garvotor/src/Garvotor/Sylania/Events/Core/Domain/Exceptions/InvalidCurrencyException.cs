/*
 * Exception that can carry a currency string in a private field. The string is not passed to the
 * base Exception, so the message stays the default.
 */
using System;

namespace Garvotor.Sylania.Events.Core.Domain.Exceptions
{
    class InvalidCurrencyException : Exception
    {
        private readonly string currency;

        public InvalidCurrencyException()
        {
        }

        public InvalidCurrencyException(string currency)
        {
            this.currency = currency;
        }
    }
}
