/*
 * Marker exception carrying no message or data; catch sites recognise it only by its type.
 */
using System;

namespace Almenix.Core.Exceptions
{
    public class CannotFindClanForUser : Exception
    {
        public CannotFindClanForUser()
        {
        }
    }
}
