/*
 * Android provider that talks to a Java AppRater object. That object is created in the constructor
 * with Unity's current activity. Configure sends only the attempt count. ShowWith sends the five
 * texts in a fixed order.
 */
using Garvotor.AppRater.Configuration;
using UnityEngine;

namespace Garvotor.AppRater.Domain.Providers
{
    public class AppRaterAndroid : IAppRaterProvider
    {
        private readonly string JAVA_METHOD_SHOW_APP_RATE = "showAppRateDialog";
        private readonly string JAVA_METHOD_CONFIGURE = "configureAppRater";
        private AndroidJavaObject javaObject;

        public AppRaterAndroid()
        {
            // The Java object receives the running activity.
            var currentActivity =

                new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            javaObject = new AndroidJavaObject("com.garvotor.apprater.AppRater", currentActivity);
        }

        public void Configure(string appId, int attemptsToShow)
        {        
            // appId is not forwarded.
            javaObject.Call(JAVA_METHOD_CONFIGURE, attemptsToShow);
        }

        public void ShowWith(AppRaterData data)
        {        
            javaObject.Call(JAVA_METHOD_SHOW_APP_RATE, data.Title, data.Message, data.RateNowLabel, data.RateLaterLabel,
                data.NotNowLabel);
        }
    }
}
