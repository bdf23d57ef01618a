/*
 * Factory for the exception raised when a game has no player guess.
 */
using System;

namespace Garvotor.Sylania.ClassicMode.Core.Actions.Errors
{
    public class Error
    {
        public static Exception PlayerNeverGuessed() {
            return new Exception("Player never did a guess on this game");
        }
    }
}
