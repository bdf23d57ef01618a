using UnityEngine;

namespace Garvotor.Platform.Security {
	public class SecureStorageFactory {

		public class NotOnMobileException : System.Exception {}

		public SecureStorageFactory() {}

		/// <summary>
		/// On an Android device each call creates a new AndroidSecureStorage, and with it a new Java
		/// plugin object; iOS keeps values in the keychain, the editor and other players in PlayerPrefs.
		/// </summary>
		public static ISecureStorage Get() {
#if UNITY_ANDROID && !UNITY_EDITOR
			return new AndroidSecureStorage();
#elif UNITY_IOS && !UNITY_EDITOR
			return new IOSSecureStorage();
#else
			return new DefaultStorage();
#endif
		}
	}
}
