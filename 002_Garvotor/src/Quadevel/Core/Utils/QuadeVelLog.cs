/*
 * A static logging facade that forwards each call unchanged to one Log instance. The instance
 * comes from Factory.ProvideLog in the static constructor, which runs once before the first member
 * of this class is used. Each message method has overloads that take either the calling object or
 * a Type, with either a plain message or a format string and arguments, plus Exception overloads
 * for exceptions.
 */
using System;
using Quadevel.Core.Infrastructure.Factories;
using Garvotor.Utils;

namespace Quadevel.Core.Utils {

    public static class QuadeVelLog {

        private static readonly Log log;

        /// <summary>
        /// If ProvideLog throws, the type initializer fails and every later use of this class
        /// throws TypeInitializationException.
        /// </summary>
        static QuadeVelLog() {
            log = Factory.ProvideLog();
        }

        public static void SetLogState(Log.State state) {
            log.SetLogState(state);
        }

        /// <summary>
        /// DebugClass and IgnoreClass take the class as a type argument and pass it on to the Log.
        /// </summary>
        public static void DebugClass<T>() {
            log.DebugClass<T>();
        }

        public static void IgnoreClass<T>() {
            log.IgnoreClass<T>();
        }

        public static void Info(System.Object @object, String message) {
            log.Info(@object, message);
        }

        public static void Info(Type type, String message) {
            log.Info(type, message);
        }

        public static void Info(System.Object @object, String format, params System.Object[] args) {
            log.Info(@object, format, args);
        }

        public static void Info(Type type, String format, params System.Object[] args) {
            log.Info(type, format, args);
        }

        public static void Error(System.Object @object, String message) {
            log.Error(@object, message);
        }

        public static void Error(Type type, String message) {
            log.Error(type, message);
        }

        public static void Error(System.Object @object, String format, params System.Object[] args) {
            log.Error(@object, format, args);
        }

        public static void Error(Type type, String format, params System.Object[] args) {
            log.Error(type, format, args);
        }

        public static void Exception(System.Object @object, Exception exception) {
            log.Exception(@object, exception);
        }

        public static void Exception(Type type, Exception exception) {
            log.Exception(type, exception);
        }
    }

}
