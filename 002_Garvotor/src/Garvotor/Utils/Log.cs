/*
 * Writes prefixed, per-class messages to the Unity console. Info output passes a filter built from
 * a global kill switch, an ignore set, a force-debug set and a single State level. Error output
 * skips that filter. Each message is prefixed with the local time, the project name and the
 * calling type's name. Every overload that takes an object uses its runtime type, so that object
 * must not be null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garvotor.Utils
{
    public class Log
    {
        public enum State
        {
            Info, Error
        }

        private readonly string projectName;
        /// <summary>
        /// This starts at the enum's default, Info, so Info messages are shown until
        /// SetLogState(State.Error) is called.
        /// </summary>
        private State logState;
        /// <summary>
        /// Types added by DebugClass always pass the Info filter, whatever logState is, unless they
        /// are also in the ignore set.
        /// </summary>
        private readonly HashSet<Type> classesSet = new HashSet<Type>();
        private readonly HashSet<Type> ignoreclassesSet = new HashSet<Type>();

        /// <summary>
        /// DisableLog only sets this flag, and nothing here clears it, so once it is set Info
        /// output stays off for this Log.
        /// </summary>
        private bool disabledLog;


        public Log(string projectName)
        {
            this.projectName = projectName;
        }

        public void SetLogState(State state)
        {
            logState = state;
        }

        public void DebugClass<T>()
        {
            classesSet.Add(typeof(T));
        }

        public void IgnoreClass<T>()
        {
            ignoreclassesSet.Add(typeof(T));
        }

        /*
        * INFO
        */
        public void Info(object @object, string message)
        {
            Type type = @object.GetType();
            Info(type, message);
        }

        public void Info(Type type, string message)
        {
            if (IsLoggable(State.Info, type))
            {
                Debug.Log(LogPrefix(type.Name) + message);
            }
        }

        public void Info(object @object, string format, params object[] args)
        {
            Type type = @object.GetType();
            Info(type, format, args);
        }

        public void Info(Type type, string format, params object[] args)
        {
            // This check runs before formatting, so filtered calls never build the prefix or
            // format the arguments.
            if(!IsLoggable(State.Info, type))
            {
                return;
            }
            
            try
            {
                // A format string whose placeholders don't match args throws FormatException. It
                // is caught so that a bad log call logs the exception text instead of breaking the
                // caller.
                Debug.LogFormat(LogPrefix(type.Name) + format, args);
            }
            catch (FormatException exception)
            {
                Debug.Log(LogPrefix(type.Name) + "FORMAT ERROR='format' " + exception.Message);
            }
        }

        /*
         * ERROR
         */
        public void Error(object @object, string message)
        {
            Type type = @object.GetType();
            Error(type, message);
        }

        /// <summary>
        /// Errors never go through IsLoggable, so DisableLog, IgnoreClass and SetLogState do not
        /// stop them.
        /// </summary>
        public void Error(Type type, string message)
        {
            Debug.LogError(LogPrefix(type.Name) + message);
        }

        public void Error(object @object, string format, params object[] args)
        {
            Type type = @object.GetType();
            Error(type, format, args);
        }

        public void Error(Type type, string format, params object[] args)
        {
            try
            {
                Debug.LogErrorFormat(LogPrefix(type.Name) + format, args);
            }
            catch (FormatException exception)
            {
                Debug.LogError(LogPrefix(type.Name) + "FORMAT ERROR='format' " + exception.Message);
            }
        }

        /*
         * OTHERS
         */
        public void Exception(object @object, Exception exception)
        {
            // Only exception.Message is logged; the stack trace and inner exceptions are dropped.
            Error(@object, exception.Message);
        }

        public void Exception(Type type, Exception exception)
        {
            Error(type, exception.Message);
        }

        /// <summary>
        /// The checks run in priority order: disabled, then ignored, then force-debugged, then a
        /// level match. For example, with logState Error, a type added by DebugClass still logs
        /// Info. A type in both sets is silenced, because the ignore check comes first.
        /// </summary>
        private bool IsLoggable(State state, Type classType)
        {
            if (disabledLog)
            {
                return false;
            }

            if (ignoreclassesSet.Contains(classType))
            {
                return false;
            }

            if (classesSet.Contains(classType))
            {
                return true;
            }

            // The match is exact, not a threshold. With logState Error, Info calls from types that
            // are not force-debugged are dropped.
            return logState.Equals(state);
        }

        private string LogPrefix(string typeName)
        {
            // For example, a Log made with "Proj", called from type Foo at 14:03:07.125, gives the
            // prefix "14:03:07.125 >> Proj >> Foo >> ".
            return DateTime.Now.ToString("HH:mm:ss.fff") + " >> " + projectName + " >> " + typeName + " >> ";
        }

        public void DisableLog()
        {
            disabledLog = true;
        }
    }
}
