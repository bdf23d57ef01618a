/*
 * Provides three ISecureStorage backends with the same Get, Set and Delete calls: one forwards to
 * a Java plugin object through Unity's Android bridge, one to PlayerPrefs, and one to the iOS
 * keychain through FSG.iOSKeychain. SecureStorage picks a backend once, in its constructor,
 * through SecureStorageFactory.Get. It then forwards every call to that backend and turns empty
 * reads into null.
 */
using System;
using UnityEngine;

namespace Garvotor.Platform.Security {
	public class AndroidSecureStorage: ISecureStorage {

		AndroidJavaObject plugin;

		public AndroidSecureStorage() {
			// The plugin is created once per instance, with the activity read from
			// UnityPlayer.currentActivity, and is reused for every later call.
			this.plugin = InstantiatePlugin();
		}

		public String Get(String key) {
			return plugin.Call<String>("get", key);
		}

		public void Set(String key, String value) {
			plugin.Call<bool>("set", key, value);
		}

		public void Delete(String key) {
			plugin.Call("delete", key);
		}

		static AndroidJavaObject InstantiatePlugin() {
			return new AndroidJavaObject("com.q42.qlassified.QlassifiedUnityEntry", GetContext());
		}

		static AndroidJavaObject GetContext() {
			var currentActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			return currentActivityClass.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	public class DefaultStorage : ISecureStorage{
		public DefaultStorage() {}

		public string Get(string key) {
			return PlayerPrefs.GetString(key);
		}
		public void Set(string key, string value) {
			PlayerPrefs.SetString(key, value);
		}

		public void Delete(string key) {
			PlayerPrefs.DeleteKey(key);
		}
	}

	public class IOSSecureStorage : ISecureStorage{

		public IOSSecureStorage() {}

        public string Get(string key) {
            return FSG.iOSKeychain.Keychain.GetValue(key);
		}
		public void Set(string key, string value) {
            FSG.iOSKeychain.Keychain.SetValue(key, value);
		}

		public void Delete(string key) {
            FSG.iOSKeychain.Keychain.DeleteValue(key);
		}
	}

	public class SecureStorage {

		private ISecureStorage storage;

		public SecureStorage() {
			this.storage = SecureStorageFactory.Get();
		}

		public String Get(String key) {
			String retrieved = storage.Get(key);
			// A missing key, which PlayerPrefs reads as an empty string, and a stored empty string
			// both come back as null.
			return string.IsNullOrEmpty(retrieved) ? null : retrieved;
		}

		public void Set(String key, String value) {
			storage.Set(key, value);
		}

		public void Delete(String key) {
			storage.Delete(key);
		}
	}

}
