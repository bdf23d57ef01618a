/*
 * Reports the build environment; only the release-candidate check looks at anything, since IsDev,
 * IsEditor and IsIos always return false.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shared.Core.Service 
{
    public class ClientEnvironment
    {
        public ClientEnvironment ()
        {
        }

        public static bool IsProd()
        {
            return !IsRC () && !IsDev ();
        }

        public static bool IsRC()
        {
            // This is a case-sensitive substring match, so a version such as 1.4RC2 counts as RC.
            return Application.version.Contains ("RC") && !IsDev ();
        }

        public static bool IsDev()
        {
            return false;
        }

        public static bool IsEditor()
        {
            return false;
        }

        public static bool IsIos()
        {
            return false;
        }
    }
}
