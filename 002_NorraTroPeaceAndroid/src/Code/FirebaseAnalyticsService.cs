/*
 * Sends analytics calls from shared code to the Firebase Analytics instance held in
 * MainActivity.firebaseAnalytics. The assembly attribute registers this class with the
 * Xamarin.Forms DependencyService as the IFirebaseAnalyticsService implementation. Both shorter
 * LogEvent overloads funnel into the dictionary overload, which is the only one that builds an
 * Android Bundle. While that static instance is null, user ids and events are dropped without
 * error. Any exception is written to the app log and never reaches the caller.
 */
using Data;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using NorraTro.Peace.Code;
using NorraTro.Peace.Droid.Code;
using VelraVan.Code;
using VelraVan.Droid.Code;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(NorraTro.Peace.Droid.Code.FirebaseAnalyticsService))]

namespace NorraTro.Peace.Droid.Code
{
    public class FirebaseAnalyticsService : IFirebaseAnalyticsService
    {
        /// <summary>
        /// Set user identity
        /// </summary>
        /// <param name="userId"></param>
        public void SetUserId(string userId)
        {
            try
            {
                // The null-conditional call skips the id when the analytics instance has not been
                // created yet; nothing is queued for later.
                MainActivity.firebaseAnalytics?.SetUserId(userId);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString292()));
            }
        }

        /// <summary>
        /// Log event with no parameters
        /// </summary>
        /// <param name="eventId"></param>
        public void LogEvent(string eventId)
        {
            try
            {
                // Passing null selects the branch below that logs the event with no Bundle at all.
                LogEvent(eventId, null);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString293()));
            }
        }
        /// <summary>
        /// Log event with one parameter
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="paramName"></param>
        /// <param name="value"></param>
        public void LogEvent(string eventId, string paramName, string value)
        {
            try
            {
                ConcurrentDictionary<string, string> parameters = new ConcurrentDictionary<string, string>();

                // The dictionary is new, so the add succeeds for any non-null name. A null
                // paramName makes ConcurrentDictionary throw, which the catch below logs, and no
                // event is sent.
                _ = parameters.TryAdd(paramName, value);

                LogEvent(eventId, parameters);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString293()));
            }
        }
        /// <summary>
        /// Log event with multiple parameters
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="parameters"></param>
        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            try
            {
                // Without the analytics instance the event is discarded without error, the same as
                // SetUserId.
                if (MainActivity.firebaseAnalytics != null)
                {
                    if (parameters == null)
                    {
                        MainActivity.firebaseAnalytics.LogEvent(eventId, null);
                    }
                    else
                    {
                        Android.OS.Bundle bundle = new Android.OS.Bundle();

                        foreach (KeyValuePair<string, string> parameter in parameters)
                        {
                            // Every value is stored as a string parameter. The keys come from a
                            // dictionary, so each appears once in the Bundle.
                            bundle.PutString(parameter.Key, parameter.Value);
                        }

                        MainActivity.firebaseAnalytics.LogEvent(eventId, bundle);
                    }
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringResources.GetString293()));
            }
        }
    }
}
