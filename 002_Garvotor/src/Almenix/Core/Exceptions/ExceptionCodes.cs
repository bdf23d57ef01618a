/*
 * Holds an error-code string constant referenced by name.
 */
namespace Almenix.Core.Exceptions
{
    public static class ExceptionCodes
    {
        public const string UserHasNotRemoteClan = "DDB-002";
    }
}
