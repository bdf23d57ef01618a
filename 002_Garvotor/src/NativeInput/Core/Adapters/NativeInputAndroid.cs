/*
 * Drives the keyboard on Android through a Java plugin object of the class named in the string.
 * Open sends the field's current text to the plugin's "open" method, and Close calls "close".
 */
using NativeInput.Core.InputFields;
using UnityEngine;

namespace NativeInput.Core.Adapters
{
    public class NativeInputAndroid : INativeInput
    {
        private AndroidJavaObject androidPlugin;

        private AndroidJavaObject AndroidPlugin
        {
            get
            {
                // The Java object is created lazily on first use and then reused for every later
                // call.
                return androidPlugin ??
                       (androidPlugin = new AndroidJavaObject("com.garvotor.nativeInput.unity.UnityNativeInput"));
            }
        }

        public void Open(IInputField inputField)
        {
            AndroidPlugin.Call("open", inputField.text);
        }

        public void Close()
        {
            // Close reads the backing field, not the property, so closing before any Open returns
            // without creating the Java object.
            if (androidPlugin == null)
            {
                return;
            }

            AndroidPlugin.Call("close");
        }
    }
}
