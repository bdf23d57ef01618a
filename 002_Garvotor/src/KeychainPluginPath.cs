/*
 * A ScriptableObject subclass with no fields or methods of its own.
 */
using UnityEngine;

public class KeychainPluginPath : ScriptableObject {
	
}
