// Stand-in for Plugin.FirebasePushNotification: no Firebase here. It records the topics the app subscribes to, and the device
// delivers a push (DeliverForDevice: OnNotificationReceived, shown as a notice) or the user's opening of one (OpenForDevice:
// OnNotificationOpened, or OnNotificationAction for an action button).
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Plugin.FirebasePushNotification
{
    public enum NotificationCategoryType { Default, Custom, Dismiss }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data) { Data = data; }
        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data, string identifier = "", NotificationCategoryType type = NotificationCategoryType.Default)
        { Data = data; Identifier = identifier; Type = type; }
        public IDictionary<string, object> Data { get; }
        public string Identifier { get; }
        public NotificationCategoryType Type { get; }
    }

    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public interface IFirebasePushNotification
    {
        string[] SubscribedTopics { get; }
        string Token { get; }
        void Subscribe(string topic);
        void Subscribe(string[] topics);
        void Unsubscribe(string topic);
        void Unsubscribe(string[] topics);
        void UnsubscribeAll();
        event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
        event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;
    }

    public static class CrossFirebasePushNotification
    {
        public static IFirebasePushNotification Current => FirebasePushNotificationManager.Instance;
    }

    public class FirebasePushNotificationManager : IFirebasePushNotification
    {
        internal static readonly FirebasePushNotificationManager Instance = new FirebasePushNotificationManager();
        readonly List<string> topics = new List<string>();

        FirebasePushNotificationManager() { }

        // reads the push data that an Android intent carries (set by the Android stand-in); ProcessIntent opens it
        public static Func<object, IDictionary<string, object>> IntentData;

        public string[] SubscribedTopics { get { lock (topics) return topics.ToArray(); } }
        public string Token { get; private set; }

        public void Subscribe(string topic) { lock (topics) if (!topics.Contains(topic)) topics.Add(topic); }
        public void Subscribe(string[] topicList) { foreach (var t in topicList) Subscribe(t); }
        public void Unsubscribe(string topic) { lock (topics) topics.Remove(topic); }
        public void Unsubscribe(string[] topicList) { foreach (var t in topicList) Unsubscribe(t); }
        public void UnsubscribeAll() { lock (topics) topics.Clear(); }

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;
        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;
        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationAction;

        // an activity started or resumed by a tap on a push notification: its data is handed to OnNotificationOpened
        public static void ProcessIntent(object activity, object intent, bool enableDelayedResponse = true)
        {
            var data = intent == null ? null : IntentData?.Invoke(intent);
            if (data != null && data.Count > 0) OpenForDevice(data);
        }

        // the device: a push arrives
        public static void DeliverForDevice(IDictionary<string, object> data)
        {
            DeviceScreen.AddNotice("Push: " + string.Join(", ", data.Select(kv => kv.Key + "=" + kv.Value)));
            Instance.OnNotificationReceived?.Invoke(Instance, new FirebasePushNotificationDataEventArgs(data));
        }

        // the device: the user opens a push, or taps one of its action buttons (identifier)
        public static void OpenForDevice(IDictionary<string, object> data, string identifier = "")
        {
            var args = new FirebasePushNotificationResponseEventArgs(data, identifier ?? "");
            if (string.IsNullOrEmpty(identifier)) Instance.OnNotificationOpened?.Invoke(Instance, args);
            else Instance.OnNotificationAction?.Invoke(Instance, args);
        }

        // the device: Firebase hands the app a new registration token
        public static void RefreshTokenForDevice(string token)
        {
            Instance.Token = token;
            Instance.OnTokenRefresh?.Invoke(Instance, new FirebasePushNotificationTokenEventArgs(token));
        }
    }
}
