/*
 * Property attribute holding a list of string choices, given directly or produced when the
 * attribute is built.
 */
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;



namespace Chameleon {
    public class StringInList : PropertyAttribute {
        public string[] List {
            get; 
            private set;
        }

        public StringInList(params string[] list) {
            List = list;
        }

        public StringInList(Type type, string methodName) {
            // The method must be public, static and parameterless, such as GetAllStyles on
            // PropertyDrawersHelper. When no method is found, an error is logged and List stays
            // null.
            MethodInfo mi = type.GetMethod(methodName);
            if (mi != null) {
                List = mi.Invoke(null, null) as string[];

            } else {
                Debug.LogError("NO SUCH METHOD " + methodName + " FOR " + type);
            }
        }

        public delegate string[] GetStringList();
    }
}
