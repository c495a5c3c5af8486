// Stand-in for Firebase Analytics and Crashlytics for Android (Xamarin.Firebase.*): no service is reached; what the
// app sends is recorded, so that the device and the tests can read it.
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        static FirebaseAnalytics instance;
        FirebaseAnalytics() { }

        public static FirebaseAnalytics GetInstance(Context context) => instance ??= new FirebaseAnalytics();

        // What was sent: ("event", name, parameters) and ("user", id, null), in order.
        public static List<(string kind, string name, string parameters)> Sent { get; } = new List<(string, string, string)>();

        public string UserId { get; private set; }

        public void SetUserId(string id) { UserId = id; Sent.Add(("user", id, null)); }
        public void LogEvent(string name, Bundle parameters) => Sent.Add(("event", name, parameters?.ToString()));
        public void SetAnalyticsCollectionEnabled(bool enabled) { }
    }
}

namespace Firebase.Crashlytics
{
    public class FirebaseCrashlytics : Java.Lang.Object
    {
        public static FirebaseCrashlytics Instance { get; } = new FirebaseCrashlytics();
        FirebaseCrashlytics() { }

        public bool CollectionEnabled { get; private set; }
        public string UserId { get; private set; }
        public Dictionary<string, string> CustomKeys { get; } = new Dictionary<string, string>();

        public void SetCrashlyticsCollectionEnabled(bool enabled) => CollectionEnabled = enabled;
        public void SetCustomKey(string key, string value) => CustomKeys[key] = value;
        public void SetUserId(string id) => UserId = id;
    }
}
