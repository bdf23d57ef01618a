using UnityEngine;

namespace Garvotor.Platform.Security {
	public class SecureStorageFactory {

		public class NotOnMobileException : System.Exception {}

		public SecureStorageFactory() {}

		/// <summary>
		/// Each call creates a new AndroidSecureStorage, and with it a new Java plugin object.
		/// </summary>
		public static ISecureStorage Get() {
			return new AndroidSecureStorage();
		}
	}
}
