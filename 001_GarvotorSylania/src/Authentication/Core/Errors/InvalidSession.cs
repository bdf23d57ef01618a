/*
 * Exception with no data, used to mark a session as invalid.
 */
using System;

namespace Garvotor.Sylania.Authentication.Core.Errors
{
    public class InvalidSession : Exception
    {
    }
}
