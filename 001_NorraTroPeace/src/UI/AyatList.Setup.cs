/*
 * Sets up the ayat reading page from stored settings and from the Quran and translation databases.
 * SetupPage is the entry point: it resets controls and view state, then loads content through
 * LoadAyats for a surah or LoadSurahAyats for a juz-style range. It then refreshes the index popup
 * and finally syncs the shared audio player with what was loaded. Both loaders pick one of three
 * database queries from the text-style setting, merge up to five translation columns chosen by
 * BuildTranslationSettings, and bind one of two list views depending on continuous-reading mode.
 * BuildTranslationSettings is static and writes several static flags every time it runs. Each
 * method logs and swallows its own exceptions, so a failure leaves the page partly updated instead
 * of throwing to the caller.
 */
using Data;
using Localization;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using static VelraVan.Code.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class AyatList : BasePage
    {
        #region Methods

        /// <summary>
        /// Reads the stored toggle setting into toggleSwitch and then refreshes its image through
        /// LoadAyatResource, which must come second because it reads IsToggled. When recallSearch
        /// is set and the switch is on, StartUpdateHighlight is scheduled two seconds out.
        /// Device.StartTimer keeps repeating it every two seconds for as long as the callback
        /// returns true.
        /// </summary>
        private void LoadToggleSetting(bool recallSearch)
        {
            try
            {
                // If the stored text is not a valid boolean, Convert.ToBoolean throws and the
                // catch logs it. The switch is then left unchanged, and the image refresh and
                // timer below are skipped.
                toggleSwitch.IsToggled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.aHC(), StringTable.GetString233()));

                LoadAyatResource();

                if (recallSearch && toggleSwitch.IsToggled)
                {
                    Device.StartTimer(new TimeSpan(0, 0, 2), StartUpdateHighlight);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMe()));
            }
        }

        /// <summary>
        /// Manage IsToggled layout.
        /// </summary>
        private void LoadAyatResource()
        {
            // Each branch hands imgToggle and one of two looked-up resources to
            // Utilities.CopyProperties, so imgToggle is updated rather than replaced. Which
            // resource is used depends only on the current IsToggled value.
            try
            {
                if (toggleSwitch.IsToggled)
                {
                    Utilities.CopyProperties(imgToggle, VelraVan.Code.Utilities.GetResource(StringTable.StringAt925(), null));
                }
                else
                {
                    Utilities.CopyProperties(imgToggle, VelraVan.Code.Utilities.GetResource(StringTable.StringAt924(), null));
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMF()));
            }
        }

        /// <summary>
        /// Points the shared audio player at the page's content. It registers audioPlayer as
        /// Quran.audioController and checks whether the shared player is already playing this
        /// content. It then either copies that player's live values across or, in juz mode, maps
        /// the juz to its first surah, before selecting a surah and the ayat-play flag. It reads
        /// currentIndex and BismillahHeaderShown, so SetupPage must set both before calling here.
        /// </summary>
        private void SyncPlayerState(bool playRecitation, bool playAyatId)
        {
            try
            {
                // Starts as the page's own id and is replaced below only in juz mode, when the
                // surah lookup returns at least one row.
                int audioPlaySurahId = currentIndex;
                audioPlayer.CheckScreen = Defaults.Screen.Ayat;
                audioPlayer.AyatOpenParentId = currentIndex;
                // Quran.audioController is a static slot, so other code reaching the controller
                // through Quran now gets this page's player; IsNeedClosing is set on that same
                // instance.
                Quran.audioController = audioPlayer;
                Quran.audioController.IsNeedClosing = true;

                AudioPlayerValues audioValues = SurahList.sharedAudioPlayer.GetPlayerValues();

                // True when the shared player is on this id in surah mode with its notification
                // active, or when surah audio is active or loading at all. The last two conditions
                // do not check currentIndex, so either one makes this true whatever is open.
                bool isCurrentRecitation = ((currentIndex == audioValues.AudioPlaySurahId && !BismillahHeaderShown && SurahList.sharedAudioPlayer.IsNotificationActive()) || SurahList.sharedAudioPlayer.IsSurahAudioActive() || SurahList.sharedAudioPlayer.IsAudioLoading());

                if (playRecitation)
                {
                    // With playRecitation, the recitation area is shown exactly when the shared
                    // player matches; without it, visibility is left as it was.
                    SetAudioVisible(isCurrentRecitation);
                }

                if (isCurrentRecitation && Quran.audioController != null)
                {
                    // Copies the running player's values so this page continues the current
                    // playback instead of starting fresh.
                    Quran.audioController.ApplyPlayerValues(audioValues);
                }
                else if (BismillahHeaderShown)
                {
                    // In juz mode currentIndex is not a surah id, so the first surah returned is
                    // selected instead. Example: if the lookup returns surahs 2 and 3, surah 2 is
                    // selected and stored as AyatOpenParentId. A null or empty result leaves
                    // currentIndex as the id passed to SelectSurah.
                    var surahListItems = QuranDatabase.GetInstance().FindSurahs(currentIndex);

                    if (surahListItems != null && surahListItems.Count > 0)
                    {
                        audioPlaySurahId = surahListItems[0].SurahId;
                        audioPlayer.AyatOpenParentId = audioPlaySurahId;
                    }
                }

                // Runs on every path, including after ApplyPlayerValues, so a surah is always
                // selected; in surah mode it is simply currentIndex.
                audioPlayer.SelectSurah(audioPlaySurahId);

                audioPlayer.SetPlayAyatId(playAyatId);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aLT()));
            }
        }

        /// <summary>
        /// Reinitialises the page for one surah or juz. It stores the routing arguments in fields,
        /// clears both list views and the navigation buttons, and loads content with the loader
        /// matching isJuz and ayatOpenParentId. It then refreshes the index popup, switches the
        /// settings labels between surah and juz styles, and syncs audio last. openAyatId passes
        /// through to the loaders: a positive value opens that ayat id, and -2 together with
        /// filterByTranslation scrolls to the start.
        /// </summary>
        private void SetupPage(int titleId, bool isJuz, int ayatOpenParentId, bool showToast, int openAyatId, bool filterByTranslation, bool playRecitation, bool playAyatId = false)
        {
            try
            {
                // These fields are read later by LoadSurahAyats (selectedPage,
                // BismillahHeaderShown) and by SyncPlayerState, so they must be set before any
                // loading.
                currentIndex = titleId;
                BismillahHeaderShown = isJuz;
                selectedPage = ayatOpenParentId;
                ayatIdStart = openAyatId;
                // Auto-scroll is turned off before either list is rebound.
                this.ToggleAutoScroll(false, StringTable.aLn());

                btnPreviousAyat.Text = StringTable.GetString18();
                btnNextAyat.Text = StringTable.GetString18();
                btnPreviousAyat.IsVisible = false;
                btnNextAyat.IsVisible = false;

                // Unbinding both lists first means the list the chosen loader does not use stays
                // empty instead of showing the previous content.
                ayatListView2.ItemsSource = null;
                ayatListView.ItemsSource = null;

                grdRecitation.IsVisible = false;

                // NewDownTime is moved Defaults.Rc seconds into the past here and again after
                // loading, so the value left behind is measured from the end of setup.
                NewDownTime = DateTime.UtcNow.AddSeconds(-Defaults.Rc);
                audioSecondsPosition = 0;
                // Passing true lets UpdatePopupVisibility hide the index popup while
                // IsListViewLoaded is false.
                this.UpdatePopupVisibility(true);

                // Collapses the page-style list's header to zero height; in the paged path of
                // LoadSurahAyats, ApplyHeaderStyle runs after this.
                if (ayatListView2.Header is StackLayout header)
                {
                    header.IsVisible = false;
                    header.HeightRequest = 0;
                    header.Padding = new Thickness(0, 0, 0, 0);
                }

                // Three load paths. A juz with a parent id calls LoadSurahAyats with islistJuz
                // false, a juz with -1 calls it with islistJuz true, and a surah uses LoadAyats.
                // Example: isJuz true with ayatOpenParentId 13 takes the first branch, and
                // selectedPage 13 then drives scrolling and the toast position inside
                // LoadSurahAyats.
                if (isJuz && ayatOpenParentId != -1)
                {
                    this.LoadSurahAyats(false, titleId, showToast, openAyatId, filterByTranslation);
                }
                else if (isJuz)
                {
                    this.LoadSurahAyats(true, titleId, showToast, openAyatId, filterByTranslation);
                }
                else
                {
                    this.LoadAyats(titleId, openAyatId, filterByTranslation);
                }

                // This one-argument LoadAyats call is a different overload from the three-argument
                // loader above, and it runs on every path once content is loaded.
                LoadAyats(null);
                NewDownTime = DateTime.UtcNow.AddSeconds(-Defaults.Rc);
                UpdateCurrentItem(0);
                this.UpdatePopupVisibility(true);

                // Surah mode bolds the translation labels and shows the Cheap and Other title
                // buttons; juz mode bolds the right and counter labels and shows Uthmani and Hafs.
                // Each branch checks the current font state first, so calling SetupPage again in
                // the same mode skips the restyle.
                if (!isJuz && translationLabel.FontAttributes != FontAttributes.Bold)
                {
                    translationLabel.FontAttributes = FontAttributes.Bold;
                    transliterationLabel.FontAttributes = FontAttributes.Bold;
                    btnSettingTitleCheap.IsVisible = true;
                    btnSettingTitleOther.IsVisible = true;
                    rightLabel.FontAttributes = FontAttributes.None;
                    counterLabel.FontAttributes = FontAttributes.None;
                    btnSettingTitleUthmani.IsVisible = false;
                    btnSettingTitleHafs.IsVisible = false;
                }
                else if (isJuz && rightLabel.FontAttributes != FontAttributes.Bold)
                {
                    translationLabel.FontAttributes = FontAttributes.None;
                    transliterationLabel.FontAttributes = FontAttributes.None;
                    btnSettingTitleCheap.IsVisible = false;
                    btnSettingTitleOther.IsVisible = false;
                    rightLabel.FontAttributes = FontAttributes.Bold;
                    counterLabel.FontAttributes = FontAttributes.Bold;
                    btnSettingTitleUthmani.IsVisible = true;
                    btnSettingTitleHafs.IsVisible = true;
                }

                // Runs last because it depends on currentIndex and BismillahHeaderShown having
                // been set at the top.
                SyncPlayerState(playRecitation, playAyatId);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aLn()));
            }
        }

        /// <summary>
        /// Decides whether the index popup pwIndex is shown and where. indexButtons carries a flag
        /// in Item1, an anchor point in Item2 and an offset flag in Item3. IsListViewLoaded is
        /// consumed here: any call that finds it true clears it, so the next call treats the list
        /// as not loaded.
        /// </summary>
        private void UpdatePopupVisibility(bool ischeckPageTwo)
        {
            try
            {
                // Height is -1 before the layout has been measured, so a non-positive value falls
                // back to the fixed 39.36 used as the header height.
                heightButtonTitle = headerLayout.Height;
                if (heightButtonTitle <= 0)
                {
                    heightButtonTitle = 39.36;
                }

                // The first two checks both hide the popup and clear Item1 while the list is not
                // loaded, differing only in whether LastIndexFromTranslation also ends the busy
                // state. Clearing Item1 stops both show branches below from reopening the popup in
                // the same call.
                if ((!IsListViewLoaded && ischeckPageTwo) && !LastIndexFromTranslation && this.indexButtons.Item1)
                {
                    pwIndex.IsVisible = false;
                    indexButtons.Item1 = false;
                }

                if ((!IsListViewLoaded && ischeckPageTwo) && LastIndexFromTranslation && this.indexButtons.Item1)
                {
                    pwIndex.IsVisible = false;
                    indexButtons.Item1 = false;
                    this.SetBusyAsync(false);
                }
                else if ((!pwIndex.IsVisible && Defaults.IsListViewLocatorScrollIndex && this.indexButtons.Item1) && this.indexButtons.Item2.X != 0 && this.indexButtons.Item2.Y != 0 && this.indexButtons.Item3)
                {
                    // With Item3 set, the popup sits below the header: the header height is added
                    // to the stored Y. Example: a stored point (120, 300) with header height 39.36
                    // gives (120, 339.36).
                    Point point = new Point(this.indexButtons.Item2.X, this.indexButtons.Item2.Y + heightButtonTitle);

                    pwIndex.IsVisible = true;

                    pwIndex.Point = point;
                }
                else if ((!pwIndex.IsVisible && Defaults.IsListViewLocatorScrollIndex && this.indexButtons.Item1 && this.indexButtons.Item2.X != 0 && this.indexButtons.Item2.Y != 0))
                {
                    // Without Item3 the stored point is used as is. Both show branches treat a
                    // zero X or Y as an unset point and skip showing.
                    pwIndex.IsVisible = true;
                    pwIndex.Point = this.indexButtons.Item2;
                }
                else if (!IsListViewLoaded && pwIndex.IsVisible && !LastIndexFromTranslation)
                {
                    // Reached only when none of the branches above applied; hides an open popup
                    // while the list is not loaded, and also ends the busy state when
                    // LastIndexFromTranslation is set.
                    pwIndex.IsVisible = false;
                }
                else if (!IsListViewLoaded && pwIndex.IsVisible && LastIndexFromTranslation)
                {
                    pwIndex.IsVisible = false;
                    this.SetBusyAsync(false);
                }

                if (IsListViewLoaded)
                {
                    // Reset so that only one call per load sees the list as loaded.
                    IsListViewLoaded = false;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMf()));
            }
        }

        /// <summary>
        /// Parses a recent item's BookmarkInfo, a '|'-separated flag, X and Y with an optional
        /// fourth flag. With exactly three parts the third tuple value comes from the stored
        /// setting; with four or more it comes from the fourth part, and any further parts are
        /// ignored. Example: "True|10|20" gives (true, (10,20), setting), and "True|10|20|False"
        /// gives (true, (10,20), false). A null item, empty info, fewer than three parts or any
        /// parse error gives (false, (0,0), setting).
        /// </summary>
        internal static (bool isSet, Point yNegative, bool showVolume) ParseBookmark(Recent recentItem)
        {
            bool isVolumeEnabled = false;

            try
            {
                // Read before parsing so the fallback return still carries it; if this conversion
                // itself throws, the fallback carries false.
                isVolumeEnabled = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.aHC(), StringTable.GetString233()));

                if (recentItem != null && !string.IsNullOrEmpty(recentItem.BookmarkInfo))
                {
                    var s = recentItem.BookmarkInfo.Split('|');

                    if (s.Length == 3)
                    {
                        return (Convert.ToBoolean(s[0]), new Point(Convert.ToDouble(s[1]), Convert.ToDouble(s[2])), isVolumeEnabled);
                    }
                    else if (s.Length > 3)
                    {
                        return (Convert.ToBoolean(s[0]), new Point(Convert.ToDouble(s[1]), Convert.ToDouble(s[2])), Convert.ToBoolean(s[3]));
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMG()));
            }

            return (false, new Point(0, 0), isVolumeEnabled);
        }

        /// <summary>
        /// Fills each ayat's AyatIdArabic from its numeric AyatId through FormatNumber, changing
        /// the objects in place. A null collection throws on enumeration and is only logged.
        /// </summary>
        private void ApplyArabicText(ObservableCollection<NorraTro.Peace.Models.Ayat> ayats)
        {
            try
            {
                foreach (NorraTro.Peace.Models.Ayat ayat in ayats)
                {
                    ayat.AyatIdArabic = this.FormatNumber(ayat.AyatId, true, true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMg()));
            }
        }

        /// <summary>
        /// Loads one title's ayats into PageAyats using the query chosen by the text-style setting
        /// and merges translations when any slot is active. It fills PageAyatsAll from
        /// GetAyatsByPage, formats ayat numbers, and binds either list. It then scrolls to the
        /// requested ayat and shows surah and juz info, recording the juz in AddToRecent_Juz.
        /// </summary>
        private void LoadAyats(int titleId, int openAyatId, bool filterByTranslation)
        {
            try
            {
                // The call with hasAddDot true builds the column selection passed to the ayat
                // query; its flag says whether any translation slot needs merging.
                var (startSettNameUthmani, isTranslationShow) = BuildTranslationSettings(true);

                // The text-style setting picks one of three queries. The Uthmani and default
                // queries take a Hafs font flag, while the Other query instead takes the stored
                // aMH setting.
                if (settingBoxNameUthmani == Defaults.ChoiceTitleKey.TextUthmani)
                {
                    PageAyats = new ObservableCollection<NorraTro.Peace.Models.Ayat>(QuranDatabase.GetInstance().SearchAyatsSecondary(titleId, startSettNameUthmani, FontChoice == Defaults.ChoiceTitleKey.FontHafs));
                }
                else if (settingBoxNameUthmani == Defaults.ChoiceTitleKey.TextOther)
                {
                    bool allIndian = Convert.ToBoolean((VelraVan.Code.Utilities.GetSettings(StringTable.aMH(), StringTable.GetString233())));

                    PageAyats = new ObservableCollection<NorraTro.Peace.Models.Ayat>(QuranDatabase.GetInstance().SearchAyatsPrimary(titleId, startSettNameUthmani, allIndian));
                }
                else
                {
                    PageAyats = new ObservableCollection<NorraTro.Peace.Models.Ayat>(QuranDatabase.GetInstance().SearchAyatsTertiary(titleId, startSettNameUthmani, FontChoice == Defaults.ChoiceTitleKey.FontHafs));
                }

                if (isTranslationShow)
                {
                    // A second call with hasAddDot false builds the selection for the translation
                    // database, and it also resets and recomputes the static flags. Matching uses
                    // a linear List.Find per ayat on AyahIdSurah, so cost grows with ayats times
                    // translations. An ayat with no match keeps its existing translation values.
                    var translations = TranslationDatabase.GetInstance().GetTranslations(titleId, BuildTranslationSettings(false).Item1);

                    foreach (var ayat in PageAyats)
                    {
                        var translation = translations.Find(a => (a.AyahIdSurah == ayat.AyahIdSurah));

                        if (translation != null)
                        {
                            // Null columns become empty strings, so a matched ayat never exposes
                            // null translations to bindings.
                            ayat.Translation1 = translation.Translation1 ?? string.Empty;
                            ayat.Translation2 = translation.Translation2 ?? string.Empty;
                            ayat.Translation3 = translation.Translation3 ?? string.Empty;
                            ayat.Translation4 = translation.Translation4 ?? string.Empty;
                            ayat.Translation5 = translation.Translation5 ?? string.Empty;
                        }
                    }
                }

                // PageAyatsAll is filled from GetAyatsByPage with the same titleId, independently
                // of PageAyats.
                PageAyatsAll = new ObservableCollection<NorraTro.Peace.Models.Ayat>(QuranDatabase.GetInstance().GetAyatsByPage(titleId));

                ApplyArabicText(PageAyats);

                // Continuous reading fills ayatListView through BuildAyatItems; otherwise
                // ayatListView2 is bound directly to PageAyats. Only the list in use is made
                // visible.
                if (IsContinuousReading())
                {
                    ayatListView2.IsVisible = false;
                    ayatListView.IsVisible = true;

                    this.BuildAyatItems(openAyatId, filterByTranslation);
                }
                else
                {
                    ayatListView2.IsVisible = true;
                    ayatListView.IsVisible = false;

                    ayatListView2.ItemsSource = PageAyats;

                    if (PageAyats != null)
                    {
                        // A positive openAyatId is matched against Ayat.Id. Scrolling happens only
                        // with filterByTranslation, but the current ayat number is set from the
                        // found ayat's PageNo either way. An id not in PageAyats changes nothing
                        // here.
                        if (openAyatId > 0)
                        {
                            NorraTro.Peace.Models.Ayat foundAyat = PageAyats.FirstOrDefault(a => (a.Id == openAyatId));

                            if (foundAyat != null)
                            {
                                int index = PageAyats.IndexOf(foundAyat);

                                if (filterByTranslation && index != -1)
                                {
                                    this.ScrollToItem(ayatListView2, PageAyats[index]);
                                }

                                this.SetCurrentAyatNumber(foundAyat.PageNo);
                            }
                        }
                        else if (filterByTranslation && openAyatId == -2 && PageAyats.Count > 0)
                        {
                            // -2 together with filterByTranslation scrolls to the first ayat.
                            this.ScrollToItem(ayatListView2, PageAyats[0]);
                        }
                    }

                    this.UpdateNavigationButtons(true, grdRecitation, btnPreviousAyat, btnNextAyat);
                }

                this.ShowSurahInfo(titleId);

                // The juz id is resolved in steps: 1 by default, then the surah's JuzId, then the
                // JuzId of the opened ayat, or of ayat 1 of the title when no id is given.
                // Example: a surah with JuzId 1 whose opened ayat row has JuzId 2 shows juz 2.
                int juzId = 1;
                NorraTro.Peace.Models.Surah surah = SurahList.FindSurah(titleId);

                if (surah != null)
                {
                    juzId = surah.JuzId;
                }

                NorraTro.Peace.Models.Ayat openAyat = null;

                if (openAyatId > 0)
                {
                    openAyat = QuranDatabase.GetInstance().GetAyatById(openAyatId);
                }
                else
                {
                    openAyat = QuranDatabase.GetInstance().GetAyatBySurahAndNumber(titleId, 1);
                }

                if (openAyat != null)
                {
                    juzId = openAyat.JuzId;
                }

                this.ShowJuzInfo(juzId);

                // Records the same juz that ShowJuzInfo just displayed.
                AddToRecent_Juz = juzId;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMh()));
            }
        }

        /// <summary>
        /// Returns aMI only when Defaults.AudioCommentaryMenu is on, the aHA setting is true and
        /// the name is not UrUsmani. In every other case, including a setting that fails to parse,
        /// it returns aMJ.
        /// </summary>
        private static string GetArabicFontName(string decreeNameApi)
        {
            try
            {
                if (Defaults.AudioCommentaryMenu && Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.aHA(), StringTable.GetString237())) && decreeNameApi != Defaults.ChoiceTitleKey.UrUsmani)
                {
                    return StringTable.aMI();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMi()));
            }

            return StringTable.aMJ();
        }

        /// <summary>
        /// Uses the same condition as GetArabicFontName. When it holds, the edition is wrapped
        /// between StringAt1106 and Wx, with its digits converted by Utilities.ToArabicDigit only
        /// for the ArJalalayn, ArMuyassar and ArIbnKathir names. Otherwise GetString142 is
        /// returned.
        /// </summary>
        private static string FormatVerseLabel(string decreeNameApi, string edition)
        {
            try
            {
                if (Defaults.AudioCommentaryMenu && Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.aHA(), StringTable.GetString237())) && decreeNameApi != Defaults.ChoiceTitleKey.UrUsmani)
                {
                    if (decreeNameApi == Defaults.ChoiceTitleKey.ArJalalayn || decreeNameApi == Defaults.ChoiceTitleKey.ArMuyassar || decreeNameApi == Defaults.ChoiceTitleKey.ArIbnKathir)
                    {
                        return StringTable.StringAt1106() + Utilities.ToArabicDigit(edition) + StringTable.Wx();
                    }
                    else
                    {
                        return StringTable.StringAt1106() + edition + StringTable.Wx();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMj()));
            }

            return StringTable.GetString142();
        }

        /// <summary>
        /// Builds the label fragment for one translation slot. When the name has a non-empty
        /// recitation name and the agZ setting is true, that recitation name goes before
        /// editionRecitation, using one of two prefix pairs. The pair is chosen by Defaults.oO, a
        /// device OS major version of 4, and Defaults.C for the name. Otherwise, or after a logged
        /// exception, only editionRecitation wrapped in aMk and aML is returned.
        /// </summary>
        private static string BuildTranslatorLabel(string decreeNameApi, string editionRecitation)
        {
            try
            {
                if (Defaults.GetRecitationName(decreeNameApi) != string.Empty && Convert.ToBoolean((VelraVan.Code.Utilities.GetSettings(StringTable.agZ(), StringTable.GetString237()))))
                {
                    if (Defaults.oO == true && DeviceInfo.Version.Major == 4 && Defaults.C(decreeNameApi))
                    {
                        return string.Concat(StringTable.aMK(), Defaults.GetRecitationName(decreeNameApi), StringTable.aMk() + editionRecitation + StringTable.aML());
                    }
                    else
                    {
                        return string.Concat(StringTable.GetString164(), Defaults.GetRecitationName(decreeNameApi), StringTable.aMl() + editionRecitation + StringTable.aML());
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMM()));
            }

            return StringTable.aMk() + editionRecitation + StringTable.aML();
        }

        /// <summary>
        /// Checks the same conditions as BuildTranslatorLabel but returns only the recitation-name
        /// part, adding GetString165 in the second branch. Returns empty when the conditions fail
        /// or an exception is logged.
        /// </summary>
        private static string BuildTranslationName(string decreeNameApi)
        {
            try
            {
                if (Defaults.GetRecitationName(decreeNameApi) != string.Empty && Convert.ToBoolean((VelraVan.Code.Utilities.GetSettings(StringTable.agZ(), StringTable.GetString237()))))
                {
                    if (Defaults.oO == true && DeviceInfo.Version.Major == 4 && Defaults.C(decreeNameApi))
                    {
                        return StringTable.aMK() + Defaults.GetRecitationName(decreeNameApi);
                    }
                    else
                    {
                        return StringTable.GetString164() + Defaults.GetRecitationName(decreeNameApi) + StringTable.GetString165();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMm()));
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds the translation selection string from five stored slots and reports whether any
        /// slot contributed a fragment. An empty slot adds aMO plus a slot-specific suffix. A
        /// filled slot for which IsAppVersionListed returns false adds a fragment with font and
        /// label parts, and sets that slot's static flag and isCountdownActive. A filled slot for
        /// which it returns true adds nothing. hasAddDot true puts aMO at the start of each added
        /// fragment in place of the raw name.
        /// </summary>
        internal static (string TranslationVersion, bool IsTranslationShow) BuildTranslationSettings(bool hasAddDot)
        {
            StringBuilder sbTranslation = new StringBuilder();

            // isCountdownActive is the only flag cleared on entry; the per-slot flags below are
            // only ever set true here, so they keep that value across later calls.
            isCountdownActive = false;

            try
            {
                // The filter is lowered once and passed to every slot check.
                string defaultFilterSetting = VelraVan.Code.Utilities.GetSettings(StringTable.aMN(), string.Empty).ToLower();

                string translation1 = VelraVan.Code.Utilities.GetSettings(StringTable.aHp(), string.Empty);
                string translation2 = VelraVan.Code.Utilities.GetSettings(StringTable.aHQ(), string.Empty);
                string translation3 = VelraVan.Code.Utilities.GetSettings(StringTable.aHq(), string.Empty);
                string translation4 = VelraVan.Code.Utilities.GetSettings(StringTable.aHR(), string.Empty);
                string translation5 = VelraVan.Code.Utilities.GetSettings(StringTable.aHr(), string.Empty);

                // pendingText records the five raw settings, taken before empty slots are
                // replaced, joined by five separator strings.
                pendingText = StringTable.aHS() + translation1 + StringTable.aHs() + translation2 + StringTable.aHT() + translation3 + StringTable.aHt() + translation4 + StringTable.aHU() + translation5;

                sbTranslation.Append(StringTable.aMn());

                // Slot 1. Slots 2 to 5 repeat this pattern with their own suffixes and flags
                // (isScrolling, bottomSectionEnabled, extraSectionEnabled, isLayoutReady).
                // Example: slot 1 empty and slot 2 an unlisted name gives aMn, then aMO plus aMo,
                // then slot 2's fragment, then the empty-slot parts for slots 3 to 5, with the
                // flag true.
                if (translation1 == string.Empty)
                {
                    translation1 = StringTable.aMO();

                    sbTranslation.Append(translation1 + StringTable.aMo());
                }
                else if (!Utilities.IsAppVersionListed(translation1, defaultFilterSetting))
                {
                    isPanelVisible2 = true;

                    // The name appears twice: at the start (or aMO when hasAddDot is true) and
                    // again after the font and translator label. The two strings LoadAyats and
                    // LoadSurahAyats request therefore differ only in that leading part.
                    sbTranslation.Append((hasAddDot ? StringTable.aMO() : translation1) +
                        StringTable.aMP() + GetArabicFontName(translation1) + BuildTranslatorLabel(translation1, StringTable.aMp()) +
                        translation1 + StringTable.aMQ()
                        );

                    isCountdownActive = true;
                }

                if (translation2 == string.Empty)
                {
                    translation2 = StringTable.aMO();

                    sbTranslation.Append(translation2 + StringTable.aMq());
                }
                else if (!Utilities.IsAppVersionListed(translation2, defaultFilterSetting))
                {
                    isScrolling = true;

                    sbTranslation.Append((hasAddDot ? StringTable.aMO() : translation2) +
                        StringTable.aMR() + GetArabicFontName(translation2) + BuildTranslatorLabel(translation2, StringTable.aMr()) +
                        translation2 + StringTable.aMS()
                        );

                    isCountdownActive = true;
                }

                if (translation3 == string.Empty)
                {
                    translation3 = StringTable.aMO();

                    sbTranslation.Append(translation3 + StringTable.aMs());
                }
                else if (!Utilities.IsAppVersionListed(translation3, defaultFilterSetting))
                {
                    bottomSectionEnabled = true;

                    sbTranslation.Append((hasAddDot ? StringTable.aMO() : translation3) +
                        StringTable.aMT() + GetArabicFontName(translation3) + BuildTranslatorLabel(translation3, StringTable.aMt()) +
                        translation3 + StringTable.aMU()
                        );

                    isCountdownActive = true;
                }

                if (translation4 == string.Empty)
                {
                    translation4 = StringTable.aMO();

                    sbTranslation.Append(translation4 + StringTable.aMu());
                }
                else if (!Utilities.IsAppVersionListed(translation4, defaultFilterSetting))
                {
                    extraSectionEnabled = true;

                    sbTranslation.Append((hasAddDot ? StringTable.aMO() : translation4) +
                        StringTable.aMV() + GetArabicFontName(translation4) + BuildTranslatorLabel(translation4, StringTable.aMv()) +
                        translation4 + StringTable.aMW()
                        );

                    isCountdownActive = true;
                }

                if (translation5 == string.Empty)
                {
                    translation5 = StringTable.aMO();

                    sbTranslation.Append(translation5 + StringTable.aMw());
                }
                else if (!Utilities.IsAppVersionListed(translation5, defaultFilterSetting))
                {
                    isLayoutReady = true;

                    sbTranslation.Append((hasAddDot ? StringTable.aMO() : translation5) +
                        StringTable.aMX() + GetArabicFontName(translation5) + BuildTranslatorLabel(translation5, StringTable.aMx()) +
                        translation5 + StringTable.aMY()
                        );

                    isCountdownActive = true;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining slots, but the partial string and the flag as
                // set so far are still returned.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMy()));
            }

            return (sbTranslation.ToString(), isCountdownActive);
        }

        /// <summary>
        /// Loads the range chosen by titleId and islistJuz through the Filter queries and merges
        /// translations from GetTranslationsByKey. It fills PageAyatsAll from GetAyatsByHizb, binds
        /// a list, and scrolls to the target ayat. It then shows surah and juz info and optionally
        /// a toast with a position derived from selectedPage. It depends on selectedPage and
        /// BismillahHeaderShown having been set by SetupPage.
        /// </summary>
        private void LoadSurahAyats(bool islistJuz, int titleId, bool showToast, int openAyatId, bool filterByTranslation)
        {
            try
            {
                var (startSettNameUthmani, isTranslationShow) = BuildTranslationSettings(true);

                // Same three-way query choice as LoadAyats, with islistJuz passed through to each
                // Filter query.
                if (settingBoxNameUthmani == Defaults.ChoiceTitleKey.TextUthmani)
                {
                    PageAyats = new ObservableCollection<NorraTro.Peace.Models.Ayat>(QuranDatabase.GetInstance().FilterAyatsSecondary(islistJuz, titleId, startSettNameUthmani, FontChoice == Defaults.ChoiceTitleKey.FontHafs));
                }
                else if (settingBoxNameUthmani == Defaults.ChoiceTitleKey.TextOther)
                {
                    bool allIndian = Convert.ToBoolean((VelraVan.Code.Utilities.GetSettings(StringTable.aMH(), StringTable.GetString233())));

                    PageAyats = new ObservableCollection<NorraTro.Peace.Models.Ayat>(QuranDatabase.GetInstance().FilterAyatsPrimary(islistJuz, titleId, startSettNameUthmani, allIndian));
                }
                else
                {
                    PageAyats = new ObservableCollection<NorraTro.Peace.Models.Ayat>(QuranDatabase.GetInstance().FilterAyatsTertiary(islistJuz, titleId, startSettNameUthmani, FontChoice == Defaults.ChoiceTitleKey.FontHafs));
                }

                if (isTranslationShow)
                {
                    var translations = TranslationDatabase.GetInstance().GetTranslationsByKey(titleId, BuildTranslationSettings(false).Item1);

                    foreach (var ayat in PageAyats)
                    {
                        var translation = translations.Find(a => (a.AyahIdSurah == ayat.AyahIdSurah));

                        if (translation != null)
                        {
                            ayat.Translation1 = translation.Translation1 ?? string.Empty;
                            ayat.Translation2 = translation.Translation2 ?? string.Empty;
                            ayat.Translation3 = translation.Translation3 ?? string.Empty;
                            ayat.Translation4 = translation.Translation4 ?? string.Empty;
                            ayat.Translation5 = translation.Translation5 ?? string.Empty;
                        }
                    }
                }

                PageAyatsAll = new ObservableCollection<NorraTro.Peace.Models.Ayat>(QuranDatabase.GetInstance().GetAyatsByHizb(titleId));

                ApplyArabicText(PageAyats);

                // Stays -1 in continuous-reading mode and whenever no target ayat is located,
                // which sends the surah-info lookup to FindSurahs below.
                int firstSurah = -1;
                if (IsContinuousReading())
                {
                    ayatListView2.IsVisible = false;
                    ayatListView.IsVisible = true;

                    this.BuildAyatItems(openAyatId, filterByTranslation);
                }
                else
                {
                    ayatListView2.IsVisible = true;
                    ayatListView.IsVisible = false;

                    ayatListView2.ItemsSource = PageAyats;

                    ApplyHeaderStyle();

                    if (PageAyats != null)
                    {
                        // selectedPage takes priority over openAyatId. Its first ayat from
                        // GetAyatsBySurah is matched in PageAyats by surah and ayat number.
                        if (selectedPage != -1)
                        {
                            var ayatRec = QuranDatabase.GetInstance().GetAyatsBySurah(selectedPage);

                            if (ayatRec != null && ayatRec.Count > 0)
                            {
                                NorraTro.Peace.Models.Ayat ayat = PageAyats.FirstOrDefault(a => (a.SurahId == ayatRec[0].SurahId) && (a.AyatId == ayatRec[0].AyatId));
                                firstSurah = ayat.SurahId;
                                int index = PageAyats.IndexOf(ayat);

                                // When the target is ayat 1 of a surah and not at the top, the
                                // previous row is used so the row just before it stays in view.
                                // Example: a match at index 12 with AyatId 1 scrolls to index 11,
                                // while a match at index 0 stays 0.
                                if (ayat.AyatId == 1 && index != 0)
                                {
                                    index = index - 1;
                                }

                                // In juz mode, index 0 scrolls the list to its very top instead of
                                // to the item.
                                if (filterByTranslation && index == 0 && BismillahHeaderShown)
                                {
                                    this.ScrollToTop(ayatListView2);
                                }
                                else if (filterByTranslation && index != -1 && PageAyats.Count > index)
                                {
                                    this.ScrollToItem(ayatListView2, PageAyats[index]);
                                }
                            }
                        }
                        else if (openAyatId > 0)
                        {
                            // openAyatId is matched against Ayat.Id as in LoadAyats, and the found
                            // ayat's surah becomes the surah whose info is shown.
                            NorraTro.Peace.Models.Ayat ayat = PageAyats.FirstOrDefault(a => (a.Id == openAyatId));
                            firstSurah = ayat.SurahId;
                            int index = PageAyats.IndexOf(ayat);

                            if (filterByTranslation && index != -1 && PageAyats.Count > index)
                            {
                                this.ScrollToItem(ayatListView2, PageAyats[index]);
                            }
                        }
                        else if (filterByTranslation && openAyatId == -2 && PageAyats.Count > 0)
                        {
                            // -2 together with filterByTranslation scrolls to the top.
                            this.ScrollToTop(ayatListView2);
                        }
                    }

                    this.UpdateNavigationButtons(true, grdRecitation, btnPreviousAyat, btnNextAyat);
                }

                // Surah info prefers the located ayat's surah; otherwise it uses the first surah
                // FindSurahs returns for titleId, and shows nothing if it returns none.
                if (firstSurah != -1)
                {
                    this.ShowSurahInfo(firstSurah);
                }
                else
                {
                    var surah = QuranDatabase.GetInstance().FindSurahs(titleId);
                    if (surah.Count > 0)
                    {
                        this.ShowSurahInfo(surah[0].SurahId);
                    }
                }

                // Juz info is shown for titleId directly, unlike LoadAyats, which resolves a juz
                // id first.
                ShowJuzInfo(titleId);

                if (selectedPage != -1)
                {
                    // Derives the toast position from selectedPage. Example: 13 gives pageNoOpen
                    // 2, locAyatPane 5 (0.625 times 8) and locAyatPageAll 3, raised to 4. With 16
                    // the pane is 0, so locAyatPageAll goes from 4 to 5; the pane then becomes 8
                    // and locAyatPageAll drops back to 4. With 12 the pane is 4, which leaves
                    // locAyatPageAll at 3.
                    int pageNoOpen = Convert.ToInt32((selectedPage / 8) + 1);
                    // The double division keeps the fraction, so for non-negative values the
                    // result equals selectedPage modulo 8 before the adjustments below.
                    int locAyatPane = Convert.ToInt32((((double)selectedPage / 8) + 1 - pageNoOpen) * 8);
                    int locAyatPageAll = Convert.ToInt32(selectedPage / 4);
                    if (locAyatPane != 4)
                    {
                        locAyatPageAll = locAyatPageAll + 1;
                    }

                    if (locAyatPane == 0)
                    {
                        locAyatPane = 8;
                    }

                    if (locAyatPane == 8)
                    {
                        locAyatPageAll = locAyatPageAll - 1;
                    }

                    if (showToast)
                    {
                        VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(StringTable.QG(), StringTable.GetString18()) + StringTable.GetString166() + titleId.ToString() + StringTable.GetString94() + Utilities.GetResourceLng(StringTable.pF(), StringTable.GetString18()) + StringTable.StringAt1113() + locAyatPageAll.ToString() + StringTable.GetString94() + Utilities.GetResourceLng(StringTable.sN(), StringTable.GetString18()) + StringTable.StringAt1113() + locAyatPane.ToString(), EnmToastLength.Long, false, null, EnmActionIntent.None);
                    }
                }
                else if (showToast)
                {
                    // Without selectedPage, the toast carries only titleId.
                    VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(StringTable.QG(), StringTable.GetString18()) + StringTable.StringAt1113() + titleId.ToString(), EnmToastLength.Long, false, null, EnmActionIntent.None);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMZ()));
            }
        }

        /// <summary>
        /// Queues a non-animated scroll on the main thread that puts the item at the top of the
        /// list. The try covers only the queuing; an exception from ScrollTo itself is raised later
        /// on the main thread, outside this catch.
        /// </summary>
        private void ScrollToItem(NorraTro.Peace.Controls.ListViewCustom listViewAyat, object item)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    listViewAyat.ScrollTo(item, ScrollToPosition.Start, false);
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.aMz()));
            }
        }

        /// <summary>
        /// Queues ScrollToLvc(0) on the custom list control through the main thread. As in
        /// ScrollToItem, the catch covers only the queuing, not the scroll itself.
        /// </summary>
        private void ScrollToTop(NorraTro.Peace.Controls.ListViewCustom listViewAyat)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    listViewAyat.ScrollToLvc(0);
                });
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.amA()));
            }
        }

        #endregion
    }
}
