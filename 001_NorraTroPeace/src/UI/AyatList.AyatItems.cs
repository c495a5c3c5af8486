/*
 * Turns the current page's ayats into the list of display blocks bound to the reading list, and
 * handles scrolling to an ayat, filling the previous and next tiles, swapping mode icons, looking
 * up an ayat with fallbacks, and showing the navigation panel with its auto-hide timer.
 * BuildAyatItems joins consecutive ayats into one AyatFlex until an ayat needs its own break, such
 * as a sajda, ruku, page end, hizb quarter or surah opening. Each block carries a "surah:ayat;" id
 * list, and ScrollToAyat searches that list later, so both methods depend on its format. Panel
 * visibility and the hide countdown are shared through isPanelVisible, hideCountdown and
 * isTimerRunning, which SetPanelVisible and the one-second timer both use.
 */
using Data;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using static VelraVan.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class AyatList : BasePage
    {
        /// <summary>
        /// Rebuilds flexItems from PageAyats and binds them to ayatListView. Ayat text and ids
        /// collect in sb and sbIdList, and a block is emitted only when an ayat sets
        /// aLoadExtraInfo. Ayats without a break therefore share one block. Any text left over
        /// after the loop is flushed as a last block. When scrollTo is true, the list is then
        /// scrolled to the first animated block, or to the top when ayatId is -2.
        /// </summary>
        private void BuildAyatItems(int ayatId, bool scrollTo = false)
        {
            try
            {
                // A new collection is built on each call and replaces the previous ItemsSource, so
                // blocks from an earlier build are not reused.
                flexItems = new ObservableCollection<AyatFlex>();

                // sb holds the joined ayat text, sbIdList the "surah:ayat;" ids in that text,
                // sbExtraInfo the sajda, ruku and hizb notes, and sbSurahInfo the surah header
                // text. All four are cleared together each time a block is emitted.
                var sb = new StringBuilder();
                var sbIdList = new StringBuilder();
                var sbExtraInfo = new StringBuilder();
                var sbSurahInfo = new StringBuilder();

                // These hold the fields of the most recent ayat, and every emitted block copies
                // them. A block that spans several ayats is therefore tagged with the last ayat in
                // it.
                int aId = -1, aAyatId = -1, aSurahId = -1, aJuzId = -1;
                int aIsSurahEnd = 0, aIsJuzEnd = 0, aPageNo = 1;

                bool aIsBismiLlah = false;
                bool aIsSajda = false;

                Ayat aScrollToAyat = null;
                // aAyatFound marks that the scroll-target ayat has been reached. aScrollToX is
                // also set when ayatId is between 1 and 6236. Together they decide which emitted
                // block gets ScrollTo.
                bool aAyatFound = false, aScrollToX = false;

                if (PageAyats != null)
                {
                    // When selectedPage is above 1, the target is the first ayat returned by
                    // GetAyatsBySurah(selectedPage). It is kept only if that ayat is also in
                    // PageAyats.
                    if (selectedPage > 1)
                    {
                        var lSurah = QuranDatabase.GetInstance().GetAyatsBySurah(selectedPage);
                        if (lSurah != null && lSurah.Count > 0)
                        {
                            aScrollToAyat = PageAyats.FirstOrDefault(x => x.Id == lSurah[0].Id);
                            if (PageAyats.IndexOf(aScrollToAyat) == -1)
                            {
                                aScrollToAyat = null;
                            }
                        }
                    }
                    else if (ayatId > 0)
                    {
                        // Ids outside this range, and the single listed value, are matched against
                        // Ayat.Id. Any other positive value is matched against AyatId.
                        if (ayatId > 6236 || ayatId == 1236)
                        {
                            aScrollToAyat = PageAyats.FirstOrDefault(x => x.Id == ayatId);
                        }
                        else
                        {
                            aScrollToAyat = PageAyats.FirstOrDefault(x => x.AyatId == ayatId);
                            // If no page ayat has that AyatId, the database record for ayatId is
                            // looked up. When it is the first ayat of its surah, the first ayat on
                            // the page is used as the target instead.
                            if (aScrollToAyat == null)
                            {
                                var n__Ayat = QuranDatabase.GetInstance().GetAyatById(ayatId);
                                if (n__Ayat != null && n__Ayat.AyatId == 1)
                                {
                                    aScrollToAyat = PageAyats.FirstOrDefault();
                                }
                            }
                        }

                        // The target is dropped unless it belongs to PageAyats, so a null or
                        // foreign ayat never marks a block.
                        if (PageAyats.IndexOf(aScrollToAyat) == -1)
                        {
                            aScrollToAyat = null;
                        }
                    }

                    bool aLoadBismiLlah = false;
                    // A leading Bismillah block is added only with the header mode on, when
                    // currentIndex is not 1, and when the page does not already begin with an ayat
                    // numbered 0.
                    if (BismillahHeaderShown && currentIndex != 1 && PageAyats.Count > 0 && PageAyats[0].AyatId != 0)
                    {
                        aLoadBismiLlah = true;
                    }

                    foreach (Ayat n_Ayat in PageAyats)
                    {
                        aId = n_Ayat.Id;
                        aAyatId = n_Ayat.AyatId;
                        aSurahId = n_Ayat.SurahId;
                        aJuzId = n_Ayat.JuzId;
                        aIsSurahEnd = n_Ayat.IsSurahEnd;
                        aIsJuzEnd = n_Ayat.IsJuzEnd;
                        aPageNo = n_Ayat.PageNo;

                        aIsBismiLlah = false;
                        aIsSajda = false;

                        bool aIsPageEnd = false, aLoadExtraInfo = false;

                        // This runs once, before the first ayat is handled, and emits a block
                        // whose text is Defaults.ON. The block carries the first ayat's ids with
                        // IsBismiLlah set. sb is cleared afterwards so the marker text does not
                        // leak into the next block.
                        if (aLoadBismiLlah)
                        {
                            aLoadBismiLlah = false;
                            sb.Append(Defaults.ON);
                            AyatFlex nBFlex = new AyatFlex() { Text = sb.ToString(), IsBismiLlah = true };
                            nBFlex.AyatIdList = $"{n_Ayat.SurahId}:{n_Ayat.AyatId};";
                            nBFlex.Id = aId;
                            nBFlex.AyatId = aAyatId;
                            nBFlex.SurahId = aSurahId;
                            nBFlex.JuzId = aJuzId;
                            nBFlex.IsSurahEnd = aIsSurahEnd;
                            nBFlex.IsJuzEnd = aIsJuzEnd;
                            nBFlex.PageNo = aPageNo;
                            nBFlex.PageNoStart = 0;
                            nBFlex.IsSajda = false;
                            sb.Clear();
                            flexItems.Add(nBFlex);
                        }

                        // Reaching the target ayat sets aAyatFound. For ayatId values from 1 to
                        // 6236 it also forces a break here, so the target ayat closes its own
                        // block.
                        if (aScrollToAyat != null && aScrollToAyat.Id == aId)
                        {
                            aAyatFound = true;
                            if (ayatId > 0 && ayatId <= 6236)
                            {
                                aLoadExtraInfo = true;
                                aScrollToX = true;
                            }
                        }

                        // For pause-mark type 1, the text is split on one separator character.
                        // When the split gives exactly two parts, they are rejoined around a
                        // replacement character. Any other result, or an exception, appends the
                        // unchanged text. Every path records the ayat's id.
                        if (n_Ayat.PauseMarkType == 1)
                        {
                            try
                            {
                                var aAyatTextArr = n_Ayat.AyatTextSimpleEnhanced.Split(new string[] { Char.ToString((char)1610) }, StringSplitOptions.None);
                                if (aAyatTextArr.Length == 2)
                                {
                                    sb.Append(aAyatTextArr[0]);
                                    if (FontChoice == Defaults.ChoiceTitleKey.FontHafs)
                                    {
                                        sb.Append(Char.ToString((char)1678));
                                    }
                                    else
                                    {
                                        sb.Append(Char.ToString((char)1678));
                                    }
                                    sb.Append(aAyatTextArr[1]);
                                }
                                else
                                {
                                    sb.Append(n_Ayat.AyatTextSimpleEnhanced);
                                }

                                sbIdList.Append($"{n_Ayat.SurahId}:{n_Ayat.AyatId};");
                            }
                            catch
                            {
                                sb.Append(n_Ayat.AyatTextSimpleEnhanced);
                                sbIdList.Append($"{n_Ayat.SurahId}:{n_Ayat.AyatId};");
                            }
                        }
                        else
                        {
                            sb.Append(n_Ayat.AyatTextSimpleEnhanced);
                            sbIdList.Append($"{n_Ayat.SurahId}:{n_Ayat.AyatId};");
                        }

                        sb.Append(" ");

                        // Ayats numbered 0 get no number. For the Hafs font the number is appended
                        // bare when VersionMajor is 7 or higher, and wrapped in GetFontTitle
                        // markers otherwise. DigitalKhatt uses a different opening marker and ends
                        // with a space. Other fonts use FormatNumber with its second flag off.
                        if (BismillahHeaderShown || n_Ayat.AyatId != 0 || FontChoice != Defaults.ChoiceTitleKey.FontHafs)
                        {
                            if (BismillahHeaderShown || n_Ayat.AyatId != 0)
                            {
                                if (n_Ayat.AyatId != 0 && FontChoice == Defaults.ChoiceTitleKey.FontHafs && VelraVan.Code.AppInfo.VersionMajor >= 7)
                                {
                                    sb.Append(FormatNumber(n_Ayat.AyatId, true, true));
                                }
                                else if (n_Ayat.AyatId != 0 && FontChoice == Defaults.ChoiceTitleKey.FontHafs)
                                {
                                    sb.Append($"{GetFontTitle(true, false)}{FormatNumber(n_Ayat.AyatId, true, true)}{GetFontTitle(false, false)}");
                                }
                                else if (n_Ayat.AyatId != 0 && FontChoice == Defaults.ChoiceTitleKey.FontDigitalKhatt)
                                {
                                    sb.Append($"{GetFontTitle(true, true)}{FormatNumber(n_Ayat.AyatId, true, true)} ");
                                }
                                else if (n_Ayat.AyatId != 0)
                                {
                                    sb.Append($"{GetFontTitle(true, false)}{FormatNumber(n_Ayat.AyatId, false, true)}{GetFontTitle(false, false)}");
                                }
                            }
                        }

                        // A sajda forces a break and flags the block as IsSajda. The note is
                        // formatted with the localized sajda number.
                        if (n_Ayat.SajdaNo != 0)
                        {
                            aLoadExtraInfo = true;
                            aIsSajda = true;
                            sbExtraInfo.Append(" ");
                            sbExtraInfo.Append(String.Format(Char.ToString((char)1574) + Utilities.GetResourceLng(Char.ToString((char)1605)) + (char)1567, LocalizeDigits(n_Ayat.SajdaNo)));
                        }

                        // A ruku forces a break in every language, but the ruku note is written
                        // only when Language is En. The numbered form is used when RukuNoJuz is
                        // positive.
                        if (n_Ayat.IsRuku == 1)
                        {
                            aLoadExtraInfo = true;
                            sbExtraInfo.Append(" ");
                            if (Language == Defaults.Languages.En)
                            {
                                if (n_Ayat.RukuNoJuz > 0)
                                {
                                    sbExtraInfo.Append(String.Format("°{1} رکوع({0} نمبر رکوع)", LocalizeDigits(n_Ayat.RukuNoSurah), LocalizeDigits(n_Ayat.RukuNoJuz)));
                                }
                                else
                                {
                                    sbExtraInfo.Append("°{0} رکوع");
                                }
                            }
                        }

                        // A page end forces a break only when PageAyatsAll has more than two
                        // ayats. The emitted block then records the number of the following page
                        // in PageNoStart.
                        if (PageAyats != null && PageAyatsAll.Count > 2 && n_Ayat.IsPageEnd == 1)
                        {
                            aLoadExtraInfo = true;
                            aIsPageEnd = true;
                        }

                        if (n_Ayat.IsHizbQuarterEnd == 1)
                        {
                            aLoadExtraInfo = true;
                            sbExtraInfo.Append(" ");
                            // Converts the running quarter number into a hizb number and a quarter
                            // from 1 to 8. With 10 and integer division: num is 2 and quarter is
                            // (1.25 + 1 - 2) × 8 = 2, so hizbNo is 10/4 = 2, raised to 3. With 12,
                            // quarter is 4, so hizbNo stays 3. With 16, quarter is 0, so it
                            // becomes 8, and hizbNo goes from 4 to 5 and back to 4.
                            int num = Convert.ToInt32((n_Ayat.HizbQuarterNo / 8) + 1);
                            int quarter = Convert.ToInt32(((((double)n_Ayat.HizbQuarterNo / 8) + 1) - num) * 8);
                            int hizbNo = Convert.ToInt32(n_Ayat.HizbQuarterNo / 4);
                            if (quarter != 4)
                            {
                                hizbNo += 1;
                            }
                            if (quarter == 0)
                            {
                                quarter = 8;
                            }
                            if (quarter == 8)
                            {
                                hizbNo -= 1;
                            }
                            sbExtraInfo.Append(String.Format(" -{1} حزب({0} نمبر حزب)", LocalizeDigits(hizbNo), LocalizeDigits(quarter)));
                            // Quarters 2, 4 and 6 get an extra fraction label after the hizb note.
                            // No other quarter adds one.
                            if (quarter == 2 || quarter == 4 || quarter == 6)
                            {
                                sbExtraInfo.Append(" ");
                                if (quarter == 2)
                                {
                                    sbExtraInfo.Append("۔ آدھا حزب");
                                }
                                else if (quarter == 4)
                                {
                                    sbExtraInfo.Append("۔ پونا (3/4) حصہ");
                                }
                                else if (quarter == 6)
                                {
                                    sbExtraInfo.Append("۔ تہائی حزب");
                                }
                            }
                        }

                        // An ayat numbered 0 is always given its own Bismillah block. With the
                        // header mode on, the surah's number, name and ayat count from SurahList
                        // are also collected as header text. If the surah is not found, no header
                        // is built.
                        if (n_Ayat.AyatId == 0 && BismillahHeaderShown)
                        {
                            aLoadExtraInfo = true;
                            aIsBismiLlah = true;
                            var surah = SurahList.FindSurah(aSurahId);
                            if (surah != null)
                            {
                                sbSurahInfo.Append("سورة" + LocalizeDigits(surah.SurahId) + " ");
                                sbSurahInfo.Append(Utilities.GetResourceLng(Char.ToString((char)1587)) + " " + surah.SurahName + " " + Utilities.GetResourceLng(Char.ToString((char)1605)) + " ");
                                sbSurahInfo.Append(LocalizeDigits(surah.Ayats) + (char)1567);
                            }
                        }
                        else if (n_Ayat.AyatId == 0 && !BismillahHeaderShown)
                        {
                            aLoadExtraInfo = true;
                            aIsBismiLlah = true;
                        }

                        if (aLoadExtraInfo)
                        {
                            aLoadExtraInfo = false;
                            AyatFlex nAFlex = new AyatFlex();
                            // Both branches set Text from sb. InfoExtra is filled only when notes
                            // were collected.
                            if (sbExtraInfo.Length > 0)
                            {
                                nAFlex.Text = sb.ToString();
                                nAFlex.InfoExtra = sbExtraInfo.ToString();
                            }
                            else
                            {
                                nAFlex.Text = sb.ToString();
                            }
                            nAFlex.AyatIdList = sbIdList.ToString();

                            nAFlex.Id = aId;
                            nAFlex.AyatId = aAyatId;

                            nAFlex.SurahId = aSurahId;
                            nAFlex.JuzId = aJuzId;
                            nAFlex.IsSurahEnd = aIsSurahEnd;
                            nAFlex.IsJuzEnd = aIsJuzEnd;
                            nAFlex.PageNo = aPageNo;
                            nAFlex.PageNoStart = 0;

                            nAFlex.IsSajda = aIsSajda;
                            nAFlex.IsBismiLlah = aIsBismiLlah;

                            if (aIsPageEnd)
                            {
                                aIsPageEnd = false;
                                nAFlex.PageNoStart = n_Ayat.PageNo + 1;
                            }

                            // When the target ayat closes its own block, both flags are set. That
                            // block only clears aAyatFound, and the next emitted block takes
                            // ScrollTo through the second branch. When only aAyatFound is set, the
                            // block holding the target gets ScrollTo directly.
                            if (aAyatFound && !aScrollToX)
                            {
                                nAFlex.ScrollTo = true;
                                aAyatFound = false;
                            }
                            else if (!aAyatFound && aScrollToX)
                            {
                                nAFlex.ScrollTo = true;
                                aScrollToX = false;
                            }
                            else if (aAyatFound && aScrollToX)
                            {
                                aAyatFound = false;
                            }

                            // With surah header text, two items are added. The first is
                            // header-only, with Text null and IsBismiLlah false. The second is a
                            // clone that carries the text again and not the header. ScrollTo, set
                            // above, is copied to both.
                            if (sbSurahInfo.Length > 0)
                            {
                                var oldText = nAFlex.Text;
                                nAFlex.InfoSurah = sbSurahInfo.ToString();
                                nAFlex.IsInfoSurah = true;
                                nAFlex.Text = null;
                                nAFlex.IsBismiLlah = false;
                                flexItems.Add(nAFlex);
                                nAFlex = (AyatFlex)nAFlex.Clone();
                                nAFlex.InfoSurah = null;
                                nAFlex.IsInfoSurah = false;
                                nAFlex.Text = oldText;
                            }

                            nAFlex.IsBismiLlah = aIsBismiLlah;

                            flexItems.Add(nAFlex);

                            // Clearing all four builders starts the next block empty. Leaving any
                            // of them filled would repeat its content in the following block.
                            sb.Clear();
                            sbIdList.Clear();
                            sbExtraInfo.Clear();
                            sbSurahInfo.Clear();
                        }
                        else
                        {
                            // An ayat that does not close a block gets a second space after its
                            // number, which separates it from the next ayat in the same block.
                            sb.Append(" ");
                        }
                    }
                }

                // Flushes text after the last break, using the last ayat's fields. Unlike in the
                // loop, IsBismiLlah and PageNoStart here come only from the last ayat's state, and
                // no page-end value is applied.
                if (sb.Length > 0)
                {
                    AyatFlex nAFlex = new AyatFlex();
                    if (sbExtraInfo.Length > 0)
                    {
                        nAFlex.Text = sb.ToString();
                        nAFlex.InfoExtra = sbExtraInfo.ToString();
                    }
                    else
                    {
                        nAFlex.Text = sb.ToString();
                    }
                    nAFlex.AyatIdList = sbIdList.ToString();

                    nAFlex.Id = aId;
                    nAFlex.AyatId = aAyatId;

                    nAFlex.SurahId = aSurahId;
                    nAFlex.JuzId = aJuzId;
                    nAFlex.IsSurahEnd = aIsSurahEnd;
                    nAFlex.IsJuzEnd = aIsJuzEnd;
                    nAFlex.PageNo = aPageNo;
                    nAFlex.PageNoStart = 0;

                    nAFlex.IsSajda = aIsSajda;

                    if (aAyatFound && !aScrollToX)
                    {
                        nAFlex.ScrollTo = true;
                        aAyatFound = false;
                    }
                    else if (!aAyatFound && aScrollToX)
                    {
                        nAFlex.ScrollTo = true;
                        aScrollToX = false;
                    }
                    else if (aAyatFound && aScrollToX)
                    {
                        aAyatFound = false;
                    }

                    if (sbSurahInfo.Length > 0)
                    {
                        var oldText = nAFlex.Text;
                        nAFlex.InfoSurah = sbSurahInfo.ToString();
                        nAFlex.IsInfoSurah = true;
                        nAFlex.Text = null;
                        nAFlex.IsBismiLlah = false;
                        flexItems.Add(nAFlex);
                        nAFlex = (AyatFlex)nAFlex.Clone();
                        nAFlex.InfoSurah = null;
                        nAFlex.IsInfoSurah = false;
                        nAFlex.Text = oldText;
                    }

                    nAFlex.IsBismiLlah = aIsBismiLlah;

                    flexItems.Add(nAFlex);

                    sb.Clear();
                    sbIdList.Clear();
                    sbExtraInfo.Clear();
                    sbSurahInfo.Clear();
                }
                ayatListView.ItemsSource = flexItems;

                int ratLoadAyats = -1;

                // The scroll target after a rebuild is the first block with IsAnimate set, not the
                // block marked ScrollTo. If no block is animated, the scroll step is skipped
                // unless ayatId is -2.
                AyatFlex jt = flexItems.FirstOrDefault(x => x.IsAnimate == true);
                if (jt != null)
                {
                    ratLoadAyats = flexItems.IndexOf(jt);
                }

                if (flexItems.Count > 0 && scrollTo && ratLoadAyats != -1)
                {
                    // The target moves back two items when they hold a surah header, or back one
                    // when that item is a Bismillah block, so the heading shows above the ayat.
                    // For example, a target at index 5 with a header at index 3 scrolls to index
                    // 3.
                    if (ratLoadAyats != 0 && ratLoadAyats - 2 > -1 && flexItems.Count >= ratLoadAyats - 2 && flexItems[ratLoadAyats - 2].IsInfoSurah)
                    {
                        ratLoadAyats = ratLoadAyats - 2;
                        ScrollToItem(ayatListView, flexItems[ratLoadAyats]);
                    }
                    else if (ratLoadAyats != 0 && ratLoadAyats - 1 > -1 && flexItems.Count >= ratLoadAyats - 1 && flexItems[ratLoadAyats - 1].IsBismiLlah)
                    {
                        ratLoadAyats = ratLoadAyats - 1;
                        ScrollToItem(ayatListView, flexItems[ratLoadAyats]);
                    }
                    else if (ratLoadAyats > -1 && flexItems.Count > ratLoadAyats)
                    {
                        ScrollToItem(ayatListView, flexItems[ratLoadAyats]);
                    }
                }
                else if (flexItems.Count > 0 && scrollTo && ayatId == -2)
                {
                    ScrollToItem(ayatListView, flexItems[0]);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(error: ex, systemMethod: GetCurrentMethod(new StackFrame(0).GetMethod().Name));
            }
        }

        /// <summary>
        /// Highlights and scrolls to one ayat. In continuous mode it searches the blocks' id lists
        /// for "surah:ayat;". In page mode it searches PageAyats by SurahId and AyatId in the
        /// second list view and updates the current page number. Nothing happens when no match is
        /// found.
        /// </summary>
        internal void ScrollToAyat(int ayatSurahId, int ayatId)
        {
            try
            {
                if (IsContinuousReading())
                {
                    var ayaTo = flexItems.FirstOrDefault(x => x.AyatIdList != null && x.AyatIdList.Contains(ayatSurahId + ":" + ayatId + ";"));
                    if (ayaTo != null)
                    {
                        // IsAnimate and AppearingDone are set on the found item before scrolling.
                        // In continuous mode this is the same flag BuildAyatItems looks for after
                        // a rebuild.
                        ayaTo.IsAnimate = true;
                        ayaTo.AppearingDone = false;
                        int cIdxPara = flexItems.IndexOf(ayaTo);
                        if (flexItems.Count > 0 && cIdxPara != -1)
                        {
                            // The same header rule as after a rebuild applies: prefer the surah
                            // header two items back, then a Bismillah block one item back, then
                            // the block itself.
                            if (cIdxPara != 0 && cIdxPara - 2 > -1 && flexItems.Count >= cIdxPara - 2 && flexItems[cIdxPara - 2].IsInfoSurah)
                            {
                                cIdxPara = cIdxPara - 2;
                                ScrollToItem(ayatListView, flexItems[cIdxPara]);
                            }
                            else if (cIdxPara != 0 && cIdxPara - 1 > -1 && flexItems.Count >= cIdxPara - 1 && flexItems[cIdxPara - 1].IsBismiLlah)
                            {
                                cIdxPara = cIdxPara - 1;
                                ScrollToItem(ayatListView, flexItems[cIdxPara]);
                            }
                            else if (cIdxPara > -1 && flexItems.Count > cIdxPara)
                            {
                                ScrollToItem(ayatListView, flexItems[cIdxPara]);
                            }
                        }
                    }
                }
                else
                {
                    var ayaTo = PageAyats.FirstOrDefault(x => x.SurahId == ayatSurahId && x.AyatId == ayatId);
                    if (ayaTo != null)
                    {
                        ayaTo.IsAnimate = true;
                        ayaTo.AppearingDone = false;
                        int cIdxPara = PageAyats.IndexOf(ayaTo);
                        if (cIdxPara != -1)
                        {
                            ScrollToItem(ayatListView2, PageAyats[cIdxPara]);
                        }

                        // The page number comes from the ayat found, so the displayed page follows
                        // the target even when the scroll has no visible effect.
                        SetCurrentAyatNumber(ayaTo.PageNo);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(error: ex, systemMethod: GetCurrentMethod(new StackFrame(0).GetMethod().Name));
            }
        }

        /// <summary>
        /// Fills in the previous and next tiles, but only those whose text still equals
        /// Defaults.ON. A tile that already has text keeps it. With BismillahHeaderShown,
        /// currentIndex is treated as a juz index with a last value of 30. Otherwise it is treated
        /// as a surah index with a last value of 114.
        /// </summary>
        private void UpdateNavigationButtons(bool readSelectedAyat, Grid lytSurahNextPrevButtons, Button btnNextTile, Button btnPrevTile)
        {
            try
            {
                if (readSelectedAyat)
                {
                    lytSurahNextPrevButtons.IsVisible = true;
                }

                if (btnPrevTile.Text == Code.Defaults.ON)
                {
                    // Index 1 has no predecessor, so that branch sets the fixed text for no
                    // previous item. If the lookup returns null, the tile is shown with its text
                    // unchanged.
                    if (BismillahHeaderShown && currentIndex - 1 > 0)
                    {
                        var a_Juz = QuranDatabase.GetInstance().GetJuzById(currentIndex - 1);
                        if (a_Juz != null)
                        {
                            btnPrevTile.Text = "پچھيلا حصہ - " + a_Juz.JuzName + " - پچھيلی";
                        }
                        btnPrevTile.IsVisible = true;
                    }
                    else if (!BismillahHeaderShown && currentIndex - 1 > 0)
                    {
                        var a_Surah = SurahList.FindSurah(currentIndex - 1);
                        if (a_Surah != null)
                        {
                            btnPrevTile.Text = Utilities.GetResourceLng(Char.ToString((char)1587)) + " " + a_Surah.SurahName + " - پچھيلی";
                        }
                        btnPrevTile.IsVisible = true;
                    }
                    else if (currentIndex - 1 == 0)
                    {
                        btnPrevTile.Text = "کوئی نہيں";
                        btnPrevTile.IsVisible = true;
                    }
                }

                if (btnNextTile.Text == Code.Defaults.ON)
                {
                    // The next tile shows the neighbour's name while the next index is below the
                    // limit. At the limit it shows the fixed text for no next item.
                    if (BismillahHeaderShown && currentIndex + 1 < 31)
                    {
                        var a_Juz = QuranDatabase.GetInstance().GetJuzById(currentIndex + 1);
                        if (a_Juz != null)
                        {
                            btnNextTile.Text = "اگلی - " + "حصہ " + a_Juz.JuzName;
                        }
                        btnNextTile.IsVisible = true;
                    }
                    else if (!BismillahHeaderShown && currentIndex + 1 < 115)
                    {
                        var a_Surah = SurahList.FindSurah(currentIndex + 1);
                        if (a_Surah != null)
                        {
                            btnNextTile.Text = "اگلی - " + " " + Utilities.GetResourceLng(Char.ToString((char)1587)) + " " + a_Surah.SurahName;
                        }
                        btnNextTile.IsVisible = true;
                    }
                    else if (BismillahHeaderShown && currentIndex + 1 == 31 || !BismillahHeaderShown && currentIndex + 1 == 115)
                    {
                        btnNextTile.Text = "کوئی نہيں";
                        btnNextTile.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(error: ex, systemMethod: GetCurrentMethod(new StackFrame(0).GetMethod().Name));
            }
        }

        /// <summary>
        /// Rebuilding the list when reading starts or stops lets it reflect the reading state
        /// passed to RefreshList.
        /// </summary>
        private void OnReadingStarted(object sender, EventArgs e)
        {
            RefreshList(true);
        }

        private void OnReadingStopped(object sender, EventArgs e)
        {
            RefreshList(false);
        }

        /// <summary>
        /// Continuous and page modes swap the two arrow images between the previous and next
        /// buttons. The mode button image follows isAlternateMode. Afterwards the ayat resources
        /// are reloaded and the shared audio player is told the screens changed.
        /// </summary>
        private void UpdateIcons()
        {
            try
            {
                if (IsContinuousReading())
                {
                    Utilities.DisplayImage(previousButton, VelraVan.Code.Utilities.GetResource(Char.ToString((char)1593)));
                    Utilities.DisplayImage(nextButton, VelraVan.Code.Utilities.GetResource(Char.ToString((char)1594)));
                }
                else
                {
                    Utilities.DisplayImage(previousButton, VelraVan.Code.Utilities.GetResource(Char.ToString((char)1594)));
                    Utilities.DisplayImage(nextButton, VelraVan.Code.Utilities.GetResource(Char.ToString((char)1593)));
                }

                if (isAlternateMode)
                {
                    Utilities.DisplayImage(modeButton, VelraVan.Code.Utilities.GetResource(Char.ToString((char)1555)));
                }
                else
                {
                    Utilities.DisplayImage(modeButton, VelraVan.Code.Utilities.GetResource(Char.ToString((char)1356)));
                }

                LoadAyatResource();
                SurahList.sharedAudioPlayer.NotifyScreensChanged();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(error: ex, systemMethod: GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Tries the lookups in order. When includeBismillah is set and ayatNo is 1, ayat 0 of the
        /// surah is tried first, which replaces the ayat passed in. Then ayat 1 of the surah is
        /// tried, then ayat 1 of surah 1. A non-null ayat passed in is returned unchanged when the
        /// first condition does not hold. After an exception, whatever ayat holds at that point is
        /// returned.
        /// </summary>
        private Ayat FindAyatOrFallback(bool includeBismillah, Ayat ayat, int surahNo, int ayatNo)
        {
            try
            {
                if (includeBismillah && ayatNo == 1)
                {
                    ayat = QuranDatabase.GetInstance().GetAyatBySurahAndNumber(surahNo, 0);
                }

                if (ayat == null)
                {
                    ayat = QuranDatabase.GetInstance().GetAyatBySurahAndNumber(surahNo, 1);
                }

                if (ayat == null)
                {
                    ayat = QuranDatabase.GetInstance().GetAyatBySurahAndNumber(1, 1);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(error: ex, systemMethod: GetCurrentMethod(new StackFrame(0).GetMethod().Name));
            }

            return ayat;
        }

        private void OnToggleClicked(object sender, EventArgs e)
        {
            try
            {
                SetPanelVisible(!isPanelVisible, true);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(error: ex, systemMethod: GetCurrentMethod(System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// Shows or hides the navigation panel, and logs an analytics action first when save is
        /// true. The juz panel is hidden in every case. The bottom panel follows only when the side
        /// bar is enabled. Hiding also closes the overlay.
        /// </summary>
        private void SetPanelVisible(bool show, bool save)
        {
            try
            {
                if (save)
                {
                    Actions.SAction(screen: Defaults.Screen.Ayat, type: Defaults.ActionType.Settings, value: show.ToString(), subType: Defaults.ActionSubType.Show, text1: BuildAnalyticsCounters(), text2: Utilities.GetActivePageName(), text4: BuildAnalyticsSettings(), text5: BuildRemarks(), extraValue: $"{BuildAnalyticsSettings()}: {hideCountdown.ToString()}");
                }

                isPanelVisible = show;

                navigationPanel.IsVisible = show;
                juzPanel.IsVisible = false;

                if (Defaults.ShowSideBar)
                {
                    bottomPanel.IsVisible = show;
                }

                if (!isPanelVisible && overlayPanel.IsVisible)
                {
                    overlayPanel.IsVisible = false;
                }

                // Each show resets the countdown to the full delay. isTimerRunning ensures only
                // one timer is started, so showing the panel repeatedly extends the countdown and
                // does not add more timers.
                if (show)
                {
                    hideCountdown = hideDelaySeconds;

                    if (!isTimerRunning)
                    {
                        isTimerRunning = true;
                        StartHideTimer();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(error: ex, systemMethod: GetCurrentMethod(new StackFrame(0).GetMethod().Name));
            }
        }

        private void StartHideTimer()
        {
            try
            {
                // Device.StartTimer calls TryDismissSheet once a second and keeps going for as
                // long as that callback returns true.
                Device.StartTimer(new TimeSpan(0, 0, 1), TryDismissSheet);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(error: ex, systemMethod: GetCurrentMethod(new StackFrame(0).GetMethod().Name));
            }
        }

        /// <summary>
        /// Continuous reading is the single mode check used by the scrolling and icon code, and any
        /// other readingMode value takes the page-mode path.
        /// </summary>
        private bool IsContinuousReading()
        {
            return readingMode == Code.Defaults.ChoiceTitleKey.ReadingContinuous;
        }
    }
}
