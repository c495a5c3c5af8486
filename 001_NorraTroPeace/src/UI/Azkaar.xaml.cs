/*
 * Lists azkaar records from a local database, filtered by a stored choice setting, and lets the
 * user expand headers, toggle favourites and share an item's text. Each appearance subscribes to
 * messaging-center messages, restores settings, flushes pending log and change records, and loads
 * the list on the first visit or when the auto-play flag is set. Static helpers pull newer records
 * from a remote service into the database by matching AzkaarId and comparing version fields, then
 * continue with audio sync. Another static helper downloads a file to a local folder only when it
 * is not already there. Shared static state, made up of a log buffer, dictionaries of changed and
 * cached items, added and removed counters and a busy flag, is filled elsewhere and emptied by
 * FlushChanges; each method catches its own errors and writes them to the log instead of throwing.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Data;
using Localization;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Azkaar : BasePage
    {
        /// <summary>
        /// Collection bound to the list view; LoadItems replaces it with a new instance on each
        /// reload and assigns that to ItemsSource, rather than editing the old one in place.
        /// </summary>
        private ObservableCollection<Models.Azkaars> azkaarList;
        private bool isBusy2;
        private double savedPosition;
        /// <summary>
        /// While true, ToggleHeaderExpansion ignores header taps.
        /// </summary>
        private bool isTapLocked;
        /// <summary>
        /// When false, RefreshView dims the forward button and the second next button to half
        /// opacity on each appearance; no code in this page sets their opacity back.
        /// </summary>
        private bool canNavigate;
        private Models.Azkaars currentAzkaar;
        private static Code.IAudioPlayerAzkaar audioPlayer;
        private bool isPlaying;
        private int currentIndex;
        private int playCount;
        private bool hasSeekStarted;
        private bool isRepeatEnabled;
        private Code.StoppableTimer countdownTimer;
        /// <summary>
        /// Reentry guard for ShareItem; within that method it is set when a share starts and
        /// cleared only in its catch block.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Set on the first RefreshView, so later appearances reload only when the auto-play flag
        /// asks for it.
        /// </summary>
        private bool hasLoaded;
        /// <summary>
        /// Starts at the shared default and is replaced in RefreshView by a stored setting parsed
        /// as an integer.
        /// </summary>
        private double savedSortOrder = Code.Defaults.ov;
        private DateTime lastSeekTime = DateTime.UtcNow;
        private int selectedAzkaarId = -1;
        private string screenTitle = string.Empty;
        /// <summary>
        /// Starts true; when false, AssignDisplayOrder collapses every item it numbers.
        /// </summary>
        private bool isExpanded = true;
        private string sortKey = string.Empty;
        private long lastPlayedPosition = -1;
        private bool isFirstLoad = true;

        private Controls.StackLayoutCustom audioStack;
        private Controls.ListViewCustom azkaarList2;
        private StackLayout contentStack;
        private Syncfusion.XForms.Buttons.SfRadioGroup filterRadioGroup;
        private Syncfusion.XForms.Buttons.SfRadioButton firstRadio;
        private Syncfusion.XForms.Buttons.SfRadioButton quranRadio;
        private Syncfusion.XForms.Buttons.SfRadioButton favouriteRadio;
        private Button playAllButton;
        private Controls.StackLayoutCustom controlsLayout;
        private Slider progressSlider;
        private Label counterLabel;
        private Controls.ImageButtonCustom pauseButton;
        private Controls.ImageButtonCustom nextButton;
        private Controls.ImageButtonCustom nextButton2;
        private Controls.ImageButtonCustom forwardButton;
        private Controls.ImageButtonCustom autoPlayButton;
        private Controls.ImageButtonCustom counterButton;
        private Controls.ImageButtonCustom copyButton;
        private Controls.ImageButtonCustom favouriteButton;
        private ActivityIndicator loadingIndicator;
        private Controls.ImageButtonCustom expandButton;
        private Controls.ImageButtonCustom backButton;

        /// <summary>
        /// The layout is built first so the controls exist before the automation id, tab icon and
        /// title are applied to the page.
        /// </summary>
        public Azkaar()
        {
            BuildLayout();
            Code.Utilities.SetPageAutomationId(this, Code.Utilities.GetResourceLng(StringTable.PageTitleKey(), StringTable.GetString18()));
            Code.Utilities.ApplyTabIconAndTitle(this);
        }
        #region Events
        /// <summary>
        /// Entry and exit markers are logged around the refresh; if RefreshView throws past its own
        /// handler or logging fails, the exit marker is skipped and the exception is only written
        /// to the log.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Code.Utilities.LogLevelScreen(Code.Defaults.EnmLevels.AppearingIn, Code.Defaults.Screen.Azkaar);
                base.OnAppearing();

                RefreshView();

                Code.Utilities.LogLevelScreen(Code.Defaults.EnmLevels.AppearingOut, Code.Defaults.Screen.Azkaar);
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString1()), StringTable.LogTag());
            }
        }

        /// <summary>
        /// Every time when move away from the page
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Reuses the menu-dismiss handler with null sender and arguments when the page is
                // left.
                OnMenuDismissed(null, null);

                // Screen settings are flushed before the pending log and change records, which are
                // sent under the disappearing action name.
                Code.Actions.FlushScreenSettings(Code.Defaults.Screen.Azkaar, Code.Defaults.Screen.Self);
                FlushChanges(StringTable.DisappearingAction());
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.OnDisappearingName()), StringTable.LogTag());
            }
        }

        #region Events
        /// <summary>
        /// Each message is unsubscribed before it is subscribed again, so calling this on every
        /// appearance keeps one handler per message instead of stacking duplicates.
        /// </summary>
        private void SubscribeMessages()
        {
            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringTable.ExpandCollapseMessage());
                MessagingCenter.Subscribe<object>(this, StringTable.ExpandCollapseMessage(), ShowMenu);
                MessagingCenter.Unsubscribe<object>(this, StringTable.ExpandCollapseRadioMessage());
                MessagingCenter.Subscribe<object>(this, StringTable.ExpandCollapseRadioMessage(), HideMenu);
                MessagingCenter.Unsubscribe<object>(this, StringTable.ExpandCollapseFinishMessage());
                MessagingCenter.Subscribe<object>(this, StringTable.ExpandCollapseFinishMessage(), ResetPlayback);
                MessagingCenter.Unsubscribe<object>(this, StringTable.FavouriteVisibleMessage());
                MessagingCenter.Subscribe<object>(this, StringTable.FavouriteVisibleMessage(), StopPlaybackIfActive);
                MessagingCenter.Unsubscribe<object>(this, StringTable.CountsVisibleMessage());
                MessagingCenter.Subscribe<object>(this, StringTable.CountsVisibleMessage(), TogglePlayback);
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString281()), StringTable.LogTag());
            }
        }
        /// <summary>
        /// Removes the same five subscriptions that SubscribeMessages adds; the two lists must be
        /// changed together.
        /// </summary>
        private void UnsubscribeMessages()
        {
            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringTable.ExpandCollapseMessage());
                MessagingCenter.Unsubscribe<object>(this, StringTable.ExpandCollapseRadioMessage());
                MessagingCenter.Unsubscribe<object>(this, StringTable.ExpandCollapseFinishMessage());
                MessagingCenter.Unsubscribe<object>(this, StringTable.FavouriteVisibleMessage());
                MessagingCenter.Unsubscribe<object>(this, StringTable.CountsVisibleMessage());
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString282()), StringTable.LogTag());
            }
        }
        #endregion
        #endregion
        #region General Methods
        /// <summary>
        /// Runs on every appearance. The steps run in order, and the radio selection uses the same
        /// stored choice that LoadItems reads, so the selected button and the loaded category
        /// agree.
        /// </summary>
        private void RefreshView()
        {
            try
            {
                expandButton.IsVisible = true;
                // Hides the loading indicator and shows the expand button again, in case a share
                // left them switched.
                loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;
                Quran.SAction(Code.Defaults.Screen.Azkaar, true, Code.Defaults.ActionSubType.Enter, null, null, null, null, null);
                Code.Utilities.ApplyStackLayoutBackground(audioStack);
                SubscribeMessages();

                // Convert.ToInt32 throws on stored text that is not numeric; the rest of the
                // refresh then jumps to the catch block, and radio selection, flushing and loading
                // are all skipped.
                savedSortOrder = Convert.ToInt32(VelraVan.Code.Utilities.GetSettings(StringTable.FontSizeSettingKey(), Code.Defaults.ov.ToString()));

                string choiceTitle = VelraVan.Code.Utilities.GetSettings(StringTable.ChoiceTitleSettingKey(), Code.Defaults.ChoiceTitleKey.AzkaarFromHadith);
                // Without a stored choice the hadith choice is used, which matches the default in
                // LoadItems.
                SelectRadioButton(filterRadioGroup, choiceTitle);

                // Pending log and change records are sent under the appearing action name.
                FlushChanges(StringTable.AppearingAction());

                UpdateAutoPlayIcon();

                if (!canNavigate)
                {
                    forwardButton.Opacity = 0.5;
                    nextButton2.Opacity = 0.5;
                }

                // The first appearance always loads. Later ones load only when the auto-play flag
                // is set, and the flag is cleared here so the next appearance does not reload
                // again.
                if (!hasLoaded || AutoPlayEnabled)
                {
                    hasLoaded = true;
                    AutoPlayEnabled = false;
                    LoadItems();
                }
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString566()));
            }
        }
        /// <summary>
        /// Sends two kinds of pending record as log actions and then resets them. A non-empty log
        /// buffer is sent as one audio-subtype action and cleared. When any items changed, a
        /// summary is built from the first Id of three database queries and the added and removed
        /// counters. For each changed item that has a cached copy, before and after values of
        /// counts, lifetime counts, favourite flag and play count are appended. Changed items
        /// without a cached copy are left out of the text but still cleared.
        /// </summary>
        internal static void FlushChanges(string OnLogActions)
        {
            try
            {
                if (logBuilder.Length > 0)
                {
                    Code.Actions.SAction(Code.Defaults.Screen.Azkaar, Code.Defaults.ActionType.Log, OnLogActions, Code.Defaults.ActionSubType.Audio, logBuilder.ToString());
                    logBuilder.Clear();
                }

                if (changedItems.Count > 0)
                {
                    StringBuilder sbAzkaarCounts = new StringBuilder();
                    // Indexing [0] throws when a query returns an empty list; the catch then logs,
                    // and the changed items, cache and counters stay as they are until the next
                    // flush.
                    sbAzkaarCounts.Append(StringTable.AddedIdLabel() + MoreDatabase.GetInstance().GetAzkaarsByMode(false)[0].Id.ToString());
                    sbAzkaarCounts.Append(StringTable.GetString308() + MoreDatabase.GetInstance().GetAzkaarsByMode(true)[0].Id.ToString());
                    sbAzkaarCounts.Append(StringTable.ResetIdLabel() + MoreDatabase.GetInstance().GetAzkaars()[0].Id.ToString());
                    sbAzkaarCounts.Append(StringTable.DailyLimitLabel() + addedCount.ToString());
                    sbAzkaarCounts.Append(StringTable.MonthlyLimitLabel() + removedCount.ToString());
                    // The summary header is captured before the newline and per-item lines, so it
                    // is also sent as its own field next to the full text.
                    string sbAzkaarCounts1 = sbAzkaarCounts.ToString();
                    sbAzkaarCounts.Append(Environment.NewLine);
                    foreach (Models.Azkaars items in changedItems.Values)
                    {
                        // The cached entry, keyed by Id, holds the values before the change; the
                        // loop variable holds the values after it.
                        Models.Azkaars item = null; cachedAzkaars.TryGetValue(items.Id, out item);
                        if (item != null)
                        {
                            sbAzkaarCounts.Append(item.Id + StringTable.GetString94() + item.OrderNo + StringTable.GetString94() + item.HeaderAr + Environment.NewLine);
                            sbAzkaarCounts.Append(StringTable.BeforeCountsLabel() + item.Counts + StringTable.CountsLifeLabel() + item.CountsLife + StringTable.IsFavouriteLabel() + item.IsFavourite + StringTable.CountsPlayLabel() + item.CountsPlay + Environment.NewLine);
                            sbAzkaarCounts.Append(StringTable.AfterCountsLabel() + items.Counts + StringTable.CountsLifeLabel() + items.CountsLife + StringTable.IsFavouriteLabel() + items.IsFavourite + StringTable.CountsPlayLabel() + items.CountsPlay + Environment.NewLine);
                        }
                    }
                    if (sbAzkaarCounts.Length > 0)
                    {
                        // The count field is the number of changed items, a separator, then the
                        // number of cached entries, for example 3 changed against 5 cached.
                        Code.Actions.SAction(Code.Defaults.Screen.Azkaar, Code.Defaults.ActionType.Log, OnLogActions, Code.Defaults.ActionSubType.Changed, changedItems.Count.ToString() + StringTable.GetString94() + cachedAzkaars.Count.ToString(), sbAzkaarCounts.ToString(), sbAzkaarCounts1);
                    }
                    // Both dictionaries and both counters are reset together, and only after the
                    // send call has returned without throwing.
                    changedItems.Clear();
                    cachedAzkaars.Clear();
                    addedCount = removedCount = 0;
                }
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.FlushChangesName()));
            }
        }
        /// <summary>
        /// Maps the stored choice to a category: the Quran choice and the favourite choice each
        /// have their own category, and any other value, including the default, loads the hadith
        /// category.
        /// </summary>
        private void LoadItems()
        {
            try
            { 
                string choiceTitle = VelraVan.Code.Utilities.GetSettings(StringTable.ChoiceTitleSettingKey(), Code.Defaults.ChoiceTitleKey.AzkaarFromHadith);
                if (choiceTitle == Code.Defaults.ChoiceTitleKey.AzkaarFromQuran)
                {
                    this.azkaarList = new ObservableCollection<Models.Azkaars>(MoreDatabase.GetInstance().GetAzkaarsByCategory(StringTable.StringAt1108()));
                }
                else if (choiceTitle == Code.Defaults.ChoiceTitleKey.AzkaarFromFavourite)
                {
                    this.azkaarList = new ObservableCollection<Models.Azkaars>(MoreDatabase.GetInstance().GetAzkaarsByCategory(StringTable.FavouriteCategoryKey()));
                }
                else
                {
                    this.azkaarList = new ObservableCollection<Models.Azkaars>(MoreDatabase.GetInstance().GetAzkaarsByCategory(StringTable.HadithCategoryKey()));
                }
                // Display numbers are set before binding, so the view shows 1-based positions in
                // the order the database returned.
                this.azkaarList = AssignDisplayOrder(this.azkaarList);
                azkaarList2.ItemsSource = this.azkaarList;
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.LoadItemsName()));
            }
        }
        /// <summary>
        /// Changes the items in place and returns the same collection; for three items,
        /// OrderNoDisplay becomes 1, 2 and 3. When isExpanded is true, each item keeps its
        /// IsExpended value. If an item throws partway through, earlier items keep their new
        /// numbers and the collection is still returned.
        /// </summary>
        private ObservableCollection<Models.Azkaars> AssignDisplayOrder(ObservableCollection<Models.Azkaars> collectionSource)
        {
            try
            {
                int order = 0;
                foreach (var azkaar in collectionSource)
                {
                    order++;
                    azkaar.OrderNoDisplay = order;
                    if (!isExpanded)
                    {
                        azkaar.IsExpended = isExpanded;
                    }
                }
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.AssignDisplayOrderName()));
            }
            return collectionSource;
        }
        /// <summary>
        /// Protected by the shared isBusy flag. flagFound records whether this call took the flag,
        /// so the finally block releases it only for the call that set it, and a call arriving
        /// while it is set skips the record sync. Audio sync runs after the finally block in every
        /// case, even when the record sync was skipped or failed.
        /// </summary>
        internal static void SyncFromServer(Code.Defaults.Screen screenTemp)
        {
            bool flagFound = false;
            try
            {
                if (!isBusy)
                {
                    flagFound = true;
                    isBusy = true;
                    // Falls back to the minimum date constant when no stored record is returned,
                    // or when the first one's date is null or empty.
                    string lastModified = Code.Defaults.DateMin;
                    List<Models.Azkaars> lstOld = MoreDatabase.GetInstance().GetAzkaarsInRange();
                    if (lstOld != null && lstOld.Count > 0)
                    {
                        lastModified = lstOld[0].AzkaarDate;
                        if (string.IsNullOrEmpty(lastModified))
                            lastModified = Code.Defaults.DateMin;
                    }
                    // .Result blocks the calling thread until the service task finishes; a faulted
                    // task surfaces as an exception that the outer catch logs.
                    List<Models.Azkaars> lst = Code.QuranServiceApp.GetItemsByAppVersion(lastModified, VelraVan.Code.AppInfo.Pkg, VelraVan.Code.AppInfo.AppVersionCode).Result;
                    if (lst != null && lst.Count > 0)
                    {
                        List<Models.Azkaars> lstOldInternal = MoreDatabase.GetInstance().GetAzkaarsOrdered();
                        StringBuilder sb = new StringBuilder();
                        int countTotal = lst.Count;
                        int countPanjeredaan1 = 0;
                        int countPanjeredaan2 = 0;
                        foreach (var item in lst)
                        {
                            try
                            {
                                // Records are matched by AzkaarId, not Id. A match is rewritten
                                // only when Ver or VerAudio differs from the server copy;
                                // otherwise it is left as it is.
                                Models.Azkaars itemOld = lstOldInternal.Find(x => x.AzkaarId == item.AzkaarId);
                                if (itemOld != null)
                                {
                                    if (itemOld.Ver != item.Ver || itemOld.VerAudio != item.VerAudio)
                                    {
                                        // Only server-side content and audio fields are copied;
                                        // Counts, CountsLife, CountsReset, CountsPlay and
                                        // IsFavourite are not assigned here, so the stored values
                                        // stay.
                                        itemOld.Category = item.Category;
                                        itemOld.OrderNo = item.OrderNo;
                                        itemOld.Ver = item.Ver;
                                        itemOld.AzkaarDate = item.AzkaarDate;
                                        itemOld.IsActive = item.IsActive;
                                        itemOld.HeaderAr = item.HeaderAr;
                                        itemOld.HeaderEn = item.HeaderEn;
                                        itemOld.HeaderUr = item.HeaderUr;
                                        itemOld.TextAr = item.TextAr;
                                        itemOld.TextEn = item.TextEn;
                                        itemOld.TextUr = item.TextUr;
                                        itemOld.TextTr = item.TextTr;
                                        itemOld.FooterAr = item.FooterAr;
                                        itemOld.FooterEn = item.FooterEn;
                                        itemOld.FooterUr = item.FooterUr;
                                        itemOld.Reference1 = item.Reference1;
                                        itemOld.Reference2 = item.Reference2;
                                        itemOld.Reference3 = item.Reference3;
                                        itemOld.VerAudio = item.VerAudio;
                                        itemOld.FileNames = item.FileNames;
                                        itemOld.FileSizes = item.FileSizes;
                                        itemOld.AudioPath = item.AudioPath;
                                        itemOld.LinkReference = item.LinkReference;
                                        itemOld.LinkReferenceIsActive = item.LinkReferenceIsActive;
                                        MoreDatabase.GetInstance().UpdateAzkaar(itemOld);
                                        countPanjeredaan1++;
                                        sb.Append(StringTable.AzkaarUpdatedLabel() + item.AzkaarId.ToString() + Environment.NewLine);
                                    }
                                }
                                // A record with no stored match is inserted exactly as received
                                // from the server.
                                if (itemOld == null)
                                {
                                    sb.Append(StringTable.AzkaarInsertedLabel() + item.AzkaarId.ToString() + Environment.NewLine);
                                    MoreDatabase.GetInstance().InsertAzkaar(item);
                                    countPanjeredaan2++;
                                }
                            }
                            catch { }
                        }
                        // An action is logged only when at least one record was updated or
                        // inserted; the text gives the updated count, then the inserted count.
                        if (countPanjeredaan1 > 0 || countPanjeredaan2 > 0)
                        {
                            Code.Actions.SAction(screenTemp, Code.Defaults.ActionType.Sync, StringTable.SyncName(), Code.Defaults.ActionSubType.Sync, StringTable.SyncUpdatedLabel() + countPanjeredaan1.ToString() + StringTable.SyncInsertedLabel() + countPanjeredaan2.ToString(), sb.ToString(), countTotal.ToString() + StringTable.GetString110() + lst?.ToString() != null ? lst.Count.ToString() : string.Empty);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.SyncName()));
            }
            finally
            {
                if (flagFound)
                    isBusy = false;
            }
            // Outside the try block, so audio sync runs after every call.
            SyncAudioFromServer(screenTemp);
        }
        /// <summary>
        /// Builds the target path from the platform destination path, the external folder, the
        /// azkaar assets folder and the file name. The download starts only when the device is
        /// online and the file is missing. Otherwise it returns false with an empty message, and
        /// after an exception it returns false with the exception message.
        /// </summary>
        private static (bool async, string messages) EnsureFileDownloaded(string link, string fileName)
        {
            (bool async, string messages) response = (false, string.Empty);
            try
            {
                if (VelraVan.Code.Utilities.CheckLive(true, false))
                {
                    string destination = System.IO.Path.Combine(DependencyService.Get<VelraVan.Code.IFacesCommon>().GetDestPath(), Code.Defaults.ExternalFolderName, Code.Defaults.AzkaarPathInAssets, fileName);
                    if (File.Exists(destination) == false)
                    {
                        response = DownloadFile(link, destination);
                    }
                }
            }
            catch (Exception ex)
            {
                response = (false, ex.Message);
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.EnsureFileDownloadedName()));
            }
            return response;
        }
        /// <summary>
        /// Streams the response into the destination file and returns a flag with a diagnostic
        /// message. The flag is true whenever no exception occurs, including when the file already
        /// existed or its directory could not be created. The message then names the stage reached,
        /// the file name, whether the file exists and, when it does, its length. On an exception it
        /// returns false with the stage, file name, exception message, URL, local path and any
        /// response headers.
        /// </summary>
        public static (bool async, string messages) DownloadFile(string url, string destinationPathLocal)
        {
            HttpWebRequest httpWebRequest = null;
            // The message prefix moves forward as the stage advances: first its initial value,
            // then after the existence check, then after the file is written, so the text shows
            // how far the download got.
            string errorMesage = StringTable.GetString117();
            string responseHeaders = string.Empty;
            bool partialFile = false;
            try
            {
                if (File.Exists(destinationPathLocal) == false)
                {
                    errorMesage = StringTable.GetString118();
                    // A failure to create the directory is swallowed and leaves directoryOK false,
                    // which skips the request.
                    bool directoryOK = false;
                    if (Directory.Exists(Path.GetDirectoryName(destinationPathLocal)) == false)
                    {
                        try
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(destinationPathLocal));
                            directoryOK = true;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        directoryOK = true;
                    }
                    if (directoryOK)
                    {
                        VelraVan.Code.Utilities.CheckServerCertificateValidation();
                        httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                        httpWebRequest.UserAgent = VelraVan.Code.Utilities.GetUserAgent();
                        if (!VelraVan.Code.Utilities.KeepAlive)
                        {
                            httpWebRequest.KeepAlive = false;
                        }
                        int byteSize = 0;
                        int bufferSize = 4 * 1024;
                        using (WebResponse response = httpWebRequest.GetResponse())
                        {
                            using (Stream input = response.GetResponseStream())
                            {
                                // Set once the response stream is open and cleared only after the
                                // output file is closed, so an exception during writing leaves it
                                // true and the catch deletes the incomplete file.
                                partialFile = true;
                                using (Stream output = System.IO.File.OpenWrite(destinationPathLocal))
                                {
                                    byte[] buffer = new byte[bufferSize];
                                    // Reads until Read returns 0; a 10,000-byte body, for example,
                                    // is written as 4096, 4096 and 1808 bytes.
                                    int size = input.Read(buffer, 0, bufferSize);
                                    while (size > 0)
                                    {
                                        byteSize += size;
                                        output.Write(buffer, 0, size);
                                        size = input.Read(buffer, 0, bufferSize);
                                    }
                                }
                                partialFile = false;
                            }
                            responseHeaders = VelraVan.Code.Utilities.GetResponseHeaders(response);
                        }
                        errorMesage = StringTable.GetString119();
                    }
                }
                // The request is also aborted on the success path; httpWebRequest is still null
                // here when no request was made.
                VelraVan.Code.Utilities.AbortWebRequest(httpWebRequest);
                FileInfo decZip = new FileInfo(destinationPathLocal);
                if (decZip.Exists)
                {
                    return (true, errorMesage + StringTable.GetString110() + VelraVan.Code.Utilities.GetFileNameFromUrl(url) + StringTable.GetString120() + decZip.Length.ToString() + StringTable.GetString121() + decZip.Exists.ToString() + StringTable.GetString110() + responseHeaders);
                }
                else
                {
                    return (true, errorMesage + StringTable.GetString110() + VelraVan.Code.Utilities.GetFileNameFromUrl(url) + StringTable.GetString121() + decZip.Exists.ToString() + StringTable.GetString110() + responseHeaders);
                }
            }
            catch (Exception ex)
            {
                // Exceptions whose message starts with the not-found prefix are not written to the
                // log, but the method still returns false for them.
                if (!ex.Message.StartsWith(StringTable.NotFoundErrorPrefix()))
                {
                    Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.GetString122()));
                }
                if (partialFile)
                {
                    try { File.Delete(destinationPathLocal); } catch { }
                }
                VelraVan.Code.Utilities.AbortWebRequest(httpWebRequest);
                return (false, errorMesage + StringTable.GetString110() + VelraVan.Code.Utilities.GetFileNameFromUrl(url) + StringTable.GetString110() + ex.Message + StringTable.GetString110() + url + StringTable.GetString110() + destinationPathLocal + StringTable.GetString110() + responseHeaders);
            }
        }
        #endregion
        #region Page Events
        /// <summary>
        /// Flips IsFavourite so that 0 becomes 1 and any other value becomes 0, saves the item,
        /// logs the action and refreshes the list. The sender must be a MenuItem whose
        /// CommandParameter is the item; any other sender type throws a cast exception, which the
        /// catch below logs.
        /// </summary>
        internal void ToggleFavourite(object sender, EventArgs args)
        {
            try
            {
                MenuItem btnsender = (MenuItem)sender;
                Models.Azkaars itemClicked = (Models.Azkaars)btnsender.CommandParameter;
                if (itemClicked != null)
                {
                    itemClicked.IsFavourite = itemClicked.IsFavourite == 0 ? 1 : 0;
                    MoreDatabase.GetInstance().UpdateAzkaar(itemClicked);
                    Code.Actions.SAction(Code.Defaults.Screen.Azkaar, Code.Defaults.ActionType.Menu, itemClicked.HeaderAr, Code.Defaults.ActionSubType.Favourite, BuildShareText(itemClicked));
                    RefreshList();
                }
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.ToggleFavouriteName()));
            }
        }
        /// <summary>
        /// Returns an empty string for a null item or when building the text throws.
        /// </summary>
        private string BuildShareText(Models.Azkaars azkaar)
        {
            try
            {
                if (azkaar != null)
                {
                    return StringTable.IdLabel() + azkaar.AzkaarId + StringTable.CategoryLabel() + azkaar.Category + StringTable.HeaderLabel() + azkaar.HeaderAr + StringTable.FavouriteLabel() + azkaar.IsFavourite.ToString() + StringTable.CountsLabel() + azkaar.Counts.ToString() + StringTable.CountsLifeTotalLabel() + azkaar.CountsLife.ToString() + StringTable.CountsResetLabel() + azkaar.CountsReset.ToString() + StringTable.CountsPlayTotalLabel() + azkaar.CountsPlay.ToString();
                }
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.BuildShareTextName()));
            }
            return string.Empty;
        }
        /// <summary>
        /// Passes the tap on to ToggleHeaderExpansion, with its own catch around the call.
        /// </summary>
        private void HandleHeaderTap(object sender, EventArgs args)
        {
            try
            {
                ToggleHeaderExpansion(sender, args);
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.HandleHeaderTapName()));
            }
        }
        /// <summary>
        /// The sender must be a StackLayout whose binding context is an azkaar; any other sender or
        /// context returns without doing anything. The expansion is flipped before the list refresh
        /// so the redraw shows the new state, and the tap is logged afterwards.
        /// </summary>
        private void ToggleHeaderExpansion(object sender, EventArgs args)
        {
            try
            {
                if (isTapLocked) { return; }
                Xamarin.Forms.StackLayout header = sender as Xamarin.Forms.StackLayout;
                if (header == null || header.BindingContext == null) { return; }
                Models.Azkaars azkaar = header.BindingContext as Models.Azkaars;
                if (azkaar == null) { return; }
                azkaar.IsExpended = !azkaar.IsExpended;
                RefreshList();
                Code.Actions.SAction(Code.Defaults.Screen.Azkaar, Code.Defaults.ActionType.Header, azkaar.HeaderAr, Code.Defaults.ActionSubType.Tapped, BuildShareText(azkaar));
            }
            catch (Exception exc)
            {
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.ToggleHeaderExpansionName()));
            }
        }
        /// <summary>
        /// isLoading blocks a second share from starting while one is pending, and the expand
        /// button is swapped for the loading indicator. Within this method only the catch below
        /// clears isLoading and restores the button and indicator.
        /// </summary>
        internal void ShareItem(object sender, EventArgs args)
        {
            try
            {
                if (!isLoading)
                {
                    isLoading = true;
                    expandButton.IsVisible = false;
                    loadingIndicator.IsVisible = loadingIndicator.IsRunning = true;
                    MenuItem bbClicked = (MenuItem)sender;
                    Models.Azkaars azkaar = (Models.Azkaars)bbClicked.CommandParameter;
                    // The share is logged before the text is queued, so it is recorded even if the
                    // later share call fails.
                    Code.Actions.SAction(Code.Defaults.Screen.Azkaar, Code.Defaults.ActionType.Menu, azkaar.HeaderAr, Code.Defaults.ActionSubType.Share, BuildShareText(azkaar));

                    // The lambda runs later on the main thread, so an exception inside it happens
                    // after this method returns and is not handled by the catch below.
                    Device.BeginInvokeOnMainThread(new Action(() =>
                    {
                        // The text is the header, Arabic text, first and third references and the
                        // store link, each followed by a blank line.
                        OutputPermission o = new OutputPermission();
                        StringBuilder sb = new StringBuilder();
                        sb.Append(Environment.NewLine);
                        sb.Append(azkaar.HeaderAr + Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append(azkaar.TextAr + Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append(azkaar.Reference1 + Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append(azkaar.Reference3 + Environment.NewLine);
                        sb.Append(Environment.NewLine);
                        sb.Append(VelraVan.Code.ConstantsShare.AppStorePath + Environment.NewLine);
                        ShareAsync(o, sb.ToString());
                    }));
                }
            }
            catch (Exception exc)
            {
                // Clears the guard and restores the controls so the user can share again after a
                // failure.
                isLoading = false;
                expandButton.IsVisible = true;
                loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;
                Code.Utilities.WriteLog(exc, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.ShareItemName()));
            }
        }
        #endregion
    }
}
