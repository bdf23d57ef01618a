/*
 * Links an Android FCM helper class to C#. Initialize creates one persistent game object named
 * "AndroidFCMReceiver" that holds this component. OnMessage turns a JSON message into an
 * FCMMessage and passes it to the stored callbacks. OnNotificationPressed passes the raw string to
 * its own callbacks. The static helpers call methods on the Java class through AndroidJavaClass.
 */
using System;
using Garvotor.Sylania.DevelopmentTools;
using JetBrains.Annotations;
using Newtonsoft.Json;
using UnityEngine;

namespace Garvotor.Sylania.Notifications.Infrastructure
{
    public class AndroidFCMReceiver : MonoBehaviour
    {
        const string CLASS_NAME = "com.garvotor.trivia.preguntados2.android.fcm.service.UnityFCMHelper";

        /// <summary>
        /// Static, so it outlives any one instance. Unity's null check also treats a destroyed
        /// object as null, in which case Initialize makes a new one.
        /// </summary>
        static GameObject receiver;
        /// <summary>
        /// Both delegates start as no-ops rather than null, so they can be called before any
        /// callback is registered.
        /// </summary>
        static Action<FCMMessage> onMessage = _ => { };
        static Action<string> onNotificationPressed = _ => { };

        public static void Initialize()
        {
            if (receiver == null)
            {
                receiver = new GameObject("AndroidFCMReceiver");
                receiver.AddComponent<AndroidFCMReceiver>();
            }
        }

        void Awake()
        {
            // Keeps the receiver alive across scene loads.
            DontDestroyOnLoad(this.gameObject);
        }

        void OnMessage(string message)
        {
            Debug.Log("FCM Message: " + message);
            if (onMessage != null)
            {
                // JSON keys that are missing leave the field defaults: 0 for the ids and null for
                // the reason.
                FCMMessage fcmMessage = JsonConvert.DeserializeObject<FCMMessage>(message);
                onMessage(fcmMessage);
            }
        }
        
        void OnNotificationPressed(string message)
        {
            Debug.Log("FCM Notification Pressed: " + message);
            if (onNotificationPressed != null)
            {
                onNotificationPressed(message);
            }
        }

        public static void SetMessageCallback(Action<FCMMessage> _onMessage)
        {
            // Handlers are added with +=, so registering the same handler twice makes it run
            // twice.
            onMessage += _onMessage;
        }
        
        public static void SetNotificationPressedCallback(Action<string> _onNotificationPressed)
        {
            onNotificationPressed += _onNotificationPressed;
        }

        public static void MarkNotificationAsProcessed(int notificationId)
        {
            // The using block disposes the Java class reference after the single static call.
            using (var unityPushClass = new AndroidJavaClass(CLASS_NAME))
                unityPushClass.CallStatic("markNotificationAsProcessed", notificationId);
        }

        public static void ClearAllNotifications()
        {
            using (var unityPushClass = new AndroidJavaClass(CLASS_NAME))
                unityPushClass.CallStatic("clearAllNotifications");
        }

        public class FCMMessage
        {
            [JsonProperty("notification_id")] public int NotificationId = default(int);
            [JsonProperty("game_id")] public long GameId = default(long);
            [JsonProperty("reason")] public string Reason = default(string);
        }
    }
}
