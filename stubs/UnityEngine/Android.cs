// Stands in for UnityEngine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): there is
// no Android here, so no Java object exists; each method call is written to the log (class, method, arguments), as a
// device's log would show it, and answers the type's default.
using System;
using System.Linq;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return default(ReturnType);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return default(ReturnType);
        }

        /// <summary>
        /// Field reads give the type's default and field writes are dropped, with nothing logged,
        /// while on Android they reach the Java field.
        /// </summary>
        public FieldType Get<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public void Set<FieldType>(string fieldName, FieldType value)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public void SetStatic<FieldType>(string fieldName, FieldType value)
        {
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className;
        }

        private void Log(string methodName, object[] args)
        {
            var shown = (args ?? new object[0]).Select(arg => arg == null ? "null" : arg is string ? "\"" + arg + "\"" : arg.ToString());
            Debug.Log("[Android] " + className + "." + methodName + "(" + string.Join(", ", shown.ToArray()) + ")");
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public partial class AndroidJavaProxy
    {
        public readonly string javaInterface;

        /// <summary>
        /// Nothing here ever calls into a proxy, while on Android, Java calls run its matching C#
        /// methods.
        /// </summary>
        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }
    }

    public sealed partial class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }
}
