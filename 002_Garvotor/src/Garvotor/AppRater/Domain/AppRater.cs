/*
 * Facade that picks a platform provider (Android, iOS or editor) through factory methods. The
 * provider is configured once in the constructor with the app id and the attempt count. Showing
 * goes through ShowAppRater. Each platform has one factory without texts, which stores null data,
 * and one with texts, whose data Show uses. Only the iOS factories require a non-empty appId; the
 * others pass string.Empty.
 */
using System;
using Garvotor.AppRater.Configuration;
using Garvotor.AppRater.Domain.Actions;
using Garvotor.AppRater.Domain.Errors;
using Garvotor.AppRater.Domain.Providers;

namespace Garvotor.AppRater.Domain
{
    public class AppRater
    {
        private readonly AppRaterData _appRaterData;
        private readonly IAppRaterProvider _appRaterProvider;
        private readonly ShowAppRater _showAppRater;

        private AppRater(string appId, int attempsToShow, AppRaterData appRaterData, IAppRaterProvider appRaterProvider)
        {
            _appRaterData = appRaterData;
            _appRaterProvider = appRaterProvider;
            // Configure runs before any show, so the provider knows the attempt count before the
            // first ShowWith reaches it.
            _appRaterProvider.Configure(appId, attempsToShow);
            _showAppRater = ShowAppRater.CreateWith(_appRaterProvider);
        }

        public static AppRater CreateForAndroidWith(int attempsToShow)
        {
            // No texts are stored here, so Show will throw; callers must use the public ShowWith
            // with texts.
            return new AppRater(string.Empty, attempsToShow, null, new AppRaterAndroid());
        }

        public static AppRater CreateForAndroidWith(int attempsToShow, string title, string message,
            string rateNowLabel, string rateLaterLabel, string notNowLabel)
        {
            var appRaterData = AppRaterData.With(title, message, rateNowLabel, rateLaterLabel, notNowLabel);
            return new AppRater(string.Empty, attempsToShow, appRaterData, new AppRaterAndroid());
        }

        public static AppRater CreateForiOSWith(string appId, int attempsToShow)
        {
            // The id is checked before the iOS provider is constructed.
            AssertValidAppId(appId);
            return new AppRater(appId, attempsToShow, null, new AppRateriOS());
        }

        public static AppRater CreateForiOSWith(string appId, int attempsToShow, string title, string message,
            string rateNowLabel, string rateLaterLabel, string notNowLabel)
        {
            AssertValidAppId(appId);
            var appRaterData = AppRaterData.With(title, message, rateNowLabel, rateLaterLabel, notNowLabel);
            return new AppRater(appId, attempsToShow, appRaterData, new AppRateriOS());
        }

        public static AppRater CreateForEditorWith(int attempsToShow)
        {
            return new AppRater(string.Empty, attempsToShow, null, new AppRaterEditor());
        }

        public static AppRater CreateForEditorWith(int attempsToShow, string title, string message,
            string rateNowLabel, string rateLaterLabel, string notNowLabel)
        {
            var appRaterData = AppRaterData.With(title, message, rateNowLabel, rateLaterLabel, notNowLabel);
            return new AppRater(string.Empty, attempsToShow, appRaterData, new AppRaterEditor());
        }

        private static void AssertValidAppId(string appId)
        {
            if (string.IsNullOrEmpty(appId))
            {
                throw new ArgumentException("App Id cannot be null or Empty in iOS Platform.");
            }
        }

        public void Show()
        {
            // Throws InvalidAppRaterData when the rater was built without texts.
            AssertValidData();
            ShowWith(_appRaterData);
        }

        public void ShowWith(string title, string message, string rateNowLabel, string rateLaterLabel, string notNowLabel)
        {
            // These texts are validated by AppRaterData and used for this call only; the stored
            // data is left unchanged.
            var appRaterData = AppRaterData.With(title, message, rateNowLabel, rateLaterLabel, notNowLabel);
            ShowWith(appRaterData);
        }

        private void ShowWith(AppRaterData appRaterData)
        {
            _showAppRater.With(appRaterData);
        }

        /// <summary>
        /// Only null is checked here, because any stored AppRaterData was already validated when it
        /// was created.
        /// </summary>
        private void AssertValidData()
        {
            if (_appRaterData == null)
            {
                throw new InvalidAppRaterData("You attempt to show AppRater with null data information.");
            }
        }
    }
}
