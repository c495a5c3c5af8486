/*
 * Holds the App's shared static flags and timestamps, reads single settings out of an XML
 * document, and provides small step methods that hand work to the thread pool. Each XML helper
 * finds the one element whose local name matches, reads a fixed attribute, and returns the
 * caller's default when the element or attribute is absent or the read fails, logging the
 * exception. The step methods that queue work start it with Task.Run without awaiting it. The four
 * bool-returning methods that only queue tasks always return false.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using NorraTro.Peace.UI;
using VelraVan.Code;
using Xamarin.Forms;

namespace NorraTro.Peace
{
    public partial class App : Application
    {
        static DateTime lastCheckTime = DateTime.UtcNow;
        static DateTime lastSyncTime = DateTime.UtcNow;
        static bool isBusy = false;
        static bool isPrimaryActive = false;
        static bool isSyncPending = false;
        static bool isReportSent = false;
        static bool isDataLoaded = false;
        static bool isInitialized = false;
        /// <summary>
        /// Resolved once, when the App type is first initialized, so the platform service has to be
        /// registered before then.
        /// </summary>
        static DevInfo cachedDevInfo = DependencyService.Get<IFacesCommon>().GetDevInfo();
        static bool hasLoggedStartupError = false;
        /// <summary>
        /// Starts MaxMessageInterval minutes before now, so the first elapsed-time measurement
        /// against it already equals that interval.
        /// </summary>
        static DateTime lastActionsTime = DateTime.UtcNow.AddMinutes(-Defaults.MaxMessageInterval);

        private void LoadXamlResources()
        {
            ResourceDictionary resources = new ResourceDictionary();
            resources.SetAndLoadSource(new Uri(StringTable.GetString561(), UriKind.RelativeOrAbsolute), StringTable.GetString562(), typeof(App).GetTypeInfo().Assembly, null);
            Resources = resources;
        }

        /// <summary>
        /// SingleOrDefault throws if two or more elements share the name. That exception is caught
        /// and logged like any other, and the default is returned.
        /// </summary>
        private static string ReadXmlString(XDocument doc, string name, string defaultValue)
        {
            try
            {
                XElement element = doc.Descendants().SingleOrDefault(l => l.Name.LocalName == name);
                if (element != null && element.Attribute(StringTable.GetString553()) != null)
                {
                    return element.Attribute(StringTable.GetString553()).Value;
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString555()), null, null, null, true, false, null, null);
            }

            return defaultValue;
        }

        private static int ReadXmlInt(XDocument doc, string name, int defaultValue)
        {
            try
            {
                XElement element = doc.Descendants().SingleOrDefault(l => l.Name.LocalName == name);
                if (element != null && element.Attribute(StringTable.GetString553()) != null)
                {
                    // A value such as "12" gives 12. A non-numeric value like "abc" throws a
                    // FormatException, which ends in the default.
                    return Convert.ToInt32(element.Attribute(StringTable.GetString553()).Value);
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString556()), null, null, null, true, false, null, null);
            }

            return defaultValue;
        }

        private static bool ReadXmlBool(XDocument doc, string name, bool defaultValue)
        {
            try
            {
                XElement element = doc.Descendants().SingleOrDefault(l => l.Name.LocalName == name);
                if (element != null && element.Attribute(StringTable.GetString553()) != null)
                {
                    // Convert.ToBoolean accepts "true" or "False" in any case. A value such as "1"
                    // throws a FormatException, so the default is returned.
                    return Convert.ToBoolean(element.Attribute(StringTable.GetString553()).Value);
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString557()), null, null, null, true, false, null, null);
            }

            return defaultValue;
        }

        /// <summary>
        /// Copies the attribute value into settings under a fixed prefix plus the element name.
        /// Nothing is written when the element or its attribute is missing.
        /// </summary>
        private static void SaveXmlSetting(XDocument doc, string name)
        {
            try
            {
                XElement element = doc.Descendants().SingleOrDefault(l => l.Name.LocalName == name);
                if (element != null && element.Attribute(StringTable.GetString553()) != null)
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString558() + name, element.Attribute(StringTable.GetString553()).Value);
                }
            }
            catch (Exception ex)
            {
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString559()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// The parameter matches the timer callback signature. Any exception from the tick is
        /// discarded here, so it never leaves the callback.
        /// </summary>
        private void OnTimerElapsed(object state)
        {
            try
            {
                ProcessTimerTick();
            }
            catch { }
        }

        private void RunLoaderStep()
        {
            RunLoader();
        }

        /// <summary>
        /// Refuses while the primary task is active or the clock-reset flag is off. The counter
        /// allows starts while it is at most the maximum. With a maximum of 3, starts happen at
        /// values 0 through 3, which is four runs, and the value 4 blocks further starts.
        /// </summary>
        private bool TryStartPrimaryTask()
        {
            if (isPrimaryActive || !Defaults.IsClockReset || launchSequence > Defaults.MaxMinutesSendTimeReset)
            {
                return false;
            }

            launchSequence++;
            Task.Run(() => StartAsyncRefresh());
            return true;
        }

        private bool TryStartSecondaryTask()
        {
            // && binds tighter than ||, so this reads (isPrimaryActive && isBusy) || any limit
            // exceeded.
            if (isPrimaryActive && isBusy || (!Defaults.IsClockReset || secondaryRetryCount > Defaults.MaxSecondaryRetries || launchSequence > Defaults.MaxMinutesSendTimeReset))
            {
                return false;
            }

            // Only an active primary task leads to a counted retry and a started init. Otherwise
            // the method returns true without starting anything.
            if (isPrimaryActive)
            {
                secondaryRetryCount++;
                Task.Run(() => StartAsyncInit());
            }

            return true;
        }

        private void RunQueueStep()
        {
            ProcessQueue();
        }

        private bool QueueBackgroundStep()
        {
            Task.Run(RunInitStep);

            return false;
        }

        private void RunInitStep()
        {
            RunInit();
        }

        /// <summary>
        /// The three tasks run independently with no ordering between them. None is awaited, so
        /// their exceptions are not seen here.
        /// </summary>
        private bool StartSyncBatch()
        {
            Task.Run(() => Azkaar.SyncFromServer(Defaults.Screen.App));

            Task.Run(RunKeyStep);

            Task.Run(() => AudioProcessor.PlayActionSound(true, Defaults.Screen.App));

            return false;
        }

        private void RunKeyStep()
        {
            ProcessKeys();
        }

        private bool StartBackgroundPair()
        {
            // Both monitors run concurrently on separate pool tasks.
            Task.Run(RunMonitorStep);

            Task.Run(RunMonitorSecondary);

            return false;
        }

        private void RunMonitorStep()
        {
            RunMonitor();
        }

        private void RunMonitorSecondary()
        {
            RunSecondaryMonitor();
        }

        private bool QueueUpdateStep()
        {
            Task.Run(RunUpdateStep);

            return false;
        }

        private void RunUpdateStep()
        {
            RunUpdate();
        }
    }
}
