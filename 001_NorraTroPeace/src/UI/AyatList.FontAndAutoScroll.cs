/*
 * Handles the per-verse menu actions, font sizing, section navigation and timed auto-scrolling of
 * a verse list page. Menu actions build share text and bookmarks from an Ayat. Each analytics call
 * through Actions.SAction takes its context strings from BuildAnalyticsCounters and BuildRemarks,
 * and most also take BuildAnalyticsSettings. Font and scroll-speed changes update shared fields
 * (SpanFontSize, current_Scroll_Spped), save them with Utilities.SetSettings, and then redraw the
 * list or restart the txtScroll timer. Auto-scroll hangs on isAlternateMode: ToggleAutoScroll
 * flips it and starts or stops txtScroll, and a timer tick scrolls only while that flag is set and
 * IsScrollPaused is clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using NorraTro.Peace.Code;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;
using Color = Xamarin.Forms.Color;
using Device = Xamarin.Forms.Device;
using Thickness = Xamarin.Forms.Thickness;
using Utilities = VelraVan.Code.Utilities;
using WayUtilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class AyatList
    {
        #region ay list menu

        /// <summary>
        /// Trims or removes marker markup in verse text according to two display settings. On any
        /// exception, such as a setting value Convert.ToBoolean cannot parse, the error is logged
        /// and the text as changed so far is returned.
        /// </summary>
        private string StripAyatMarkers(string ayat)
        {
            try
            {
                // With the sajdah setting off, each marker is kept up to a fixed offset past its
                // start, and everything from there through the next CloseBracket is cut out.
                if (!Convert.ToBoolean(Utilities.GetSettings(Strings.ShowSajdahKey, Strings.Yes)))
                {
                    if (ayat.IndexOf(Strings.sajdahDivStart) != -1)
                    {
                        // Example: if the marker starts at position 10, the kept prefix ends at
                        // 23, and the text resumes just after the first CloseBracket found at or
                        // beyond 23.
                        var index = ayat.IndexOf(Strings.sajdahDivStart) + 13;
                        var indexEnd = ayat.IndexOf(Strings.CloseBracket, index);

                        ayat = ayat.Substring(0, index) + ayat.Substring(indexEnd + 1);
                    }

                    // The second marker form gets the same trim, with an offset of 14 instead of
                    // 13.
                    if (ayat.IndexOf(Strings.sajdahDivStart2) != -1)
                    {
                        var index = ayat.IndexOf(Strings.sajdahDivStart2) + 14;
                        var indexEnd = ayat.IndexOf(Strings.CloseBracket, index);

                        ayat = ayat.Substring(0, index) + ayat.Substring(indexEnd + 1);
                    }
                }

                // With the dua setting off, both marker strings are removed wherever they appear.
                // This runs after the trim above, so both settings can act on the same text.
                if (!Convert.ToBoolean(Utilities.GetSettings(Strings.ShowDuaKey, Strings.Yes)))
                {
                    ayat = ayat.Replace(Strings.sajdahDivStart, string.Empty).Replace(Strings.sajdahDivStart2, string.Empty);
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.GetKeyValueACN));
            }

            return ayat;
        }

        #region Bookmark, copy, share

        /// <summary>
        /// Shows the localized info message as a long toast.
        /// </summary>
        internal void OnInfoClicked(object sender, EventArgs e)
        {
            try
            {
                Utilities.ShowToast(WayUtilities.GetResourceLng(Strings.ToastInfoKey), EnmToastLength.Long);
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.CopyMenuCN));
            }
        }

        /// <summary>
        /// Builds the counters argument for analytics from the ayat index, juz id, default ayat id,
        /// ayat key id and page number, joined with fixed separators. On failure it returns empty,
        /// so the analytics call still goes ahead.
        /// </summary>
        private string BuildAnalyticsCounters()
        {
            try
            {
                return Strings.AyatKey + CurrentAyatIndex + Strings.Concatinator5SK + CurrentJuzId + Strings.Concatinator5SA + defaultAyatId + Strings.Concatinator5SI + CurrentAyatKeyId + Strings.Concatinator5SP + CurrentPageNo;
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.GetMenuDetailSckCN));
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the settings argument for analytics: the countdown flag, the stored default qari
        /// id and pendingText, joined with one separator.
        /// </summary>
        private string BuildAnalyticsSettings()
        {
            try
            {
                return isCountdownActive + Strings.Concatinator6P + Utilities.GetSettings(Strings.DefaultQariIdKey, Strings.DefaultQariId) + Strings.Concatinator6P + pendingText;
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.GetMenuDetailScDnCN));
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the remarks string from the current texts of translationLabel and rightLabel. It
        /// also becomes the Remarks of a new bookmark.
        /// </summary>
        private string BuildRemarks()
        {
            try
            {
                return Strings.Concatinator2S + translationLabel.Text + Strings.Concatinator2SI + rightLabel.Text;
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.GetMenuDetailScDrCN));
                return string.Empty;
            }
        }

        /// <summary>
        /// Saves a bookmark for the verse unless the range query already finds one. Returns true
        /// when the model is non-null and nothing throws, whether or not a new row was written.
        /// Returns false for a null model or after a logged exception.
        /// </summary>
        private bool BookmarkAyat(Ayat ayatModel)
        {
            try
            {
                if (ayatModel != null)
                {
                    var isExists = false;

                    // The lookup uses the same five values the new bookmark stores (IsJuz flag,
                    // ayat, surah, juz and row id). Any non-empty result counts as an existing
                    // bookmark.
                    List<Bookmark> bookmarkList = DalUser.GetDbUser.GetBookmarksByRange(Convert.ToInt32(BismillahHeaderShown), ayatModel.AyatId, ayatModel.SurahId, ayatModel.JuzId, ayatModel.Id);
                    if (bookmarkList != null && bookmarkList.Count > 0)
                    {
                        isExists = true;
                    }

                    // Analytics is sent before the insert and carries isExists as its last
                    // argument, so the saved outcome and the already-exists outcome are both
                    // recorded.
                    Actions.SAction(Screen.Ayat, ActionType.Menu, Strings.AyatKey + ayatModel.SurahId + Strings.Concatinator5SA + ayatModel.AyatId, ActionSubType.Bookmark, BuildAnalyticsCounters(), WayUtilities.GetDeviceDetails(), BuildAnalyticsSettings(), BuildRemarks(), isExists.ToString());
                    if (isExists == false)
                    {
                        // Creation time is stored twice as ticks, local and UTC. FolderSeq comes
                        // from GetBookmarkFolderSeq for the ayah bookmarks folder.
                        var bookmark = new Bookmark
                        {
                            Category = EnmBookmarkCategories.Quran.ToString(),
                            Type = EnmBookmarkTypes.Ayat.ToString(),
                            IdFier = AppInfo.IdFier,
                            FolderName = EnmBookmarkFolders.AyahBookmarks,
                            FolderNameAr = EnmBookmarkFolders.AyahBookmarksAr,
                            FolderSeq = WayUtilities.GetBookmarkFolderSeq(EnmBookmarkFolders.AyahBookmarks, 1),
                            IsJuz = Convert.ToInt32(BismillahHeaderShown),
                            AyatId = ayatModel.AyatId,
                            SurahId = ayatModel.SurahId,
                            JuzId = ayatModel.JuzId,
                            AyatIdId = ayatModel.Id,
                            CreatedOn = DateTime.Now.Ticks,
                            CreatedOnUtc = DateTime.UtcNow.Ticks,
                            Remarks = BuildRemarks()
                        };

                        DalUser.GetDbUser.InsertBookmark(bookmark);
                        // Sets the shared Bookmarks.ScrollToTopPending flag, but only after a
                        // successful insert.
                        Bookmarks.ScrollToTopPending = true;

                        Utilities.ShowToast(string.Format(WayUtilities.GetResourceLng(Strings.ToastBookmarkSaved), ayatModel.AyatId.ToString(), Environment.NewLine));
                    }
                    else
                    {
                        Utilities.ShowToast(string.Format(WayUtilities.GetResourceLng(Strings.ToastBookmarkExists), ayatModel.AyatId.ToString()));
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.ShowMenuCN));
            }

            return false;
        }

        #endregion Bookmark, copy, share

        #region Copy and share

        /// <summary>
        /// Delegates to ToggleAllPanels with the refresh key and passes the event args through.
        /// </summary>
        internal void OnRefreshRequested(object sender, EventArgs e)
        {
            try
            {
                ToggleAllPanels(Strings.RefreshKey, e);
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.OnRefreshRequestedCN));
            }
        }

        /// <summary>
        /// Builds plain share text in this order: the enhanced simple verse text, a rule line, a
        /// reference line with verse number and surah details, one block per enabled translation
        /// element, and a closing RTL mark. If an exception occurs partway, whatever was appended
        /// so far is returned.
        /// </summary>
        private string BuildShareText(Ayat ayat)
        {
            StringBuilder ayatData = new StringBuilder();

            try
            {
                string subTitle = string.Empty;
                Surah surah = SurahList.FindSurah(ayat.SurahId);
                if (surah != null)
                {
                    // In RTL layouts the English surah name is left out, so the reference reads
                    // label, Arabic name and surah id.
                    subTitle = WayUtilities.IsRtl() ?
                     Strings.Space + WayUtilities.GetResourceLng(Strings.SurahKey) + Strings.Space + surah.SurahName + Strings.Concatinator2SD + surah.SurahId :
                    Strings.Space + WayUtilities.GetResourceLng(Strings.SurahKey) + Strings.Space + surah.SurahName + Strings.Concatinator2SD + surah.SurahNameEn + Strings.Concatinator2SD + surah.SurahId;
                }

                ayatData = new StringBuilder(ayat.AyatTextSimpleEnhanced + Environment.NewLine + Strings.HR +
                                            Strings.AyatLabel + ayat.AyatId + Strings.Concatinator2SD + subTitle + Strings.CloseBracket);

                // Each of the five element slots is appended only when its setting is non-empty
                // and its own flag is true. Slot 1 uses isPanelVisible2, slot 2 isScrolling, slot
                // 3 bottomSectionEnabled, slot 4 extraSectionEnabled and slot 5 isLayoutReady.
                if (Convert.ToBoolean(Utilities.GetSettings(Strings.ElementEnableKey, Strings.Yes)))
                {
                    var element1 = Utilities.GetSettings(Strings.Element1Key, string.Empty);
                    var element2 = Utilities.GetSettings(Strings.Element2Key, string.Empty);
                    var element3 = Utilities.GetSettings(Strings.Element3Key, string.Empty);
                    var element4 = Utilities.GetSettings(Strings.Element4Key, string.Empty);
                    var element5 = Utilities.GetSettings(Strings.Element5Key, string.Empty);
                    var strE = string.Empty;
                    if (element1 != string.Empty && isPanelVisible2)
                    {
                        // Each block is two newlines, the translation text, a verse label and the
                        // translation name. The whole block then goes through
                        // ApplyTextReplacements.
                        strE = Environment.NewLine + Environment.NewLine + ApplyUrUsmaniStyle(element1, ayat.Translation1) + FormatVerseLabel(element1, ayat.AyatId.ToString()) + BuildTranslationName(element1);
                        ayatData.Append(ApplyTextReplacements(element1, strE));
                    }

                    if (element2 != string.Empty && isScrolling)
                    {
                        strE = Environment.NewLine + Environment.NewLine + ApplyUrUsmaniStyle(element2, ayat.Translation2) + FormatVerseLabel(element2, ayat.AyatId.ToString()) + BuildTranslationName(element2);
                        ayatData.Append(ApplyTextReplacements(element2, strE));
                    }

                    if (element3 != string.Empty && bottomSectionEnabled)
                    {
                        strE = Environment.NewLine + Environment.NewLine + ApplyUrUsmaniStyle(element3, ayat.Translation3) + FormatVerseLabel(element3, ayat.AyatId.ToString()) + BuildTranslationName(element3);
                        ayatData.Append(ApplyTextReplacements(element3, strE));
                    }

                    if (element4 != string.Empty && extraSectionEnabled)
                    {
                        strE = Environment.NewLine + Environment.NewLine + ApplyUrUsmaniStyle(element4, ayat.Translation4) + FormatVerseLabel(element4, ayat.AyatId.ToString()) + BuildTranslationName(element4);
                        ayatData.Append(ApplyTextReplacements(element4, strE));
                    }

                    if (element5 != string.Empty && isLayoutReady)
                    {
                        strE = Environment.NewLine + Environment.NewLine + ApplyUrUsmaniStyle(element5, ayat.Translation5) + FormatVerseLabel(element5, ayat.AyatId.ToString()) + BuildTranslationName(element5);
                        ayatData.Append(ApplyTextReplacements(element5, strE));
                    }
                }

                ayatData.Append(Environment.NewLine + Environment.NewLine + Strings.MakeRtl());
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.GetShareAyatTextCN));
            }

            return ayatData.ToString();
        }

        /// <summary>
        /// Runs the text through StripAyatMarkers only for the UrUsmani element. Any other element,
        /// including null or empty, gets the text back unchanged.
        /// </summary>
        private string ApplyUrUsmaniStyle(string element, string text)
        {
            try
            {
                if (!string.IsNullOrEmpty(element))
                {
                    if (element == ChoiceTitleKey.UrUsmani)
                    {
                        return StripAyatMarkers(text);
                    }
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.CleanElementCN));
            }

            return text;
        }

        /// <summary>
        /// For elements that GetWordByWordAndWordDictionary flags, flattens span and table markup:
        /// opening spans are removed, span closes and span tags become newlines, and table open and
        /// close tags become Lsp. Other elements pass through unchanged.
        /// </summary>
        private string ApplyTextReplacements(string element, string text)
        {
            try
            {
                if (Defaults.GetWordByWordAndWordDictionary(element))
                {
                    return text.Replace(Strings.WordByWordOpenSpanStyle, string.Empty)
                            .Replace(Strings.WordByWordOpenSpanClass, string.Empty)
                            .Replace(Strings.SpanClose, Environment.NewLine)
                            .Replace(Strings.SpanTag, Environment.NewLine)
                            .Replace(Strings.TableTag, Strings.Lsp)
                            .Replace(Strings.TableClose, Strings.Lsp);
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.CleanElementDataCN));
            }

            return text;
        }

        #endregion Copy and share

        #endregion ay list menu

        #region Selection changed and paging

        /// <summary>
        /// Stores the surah id in CurrentSurahId and puts the same surah-number text in both
        /// leftLabel and centerLabel.
        /// </summary>
        private void SetCurrentAyatNumber(int surahId)
        {
            try
            {
                CurrentSurahId = surahId;
                leftLabel.Text = centerLabel.Text = Strings.SuraNoKey + surahId;
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.LoadSurahInfoCN));
            }
        }

        /// <summary>
        /// Moves back only when currentIndex - 1 is greater than 0, so nothing happens at index 1.
        /// The overlay is hidden before the page is set up again.
        /// </summary>
        private void NavigateToPreviousAyat()
        {
            try
            {
                if ((currentIndex - 1) > 0)
                {
                    overlayPanel.IsVisible = false;
                    // The arguments after the index match those used by NavigateToNextAyat; only
                    // the direction of the index differs.
                    SetupPage(currentIndex - 1, BismillahHeaderShown, -1, false, -2, true, true, false);
                    Actions.SAction(Screen.Ayat, ActionType.Navigation, Strings.AyatNavKey + (currentIndex - 1).ToString() + Strings.Concatinator + BismillahHeaderShown.ToString(), ActionSubType.Previous, BuildAnalyticsCounters(), WayUtilities.GetDeviceDetails(), BuildAnalyticsSettings(), BuildRemarks());
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.GoToPrevSectionCN));
            }
        }

        /// <summary>
        /// Moves forward while currentIndex + 1 stays below 31 with BismillahHeaderShown set, or
        /// below 115 without it. Example with the flag off: index 113 goes to 114, and at 114
        /// nothing happens.
        /// </summary>
        private void NavigateToNextAyat()
        {
            try
            {
                if (((BismillahHeaderShown && currentIndex + 1 < 31) || (!BismillahHeaderShown && currentIndex + 1 < 115)))
                {
                    overlayPanel.IsVisible = false;
                    SetupPage(currentIndex + 1, BismillahHeaderShown, -1, false, -2, true, true, false);
                    Actions.SAction(Screen.Ayat, ActionType.Navigation, Strings.AyatNavKey + (currentIndex + 1).ToString() + Strings.Concatinator + BismillahHeaderShown.ToString(), ActionSubType.Next, BuildAnalyticsCounters(), WayUtilities.GetDeviceDetails(), BuildAnalyticsSettings(), BuildRemarks());
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.GoToNextSectionCN));
            }
        }

        #endregion Selection changed and paging

        /// <summary>
        /// Previous-button handler that delegates to NavigateToPreviousAyat.
        /// </summary>
        private void OnPreviousClicked(object sender, EventArgs e)
        {
            try
            {
                NavigateToPreviousAyat();
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.BtnPrevious_ClickedCN));
            }
        }

        /// <summary>
        /// Next-button handler that delegates to NavigateToNextAyat.
        /// </summary>
        private void OnNextClicked(object sender, EventArgs e)
        {
            try
            {
                NavigateToNextAyat();
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.BtnNext_ClickedCN));
            }
        }

        /// <summary>
        /// Does nothing until isReady is true.
        /// </summary>
        private void OnKeepScreenOnToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                if (isReady)
                {
                    Actions.SAction(Screen.Ayat, ActionType.Settings, defaultAyatId.ToString(), e.Value ? ActionSubType.AppAwakeOn : ActionSubType.AppAwakeOff, BuildAnalyticsCounters(), WayUtilities.GetDeviceDetails(), BuildAnalyticsSettings(), BuildRemarks());
                    // Applies the flag through the platform IFacesCommon service and stores it as
                    // text under IsScreenOnKey.
                    DependencyService.Get<IFacesCommon>().KeepScreenOn(e.Value);
                    Utilities.SetSettings(Strings.IsScreenOnKey, e.Value.ToString());

                    // A toast is shown only when the switch turns off. The key picked in that case
                    // is AppAwakeOnToastInfoKey.
                    var toastKey = e.Value ? Strings.AppAwakeOffToastInfoKey : Strings.AppAwakeOnToastInfoKey;
                    if (!e.Value)
                    {
                        Utilities.ShowToast(WayUtilities.GetResourceLng(toastKey));
                    }
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.SwitchAppAwake_ToggledMKP));
            }
        }

        /// <summary>
        /// Increase-button handler that delegates to ChangeFontSize(true).
        /// </summary>
        private void OnFontIncreaseClicked(object sender, EventArgs e)
        {
            try
            {
                ChangeFontSize(true);
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.ImgIncreaseFS_TappedCN));
            }
        }

        /// <summary>
        /// Decrease-button handler that delegates to ChangeFontSize(false).
        /// </summary>
        private void OnFontDecreaseClicked(object sender, EventArgs e)
        {
            try
            {
                ChangeFontSize(false);
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.ImgDecreaseFS_TappedCN));
            }
        }

        /// <summary>
        /// Steps SpanFontSize by one within MinFontSize..MaxFontSize. Example: at MaxFontSize - 1
        /// an increase reaches MaxFontSize, and a further increase leaves it unchanged.
        /// </summary>
        private void ChangeFontSize(bool isIncrease)
        {
            try
            {
                // The size before any change is saved in Actions.PendingFontSize.
                Actions.PendingFontSize = SpanFontSize;
                var isFSChanged = false;
                if (SpanFontSize < Defaults.MaxFontSize && isIncrease)
                {
                    SpanFontSize++;
                    isFSChanged = true;
                }
                else if (SpanFontSize > Defaults.MinFontSize && !isIncrease)
                {
                    SpanFontSize--;
                    isFSChanged = true;
                }

                // The resulting size is shown whether or not it changed.
                ShowMessage(SpanFontSize.ToString());
                // A change is saved under UrFontSizeKey and the list is redrawn without scrolling.
                // At either limit only the MinFSToastInfoKey toast appears.
                if (isFSChanged) //// change in fs
                {
                    Utilities.SetSettings(Strings.UrFontSizeKey, SpanFontSize.ToString());
                    RefreshList(false);
                }
                else
                {
                     VelraVan.Code.Utilities.ShowToast(WayUtilities.GetResourceLng(Strings.MinFSToastInfoKey), EnmToastLength.Short);
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.ManageFontSizeCN));
            }
        }

        /// <summary>
        /// Redraws the current list after a display change. Continuous reading works on flexItems.
        /// Otherwise it works on PageAyats, with a header restyle and an optional scroll. A null or
        /// empty collection is skipped.
        /// </summary>
        private void RefreshList(bool scrollToFirstVisible)
        {
            try
            {
                if (IsContinuousReading() && flexItems != null && flexItems.Count > 0)
                {
                    // AppearingDone is cleared on every item before the collection is touched.
                    AyatFlex ayatFlexLast;
                    foreach (var ayat in flexItems)
                    {
                        if (ayat.AppearingDone)
                        {
                            ayat.AppearingDone = false;
                        }
                    }

                    // Adding and then removing a throwaway item with Id 999999 changes the
                    // collection twice and leaves its contents as before.
                    ayatFlexLast = new AyatFlex
                    {
                        Id = 999999,
                    };

                    flexItems.Add(ayatFlexLast);
                    flexItems.Remove(ayatFlexLast);
                }
                else if (PageAyats != null && PageAyats.Count > 0)
                {
                    // The header is restyled first so its label picks up the current
                    // FontFamilyName and SpanFontSize.
                    ApplyHeaderStyle();

                    Ayat ayatLast;

                    foreach (var ayat in PageAyats)
                    {
                        if (ayat.AppearingDone)
                        {
                            ayat.AppearingDone = false;
                        }
                    }

                    ayatLast = new Ayat
                    {
                        Id = 999999,
                    };

                    PageAyats.Add(ayatLast);
                    PageAyats.Remove(ayatLast);

                    if (scrollToFirstVisible)
                    {
                        // Scrolls to the stored firstVisibleIndex plus one.
                        ayatListView2.ScrollToPositionLvc(firstVisibleIndex + 1);
                    }
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.ReloadShowModeCN));
            }
        }

        /// <summary>
        /// Shows and styles the list header only outside continuous reading, with
        /// BismillahHeaderShown set and a first verse whose AyatId is not 0 and SurahId is not 1.
        /// In every other case the header is left as it is.
        /// </summary>
        private void ApplyHeaderStyle()
        {
            try
            {
                if (!IsContinuousReading() && BismillahHeaderShown && (PageAyats != null && PageAyats.Count > 0) && (PageAyats[0].AyatId != 0 && PageAyats[0].SurahId != 1))
                {
                    if (ayatListView2.Header is StackLayout header)
                    {
                        var color = WayUtilities.GetSecondaryColorSetting();
                        header.IsVisible = true;
                        // A HeightRequest of -1 removes any fixed height, so the header takes its
                        // measured size.
                        header.HeightRequest = -1;
                        header.BackgroundColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(Strings.BgPrimaryKey));
                        WayUtilities.ApplyBackgroundColor(header, color, true, false);

                        stackArHeader.BackgroundColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(Strings.BgPrimaryKey));
                        WayUtilities.ApplyBackgroundColor(stackArHeader, color, true, false);

                        // Font family and size are assigned only when they differ from
                        // FontFamilyName and SpanFontSize.
                        if (lblArHeaderData.FontFamily != FontFamilyName)
                        {
                            lblArHeaderData.FontFamily = FontFamilyName;
                        }

                        if (lblArHeaderData.FontSize != SpanFontSize)
                        {
                            lblArHeaderData.FontSize = SpanFontSize;
                        }

                        // The DigitalKhatt font gets a top margin of -15; the other margin sides
                        // keep their values.
                        if (FontChoice == ChoiceTitleKey.FontDigitalKhatt)
                        {
                            lblArHeaderData.Margin = new Thickness(lblArHeaderData.Margin.Left, -15, lblArHeaderData.Margin.Right, lblArHeaderData.Margin.Bottom);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.HideAyatHeaderCN));
            }
        }

        #region AutoScroll

        /// <summary>
        /// A System.Timers Elapsed handler runs on a pool thread by default, so the scroll is
        /// posted to the main thread. Ticks that arrive while auto-scroll is off or paused do
        /// nothing.
        /// </summary>
        private void OnAutoScrollTick(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (isAlternateMode && !IsScrollPaused)
                {
                    Device.BeginInvokeOnMainThread(ScrollToCurrentAyat);
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.TxtScroll_OnTimerElapsedCN));
            }
        }

        /// <summary>
        /// Play-button handler that passes ButtonPlay as the source.
        /// </summary>
        private void OnAutoScrollStartClicked(object sender, EventArgs e)
        {
            try
            {
                ToggleAutoScroll(true, Strings.ButtonPlay);
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.BtnScrollPlay_OnClickedCN));
            }
        }

        /// <summary>
        /// Starts or stops auto-scroll. An active scroll always stops, whoever calls. An inactive
        /// one starts only on a user action and only if the current list (ayatListView in
        /// continuous reading, ayatListView2 otherwise) can scroll; if it can't, a no-content toast
        /// is shown. Non-user calls can therefore only stop it.
        /// </summary>
        private void ToggleAutoScroll(bool isUserAction, string source)
        {
            try
            {
                var settingsKey = Utilities.GetSettings(Strings.ScrollTypeKey, ChoiceTitleKey.ScrollContinuous);
                if (isAlternateMode)
                {
                    isAlternateMode = false;
                    txtScroll.Stop();
                    IsScrollPaused = false;
                    // Stopping clears the pause flag and txtCurrentTime and hides the speed
                    // controls and the save icon, so the next start begins unpaused.
                    txtCurrentTime = string.Empty;
                    stackSettingsAutoScroll.IsVisible = false;
                    imgScrollSave.IsVisible = false;
                    WayUtilities.FillAutoSizeImage(modeButton, VelraVan.Code.Utilities.GetResource(Strings.PlayIconPath));

                    if (isUserAction)
                    {
                        // Reports the scroll type, the rounded speed level (interval divided by
                        // step) and the source.
                        Actions.SAction(Screen.Ayat, ActionType.Settings, settingsKey + Strings.Concatinator6P + Math.Round(Convert.ToDouble(current_Scroll_Spped / current_Scroll_Step), 0) + Strings.Concatinator6P + source, ActionSubType.ScrollOff, BuildAnalyticsCounters(), null, null, BuildRemarks());
                    }
                }
                else if (isUserAction && IsContinuousReading() && !ayatListView.CanScrollLvc())
                {
                     VelraVan.Code.Utilities.ShowToast(string.Format(WayUtilities.GetResourceLng(Strings.AutoScrollNoContentKey), Environment.NewLine));
                }
                else if (isUserAction && !IsContinuousReading() && !ayatListView2.CanScrollLvc())
                {
                     VelraVan.Code.Utilities.ShowToast(string.Format(WayUtilities.GetResourceLng(Strings.AutoScrollNoContentKey), Environment.NewLine));
                }
                else if (isUserAction)
                {
                    // Calls RequestAudioGain on the platform IStateListener service before the
                    // flag is set and the timer starts.
                    DependencyService.Get<IStateListener>().RequestAudioGain();
                    isAlternateMode = true;
                    stackSettingsAutoScroll.IsVisible = true;
                    imgScrollSave.IsVisible = true;
                    txtScroll.Start();
                    WayUtilities.FillAutoSizeImage(modeButton, VelraVan.Code.Utilities.GetResource(Strings.StopIconPath));

                    Actions.SAction(Screen.Ayat, ActionType.Settings, settingsKey + Strings.Concatinator6P + Math.Round(Convert.ToDouble(current_Scroll_Spped / current_Scroll_Step), 0) + Strings.Concatinator6P + source, ActionSubType.ScrollOn, BuildAnalyticsCounters(), null, null, BuildRemarks());
                    WayUtilities.AnimateViewAsync(imgScrollIndicator, 40, 4);
                }

                // For user actions the speed level is shown after a start, after a stop and after
                // the no-content toast alike.
                if (isUserAction)
                {
                    double abc = current_Scroll_Spped / current_Scroll_Step;
                    ShowMessage(Math.Round(abc, 0).ToString());
                }
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.ManageAutoScrollCN));
            }
        }

        /// <summary>
        /// Plus-button handler that delegates to ChangeScrollSpeed(true).
        /// </summary>
        private void OnScrollSpeedIncreased(object sender, EventArgs e)
        {
            try
            {
                ChangeScrollSpeed(true);
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.BtnScrollPlusSpeed_ClickedCN));
            }
        }

        /// <summary>
        /// Minus-button handler that delegates to ChangeScrollSpeed(false).
        /// </summary>
        private void OnScrollSpeedDecreased(object sender, EventArgs e)
        {
            try
            {
                ChangeScrollSpeed(false);
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.BtnScrollMinusSpeed_ClickedCN));
            }
        }

        /// <summary>
        /// Speed is held as the timer interval, so faster means smaller. An increase subtracts
        /// current_Scroll_Step while the result stays above Min_Scroll_Spped; a decrease adds it
        /// while the result stays at or below Max_Scroll_Spped. Example with step 20 and minimum
        /// 40: from 100 an increase gives 80, level 4. From 60 the result would be 40, which is not
        /// above the minimum, so nothing changes.
        /// </summary>
        private void ChangeScrollSpeed(bool isIncrease)
        {
            try
            {
                var isSpeedChanged = false;

                if (current_Scroll_Spped - current_Scroll_Step > Min_Scroll_Spped && isIncrease)
                {
                    current_Scroll_Spped -= current_Scroll_Step;
                    isSpeedChanged = true;
                }
                else if (current_Scroll_Spped + current_Scroll_Step <= Max_Scroll_Spped && !isIncrease)
                {
                    current_Scroll_Spped += current_Scroll_Step;
                    isSpeedChanged = true;
                }

                double autoScrollSpeed = current_Scroll_Spped / current_Scroll_Step;
                if (isSpeedChanged)
                {
                    // The timer is stopped, given the new interval and started again, and the
                    // pause state is cleared. This starts txtScroll even while auto-scroll is off,
                    // but OnAutoScrollTick ignores those ticks.
                    txtScroll.Stop();
                    IsScrollPaused = false;
                    txtCurrentTime = string.Empty;
                    txtScroll.Interval = current_Scroll_Spped;
                    txtScroll.Start();
                    // Saves the interval under AutoScrollSpeedKey and records the rounded level in
                    // Actions.PendingScrollSpeed.
                    Utilities.SetSettings(Strings.AutoScrollSpeedKey, current_Scroll_Spped.ToString());
                    Actions.PendingScrollSpeed = Math.Round(autoScrollSpeed, 0);
                }
                else
                {
                    VelraVan.Code.Utilities.ShowToast(WayUtilities.GetResourceLng(Strings.AutoScrollLimitExceededKey), EnmToastLength.Short);
                }

                // The level is shown even when a limit blocked the change.
                ShowMessage(Math.Round(autoScrollSpeed, 0).ToString());
            }
            catch (Exception ex)
            {
                WayUtilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Strings.ManageScrollSpeedCN));
            }
        }

        #endregion AutoScroll
    }
}
