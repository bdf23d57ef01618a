/*
 * Holds process-wide static settings and hooks for the item request feature; the mutable fields
 * keep their defaults (null, false) until other code assigns them, so readers must run after that
 * setup.
 */
using System;
using System.Collections.Generic;
using ItemRequests.Core.Domain;
using ItemRequests.Presentation.Services;
using UnityEngine;
using UniRx;

namespace ItemRequests.Core
{
    public static class Configuration
    {
        public const int ConnectionTimeout = 1000;

        /// <summary>
        /// 604800000 milliseconds equals seven days; the field is not readonly, so it can be
        /// changed at run time.
        /// </summary>
        public static long ItemRequestCreationAvailableReminderDelayInMillis = 604800000L;

        public static RectTransform RootScreenTransform;

        public static Func<IObservable<ItemRequestCreationParams>> ItemRequestParamsProvider;

        public static ItemRequestSpriteService ItemRequestSpriteService;

        public static List<ItemResources> ItemResourcesList;

        public static bool ContributionRewardEnabled;
    }
}
