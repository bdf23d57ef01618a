/*
 * Thrown by AppRater.Show when the rater was built without dialog texts.
 */
using System;

namespace Garvotor.AppRater.Domain.Errors
{
    public class InvalidAppRaterData : Exception
    {
        public InvalidAppRaterData(string message) : base(message)
        {
        }
    }
}
