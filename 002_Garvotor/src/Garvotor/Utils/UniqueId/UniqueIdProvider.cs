using Garvotor.Platform.Security;
using System;
using UnityEngine;

namespace Garvotor.Utils.UniqueId {
    public class UniqueIdProvider {

        private ISecureStorage secureStorage;

        public UniqueIdProvider() {
            secureStorage = SecureStorageFactory.Get();
        }

        /// <summary>
        /// Takes the Android path on an Android device; elsewhere the installation id kept in secure storage.
        /// </summary>
        public string Get() {
#if UNITY_ANDROID && !UNITY_EDITOR
            return GetAndroidUniqueId();
#else
            return GetDefaultUniqueId();
#endif
        }

        /// <summary>
        /// Calls a Java helper class, so this only works where that class is present.
        /// </summary>
        private string GetAndroidUniqueId() {
            string id;
            using (AndroidJavaClass jclass = new AndroidJavaClass("com.garvotor.uniqueid.UniqueId")) {
                id = jclass.CallStatic<string>("getAndroidId");
            }
            // Null, the text "null" in any letter case, and one fixed id are rejected and replaced
            // by a stored installation id.
            bool valid = id != null && !id.Equals("9774d56d682e549c") && !id.ToLower().Equals("null");
            if (valid) {
                return id;
            } else {
                // A random id is generated once and kept in secure storage, so later calls return
                // the same value.
                if (secureStorage.Get("InstallationId") != null) {
                    return secureStorage.Get("InstallationId");
                } else {
                    var randomId = GenerateId();
                    secureStorage.Set("InstallationId", randomId);
                    return randomId;
                }
            }
        }

        private string GetDefaultUniqueId() {
            if (secureStorage.Get("InstallationId") == null || secureStorage.Get("InstallationId") == string.Empty) {
                string randomId = GenerateId();
                secureStorage.Set("InstallationId", randomId);
            }

            return secureStorage.Get("InstallationId");
        }

        private string GenerateId() {
            // A GUID without hyphens: 32 hex characters.
            return System.Guid.NewGuid().ToString().Replace("-", string.Empty);
        }
    }
}
