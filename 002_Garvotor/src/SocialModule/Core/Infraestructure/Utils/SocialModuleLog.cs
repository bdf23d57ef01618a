/*
 * A static facade that forwards each call, with its arguments unchanged, to one Log obtained from
 * SocialFactory.ProvideLog. The static constructor runs once, before the first member is used.
 * Every caller in the process therefore shares that Log and any state set through SetLogState,
 * DebugClass, IgnoreClass or DisableLog.
 */
using System;
using Garvotor.Utils;
using SocialModule.Core.Domain.Social;

namespace SocialModule.Core.Infraestructure.Utils
{
    public static class SocialModuleLog
    {
        private static readonly Log log;

        static SocialModuleLog()
        {
            // If ProvideLog throws here, the runtime raises a TypeInitializationException on this
            // use and on every later use of the class.
            log = SocialFactory.ProvideLog();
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

        public static void Info(object obj, string message)
        {
            log.Info(obj, message);
        }

        public static void Info(Type type, string message)
        {
            log.Info(type, message);
        }

        public static void Info(object obj, string format, params object[] args)
        {
            // The args array is handed over as is, so any formatting of a call such as Info(this,
            // "{0} items", 3) happens inside the Log.
            log.Info(obj, format, args);
        }

        public static void Info(Type type, string format, params object[] args)
        {
            log.Info(type, format, args);
        }

        public static void Error(object obj, string message)
        {
            log.Error(obj, message);
        }

        public static void Error(Type type, string message)
        {
            log.Error(type, message);
        }

        public static void Error(object obj, string format, params object[] args)
        {
            log.Error(obj, format, args);
        }

        public static void Error(Type type, string format, params object[] args)
        {
            log.Error(type, format, args);
        }

        public static void Exception(object obj, Exception exception)
        {
            log.Exception(obj, exception);
        }

        public static void Exception(Type type, Exception exception)
        {
            log.Exception(type, exception);
        }

        public static void DisableLog()
        {
            log.DisableLog();
        }
    }
}
