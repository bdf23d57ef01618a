/*
 * Classifies the build as dev, release candidate or production. IsDev returns false, so RC depends
 * only on the version string.
 */
namespace Garvotor.Sylania.Shared.Core.Service {
    public class ClientEnviroment {
        public static bool IsProd() {
            return !IsRC() && !IsDev();
        }

        public static bool IsRC() {
            return UnityEngine.Application.version.Contains("RC") && !IsDev();
        }

        public static bool IsDev() {
            return false;
        }
    }
}
