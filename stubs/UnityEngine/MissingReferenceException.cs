// Stands in for UnityEngine.MissingReferenceException: thrown when a script asks for an object that
// is missing (the chat's styled texts throw it for a style the style sheet lacks).
using System;

namespace UnityEngine
{
    public class MissingReferenceException : SystemException
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }
}
