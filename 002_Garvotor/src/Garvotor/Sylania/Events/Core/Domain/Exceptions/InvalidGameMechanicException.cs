/*
 * Exception holding a mechanic string in a private field; the base message stays the default.
 */
using System;

namespace Garvotor.Sylania.Events.Core.Domain.Exceptions
{
    class InvalidGameMechanicException : Exception
    {
        private readonly string mechanic;
        
        public InvalidGameMechanicException(string mechanic)
        {
            this.mechanic = mechanic;
        }
    }
}
