/*
 * Wraps Unity PlayerPrefs reads and writes for a fixed set of key names, logging an error whenever
 * a caller uses a key outside that set but still doing the read or write. The static constructor
 * builds that set once from the class's public string constants. String writes go through the
 * main-thread scheduler and are followed by a save, while integer and date writes are not saved
 * here. Dates are stored as the decimal text of DateTime.ToBinary and read back with the reverse
 * conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using UnityEngine;
using UniRx;

namespace Quadevel.Core.Utils
{
    public class PlayerPrefsHelper
    {
        public const string GarvotorSession = "quadevelGarvotorSession";
        public const string PacketCounter = "quadevelpacketCounter";
        public const string BirthdayDay = "quadevelbdayDay";
        public const string BirthdayMonth = "quadevelbdayMonth";
        public const string Config = "quadevelConfig";
        private const string errorFormat = "missing key={0}";
        /// <summary>
        /// Holds the values of the five public constants; private errorFormat is left out because
        /// only public fields are collected.
        /// </summary>
        private static readonly List<string> AllKeys;

        static PlayerPrefsHelper()
        {
            var type = typeof(PlayerPrefsHelper);
            var fields = type.GetFields(System.Reflection.BindingFlags.Public
                                        | System.Reflection.BindingFlags.Static
                                        | System.Reflection.BindingFlags.FlattenHierarchy);
            // Keeps only compile-time constants (IsLiteral), so static readonly fields would not
            // be counted as keys.
            var fields2 = fields.Where(fi => fi.IsLiteral && !fi.IsInitOnly);
            var final = fields2.Select(fi => fi.GetRawConstantValue() as string);
            AllKeys = final.ToList();
        }

        /// <summary>
        /// True when the Config key holds a non-empty string; a missing key reads as empty and
        /// gives false.
        /// </summary>
        public static bool HasConfig()
        {
            var res = PlayerPrefs.GetString(Config);
            return string.IsNullOrEmpty(res) ? false : true;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            var res = PlayerPrefs.GetInt(key, defaultValue);
            // An unknown key is logged, not rejected, so the stored or default value is still
            // returned.
            if (!AllKeys.Contains(key))
                QuadeVelLog.Error(typeof(PlayerPrefsHelper), errorFormat, key);
            return res;
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            if (!AllKeys.Contains(key))
                QuadeVelLog.Error(typeof(PlayerPrefsHelper), errorFormat, key);
        }

        public static string GetString(string key)
        {
            var res = PlayerPrefs.GetString(key);
            if (!AllKeys.Contains(key))
                QuadeVelLog.Error(typeof(PlayerPrefsHelper), errorFormat, key);
            return res;
        }

        /// <summary>
        /// On each subscription, which runs on the main thread, this emits the stored string once
        /// if it is non-empty and then completes; an empty or missing value completes with no item.
        /// </summary>
        public static UniRx.IObservable<string> GetStringObservable(string key)
        {
            return Observable.Create<string>(observer =>
            {
                PlayerPrefs.GetString(key).ToMaybe()
                .Where(value => !string.IsNullOrEmpty(value))
                .Do(observer.OnNext);
                observer.OnCompleted();
                return Disposable.Empty;
            }).SubscribeOn(Scheduler.MainThread);
        }

        /// <summary>
        /// Hands the write, the optional key check and a save to the main-thread scheduler rather
        /// than doing them inline; validateKey false skips the unknown-key log.
        /// </summary>
        public static void SetStringOnMainThread(string key, string value, bool validateKey = true)
        {
            Observable.Start(() =>
            {
                PlayerPrefs.SetString(key, value);
                if (validateKey && !AllKeys.Contains(key))
                    QuadeVelLog.Error(typeof(PlayerPrefsHelper), errorFormat, key);
                Save();
            }, Scheduler.MainThread).Subscribe();
        }

        public static void SetDateTime(string key, DateTime value)
        {
            // The value is stored as the decimal text of its 64-bit ToBinary form, which also
            // keeps its DateTimeKind.
            PlayerPrefs.SetString(key, value.ToBinary().ToString());
        }

        public static DateTime? GetDateTime(string key)
        {
            string stringDate = string.Empty;
            try
            {
                stringDate = PlayerPrefs.GetString(key);
                // An absent key reads as an empty string, so an unset date comes back as null
                // rather than failing.
                if (string.IsNullOrEmpty(stringDate))
                    return null;
                return DateTime.FromBinary(Convert.ToInt64(stringDate));
            }
            catch (FormatException e)
            {
                QuadeVelLog.Error(typeof(PlayerPrefsHelper), e + "/n ID: " + key + " as String " + stringDate);
            }

            // Reached only after a FormatException; successful and empty reads return earlier.
            if (!AllKeys.Contains(key))
                QuadeVelLog.Error(typeof(PlayerPrefsHelper), string.Format(errorFormat, key));
            return null;
        }

        private static void Save()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Queues a null write and a save for each known key through SetStringOnMainThread.
        /// </summary>
        public static void DeleteAll()
        {
            AllKeys.ForEach(key =>
            {
                SetStringOnMainThread(key, null);
            });
        }
    }
}
