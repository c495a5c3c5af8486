/*
 * Styles each cell of the ayat list the first time it appears, using the item bound to the cell
 * rather than the XAML. The two appearing handlers find named child views of the ViewCell through
 * StringTable name keys and skip any the template lacks. They then write fonts, alignment,
 * background colours, page numbers, header text and marker captions, taken from the bound AyatFlex
 * or Ayat item and from page-level settings such as FontChoice, FontFamilyName, SpanFontSize and
 * the Hide flags. Each handler marks its item with AppearingDone, so a recycled or re-shown cell
 * bound to the same item is not styled again, and clears IsAnimate after one fade-in.
 * OnAyatAppearing passes every marker label through ApplyLabelDefaults before it applies the
 * item-driven and user-driven hide rules, and exceptions are logged rather than thrown to the
 * list.
 */
using System;
using System.Text;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using AppInfo = VelraVan.Code.AppInfo;
using CommonUtilities = VelraVan.Code.Utilities;
using Label = Xamarin.Forms.Label;
using StackLayout = Xamarin.Forms.StackLayout;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{
    public partial class AyatList : BasePage
    {
        #region Page Events
        /// <summary>
        /// Handles the appearing event for cells bound to AyatFlex items. It does nothing unless
        /// the sender is a ViewCell with a binding context and the item has not yet been styled.
        /// The work runs once per item because AppearingDone is set near the end.
        /// </summary>
        private void OnAyatFlexAppearing(object sender, EventArgs e)
        {
            // A failure anywhere below is logged by the catch and not rethrown. AppearingDone is
            // set only after the styling steps, so an item whose styling threw stays unmarked and
            // is tried again the next time its cell appears.
            try
            {
                ViewCell view = sender as ViewCell;

                if (view != null && view.BindingContext != null)
                {
                    AyatFlex objAyat = view.BindingContext as AyatFlex;

                    if (objAyat.AppearingDone == false)
                    {
                        // Each FindByName lookup in this handler is keyed by a StringTable name. A
                        // template without that element yields null, and the step is skipped.
                        LabelCustom label = view.FindByName<LabelCustom>(StringTable.lblAyatText()) as LabelCustom;
                        if (label != null)
                        {
                            // ApplyRtlAlignment is applied to the ayat label before the
                            // font-specific margin change.
                            ApplyRtlAlignment(label);

                            if (FontChoice == Defaults.ChoiceTitleKey.FontDigitalKhatt)
                            {
                                if (!objAyat.IsInfoSurah)
                                {
                                    // Only the top margin changes. It becomes -15, while left,
                                    // right and bottom are copied from the current margin, so (8,
                                    // 4, 8, 2) becomes (8, -15, 8, 2). Surah info rows keep their
                                    // margin.
                                    label.Margin = new Thickness(label.Margin.Left, -15, label.Margin.Right, label.Margin.Bottom);
                                }
                            }
                        }

                        Span span = view.FindByName<Span>(StringTable.spanAyatText()) as Span;
                        if (span != null)
                        {
                            // Font family and size are written only when they differ from the page
                            // values, so a span that already matches is left alone. Character
                            // spacing is touched only for DigitalKhatt.
                            if (span.FontFamily != FontFamilyName)
                            {
                                span.FontFamily = FontFamilyName;
                            }
                            if (span.FontSize != SpanFontSize)
                            {
                                span.FontSize = SpanFontSize;
                            }
                            if (FontChoice == Defaults.ChoiceTitleKey.FontDigitalKhatt && span.CharacterSpacing != SpanCharacterSpacing)
                            {
                                span.CharacterSpacing = SpanCharacterSpacing;
                            }
                        }

                        // A Bismillah row is centred both in its text and in its layout slot,
                        // which overrides the alignment applied above.
                        if (objAyat.IsBismiLlah)
                        {
                            Label lblAyat = view.FindByName<Label>(StringTable.lblAyatText()) as Label;
                            if (lblAyat != null)
                            {
                                lblAyat.HorizontalTextAlignment = TextAlignment.Center;
                                lblAyat.HorizontalOptions = LayoutOptions.CenterAndExpand;
                            }
                        }

                        // Both colour settings are nullable and are handed to ApplyBackgroundColor
                        // unchanged. Header-style elements receive the secondary colour with true,
                        // and ordinary ayat rows receive the primary colour with false.
                        Color? cDefaultBackground = Utilities.GetPrimaryColorSetting();
                        Color? cSecondaryForeground = Utilities.GetSecondaryColorSetting();

                        StackLayout sLayout = view.FindByName<StackLayout>(StringTable.slLayoutAyat()) as StackLayout;
                        if (sLayout != null)
                        {
                            // A row is styled as a header when it is a surah info row, or when it
                            // is a Bismillah row while BismillahHeaderShown is false. The base
                            // colour comes from the resource found through
                            // StringTable.StringAt789, and ApplyBackgroundColor is then called
                            // with the secondary colour.
                            if (objAyat.IsInfoSurah || (objAyat.IsBismiLlah && BismillahHeaderShown == false))
                            {
                                sLayout.BackgroundColor = Color.FromHex(CommonUtilities.GetResource(StringTable.StringAt789()));
                                Utilities.ApplyBackgroundColor(sLayout, cSecondaryForeground, true, false);
                            }
                            else
                            {
                                Utilities.ApplyBackgroundColor(sLayout, cDefaultBackground, false, false);
                            }
                        }

                        // The markings strip uses the same header rule as the ayat layout above,
                        // so the two get matching backgrounds. On surah info rows the strip is
                        // hidden entirely.
                        StackLayout slApplyMarkings = view.FindByName<StackLayout>(StringTable.slApplyMarkings()) as StackLayout;
                        if (slApplyMarkings != null)
                        {
                            if (objAyat.IsInfoSurah || (objAyat.IsBismiLlah && BismillahHeaderShown == false))
                            {
                                slApplyMarkings.BackgroundColor = Color.FromHex(CommonUtilities.GetResource(StringTable.StringAt789()));
                                Utilities.ApplyBackgroundColor(slApplyMarkings, cSecondaryForeground, true, false);
                            }
                            else
                            {
                                Utilities.ApplyBackgroundColor(slApplyMarkings, cDefaultBackground, false, false);
                            }

                            if (objAyat.IsInfoSurah)
                            {
                                slApplyMarkings.IsVisible = false;
                            }
                        }

                        // The ayat info grid always gets the header colouring, whatever kind of
                        // row this is.
                        Grid gAyatInfo = view.FindByName<Grid>(StringTable.gAyatInfo()) as Grid;
                        if (gAyatInfo != null)
                        {
                            gAyatInfo.BackgroundColor = Color.FromHex(CommonUtilities.GetResource(StringTable.StringAt789()));
                            Utilities.ApplyBackgroundColor(gAyatInfo, cSecondaryForeground, true, false);
                        }

                        // IsShowPageNos records whether at least one page label was found and
                        // written. It later decides whether the page frame is shown.
                        bool IsShowPageNos = false;
                        // A PageNoStart of zero or less means no page break on this row. For
                        // PageNoStart 5, the left label reads 4 followed by PageNoSuffix and the
                        // right label reads PageNoPrefix followed by 5.
                        if (objAyat.PageNoStart > 0)
                        {
                            Label lblPageLeft = view.FindByName<Label>(StringTable.lblPageLeft()) as Label;
                            if (lblPageLeft != null)
                            {
                                lblPageLeft.Text = (objAyat.PageNoStart - 1) + StringTable.PageNoSuffix();
                                IsShowPageNos = true;
                            }

                            Label lblPageRight = view.FindByName<Label>(StringTable.lblPageRight()) as Label;
                            if (lblPageRight != null)
                            {
                                lblPageRight.Text = StringTable.PageNoPrefix() + objAyat.PageNoStart;
                                IsShowPageNos = true;
                            }
                        }

                        // The frame and the grid found under the gAyatInfo key always get the same
                        // visibility. They are shown only when ShowPageFrame is on and a page
                        // label was filled above, so rows without a page break hide them.
                        Grid gAyatText = view.FindByName<Grid>(StringTable.gAyatInfo()) as Grid;
                        if (gAyatText != null)
                        {
                            FrameCustomBorder fcbAyat = view.FindByName<FrameCustomBorder>(StringTable.fcbAyat()) as FrameCustomBorder;
                            if (fcbAyat != null)
                            {
                                fcbAyat.IsVisible = gAyatText.IsVisible = ShowPageFrame && IsShowPageNos;
                            }
                        }

                        // Surah info text is written only into an empty label, so a label that
                        // already has text is not overwritten. When the text is written, a hidden
                        // surah info frame is revealed and given the header colouring.
                        if (!string.IsNullOrEmpty(objAyat.InfoSurah))
                        {
                            Label lblInfoSurah = view.FindByName<Label>(StringTable.lblInfoSurah()) as Label;
                            if (lblInfoSurah != null)
                            {
                                if (lblInfoSurah.Text.Length == 0)
                                {
                                    lblInfoSurah.Text = objAyat.InfoSurah;

                                    FrameCustomBorder fcbInfoSurah = view.FindByName<FrameCustomBorder>(StringTable.fcbSurahInfo()) as FrameCustomBorder;
                                    if (fcbInfoSurah != null && fcbInfoSurah.IsVisible == false)
                                    {
                                        fcbInfoSurah.IsVisible = true;
                                        fcbInfoSurah.BackgroundColor = Color.FromHex(CommonUtilities.GetResource(StringTable.StringAt789()));
                                        Utilities.ApplyBackgroundColor(fcbInfoSurah, cSecondaryForeground, true, false);
                                    }
                                }
                            }

                            // The surah info layout is recoloured whenever the item carries info
                            // text, whether or not the label was just filled.
                            StackLayout sInfoSurah = view.FindByName<StackLayout>(StringTable.slSurahInfo()) as StackLayout;
                            if (sInfoSurah != null)
                            {
                                sInfoSurah.BackgroundColor = Color.FromHex(CommonUtilities.GetResource(StringTable.StringAt789()));
                                Utilities.ApplyBackgroundColor(sInfoSurah, cSecondaryForeground, true, false);
                            }
                        }

                        // The caption and the sujood mark are written only into empty spans,
                        // reusing the span variable from the font step above. The sujood mark
                        // appears only on sajda items with the Noor or Hira font, and both fonts
                        // receive the same sSujoodNoor text. Other fonts get no mark.
                        if (!string.IsNullOrEmpty(objAyat.InfoExtra))
                        {
                            span = view.FindByName<Span>(StringTable.spAyatCaption()) as Span;
                            if (span != null)
                            {
                                if ((span.Text == null || span.Text.Length == 0))
                                {
                                    span.Text = objAyat.InfoExtra;
                                }
                            }

                            if (objAyat.IsSajda && FontChoice == Defaults.ChoiceTitleKey.FontNoor)
                            {
                                span = view.FindByName<Span>(StringTable.spAyatSujood()) as Span;
                                if (span != null)
                                {
                                    if ((span.Text == null || span.Text.Length == 0))
                                    {
                                        span.Text = StringTable.sSujoodNoor();
                                    }
                                }
                            }
                            else if (objAyat.IsSajda && FontChoice == Defaults.ChoiceTitleKey.FontHira)
                            {
                                span = view.FindByName<Span>(StringTable.spAyatSujood()) as Span;
                                if (span != null)
                                {
                                    if ((span.Text == null || span.Text.Length == 0))
                                    {
                                        span.Text = StringTable.sSujoodNoor();
                                    }
                                }
                            }
                        }

                        // From here on the item counts as styled, and later appearing events for
                        // it stop at the AppearingDone check.
                        objAyat.AppearingDone = true;

                        // The fade starts at zero opacity and runs to full opacity over 300
                        // milliseconds with sine easing. The returned task is not awaited, so the
                        // handler returns while the fade plays. Clearing IsAnimate makes the fade
                        // happen only once for this item.
                        if (objAyat.IsAnimate)
                        {
                            StackLayout sAnimate = view.FindByName<StackLayout>(StringTable.slLayoutAyat()) as StackLayout;
                            if (sAnimate != null)
                            {
                                sAnimate.Opacity = 0;
                                sAnimate.FadeTo(1, 300, Easing.SinInOut);
                            }

                            objAyat.IsAnimate = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry is tagged with a method name built from
                // StringTable.LoadShowAyatSimple, the same tag for every failure in this handler.
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(StringTable.LoadShowAyatSimple()));
            }
        }

        /// <summary>
        /// Handles the appearing event for cells bound to Ayat items, the template with marker
        /// captions. Like the AyatFlex handler, it runs once per item, guarded by AppearingDone. An
        /// AyatId of 0 marks the surah heading row. That row is centred, shows the Bismillah frame
        /// and the surah details, has its ayat number text cleared, and hides all five marker
        /// labels.
        /// </summary>
        private void OnAyatAppearing(object sender, EventArgs e)
        {
            try
            {
                ViewCell view = sender as ViewCell;

                if (view != null && view.BindingContext != null)
                {
                    Ayat objAyat = view.BindingContext as Ayat;

                    if (objAyat.AppearingDone == false)
                    {
                        LabelCustom labelCustom = view.FindByName<LabelCustom>(StringTable.lblAyatEnhancedText()) as LabelCustom;
                        if (labelCustom != null)
                        {
                            // The heading row (AyatId 0) is centred instead of going through
                            // ApplyRtlAlignment. The DigitalKhatt top margin of -15 applies to
                            // both kinds of row.
                            if (objAyat.AyatId == 0)
                            {
                                labelCustom.HorizontalOptions = LayoutOptions.Center;
                            }
                            else
                            {
                                ApplyRtlAlignment(labelCustom);
                            }

                            if (FontChoice == Defaults.ChoiceTitleKey.FontDigitalKhatt)
                            {
                                labelCustom.Margin = new Thickness(labelCustom.Margin.Left, -15, labelCustom.Margin.Right, labelCustom.Margin.Bottom);
                            }
                        }

                        Span span = view.FindByName<Span>(StringTable.spanAyatEnhancedText()) as Span;
                        if (span != null)
                        {
                            // With PauseMarkType 1, the enhanced text is split on
                            // PauseMarkSeparator. Only when the split gives exactly two parts is
                            // the text rebuilt with PauseMarkReplacement between them and written
                            // to the span. For text X, separator, Y, the span becomes X,
                            // replacement, Y. Text with no separator, or with two or more, keeps
                            // its existing span text.
                            if (objAyat.PauseMarkType == 1)
                            {
                                // Any exception here is swallowed so the font settings below still
                                // apply. For example, a null AyatTextSimpleEnhanced throws when
                                // Split is called on it.
                                try
                                {
                                    string[] adTeble = objAyat.AyatTextSimpleEnhanced.Split(new[] { StringTable.PauseMarkSeparator() }, StringSplitOptions.None);
                                    if (adTeble.Length == 2)
                                    {
                                        StringBuilder stringBuilder = new StringBuilder();

                                        stringBuilder.Append(adTeble[0]);

                                        if (FontChoice == Defaults.ChoiceTitleKey.FontHafs)
                                            stringBuilder.Append(StringTable.PauseMarkReplacement());
                                        else
                                            stringBuilder.Append(StringTable.PauseMarkReplacement());

                                        stringBuilder.Append(adTeble[1]);

                                        span.Text = stringBuilder.ToString();
                                    }
                                }
                                catch { }
                            }

                            // These are the same conditional font writes as in the AyatFlex
                            // handler, applied to the enhanced text span.
                            if (span.FontFamily != FontFamilyName)
                            {
                                span.FontFamily = FontFamilyName;
                            }
                            if (span.FontSize != SpanFontSize)
                            {
                                span.FontSize = SpanFontSize;
                            }
                            if (FontChoice == Defaults.ChoiceTitleKey.FontDigitalKhatt && span.CharacterSpacing != SpanCharacterSpacing)
                            {
                                span.CharacterSpacing = SpanCharacterSpacing;
                            }
                        }

                        Color? cDefaultBackground = Utilities.GetPrimaryColorSetting();
                        Color? cSecondaryForeground = Utilities.GetSecondaryColorSetting();

                        // Everything in this block, including the surah details, depends on the
                        // ayat text span being present. The Bismillah layout and frame are shown
                        // and coloured together, and only when both exist.
                        if (objAyat.AyatId == 0)
                        {
                            Span spAyatText = view.FindByName<Span>(StringTable.spAyatText()) as Span;
                            if (spAyatText != null)
                            {
                                spAyatText.Text = string.Empty;

                                StackLayout slBismillah = view.FindByName<StackLayout>(StringTable.slBismillah()) as StackLayout;
                                if (slBismillah != null)
                                {
                                    FrameCustomBorder fcbBismillah = view.FindByName<FrameCustomBorder>(StringTable.fcbBismillah()) as FrameCustomBorder;
                                    if (fcbBismillah != null)
                                    {
                                        fcbBismillah.IsVisible = slBismillah.IsVisible = true;

                                        slBismillah.BackgroundColor = Color.FromHex(CommonUtilities.GetResource(StringTable.StringAt789()));
                                        Utilities.ApplyBackgroundColor(slBismillah, cSecondaryForeground, true, false);

                                        fcbBismillah.BackgroundColor = Color.FromHex(CommonUtilities.GetResource(StringTable.StringAt789()));
                                        Utilities.ApplyBackgroundColor(fcbBismillah, cSecondaryForeground, true, false);
                                    }
                                }

                                // Surah details are looked up in SurahList by SurahId, and an
                                // unknown id leaves the three spans untouched. The surah number
                                // and the ayat count go through LocalizeDigits. The name is placed
                                // between prefix and suffix resources fetched with GetResourceLng,
                                // which is given StringTable.GetString18 as its second argument.
                                Surah surah = SurahList.FindSurah(objAyat.SurahId);
                                if (surah != null)
                                {
                                    span = view.FindByName<Span>(StringTable.spSurahNoDot()) as Span;
                                    if (span != null)
                                    {
                                        span.Text = StringTable.SurahNoPrefix() + LocalizeDigits(surah.SurahId) + StringTable.GetString110();
                                    }
                                    span = view.FindByName<Span>(StringTable.spSurahName()) as Span;
                                    if (span != null)
                                    {
                                        span.Text = Utilities.GetResourceLng(StringTable.SurahNamePrefixKey(), StringTable.GetString18()) + StringTable.GetString142() + surah.SurahName + StringTable.GetString110() + Utilities.GetResourceLng(StringTable.SurahNameSuffixKey(), StringTable.GetString18()) + StringTable.GetString142();
                                    }
                                    span = view.FindByName<Span>(StringTable.spSurahNoAyats()) as Span;
                                    if (span != null)
                                    {
                                        span.Text = LocalizeDigits(surah.Ayats) + StringTable.NumberSuffix();
                                    }
                                }
                            }
                        }

                        // The text layout gets header colouring only on the heading row. The extra
                        // layout always gets the primary colour, and the info grid always gets
                        // header colouring.
                        StackLayout sLayout = view.FindByName<StackLayout>(StringTable.slLayoutAyatText()) as StackLayout;
                        if (sLayout != null)
                        {
                            if (objAyat.AyatId == 0)
                            {
                                sLayout.BackgroundColor = Color.FromHex(CommonUtilities.GetResource(StringTable.StringAt789()));
                                Utilities.ApplyBackgroundColor(sLayout, cSecondaryForeground, true, false);
                            }
                            else
                            {
                                Utilities.ApplyBackgroundColor(sLayout, cDefaultBackground, false, false);
                            }
                        }

                        StackLayout sLayoutExtra = view.FindByName<StackLayout>(StringTable.slLayoutAyatTextExtra()) as StackLayout;
                        if (sLayoutExtra != null)
                        {
                            Utilities.ApplyBackgroundColor(sLayoutExtra, cDefaultBackground, false, false);
                        }

                        Grid gAyatInfo = view.FindByName<Grid>(StringTable.gAyatInfo()) as Grid;
                        if (gAyatInfo != null)
                        {
                            gAyatInfo.BackgroundColor = Color.FromHex(CommonUtilities.GetResource(StringTable.StringAt789()));
                            Utilities.ApplyBackgroundColor(gAyatInfo, cSecondaryForeground, true, false);
                        }

                        // The ayat number span is rewritten only if it already holds text, so the
                        // heading row, whose span was emptied above, is skipped. Noor and Hira
                        // write the plain AyatId between AyatNoPrefix and NumberSuffix, using the
                        // font from GetFont. DigitalKhatt uses FormatNumber after
                        // KhattAyatNoPrefix. Other fonts change only when AppInfo.VersionMajor is
                        // below 7 and the font is Hafs, Naskh or NaskhB; otherwise the span keeps
                        // its bound text.
                        span = view.FindByName<Span>(StringTable.spAyatText()) as Span;
                        if (span != null && span.Text != null && span.Text.Length > 0)
                        {
                            if (span.FontSize != SpanFontSize)
                            {
                                span.FontSize = SpanFontSize;
                            }

                            if (FontChoice == Defaults.ChoiceTitleKey.FontNoor || FontChoice == Defaults.ChoiceTitleKey.FontHira)
                            {
                                span.FontFamily = Utilities.GetFont(FontChoice);

                                span.Text = StringTable.AyatNoPrefix() + objAyat.AyatId.ToString() + StringTable.NumberSuffix();
                            }
                            else if (FontChoice == Defaults.ChoiceTitleKey.FontDigitalKhatt)
                            {
                                span.FontFamily = Utilities.GetFont(FontChoice);

                                span.Text = StringTable.KhattAyatNoPrefix() + FormatNumber(objAyat.AyatId, true, true) + StringTable.GetString142();
                            }
                            else if (AppInfo.VersionMajor < 7)
                            {
                                if (FontChoice == Defaults.ChoiceTitleKey.FontHafs || FontChoice == Defaults.ChoiceTitleKey.FontNaskh || FontChoice == Defaults.ChoiceTitleKey.FontNaskhB)
                                {
                                    span.Text = StringTable.AyatNoOpening() + FormatNumber(objAyat.AyatId, true, true) + StringTable.AyatNoClosing();
                                }
                            }
                        }

                        // Sajda items get their number and the sajda caption, each written only
                        // into an empty span. A span whose font size differs from SpanFontSize is
                        // set to SpanFontSize minus FontSizeReduction. The ruku and hizb captions
                        // below follow the same size rule.
                        if (objAyat.SajdaNo != 0)
                        {
                            span = view.FindByName<Span>(StringTable.spSajdaNo()) as Span;
                            if (span != null)
                            {
                                if ((span.Text == null || span.Text.Length == 0))
                                {
                                    span.Text = string.Format(StringTable.sSajdaNo(), LocalizeDigits(objAyat.SajdaNo).ToString());
                                }
                            }
                            if (span != null && span.FontSize != SpanFontSize)
                            {
                                span.FontSize = SpanFontSize - FontSizeReduction;
                            }

                            span = view.FindByName<Span>(StringTable.spSajdaMarkingType()) as Span;
                            if (span != null)
                            {
                                if ((span.Text == null || span.Text.Length == 0))
                                {
                                    span.Text = StringTable.GetString142() + Utilities.GetResourceLng(StringTable.sSajdah(), StringTable.GetString18());
                                }
                            }
                            if (span != null && span.FontSize != SpanFontSize)
                            {
                                span.FontSize = SpanFontSize - FontSizeReduction;
                            }

                            // As in the AyatFlex handler, the sujood mark is added only for Noor
                            // and Hira, and both use sSujoodNoor.
                            if (FontChoice == Defaults.ChoiceTitleKey.FontNoor)
                            {
                                span = view.FindByName<Span>(StringTable.spAyatSujood()) as Span;
                                if (span != null)
                                {
                                    if ((span.Text == null || span.Text.Length == 0))
                                    {
                                        span.Text = StringTable.sSujoodNoor();
                                    }
                                }
                            }
                            else if (FontChoice == Defaults.ChoiceTitleKey.FontHira)
                            {
                                span = view.FindByName<Span>(StringTable.spAyatSujood()) as Span;
                                if (span != null)
                                {
                                    if ((span.Text == null || span.Text.Length == 0))
                                    {
                                        span.Text = StringTable.sSujoodNoor();
                                    }
                                }
                            }
                        }

                        // Ruku captions are written only when the language is English and only
                        // into an empty span. With RukuNoJuz above 0, the sRukooStringJuz format
                        // receives the localized surah and juz ruku numbers. With 0 or less, the
                        // fixed surah-only string is used.
                        if (objAyat.IsRuku == 1 && Language == Defaults.Languages.En)
                        {
                            span = view.FindByName<Span>(StringTable.spRukuString()) as Span;
                            if (span != null)
                            {
                                if ((span.Text == null || span.Text.Length == 0))
                                {
                                    if (objAyat.RukuNoJuz > 0)
                                    {
                                        span.Text = string.Format(StringTable.sRukooStringJuz(), LocalizeDigits(objAyat.RukuNoSurah).ToString(), LocalizeDigits(objAyat.RukuNoJuz).ToString());
                                    }
                                    else
                                    {
                                        span.Text = StringTable.sRukooStringSurah();
                                    }
                                }
                            }
                            if (span != null && span.FontSize != SpanFontSize)
                            {
                                span.FontSize = SpanFontSize - FontSizeReduction;
                            }
                        }

                        // For an integer HizbQuarterNo, perHizb is HizbQuarterNo / 8 + 1,
                        // perQuarterEnd is HizbQuarterNo mod 8 (recovered through the double
                        // division), and perRubS is HizbQuarterNo / 4, incremented unless the
                        // remainder is 4. A remainder of 0 becomes 8 and takes one back off
                        // perRubS. Worked values: 10 gives perRubS 3 and perQuarterEnd 2; 12 gives
                        // 3 and 4; 16 gives 4 and 8.
                        if (objAyat.IsHizbQuarterEnd == 1)
                        {
                            int perHizb = Convert.ToInt32((objAyat.HizbQuarterNo / 8) + 1);
                            int perQuarterEnd = Convert.ToInt32(((((Convert.ToDouble(objAyat.HizbQuarterNo) / 8) + 1) - perHizb) * 8));
                            int perRubS = Convert.ToInt32(objAyat.HizbQuarterNo / 4);
                            if (perQuarterEnd != 4) { perRubS++; }
                            if (perQuarterEnd == 0) { perQuarterEnd = 8; }
                            if (perQuarterEnd == 8) { perRubS--; }

                            span = view.FindByName<Span>(StringTable.spAyatHQEnd()) as Span;
                            if (span != null)
                            {
                                if ((span.Text == null || span.Text.Length == 0))
                                {
                                    span.Text = string.Format(StringTable.sAyatHQEnd(), LocalizeDigits(perRubS).ToString(), LocalizeDigits(perQuarterEnd).ToString());
                                }
                            }
                            if (span != null && span.FontSize != SpanFontSize)
                            {
                                span.FontSize = SpanFontSize - FontSizeReduction;
                            }

                            // Only perQuarterEnd values 2, 4 and 6 get an extra quarter text, each
                            // from its own StringTable entry. Any other value skips the block.
                            switch (perQuarterEnd)
                            {
                                case 2:
                                case 4:
                                case 6:
                                    span = view.FindByName<Span>(StringTable.spAyatHQText()) as Span;
                                    if (span != null)
                                    {
                                        if ((span.Text == null || span.Text.Length == 0))
                                        {
                                            if (perQuarterEnd == 2)
                                            {
                                                span.Text = StringTable.sAyatHizbQuarter2();
                                            }
                                            else if (perQuarterEnd == 4)
                                            {
                                                span.Text = StringTable.sAyatHizbQuarter4();
                                            }
                                            else if (perQuarterEnd == 6)
                                            {
                                                span.Text = StringTable.sAyatHizbQuarter6();
                                            }
                                        }
                                    }
                                    if (span != null && span.FontSize != SpanFontSize)
                                    {
                                        span.FontSize = SpanFontSize - FontSizeReduction;
                                    }
                                    break;
                            }
                        }

                        // Each of the five marker labels goes through the same three steps in
                        // order. First, ApplyLabelDefaults recomputes visibility from the label's
                        // text and applies its class styles. Next, the heading row clears and
                        // hides the label. Last, a visible label is hidden when its own Hide flag
                        // or HideAllLabels is set. The order matters because ApplyLabelDefaults
                        // makes a label visible again before deciding.
                        Label label;

                        label = view.FindByName<Label>(StringTable.lblPauseMarkType()) as Label;
                        ApplyLabelDefaults(label);

                        if (objAyat.AyatId == 0)
                        {
                            label.Text = string.Empty;
                            label.IsVisible = false;
                        }

                        if (label.IsVisible)
                        {
                            if (HideTopLabel || HideAllLabels)
                            {
                                label.IsVisible = false;
                            }
                        }

                        label = view.FindByName<Label>(StringTable.lblAyatHQType()) as Label;
                        ApplyLabelDefaults(label);

                        if (objAyat.AyatId == 0)
                        {
                            label.Text = string.Empty;
                            label.IsVisible = false;
                        }

                        if (label.IsVisible)
                        {
                            if (HideSecondLabel || HideAllLabels)
                            {
                                label.IsVisible = false;
                            }
                        }

                        label = view.FindByName<Label>(StringTable.lblSajdaMarkingType()) as Label;
                        ApplyLabelDefaults(label);

                        if (objAyat.AyatId == 0)
                        {
                            label.Text = string.Empty;
                            label.IsVisible = false;
                        }

                        if (label.IsVisible)
                        {
                            if (HideThirdLabel || HideAllLabels)
                            {
                                label.IsVisible = false;
                            }
                        }

                        label = view.FindByName<Label>(StringTable.lblPauseMarkText()) as Label;
                        ApplyLabelDefaults(label);

                        if (objAyat.AyatId == 0)
                        {
                            label.Text = string.Empty;
                            label.IsVisible = false;
                        }

                        if (label.IsVisible)
                        {
                            if (HideFourthLabel || HideAllLabels)
                            {
                                label.IsVisible = false;
                            }
                        }

                        label = view.FindByName<Label>(StringTable.lblAyatHQText()) as Label;
                        ApplyLabelDefaults(label);

                        if (objAyat.AyatId == 0)
                        {
                            label.Text = string.Empty;
                            label.IsVisible = false;
                        }

                        if (label.IsVisible)
                        {
                            if (HideFifthLabel || HideAllLabels)
                            {
                                label.IsVisible = false;
                            }
                        }

                        // Page numbers appear on the last ayat of a page when PageAyatsAll has
                        // more than two entries and PageAyats has at least one. They never appear
                        // in surah 1 or on ayat 1. For PageNo 5, the left label reads 5 followed
                        // by PageNoSuffix and the right label reads PageNoPrefix followed by 6.
                        bool IsShowPageNos = false;
                        if (PageAyats != null && PageAyatsAll.Count > 2 && objAyat.IsPageEnd == 1 && PageAyats.Count > 0 && objAyat.SurahId != 1 && objAyat.AyatId != 1)
                        {
                            Label lblPageLeft = view.FindByName<Label>(StringTable.lblPageLeft()) as Label;
                            if (lblPageLeft != null)
                            {
                                lblPageLeft.Text = objAyat.PageNo.ToString() + StringTable.PageNoSuffix();
                                IsShowPageNos = true;
                            }

                            Label lblPageRight = view.FindByName<Label>(StringTable.lblPageRight()) as Label;
                            if (lblPageRight != null)
                            {
                                lblPageRight.Text = StringTable.PageNoPrefix() + (objAyat.PageNo + 1).ToString();
                                IsShowPageNos = true;
                            }
                        }

                        // This is the same frame rule as in the AyatFlex handler. The frame and
                        // the grid stored under gAyatInfo are shown together only when
                        // ShowPageFrame is set and a page label was filled.
                        Grid gAyatText = view.FindByName<Grid>(StringTable.gAyatInfo()) as Grid;
                        if (gAyatText != null)
                        {
                            FrameCustomBorder fcbAyat = view.FindByName<FrameCustomBorder>(StringTable.fcbAyat()) as FrameCustomBorder;
                            if (fcbAyat != null)
                            {
                                fcbAyat.IsVisible = gAyatText.IsVisible = ShowPageFrame && IsShowPageNos;
                            }
                        }

                        // AppearingDone is set after all styling, so a failure above leaves the
                        // item to be retried. The fade below animates the text layout rather than
                        // the whole cell.
                        objAyat.AppearingDone = true;

                        if (objAyat.IsAnimate)
                        {
                            StackLayout sAnimate = view.FindByName<StackLayout>(StringTable.slLayoutAyatText()) as StackLayout;
                            if (sAnimate != null)
                            {
                                sAnimate.Opacity = 0;
                                sAnimate.FadeTo(1, 300, Easing.SinInOut);
                            }

                            objAyat.IsAnimate = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in this handler are logged under a method name built from
                // StringTable.LoadShowAyatSimpleEnhanced.
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(StringTable.LoadShowAyatSimpleEnhanced()));
            }
        }
        #endregion

        #region Page Methods

        /// <summary>
        /// Resets a marker label to the styles for its ClassId and hides it when it has nothing to
        /// show. The label is made visible first, so visibility is recomputed from the text on each
        /// call rather than carried over. Empty or whitespace-only text hides it, and then no
        /// styles are applied. Font size is LabelFontSize plus the per-class offset from
        /// Defaults.FontSizeStylesLabel. Text type, horizontal alignment and flow direction also
        /// come from Defaults by ClassId, and each is written only when it differs. A null label is
        /// ignored.
        /// </summary>
        private void ApplyLabelDefaults(Label label)
        {
            try
            {
                if (label != null)
                {
                    if (label.IsVisible == false)
                    {
                        label.IsVisible = true;
                    }

                    if (label.Text == null || label.Text.Trim().Length == 0)
                    {
                        label.IsVisible = false;
                    }

                    if (label.IsVisible)
                    {
                        if (label.FontSize != LabelFontSize + Defaults.FontSizeStylesLabel(label.ClassId))
                        {
                            label.FontSize = LabelFontSize + Defaults.FontSizeStylesLabel(label.ClassId);
                        }

                        if (label.IsVisible)
                        {
                            if (label.TextType != Defaults.TextTypeStylesLabel(label.ClassId))
                            {
                                label.TextType = Defaults.TextTypeStylesLabel(label.ClassId);
                            }
                        }

                        if (label.IsVisible)
                        {
                            if (label.HorizontalTextAlignment != Defaults.HorizontalTextAlignmentStylesLabel(label.ClassId))
                            {
                                label.HorizontalTextAlignment = Defaults.HorizontalTextAlignmentStylesLabel(label.ClassId);
                            }
                        }

                        if (label.IsVisible)
                        {
                            // A null flow direction from Defaults leaves the label's current
                            // direction in place.
                            if (Defaults.FlowDirectionStylesLabel(label.ClassId) != null)
                            {
                                if (label.FlowDirection != Defaults.FlowDirectionStylesLabel(label.ClassId))
                                {
                                    label.FlowDirection = (FlowDirection)Defaults.FlowDirectionStylesLabel(label.ClassId);
                                }
                            }
                        }

                        // Labels with the UrUsmani ClassId have their text passed through
                        // StripAyatMarkers after styling. Labels without a ClassId skip this
                        // check.
                        if (label.IsVisible && !string.IsNullOrEmpty(label.ClassId))
                        {
                            if (label.ClassId == Defaults.ChoiceTitleKey.UrUsmani)
                            {
                                label.Text = StripAyatMarkers(label.Text);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged under the LabelLayoutControl tag and swallowed, so the label
                // keeps whatever changes were made before the exception.
                Utilities.WriteLog(ex, CommonUtilities.GetCurrentMethod(StringTable.LabelLayoutControl()));
            }
        }
        #endregion
    }
}
