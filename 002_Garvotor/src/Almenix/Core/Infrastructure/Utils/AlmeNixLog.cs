/*
 * Static logging facade. Every call is forwarded unchanged to one Log instance, which is fetched
 * from ClanProvider when the class is first used. Callers pick an overload by whether they have an
 * object or only a Type, and by whether they pass a plain message or a format string with
 * arguments. Settings such as the log state and per-class debug or ignore choices go to that
 * single shared Log, so they affect every caller.
 */
using System;
using Almenix.Infrastructure.Factories;
using Garvotor.Utils;

namespace Almenix.Core.Infrastructure.Utils
{
    public static class AlmeNixLog
    {
        private static readonly Log log;

        /// <summary>
        /// The static constructor runs once, before first use. The readonly field is never
        /// reassigned, so what ClanProvider returns later is not seen here. If ProvideLog throws,
        /// each later use of AlmeNixLog raises TypeInitializationException.
        /// </summary>
        static AlmeNixLog()
        {
            log = ClanProvider.ProvideLog();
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

        /// <summary>
        /// The Type overloads serve callers with no instance at hand, such as static methods.
        /// </summary>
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

        /// <summary>
        /// The exception object is passed through whole to the shared Log instead of being turned
        /// into a message here.
        /// </summary>
        public static void Exception(object @object, Exception exception)
        {
            log.Exception(@object, exception);
        }

        public static void Exception(Type type, Exception exception)
        {
            log.Exception(type, exception);
        }

        /// <summary>
        /// This acts on the shared Log, so it silences output for every caller of this facade.
        /// </summary>
        public static void DisableLog()
        {
            log.DisableLog();
        }
    }
}
