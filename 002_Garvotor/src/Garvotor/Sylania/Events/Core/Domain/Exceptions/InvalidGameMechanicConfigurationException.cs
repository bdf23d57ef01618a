/*
 * Exception that records a GameType in a private field. The value is not passed to the base
 * Exception, so its message stays the default.
 */
using System;

using Garvotor.Sylania.Events.Core.Domain.Mechanics;

namespace Garvotor.Sylania.Events.Core.Domain.Exceptions
{
    class InvalidGameMechanicConfigurationException : Exception
    {
        private readonly GameType gameType;
        
        public InvalidGameMechanicConfigurationException(GameType gameType)
        {
            this.gameType = gameType;
        }
    }
}
