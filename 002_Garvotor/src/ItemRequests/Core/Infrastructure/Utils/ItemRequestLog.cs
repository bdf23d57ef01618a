/*
 * A static facade that forwards every logging call to one Log instance, which it obtains from
 * ItemRequestProvider.ProvideLog. Item-request code can therefore log without holding a logger
 * reference. The static constructor fetches the logger once, on first use of the class. Each
 * overload pairs a source (an instance or a Type) with one of three things: a plain message, a
 * format string with arguments, or an exception.
 */
using System;
using Garvotor.Utils;
using ItemRequests.Infrastructure.Providers;

namespace ItemRequests.Core.Infrastructure.Utils {
    public static class ItemRequestLog
    {
        /// <summary>
        /// This is the same object that ProvideLog hands to any other caller, because the provider
        /// caches one Log under its type name. Changes made through SetLogState, DebugClass or
        /// IgnoreClass are made on that shared instance.
        /// </summary>
        static readonly Log log;

        /// <summary>
        /// This runs before the first member access, so every forwarding method below finds the Log
        /// already resolved.
        /// </summary>
        static ItemRequestLog()
        {
            log = ItemRequestProvider.ProvideLog();
        }
        
        public static void SetLogState(Log.State state)
        {
            log.SetLogState(state);
        }

        public static void DebugClass<T>()
        {
            log.DebugClass<T>();
        }

        public static void IgnoreClass<T>()
        {
            log.IgnoreClass<T>();
        }

        public static void Info(object @object, string message)
        {
            log.Info(@object, message);
        }

        public static void Info(Type type, string message)
        {
            log.Info(type, message);
        }

        public static void Info(object @object, string format, params object[] args)
        {
            log.Info(@object, format, args);
        }

        public static void Info(Type type, string format, params object[] args)
        {
            log.Info(type, format, args);
        }

        public static void Error(object @object, string message) 
        {
            log.Error(@object, message);
        }

        public static void Error(Type type, string message)
        {
            log.Error(type, message);
        }

        public static void Error(object @object, string format, params object[] args)
        {
            log.Error(@object, format, args);
        }

        public static void Error(Type type, string format, params object[] args)
        {
            log.Error(type, format, args);
        }

        public static void Exception(object @object, Exception exception)
        {
            log.Exception(@object, exception);
        }

        public static void Exception(Type type, Exception exception)
        {
            log.Exception(type, exception);
        }
    }
}
