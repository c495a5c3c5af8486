/*
 * Shows the user's saved Quran and Hadith bookmarks as a grouped list with one group per folder,
 * and lets the user open, share, edit, delete, rename and reorder them. Each appearance reloads
 * rows from DalUser's user database through GetBookmark, which rebuilds bookmarkGroups and binds
 * it to lvc; the handlers that change the database call GetBookmark again afterwards. Cell text is
 * filled lazily in Lvc_ItemAppearing, and each Bookmark's AppearingDone flag stops a model from
 * being filled twice. Folder expand and collapse flip GroupVisibility on the models, clear
 * AppearingDone and nudge the bound collection so the cells are filled again. Most methods wrap
 * their body in try/catch and pass exceptions to Utilities.WriteLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraTro.Peace.Models;
using System.Collections.ObjectModel;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;

using static VelraVan.Code.Enums;
using static NorraTro.Peace.Code.Defaults;

namespace NorraTro.Peace.UI
    {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Bookmarks : BasePage
        {
        /// <summary>
        /// Last header height accepted from Utilities.ScrollToHeaderLvc; it is passed back on the
        /// next size change and replaced only when that call's first returned value is true.
        /// </summary>
        private double lastHeaderHeight;
        /// <summary>
        /// Number of bookmarks from the last GetBookmarkData call. It is reset to 0 at the start of
        /// each load, so it stays 0 when the query returns null or throws, and GetBookmark checks
        /// it before a pending scroll to top.
        /// </summary>
        private int bookmarkCount;
        /// <summary>
        /// Number of folder groups built by the last load; it is shown in tvFramesHeading.
        /// </summary>
        private int folderCount;
        /// <summary>
        /// Static so it can be set without a page instance. GetBookmark clears it only when the
        /// load has at least one bookmark, so with an empty list the request stays pending until a
        /// later load has rows.
        /// </summary>
        internal static bool ScrollToTopPending;
        /// <summary>
        /// Guards against a second tap pushing another AyatList while the first modal push is still
        /// awaited. AppearingSub resets it, the tap callback resets it after the push, and the
        /// outer tap catch resets it.
        /// </summary>
        private bool isNavigating;
        /// <summary>
        /// Static flag that AppearingSub clears on each appearance of the page.
        /// </summary>
        internal static bool RefreshPending;
        /// <summary>
        /// Folder groups currently bound to lvc. GetBookmark replaces the whole collection, and the
        /// expand/collapse code changes the Bookmark objects inside it, so those changes apply only
        /// until the next reload.
        /// </summary>
        private ObservableCollection<Grouping<string, Bookmark>> bookmarkGroups;

        /// <summary>
        /// Builds the XAML tree first, so the named elements used by later methods exist, then sets
        /// the automation id and the tab icon and title.
        /// </summary>
        public Bookmarks()
            {
            InitializeComponent();
            // The automation id text is looked up with CultureInfoDefault rather than the current
            // UI language.
            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(Localization.StringTable.MF(), CultureInfoDefault));
            Utilities.ApplyTabIconAndTitle(this);
            }

        /// <summary>
        /// Logs entry and exit around the base call and AppearingSub; an exception in either skips
        /// the exit log and is written to the log instead.
        /// </summary>
        protected override void OnAppearing()
            {
            try
                {
                Utilities.LogLevelScreen(EnmLevels.AppearingIn, Screen.Bookmarks);

                base.OnAppearing();
                AppearingSub();

                Utilities.LogLevelScreen(EnmLevels.AppearingOut, Screen.Bookmarks);
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Reuses the scroll handler when the page leaves. On iOS this closes any open context
        /// menu, and on every platform it hides the folder header.
        /// </summary>
        protected override void OnDisappearing()
            {
            try
                {
                base.OnDisappearing();
                // Null sender and arguments are fine here because ScrollViewerOnScrolled reads
                // neither of them.
                ScrollViewerOnScrolled(null, null);
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Restores the tap state, records the screen entry, reloads the list and re-registers the
        /// message handlers on every appearance.
        /// </summary>
        private void AppearingSub()
            {
            try
                {
                // Clears the tap guard and hides the spinner, so a row tap works again after the
                // user returns from a page pushed by OnItemTapped.
                isNavigating = false;
                indicator.IsVisible = indicator.IsRunning = false;

                // Hands the screen and an Enter subtype to Quran.SAction each time the page shows.
                Quran.SAction(Screen.Bookmarks, true, ActionSubType.Enter);

                Utilities.ApplyStackLayoutBackground(slc);
                // The list is reloaded on each appearance, so bookmarks changed in the database
                // while the page was hidden show up.
                GetBookmark();
                SubscribeMessages();

                // The flag is only cleared here; nothing else in this method depends on it.
                if (RefreshPending)
                    {
                    RefreshPending = false;
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Each message is unsubscribed before it is subscribed. Without this, every OnAppearing
        /// would add another registration and the handler would run once per registration.
        /// </summary>
        private void SubscribeMessages()
            {
            try
                {
                MessagingCenter.Unsubscribe<object>(this, "ReloadDataBookmark");
                // "ReloadDataBookmark" shows the folder header and "lvcGoTop" hides it. Both are
                // subscribed for senders of type object.
                MessagingCenter.Subscribe<object>(this, "ReloadDataBookmark", ShowFolderHeader);

                MessagingCenter.Unsubscribe<object>(this, "lvcGoTop");
                MessagingCenter.Subscribe<object>(this, "lvcGoTop", HideFolderHeader);
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Info: null);
                }
            }

        /// <summary>
        /// Rebuilds the groups from the database and binds the new collection to lvc. It then
        /// performs a pending scroll to top if the list is not empty.
        /// </summary>
        private void GetBookmark()
            {
            try
                {
                bookmarkGroups = GetBookmarkData();
                lvc.ItemsSource = bookmarkGroups;

                // Needs both a pending request and at least one bookmark. With an empty list the
                // flag is left set, so the scroll happens on a later load that has rows.
                if (ScrollToTopPending && bookmarkCount > 0)
                    {
                    ScrollToTopPending = false;
                    lvc.ScrollToTopLvc();
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Loads the bookmarks and returns them grouped by folder. When the query returns null or
        /// throws, it returns an empty collection rather than null, so lvc.ItemsSource is never set
        /// to null. The counters are reset before the query, so a failed load leaves them at 0.
        /// </summary>
        private ObservableCollection<Grouping<string, Bookmark>> GetBookmarkData()
            {
            ObservableCollection<Grouping<string, Bookmark>> ret = new ObservableCollection<Grouping<string, Bookmark>>();

            try
                {
                bookmarkCount = 0;
                folderCount = 0;

                // The current layout direction from Utilities.IsRtl is passed to the filtered
                // query.
                List<Bookmark> items = DalUser.GetDbUser.GetBookmarksFiltered(Utilities.IsRtl());
                if (items != null)
                    {
                    // Sorts newest first by CreatedOnUtc, so the migration loop below visits the
                    // rows in that order.
                    items.Sort((x, y) => y.CreatedOnUtc.CompareTo(x.CreatedOnUtc));

                    //Old bookmarks - No folder name
                    foreach (Bookmark item in items)
                        {
                        // Bookmarks with a null FolderName are moved into folder sequence 1 with
                        // the default English and Arabic names and written back right away. Later
                        // loads then see a non-null name, so each row is migrated only once.
                        if (item.FolderName == null)
                            {
                            item.FolderName = "Favorites";
                            item.FolderNameAr = "المفضلة";
                            item.FolderSeq = 1;
                            DalUser.DbUserInstance.UpdateBookmark(item);
                            }
                        }

                    // Orders by FolderSeq, then FolderName, then newest first, then groups by
                    // FolderName. Enumerable.GroupBy keeps the order in which each key first
                    // appears, so groups come out in sequence order and the items in each group
                    // stay newest first. Example: A(seq 2,"Work",t=5), B(seq 1,"Fav",t=3), C(seq
                    // 2,"Work",t=7) give Fav[B], Work[C,A]. Grouping is by name only, so rows that
                    // share a name but have different sequences end up in one group.
                    ret = new ObservableCollection<Grouping<string, Bookmark>>(items.OrderBy(p => p.FolderSeq).ThenBy(p => p.FolderName).ThenByDescending(p => p.CreatedOnUtc).GroupBy(p => p.FolderName).Select(g => new Grouping<string, Bookmark>(g.Key, g)));

                    // The counts and both labels change only when the query returned a list; when
                    // it returns null, the labels keep whatever they showed before.
                    bookmarkCount = items.Count;
                    folderCount = ret.Count;

                    // tvFramesHeading shows the folder count and tvFrames shows the bookmark
                    // count.
                    tvFramesHeading.Text = folderCount.ToString();
                    tvFrames.Text = bookmarkCount.ToString();
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }

            return ret;
            }

        /// <summary>
        /// Uses the ListView's SelectedItem rather than e.Item. Quran or uncategorized bookmarks
        /// open AyatList as a modal page, Hadith bookmarks switch to the Hadith tab, and any other
        /// category does nothing.
        /// </summary>
        private void OnItemTapped(object sender, ItemTappedEventArgs e)
            {
            try
                {
                if (((ListView)sender).SelectedItem is Bookmark item)
                    {
                    // A null Category is treated as Quran, the same way GetBookmarkInfo and
                    // Lvc_ItemAppearing fall back for rows without a category.
                    if ((item.Category == null) || (item.Category == EnmBookmarkCategories.Quran.ToString()))
                        {
                        // Sets the guard and starts the spinner before posting the push. The
                        // handler returns before navigation finishes, and the guard is what stops
                        // a second tap in that window.
                        if (!isNavigating)
                            {
                            isNavigating = true;
                            indicator.IsVisible = indicator.IsRunning = true;

                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    // The summary string is built before the branch, so both Juz
                                    // and Surah taps send the same description shape to
                                    // Actions.SAction.
                                    string SAction = GetBookmarkInfo(item);
                                    ActionSubType? ActionSubType1 = null;
                                    string Value1 = null;
                                    string Value2 = null;
                                    string Value3 = null;
                                    string Value4 = null;

                                    // Juz bookmarks open AyatList by JuzId with the flag true; all
                                    // others open by SurahId with the flag false. Both start at
                                    // AyatIdId. Value1 is "id,AyatId,AyatIdId", for example JuzId
                                    // 3, AyatId 12, AyatIdId 250 gives "3,12,250". Value4 is
                                    // "FolderSeq,FolderName", for example "1,Favorites".
                                    if (item.IsJuz == 1)
                                    {
                                        ActionSubType1 = ActionSubType.GoJuz;
                                        Value1 = item.JuzId + "," + item.AyatId + "," + item.AyatIdId;
                                        Value2 = item.Remarks;
                                        Value3 = item.Info;
                                        Value4 = item.FolderSeq + "," + item.FolderName;

                                        Actions.SAction(Screen.Bookmarks, ActionType.Quran, SAction, ActionSubType1, Value1, Value2, Value3, Value4, item.Note);
                                        await Navigation.PushModalAsync(new AyatList(Screen.Bookmarks, item.JuzId, true, -1, item.AyatIdId, null, -1), true);
                                    }
                                    else
                                    {
                                        ActionSubType1 = ActionSubType.GoSurah;
                                        Value1 = item.SurahId + "," + item.AyatId + "," + item.AyatIdId;
                                        Value2 = item.Remarks;
                                        Value3 = item.Info;
                                        Value4 = item.FolderSeq + "," + item.FolderName;

                                        Actions.SAction(Screen.Bookmarks, ActionType.Quran, SAction, ActionSubType1, Value1, Value2, Value3, Value4, item.Note);
                                        await Navigation.PushModalAsync(new AyatList(Screen.Bookmarks, item.SurahId, false, -1, item.AyatIdId, null, -1), true);
                                    }

                                    // Runs only after the modal push has been awaited. The guard
                                    // stays set for the whole navigation animation.
                                    isNavigating = false;
                                    indicator.IsVisible = indicator.IsRunning = false;
                                }
                                catch (Exception ex)
                                {
                                    Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                                }
                            });
                            }
                        }
                    else if (item.Category == EnmBookmarkCategories.Hadith.ToString())
                        {
                        // The hadith tab is reached through the parent TabbedPage. The child-count
                        // check protects the Children index used below, so without such a parent
                        // with more than three children a Hadith tap does nothing.
                        TabbedPage tp = Parent as TabbedPage;
                        if (tp != null && tp.Children.Count > 3)
                            {
                            // The bookmark is handed to HadithsList through its static
                            // CurrentBookmark, and this page is pushed on the screen stack before
                            // the tab switch.
                            HadithsList.CurrentBookmark = item;
                            Quran.GetScreenStack().Push(this);
                            // Builds "Key:value; " strings with null text fields replaced by empty
                            // strings, for example "Collection:; BookNumber:2; ChapterNumber:;
                            // HadithNumber:15".
                            string Value1 = "Collection:" + (item.Collection ?? string.Empty) + "; BookNumber:" + (item.BookNumber ?? string.Empty) + "; ChapterNumber:" + (item.ChapterNumber ?? string.Empty) + "; HadithNumber:" + (item.HadithNumber ?? string.Empty);
                            string Value2 = "CollectionId:" + item.CollectionId + "; BookId:" + item.BookId + "; ChapterId:" + item.ChapterId + "; HadithId:" + item.HadithId;
                            string Value3 = "Remarks:" + (item.Remarks ?? string.Empty) + "; Info:" + (item.Info ?? string.Empty);
                            Actions.SAction(Screen.Bookmarks, ActionType.Hadith, GetBookmarkInfo(item), ActionSubType.GoHadith, item.Type, Value1, Value2, Value3, item.FolderSeq + "," + item.FolderName, item.Note);
                            tp.CurrentPage = tp.Children[Defaults.TabIds.HadithId];
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                // If the synchronous part throws, the guard and spinner are reset, so the user can
                // tap again.
                isNavigating = false;
                indicator.IsVisible = indicator.IsRunning = false;

                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Shows the "GenericDataLoading" resource in the default culture as a long toast, with no
        /// action attached.
        /// </summary>
        internal void ShowInfoToast(object sender, EventArgs e)
            {
            try
                {
                VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng("GenericDataLoading", CultureInfoDefault), EnmToastLength.Long, false, null, EnmActionIntent.None);
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Raised for each cell as it appears, with the ViewCell as sender. The fill runs once per
        /// Bookmark until RefreshItemsVisibilityInList clears AppearingDone, which lets the
        /// expand/collapse state be applied again.
        /// </summary>
        private void Lvc_ItemAppearing(object sender, EventArgs e)
            {
            try
                {
                if (sender is ViewCell vc)
                    {
                    if (vc.BindingContext != null)
                        {
                        if (vc.BindingContext is Bookmark bm)
                            {
                            if (!bm.AppearingDone)
                                {
                                // Only the Hadith category uses the hadith layout; null and every
                                // other category fall through to the Quran fill.
                                if (bm.Category == EnmBookmarkCategories.Hadith.ToString())
                                    {
                                    GetBookmarkHadith(vc, bm);
                                    }
                                else
                                    {
                                    GetBookmarkQuran(vc, bm);
                                    }

                                // Matches the cell's folder grouping StackLayout to
                                // bm.GroupVisibility. HeightRequest 0 collapses it, and -1 returns
                                // it to automatic sizing. It changes only when the current state
                                // differs from the model.
                                StackLayout sl = vc.FindByName(UIFolder.FolderGrouping) as StackLayout;
                                if (sl != null && sl.IsVisible == true && bm.GroupVisibility == false)
                                    {
                                    sl.IsVisible = false;
                                    sl.HeightRequest = 0;
                                    }
                                else if (sl != null && sl.IsVisible == false && bm.GroupVisibility == true)
                                    {
                                    sl.IsVisible = true;
                                    sl.HeightRequest = -1;
                                    }

                                // Set after the fill, so later appearances of the same model skip
                                // all of the above.
                                bm.AppearingDone = true;
                                }
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Info: null);
                }
            }

        /// <summary>
        /// Fills the Quran cell. Each title label is written only while it still shows the "..."
        /// placeholder, so text already set on the cell is not overwritten. Then it sets the note
        /// row and the bold caption.
        /// </summary>
        private void GetBookmarkQuran(Xamarin.Forms.ViewCell vc, Bookmark bm)
            {
            try
                {
                if (vc.FindByName<Label>(UIBookmark.SurahTitle) is Label label1 && label1.Text== "...")
                    {
                    // If no surah matches bm.SurahId, the label keeps its placeholder.
                    var Surah = SurahList.FindSurah(bm.SurahId);
                    if (Surah != null)
                        {
                        // RTL shows the id and SurahName, and LTR appends SurahNameEn as well, all
                        // joined with Strings.D. The juz label below follows the same pattern.
                        if (Utilities.IsRtl())
                            {
                            label1.Text = (Surah.SurahId) + Strings.D + Surah.SurahName;
                            }
                        else
                            {
                            label1.Text = (Surah.SurahId) + Strings.D + Surah.SurahName + Strings.D + Surah.SurahNameEn;
                            }
                        }
                    }

                if (vc.FindByName<Label>(UIBookmark.JuzTitle) is Label label4 && label4.Text == "...")
                    {
                    // Linear search of the juz list by JuzId; if there is no match, the
                    // placeholder is kept.
                    var Juz = JuzList.GetJuzList().Find(item => item.JuzId == bm.JuzId);
                    if (Juz != null)
                        {
                        if (Utilities.IsRtl())
                            {
                            label4.Text = (Juz.JuzId) + Strings.D + Juz.JuzName;
                            }
                        else
                            {
                            label4.Text = (Juz.JuzId) + Strings.D + Juz.JuzName + Strings.D + Juz.JuzNameEn;
                            }
                        }
                    }

                if (vc.FindByName<Label>(UIBookmark.AyatNumber) is Label label3 && label3.Text == "...")
                    {
                    // An AyatId of 0 shows Strings.o instead of a number.
                    if (bm.AyatId == 0)
                        {
                        label3.Text = Strings.o;
                        }
                    else
                        {
                        label3.Text = (bm.AyatId).ToString();
                        }
                    }

                if (vc.FindByName<Label>(UIBookmark.DateTime) is Label label2 && label2.Text == "...")
                    {
                    // CreatedOn is used as a tick count. The format depends on the 12/24-hour
                    // setting, and the culture depends on direction: CultureInfoAe for RTL,
                    // CultureInfoEn otherwise.
                    DateTime std = new DateTime(bm.CreatedOn);
                    string tf = DateFormat;
                    if (Code.Utilities.GetTimeFormat() == EnmTimeFormats.HH12)
                        {
                        tf = DateFormat12;
                        }

                    if (Utilities.IsRtl())
                        {
                        label2.Text = (std).ToString(tf, Defaults.CultureInfoAe);
                        }
                    else
                        {
                        label2.Text = (std).ToString(tf, Defaults.CultureInfoEn);
                        }
                    }

                // The Note row gets the flag true when the note is null, empty or only whitespace.
                if ((bm.Note == null) || (bm.Note.Trim().Length == 0))
                    {
                    Utilities.SetRowOrStackVisibility(vc, UIBookmark.Note, true);
                    }

                // Order matters here. IsSystem is checked first, so a system bookmark gets this
                // treatment even when IsJuz is 1: the surah and chapter rows get the flag true and
                // the ayat caption turns bold. Otherwise the caption for juz, ayat number or ayat
                // is bolded, in that order of precedence.
                if (bm.IsSystem == 1)
                    {
                    Utilities.SetRowOrStackVisibility(vc, UIBookmark.SurahLabel, true);
                    Utilities.SetRowOrStackVisibility(vc, UIBookmark.ChapterLabel, true);
                    SetLabelBold(vc, UIBookmark.AyatLabel);
                    }
                else if (bm.IsJuz == 1)
                    {
                    SetLabelBold(vc, UIBookmark.JuzLabel);
                    }
                else if (bm.AyatId != 0)
                    {
                    SetLabelBold(vc, UIBookmark.AyatNo);
                    }
                else
                    {
                    SetLabelBold(vc, UIBookmark.AyatLabel);
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Reuses the Quran cell layout for a hadith. The captions are renamed to Book, Chapter and
        /// Hadith; SurahTitle, JuzTitle and AyatNumber receive the book name, chapter name and
        /// hadith number. Unlike the Quran fill, these labels are written without checking for the
        /// "..." placeholder; only the date still checks it.
        /// </summary>
        private void GetBookmarkHadith(Xamarin.Forms.ViewCell vc, Bookmark bm)
            {
            try
                {
                // Each flag becomes true when its data is missing or empty. All four are passed to
                // SetRowOrStackVisibility together after the labels are filled.
                bool visibilityBookName = false;
                bool visibilityChapter = false;
                bool visibilityHadithNo = false;
                bool visibilityNote = false;

                SetLabelText(vc, UIBookmark.AyatLabel, Utilities.GetResourceLng("BookTitle", CultureInfoDefault) + ":");
                SetLabelText(vc, UIBookmark.JuzLabel, Utilities.GetResourceLng("ChapterTitle", CultureInfoDefault) + ":");
                SetLabelText(vc, UIBookmark.AyatNo, Utilities.GetResourceLng("Hadith", CultureInfoDefault) + ":");

                // Book and chapter are looked up by id in ExtraHadithDatabase. A missing record
                // leaves that title unchanged and sets its flag.
                Books thisBook = global::Data.ExtraHadithDatabase.GetInstance().FindBookById(bm.BookId);
                if (thisBook != null)
                    {
                    // The book and chapter names use the Ar or En column depending on
                    // Utilities.IsRtl.
                    string txt = Utilities.IsRtl() ? thisBook.BookListAr : thisBook.BookListEn;
                    SetLabelText(vc, UIBookmark.SurahTitle, txt);
                    }
                else
                    {
                    visibilityBookName = true;
                    }

                Chapters thisChapter = global::Data.ExtraHadithDatabase.GetInstance().FindChapterById(bm.ChapterId);
                if (thisChapter != null)
                    {
                    string txt1 = Utilities.IsRtl() ? thisChapter.ChapterListAr : thisChapter.ChapterListEn;
                    SetLabelText(vc, UIBookmark.JuzTitle, txt1);
                    }
                else
                    {
                    visibilityChapter = true;
                    }

                // With no HadithNumber, the "Hadith:" caption set above is blanked, and AyatNumber
                // keeps whatever text it had.
                if (bm.HadithNumber != null)
                    {
                    SetLabelText(vc, UIBookmark.AyatNumber, bm.HadithNumber);
                    }
                else
                    {
                    SetLabelText(vc, UIBookmark.AyatNo, string.Empty);
                    }

                if ((bm.Note == null) || (bm.Note.Trim().Length == 0))
                    {
                    visibilityNote = true;
                    }

                if (vc.FindByName<Label>(UIBookmark.DateTime) is Label label1 && label1.Text == "...")
                    {
                    DateTime std = new DateTime(bm.CreatedOn);
                    string tf = DateFormat;
                    if (Code.Utilities.GetTimeFormat() == EnmTimeFormats.HH12)
                        {
                        tf = DateFormat12;
                        }

                    if (Utilities.IsRtl())
                        {
                        label1.Text = (std).ToString(tf, Defaults.CultureInfoAe);
                        }
                    else
                        {
                        label1.Text = (std).ToString(tf, Defaults.CultureInfoEn);
                        }
                    }

                // SetRowOrStackVisibility is called for all four rows with the flags gathered
                // above, including rows whose flag stayed false.
                Utilities.SetRowOrStackVisibility(vc, UIBookmark.Note, visibilityNote);
                Utilities.SetRowOrStackVisibility(vc, UIBookmark.BookLabel, visibilityBookName);
                Utilities.SetRowOrStackVisibility(vc, UIBookmark.ChapterLabel, visibilityChapter);
                Utilities.SetRowOrStackVisibility(vc, UIBookmark.SurahLabel, visibilityHadithNo);

                // Type picks the bold caption: Book bolds the book caption, Chapter the chapter
                // caption, Hadith the hadith caption. Any other Type bolds nothing.
                if (bm.Type == EnmBookmarkTypes.Book.ToString())
                    {
                    SetLabelBold(vc, UIBookmark.AyatLabel);
                    }
                else if (bm.Type == EnmBookmarkTypes.Chapter.ToString())
                    {
                    SetLabelBold(vc, UIBookmark.JuzLabel);
                    SetLabelBold(vc, UIBookmark.JuzLabel);
                    }
                else if (bm.Type == EnmBookmarkTypes.Hadith.ToString())
                    {
                    SetLabelBold(vc, UIBookmark.AyatNo);
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Sets a label's text by name; it does nothing when the cell has no Label with that name.
        /// </summary>
        private void SetLabelText(Xamarin.Forms.ViewCell vc, string LabelId, string Text)
            {
            try
                {
                if (vc.FindByName<Label>(LabelId) is Label label)
                    {
                    label.Text = Text;
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Bolds a label by name; it does nothing when the label is absent. Nothing in this page
        /// sets a label back to normal weight.
        /// </summary>
        private void SetLabelBold(Xamarin.Forms.ViewCell vc, string LabelId)
            {
            try
                {
                if (vc.FindByName<Label>(LabelId) is Label label)
                    {
                    label.FontAttributes = FontAttributes.Bold;
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Maps the category to an ActionType: Hadith gives Hadith, and anything else, including
        /// null, gives Quran.
        /// </summary>
        private ActionType GetBookmarkType(Bookmark item)
            {
            try
                {
                if (item.Category != null)
                    {
                    if (item.Category == EnmBookmarkCategories.Hadith.ToString())
                        {
                        return ActionType.Hadith;
                        }
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }

            return ActionType.Quran;
            }

        /// <summary>
        /// Asks for confirmation, then reports the answer, then deletes only when the answer is
        /// yes. Cancelled deletes are reported as well.
        /// </summary>
        private void ContextMenuItemDelete_Clicked(object sender, EventArgs e)
            {
            try
                {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        MenuItem cMenu = (MenuItem)sender;
                        // CommandParameter must be the row's Bookmark. A failed cast is caught by
                        // the inner catch, because the lambda runs later on the main thread.
                        Bookmark b = (Bookmark)cMenu.CommandParameter;

                        bool Action = await DisplayAlert(Utilities.GetResourceLng("ConfirmationDialog"),
                            Utilities.GetResourceLng("DeleteBookmark"),
                            Utilities.GetResourceLng("Delete"), Utilities.GetResourceLng("Cancel"));

                        // The user's answer is appended to Value1. For example, SurahId 2, AyatId
                        // 5, AyatIdId 0 with Cancel gives "2,5,0,False".
                        Actions.SAction(Screen.Bookmarks, GetBookmarkType(b), GetBookmarkInfo(b), ActionSubType.Remove,
                            b.SurahId + "," + b.AyatId + "," + b.AyatIdId + "," + Action.ToString(), b.Remarks, b.Info, b.FolderSeq + "," + b.FolderName, b.Note,
                            null, ActionSubType.DisplayAlert.ToString());

                        if (Action)
                        {
                            // After the delete the list is reloaded, so the counts and groups
                            // reflect the removal before the toast shows.
                            DalUser.GetDbUser.DeleteBookmark(b);
                            GetBookmark();

                            VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng("GenericDataDelete"), EnmToastLength.Long, false, null, EnmActionIntent.None);
                        }
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                    }
                });
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Returns a "Key:value; " summary of a bookmark's identifying fields, with null text
        /// replaced by empty strings. It returns an empty string for a null or unknown category.
        /// Example: Quran, Type null, SurahId 2, AyatId 255, AyatIdId 7, IsJuz 0, JuzId 3 gives
        /// "Category:Quran; Type:; SurahId:2; AyatId:255; AyatIdId:7; IsJuz:0; JuzId:3".
        /// </summary>
        private string GetBookmarkInfo(Bookmark item)
            {
            string ret = string.Empty;

            try
                {
                if (item.Category != null && item.Category == EnmBookmarkCategories.Quran.ToString())
                    {
                    ret = "Category:" + item.Category + "; Type:" + (item.Type ?? string.Empty) + "; SurahId:" + item.SurahId + "; AyatId:" + item.AyatId + "; AyatIdId:" + item.AyatIdId + "; IsJuz:" + item.IsJuz + "; JuzId:" + item.JuzId;
                    }
                else if (item.Category != null && item.Category == EnmBookmarkCategories.Hadith.ToString())
                    {
                    ret = "Category:" + item.Category + "; Type:" + (item.Type ?? string.Empty) + "; Collection:" + (item.Collection ?? string.Empty) + "; HadithNumber:" + (item.HadithNumber ?? string.Empty) + "; BookNumber:" + (item.BookNumber ?? string.Empty) + "; ChapterNumber:" + (item.ChapterNumber ?? string.Empty) + "; HadithId:" + item.HadithId + "; BookId:" + item.BookId + "; ChapterId:" + item.ChapterId;
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }

            return ret;
            }

        /// <summary>
        /// Builds a plain-text message for one bookmark from its Juz or Surah record, reports it,
        /// and hands it to ShareUri. async void, so the try/catch is the only place an exception
        /// from the awaited share can be handled.
        /// </summary>
        private async void ContextMenuItemShare_Clicked(object sender, EventArgs e)
            {
            try
                {
                MenuItem cMenu = (MenuItem)sender;
                Bookmark b = (Bookmark)cMenu.CommandParameter;

                string note = string.Empty;
                // The note line, starting with a newline, is added only when the note has
                // non-whitespace text.
                if (b.Note != null && b.Note.Trim().Length > 0)
                    {
                    note = System.Environment.NewLine + Utilities.GetResourceLng("Note") + ": " + b.Note;
                    }

                if (b.IsJuz == 1)
                    {
                    Juz ThisJuz = global::Data.QuranDatabase.GetInstance().GetJuzById(b.JuzId);

                    string PageNo = string.Empty;
                    // The page prefix appears only when AyatId is above 1. For example, AyatId 12
                    // gives "<Page>-12-<OfWord>", while 0 or 1 leaves it empty.
                    if (b.AyatId > 1)
                        {
                        PageNo = Utilities.GetResourceLng("Page") + "-" + (b.AyatId) + "-" + Utilities.GetResourceLng("OfWord");
                        }

                    string JuzName;
                    // LTR adds JuzNameEn after JuzName, and RTL omits it; both end with the juz
                    // id.
                    if (Utilities.IsRtl() == false)
                        {
                        JuzName = PageNo + Strings.D
                            + Utilities.GetResourceLng("Juz") + Strings.D
                            + ThisJuz.JuzName + Strings.D + ThisJuz.JuzNameEn + Strings.D + ThisJuz.JuzId;
                        }
                    else
                        {
                        JuzName = PageNo + Strings.D
                            + Utilities.GetResourceLng("Juz") + Strings.D
                            + ThisJuz.JuzName + Strings.D + ThisJuz.JuzId;
                        }

                    // The ruku count is wrapped in Strings.a and blanked for RTL, so RTL messages
                    // show the "Rukus" label with nothing after it.
                    string rukus = Strings.a + (ThisJuz.Rukus) + Resource.Bookmarks.Ruku + Strings.a;

                    if (Utilities.IsRtl())
                        {
                        rukus = string.Empty;
                        }

                    // Message lines: heading, juz name, then rukus and ayat count, then the
                    // optional note, then Strings.GetFrom().
                    string messageContent = Utilities.GetResourceLng("BookmarkJuz") + Environment.NewLine
                            + JuzName + Environment.NewLine
                            + Utilities.GetResourceLng("Rukus") + Strings.D + rukus
                            + Utilities.GetResourceLng("Ayats") + Strings.D + (ThisJuz.Ayats) + Strings.o
                            + note + Environment.NewLine + Strings.GetFrom();

                    string SAction = GetBookmarkInfo(b);
                    ActionSubType? ActionSubType1 = ActionSubType.Share;
                    string Value1 = b.JuzId + "," + b.AyatId + "," + b.AyatIdId;
                    string Value2 = ThisJuz.JuzName;
                    string Value3 = messageContent;
                    string Value4 = b.FolderSeq + "," + b.FolderName;
                    string Value5 = b.Note;
                    // Reported as ActionType.Ayat with the full message as Value3 and the note as
                    // Value5.
                    Actions.SAction(Screen.Bookmarks, ActionType.Ayat, SAction, ActionSubType1, Value1, Value2, Value3, Value4, Value5);

                    // The share subject is two resources joined by Strings.o, and the third
                    // argument is false.
                    await VelraVan.Code.Utilities.ShareUri(messageContent,
                            Utilities.GetResourceLng("BookmarkSharingSubRemarks") + Strings.o + Utilities.GetResourceLng("SurahYaseen"),
                            false);
                    }
                else
                    {
                    Surah ThisSurah = SurahList.FindSurah(b.SurahId);

                    // IsMadani 0 selects the Makki text; any other value keeps Madani.
                    string SurahWhere = Utilities.GetResourceLng("SurahWhereMadani");
                    if (ThisSurah.IsMadani == 0)
                        {
                        SurahWhere = Utilities.GetResourceLng("SurahWhereMakki");
                        }

                    string rukus = Strings.a + (ThisSurah.Rukus) + Resource.Bookmarks.Ruku + Strings.a;

                    string PageNo = string.Empty;
                    if (b.AyatId > 1)
                        {
                        PageNo = Utilities.GetResourceLng("Page") + "-" + (b.AyatId) + "-" + Utilities.GetResourceLng("OfWord");
                        }

                    string SurahName;
                    if (Utilities.IsRtl() == false)
                        {
                        SurahName = PageNo + Strings.D
                            + Utilities.GetResourceLng("Surah") + Strings.D
                            + ThisSurah.SurahName + Strings.D + ThisSurah.SurahNameEn + Strings.D + ThisSurah.SurahId;
                        }
                    else
                        {
                        SurahName = PageNo + Strings.D
                            + Utilities.GetResourceLng("Surah") + Strings.D
                            + ThisSurah.SurahName + Strings.D + ThisSurah.SurahId;
                        }

                    if (Utilities.IsRtl())
                        {
                        rukus = string.Empty;
                        }

                    // Surah message lines: heading, surah name, then location, rukus, ayat count
                    // and surah order, then the optional note, then Strings.GetFrom().
                    string messageContent = Utilities.GetResourceLng("BookmarkSurah") + Environment.NewLine
                        + SurahName
                        + Environment.NewLine + SurahWhere + Strings.D + rukus
                        + Utilities.GetResourceLng("Ayats") + Strings.D + (ThisSurah.Ayats) + Strings.D
                        + Utilities.GetResourceLng("SurahOrder") + Strings.D + (ThisSurah.SurahOrder) + Strings.o
                        + note + Environment.NewLine + Strings.GetFrom();

                    string SAction = GetBookmarkInfo(b);
                    ActionSubType? ActionSubType1 = ActionSubType.Share;
                    string Value1 = b.SurahId + "," + b.AyatId + "," + b.AyatIdId;
                    string Value2 = ThisSurah.SurahName;
                    string Value3 = messageContent;
                    string Value4 = b.FolderSeq + "," + b.FolderName;
                    string Value5 = b.Note;
                    Actions.SAction(Screen.Bookmarks, ActionType.Ayat, SAction, ActionSubType1, Value1, Value2, Value3, Value4, Value5);

                    await VelraVan.Code.Utilities.ShareUri(messageContent,
                        Utilities.GetResourceLng("BookmarkSharingSubRemarks") + Strings.o + Utilities.GetResourceLng("SurahYaseen"),
                        false);
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Shares one text containing every bookmark. It reads GetAllBookmark rather than the
        /// filtered query used for the list and sorts newest first, and each entry is separated by
        /// Strings.GetBullets().
        /// </summary>
        private async void ContextMenuItemShareAllBookmarks_Clicked(object sender, EventArgs e)
            {
            try
                {
                var bookmarks = DalUser.GetDbUser.GetAllBookmark();
                bookmarks.Sort((x, y) => y.CreatedOnUtc.CompareTo(x.CreatedOnUtc));

                System.Text.StringBuilder text = new System.Text.StringBuilder();

                // The heading count is bookmarks.Count, taken before any entries are skipped.
                string heading = Utilities.FormatResource(Utilities.GetResourceLng("HeadingYourBookmarks"), bookmarks.Count.ToString());
                text.Append(heading);

                foreach (Bookmark item in bookmarks)
                {
                    text.Append(System.Environment.NewLine);

                    // Juz bookmarks use the juz record. Every other bookmark goes to the surah
                    // branch and is looked up by SurahId.
                    if (item.IsJuz == 1)
                    {
                        Juz ThisJuz = global::Data.QuranDatabase.GetInstance().GetJuzById(item.JuzId);

                        string PageNo = string.Empty;
                        if (item.AyatId > 1)
                        {
                            PageNo = Utilities.GetResourceLng("Page") + "-" + (item.AyatId) + "-" + Utilities.GetResourceLng("OfWord");
                        }

                        string JuzName;
                        if (!Utilities.IsRtl())
                        {
                            // Entries are labelled with fixed markers such as " -Juz- " and "
                            // -Verse- " rather than localized resources; only the type headings
                            // come from resources.
                            JuzName = PageNo + " -Juz- "
                                + ThisJuz.JuzName + Strings.D + ThisJuz.JuzNameEn + Strings.D + ThisJuz.JuzId;
                        }
                        else
                        {
                            JuzName = PageNo + " -Juz- "
                                + ThisJuz.JuzName + " -" + ThisJuz.JuzId;
                        }

                        string rukus = Strings.a + (ThisJuz.Rukus) + Resource.Bookmarks.Ruku + Strings.a;

                        if (Utilities.IsRtl())
                        {
                            rukus = string.Empty;
                        }

                        text.Append(" -VerseType- " + Utilities.GetResourceLng("BookmarkJuz") + Environment.NewLine
                            + " -Verse- " + JuzName + Environment.NewLine
                            + " -Rukus- " + rukus
                            + " -Ayats- " + (ThisJuz.Ayats) + Strings.o + Environment.NewLine
                            + Strings.GetBullets());
                    }
                    else
                    {
                        Surah ThisSurah = SurahList.FindSurah(item.SurahId);
                        if (ThisSurah == null)
                        {
                            // Bookmarks whose SurahId matches no surah are left out of the text,
                            // although they were counted in the heading.
                            continue;
                        }

                        string SurahWhere = Utilities.GetResourceLng("SurahWhereMadani");
                        if (ThisSurah.IsMadani == 0)
                        {
                            SurahWhere = Utilities.GetResourceLng("SurahWhereMakki");
                        }

                        string PageNo = string.Empty;
                        if (item.AyatId > 1)
                        {
                            PageNo = Utilities.GetResourceLng("Page") + "-" + (item.AyatId) + "-" + Utilities.GetResourceLng("OfWord");
                        }

                        string SurahName;
                        if (!Utilities.IsRtl())
                        {
                            SurahName = PageNo + " -Surah- "
                                + ThisSurah.SurahName + Strings.D + ThisSurah.SurahNameEn + Strings.D + ThisSurah.SurahId;
                        }
                        else
                        {
                            SurahName = PageNo + " -Surah- "
                                + ThisSurah.SurahName + " -" + ThisSurah.SurahId;
                        }

                        string rukus = Strings.a + (ThisSurah.Rukus) + Resource.Bookmarks.Ruku + Strings.a;

                        if (Utilities.IsRtl())
                        {
                            rukus = string.Empty;
                        }

                        text.Append(" -VerseType- " + Utilities.GetResourceLng("BookmarkSurah") + Environment.NewLine
                            + " -Verse- " + SurahName + Environment.NewLine
                            + " -Location- " + SurahWhere + Strings.a + rukus
                            + " -Ayats- " + (ThisSurah.Ayats)
                            + " -SurahOrder- " + (ThisSurah.SurahOrder) + Strings.o + Environment.NewLine
                            + Strings.GetBullets());
                    }
                }

                // The source line from Strings.GetFrom() is appended once, after all entries.
                text.Append(Strings.GetFrom());

                ActionSubType? ActionSubType1 = ActionSubType.ShareAll;
                // bookmarkCount is the page's count from the last load, not bookmarks.Count; it is
                // joined to the whole text with Strings.a.
                string Value3 = (bookmarkCount) + Strings.a + (text);
                Actions.SAction(Screen.Bookmarks, ActionType.Menu, heading, ActionSubType1, null, null, Value3);

                await VelraVan.Code.Utilities.ShareUri(text.ToString(),
                    string.Concat(Utilities.GetResourceLng("BookmarkSharingSubRemarks"), Strings.o, Utilities.GetResourceLng("SurahYaseen")),
                    false);
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Any scroll hides the folder header. On iOS it also closes the last open context menu
        /// through the IContextManager dependency service.
        /// </summary>
        private void ScrollViewerOnScrolled(object sender, EventArgs e)
            {
            try
                {
                if (Device.RuntimePlatform == "iOS")
                    {
                    //called in OnDisappearing
                    DependencyService.Get<Code.IContextManager>().CloseLastContextMenu();
                    }

                headerFolder.IsVisible = false;
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), Info: null);
                }
            }

        /// <summary>
        /// Hands the resize to Utilities.ScrollToHeaderLvc together with the last accepted height,
        /// and stores the new height only when that call reports true.
        /// </summary>
        private void LabelHeader_SizeChanged(object sender, EventArgs e)
            {
            try
                {
                var (b, w, v) = Utilities.ScrollToHeaderLvc(sender, lastHeaderHeight);
                if (b)
                    {
                    lastHeaderHeight = w;
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Opens an edit popup for a bookmark's note and folder. On Save it works out the folder
        /// sequence, reports the old and new values, writes the bookmark back and reloads the list.
        /// </summary>
        private void ContextMenuItemEdit_Clicked(object sender, EventArgs e)
            {
            try
                {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        MenuItem cMenu = (MenuItem)sender;
                        Bookmark b = (Bookmark)cMenu.CommandParameter;

                        BookmarkEditPopup popup = new BookmarkEditPopup(
                            Utilities.GetResourceLng("BtnEdit"),
                            b.Note ?? string.Empty,
                            b.FolderName,
                            Utilities.GetResourceLng("Folder"),
                            new string[] { Utilities.GetResourceLng("Save"), Utilities.GetResourceLng("Cancel") });
                        // The Save button is recognized by its localized caption, so the
                        // comparison uses the same resource lookup as the button text.
                        popup.PopupClosed += delegate (object s, BookmarkEditPopupClosedArgs args)
                            {
                            if (args.Button == Utilities.GetResourceLng("Save"))
                                {
                                string NewNote = args.Text;
                                string FolderName = args.Folder;
                                int f = -1;

                                // An existing folder's sequence is taken from its first bookmark.
                                // If the name matches no bookmark, f stays -1.
                                List<Bookmark> items = DalUser.GetDbUser.GetBookmarksByFolder(FolderName, Utilities.IsRtl());
                                if ((items != null) && (items.Count > 0))
                                    {
                                    f = items[0].FolderSeq;
                                    }

                                //delete favorites folder if exist so as to create a new default favorites folder
                                if (f == -1)
                                    {
                                    f = 1;
                                    if (DalUser.GetDbUser.GetBookmarkByFolderSeq(f) != null)
                                        {
                                        DalUser.GetDbUser.DeleteBookmarkFolder(f.ToString());
                                        }
                                    }

                                // Value5 is "oldSeq,1,newSeq,oldName,1,newName", for example
                                // "2,1,1,Work,1,Study", and Value6 is "oldNote,2,newNote".
                                Actions.SAction(Screen.Bookmarks, GetBookmarkType(b), GetBookmarkInfo(b), ActionSubType.Edit,
                                    b.Category, b.Type, b.Remarks, b.Info, b.FolderSeq + ",1," + f + "," + b.FolderName + ",1," + FolderName, b.Note + ",2," + NewNote);

                                // Note and folder are trimmed and copied into both the language
                                // and Ar fields, so both keep the same text.
                                b.Note = NewNote.Trim();
                                b.NoteAr = NewNote.Trim();
                                b.FolderName = FolderName.Trim();
                                b.FolderNameAr = FolderName.Trim();
                                b.FolderSeq = f;
                                DalUser.GetDbUser.UpdateBookmark(b);

                                VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng("GenericDataUpdated"), EnmToastLength.Long, false, null, EnmActionIntent.None);

                                GetBookmark();
                                }
                            };
                        popup.Show();
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                    }
                });
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Renames a folder. The folder name comes from the button's ClassId. Save with empty or
        /// null text does nothing.
        /// </summary>
        private void ButtonFolderEdit_Clicked(object sender, System.EventArgs e)
            {
            try
                {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (sender is ImageButtonCustom sl)
                        {
                            string folder = sl.ClassId;

                            BookmarkFolderEditPopup popup = new BookmarkFolderEditPopup(
                                Utilities.GetResourceLng("FolderRename"),
                                folder,
                                string.Empty,
                                Utilities.GetResourceLng("Rename"),
                                EnmInputType.Text,
                                new string[] { Utilities.GetResourceLng("Save"), Utilities.GetResourceLng("Cancel") });
                            popup.PopupClosed += delegate (object s, BookmarkFolderEditPopupClosedArgs args)
                            {
                                if (args.Button == Utilities.GetResourceLng("Save") && !string.IsNullOrEmpty(args.Text))
                                {
                                    string ftext = args.Text;

                                    // After the rename the list is reloaded, so group headers show
                                    // the new name. The report's Value1 is "old,1,new".
                                    DalUser.GetDbUser.RenameBookmarkFolder(folder, ftext);
                                    Actions.SAction(Screen.Bookmarks, ActionType.Update, null, ActionSubType.EditFolder,
                                        folder + ",1," + ftext);
                                    VelraVan.Code.Utilities.ShowToast(Utilities.FormatResource(Utilities.GetResourceLng("GenericFolderRename"), ftext), EnmToastLength.Long, false, null, EnmActionIntent.None);

                                    GetBookmark();
                                }
                            };
                            popup.Show();
                        }
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                    }
                });
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Changes a folder's sequence number. The current sequence is shown in a numeric popup,
        /// and on Save the folder's bookmarks move to the entered sequence. actionData collects a
        /// trace that is reported whatever the outcome.
        /// </summary>
        private void ButtonFolderChangeOrder_Clicked(object sender, System.EventArgs e)
            {
            try
                {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (sender is ImageButtonCustom sl)
                        {
                            string folder = sl.ClassId;
                            int folderSrc = -1;

                            System.Text.StringBuilder actionData = new System.Text.StringBuilder();
                            actionData.Append(folder);

                            // The current sequence comes from Utilities.GetBookmarkFolderSeq with
                            // the second argument 1. actionData then reads, for example, "Work,2".
                            folderSrc = Utilities.GetBookmarkFolderSeq(folder, 1);

                            actionData.Append("," + folderSrc);

                            BookmarkFolderEditPopup popup = new BookmarkFolderEditPopup(
                                Utilities.GetResourceLng("FolderSequenceChange"),
                                folderSrc.ToString(),
                                Utilities.GetResourceLng("NewOrder"),
                                Utilities.GetResourceLng("Sequence"),
                                EnmInputType.Number,
                                new string[] { Utilities.GetResourceLng("Save"), Utilities.GetResourceLng("Cancel") });

                            popup.PopupClosed += delegate (object s, BookmarkFolderEditPopupClosedArgs args)
                            {
                                int folderDes = -1;
                                // Entering the current number is handled like Cancel: nothing
                                // changes and ",1" is appended.
                                if (args.Button == Utilities.GetResourceLng("Save") && args.Text.Trim() != folderSrc.ToString())
                                {
                                    try
                                    {
                                        if (args.Text.Trim() != string.Empty)
                                        {
                                            // Convert.ToInt32 throws on non-numeric or
                                            // out-of-range text. The empty catch leaves folderDes
                                            // at -1, for example for "abc" or "99999999999".
                                            folderDes = Convert.ToInt32(args.Text.Trim());
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    actionData.Append("," + folderDes);

                                    // Negative or unparsed values get the invalid-operation toast
                                    // and ",2". A valid target that is already in use has its
                                    // folder deleted before the move and appends ",3". Example:
                                    // Work from 2 to 3 where 3 is taken gives "Work,2,3,3".
                                    if (folderDes > -1)
                                    {
                                        if (DalUser.GetDbUser.GetBookmarkByFolderSeq(folderDes) != null)
                                        {
                                            DalUser.GetDbUser.DeleteBookmarkFolder(folderDes.ToString());
                                            actionData.Append("," + 3);
                                        }

                                        DalUser.GetDbUser.MoveBookmarksToFolder(folder, folderDes.ToString());
                                        VelraVan.Code.Utilities.ShowToast(Utilities.FormatResource(Utilities.GetResourceLng("GenericFolderOrderChange"), folderDes.ToString()), EnmToastLength.Long, false, null, EnmActionIntent.None);
                                        GetBookmark();
                                    }
                                    else
                                    {
                                        actionData.Append("," + 2);
                                        VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng("GenericOperationInvalid"), EnmToastLength.Long, false, null, EnmActionIntent.None);
                                    }
                                }
                                else
                                {
                                    actionData.Append("," + 1);
                                }

                                // Reported after every close, including cancel, with Value1 set to
                                // the trace and "src,des" in Value3.
                                Actions.SAction(Screen.Bookmarks, ActionType.Update, null, ActionSubType.EditFolderSequence,
                                    actionData.ToString(), folder, folderSrc + "," + folderDes);
                            };
                            popup.Show();
                        }
                    }
                    catch (Exception ex)
                    {
                        Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                    }
                });
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Tapping a folder header toggles that folder; the header's ClassId holds the folder name,
        /// and an empty ClassId is ignored.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
            {
            try
                {
                if (sender is StackLayout sl && !string.IsNullOrEmpty(sl.ClassId))
                    {
                    string FolderName = sl.ClassId;
                    ToggleAllItemsVisibilityInFooter(FolderName, true);
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// With a folder name, GroupVisibility is flipped on each bookmark in that folder
        /// individually. With a null or empty name, every bookmark is set to expand. v keeps the
        /// description from the last bookmark touched. Example: "Work" expanded gives
        /// "Collapsed:Work". Nothing is reported or refreshed when no bookmark matched.
        /// </summary>
        private void ToggleAllItemsVisibilityInFooter(string FolderName, bool expand)
            {
            try
                {
                bool Done = false;
                string v = string.Empty;

                foreach (Grouping<string, Bookmark> item in bookmarkGroups)
                    {
                    foreach (Bookmark item1 in item)
                        {
                        if (!string.IsNullOrEmpty(FolderName) && item1.FolderName == FolderName)
                            {
                            item1.GroupVisibility = !item1.GroupVisibility;
                            Done = true;
                            v = (item1.GroupVisibility == true) ? "Expanded:" + FolderName : "Collapsed:" + FolderName;
                            }
                        else if (string.IsNullOrEmpty(FolderName))
                            {
                            item1.GroupVisibility = expand;
                            Done = true;
                            v = (expand == true) ? "Expanded:All" : "Collapsed:All";
                            }
                        }
                    }

                if (Done)
                    {
                    // The two label texts are passed as they stand, read from tvFramesHeading and
                    // tvFrames.
                    Actions.SAction(Screen.Bookmarks, ActionType.Header, v, ActionSubType.ExpandCollapse, "Fonts:" + tvFramesHeading.Text, "Folders:" + tvFrames.Text);
                    RefreshItemsVisibilityInList();
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Clears AppearingDone on every bookmark, so Lvc_ItemAppearing fills cells again and
        /// applies the new GroupVisibility. Then it adds and removes a temporary empty group, which
        /// raises two CollectionChanged notifications and leaves the contents unchanged.
        /// </summary>
        private void RefreshItemsVisibilityInList()
            {
            try
                {
                if (bookmarkGroups != null)
                    {
                    // Skipped for an empty collection, so no notifications are raised when there
                    // is nothing to show.
                    if (bookmarkGroups.Count > 0)
                        {
                        foreach (Grouping<string, Bookmark> item in bookmarkGroups)
                            {
                            foreach (Bookmark item1 in item)
                                {
                                if (item1.AppearingDone == true)
                                    {
                                    item1.AppearingDone = false;
                                    }
                                }
                            }

                        List<Bookmark> d = new List<Bookmark>();
                        Grouping<string, Bookmark> newGroup = new Grouping<string, Bookmark>(string.Empty, d);
                        bookmarkGroups.Add(newGroup);
                        bookmarkGroups.Remove(newGroup);
                        }
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Despite the image's name, this expands or collapses all folders through ToggleSortOrder.
        /// </summary>
        private void ImageSortOrder_Clicked(object sender, EventArgs e)
            {
            try
                {
                ToggleSortOrder();
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// The toggle state is kept in the image's automation name. If the name reads
        /// ContentDescExpand, everything collapses and the name becomes ContentDescCollapse;
        /// otherwise everything expands and the name returns to ContentDescExpand.
        /// </summary>
        private void ToggleSortOrder()
            {
            try
                {
                if (AutomationProperties.GetName(imageSortOrder) == Resource.Bookmarks.ContentDescExpand)
                    {
                    AutomationProperties.SetName(imageSortOrder, Resource.Bookmarks.ContentDescCollapse);
                    ToggleAllItemsVisibilityInFooter(null, false);
                    }
                else
                    {
                    AutomationProperties.SetName(imageSortOrder, Resource.Bookmarks.ContentDescExpand);
                    ToggleAllItemsVisibilityInFooter(null, true);
                    }
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// The footer tap runs the same expand/collapse-all toggle as the image.
        /// </summary>
        private void FooterTapGestureRecognizer_Tapped(object sender, EventArgs e)
            {
            try
                {
                ToggleSortOrder();
                }
            catch (Exception ex)
                {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
                }
            }

        /// <summary>
        /// Handler for "ReloadDataBookmark"; any exception is swallowed without being logged.
        /// </summary>
        private void ShowFolderHeader(object sender)
            {
            try
                {
                headerFolder.IsVisible = true;
                }
            catch
                {
                }
            }

        /// <summary>
        /// Handler for "lvcGoTop"; any exception is swallowed without being logged.
        /// </summary>
        private void HideFolderHeader(object sender)
            {
            try
                {
                headerFolder.IsVisible = false;
                }
            catch
                {
                }
            }
        }
    }
