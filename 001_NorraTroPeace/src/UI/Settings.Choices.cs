/*
 * Builds the option lists that the Settings page shows for script text and font, language,
 * auto-play, tab icon and title, and reading mode. Each list is a List of Choices handed to its
 * list control through InitializeLvChoice. The same file also handles the font-size slider, which
 * snaps, previews and saves its value. The busy handlers share the lvOn flag and the lvDisplay
 * indicator, so only one background job (load, language apply, update check or sync) is queued at
 * a time. Every handler logs its exceptions through WriteLog and does not rethrow them.
 */
using System;
using System.Collections.Generic;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using VelraVan.Code;
using Xamarin.Forms;
using Utilities = NorraTro.Peace.Code.Utilities;

namespace NorraTro.Peace.UI
{

    public partial class Settings : BasePage
    {
        /// <summary>
        /// Rebuilds the text and font choices for the script named by sTextFontKey. Each script has
        /// its own font set: TextSimple, TextOther, or any other key, which gets the TextUthmani
        /// set. The caller must pass the current script key, because it decides both which text
        /// entry is flagged and which fonts are listed.
        /// </summary>
        private void InitializeTextChoices(string sTextFontKey)
        {
            try
            {
                // This list is replaced in every branch, so the empty list only matters if none of
                // them runs.
                List<Choices> lvList = new List<Choices>();
                string sDesc = Utilities.GetResourceLng("ChoiceEnmTextText", MainPage.CurrentLang);
                string sDesc2 = Utilities.GetResourceLng("ChoiceEnmTextText2", MainPage.CurrentLang);
                sDesc = string.Empty;
                sDesc2 = string.Empty;
                // A zero margin is passed to the three text entries only. The font entries use the
                // constructor overload without a margin.
                Thickness lvMargin = new Thickness(0, 0, 0, 0);

                // Across the three text entries, the first boolean argument is true only for the
                // entry whose key equals sTextFontKey. Changing the branch keys and those flags
                // has to be done together.
                if (sTextFontKey == Defaults.ChoiceTitleKey.TextSimple)
                {
                    // These are the fixed entries for the simple script: three text choices, then
                    // Naskh with its first flag set, then Hafs. The optional fonts below are added
                    // after them, in the order their settings are checked.
                    lvList = new List<Choices>
                    {
                        new Choices(Defaults.ChoiceCategory.Text, Defaults.ChoiceTitleKey.TextUthmani,
                            sDesc, sDesc2,
                            Utilities.GetResourceLng("ChoiceEnmTextTextUthmani",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextTextUthmaniSubTitle",MainPage.CurrentLang),
                            false, true, false, lvMargin),
                        new Choices(Defaults.ChoiceCategory.Text, Defaults.ChoiceTitleKey.TextOther,
                            sDesc, sDesc2,
                            Utilities.GetResourceLng("ChoiceEnmTextTextOther",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextTextOtherSubTitle",MainPage.CurrentLang),
                            false, true, false, lvMargin),
                        new Choices(Defaults.ChoiceCategory.Text, Defaults.ChoiceTitleKey.TextSimple,
                            sDesc, sDesc2,
                            Utilities.GetResourceLng("ChoiceEnmTextTextSimple",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextTextSimpleSubTitle",MainPage.CurrentLang),
                            true, true, false, lvMargin),
                        new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontNaskh,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts",MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontNaskh",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontNaskhSubTitle",MainPage.CurrentLang),
                            true, true, true)
                        { },
                        new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontHafs,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts",MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontHafs",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontHafsSubTitle",MainPage.CurrentLang),
                            false, true, true)
                        { }
                    };
                    // Digital Khatt needs both the saved setting and an app major version of 7 or
                    // more. For example, a setting of "True" with VersionMajor 6 adds nothing. The
                    // default is stored as a bool, and Convert.ToBoolean parses its ToString form
                    // back. A stored string that isn't a boolean throws, the catch below takes
                    // over, and the list is never shown.
                    if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ConstantsCommon.KeyEnableFont7,
                        Defaults.KeyDefaultEnableFont7.ToString())) && VelraVan.Code.AppInfo.VersionMajor >= 7)
                    {
                        lvList.Add(new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontDigitalKhatt,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts", MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontDigitalKhatt", MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontDigitalKhattSubTitle", MainPage.CurrentLang),
                            false, true, true)
                        {
                        });
                    }
                    // Each optional font is gated only by its own setting, which falls back to the
                    // matching Defaults value when nothing is stored.
                    if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ConstantsCommon.KeyEnableNaskhB,
                        Defaults.KeyDefaultEnableNaskhB.ToString())))
                    {
                        lvList.Add(new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontNaskhB,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts", MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontNaskhB", MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontNaskhBSubTitle", MainPage.CurrentLang),
                            false, true, true)
                        {
                        });
                    }
                    // The Kufi key shows the NF8 resource strings as its title and subtitle.
                    if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ConstantsCommon.KeyEnableFontKufi,
                        Defaults.KeyDefaultEnableFontKufi.ToString())))
                    {
                        lvList.Add(new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontKufi,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts", MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontNF8", MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontNF8SubTitle", MainPage.CurrentLang),
                            false, true, true)
                        {
                        });
                    }
                    if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ConstantsCommon.KeyEnableAmiriQuran,
                        Defaults.KeyDefaultEnableAmiriQuran.ToString())))
                    {
                        lvList.Add(new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontAmiriQuran,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts", MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontAmiriQuran", MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontAmiriQuranSubTitle", MainPage.CurrentLang),
                            false, true, true)
                        {
                        });
                    }
                    if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ConstantsCommon.KeyEnableAmiriQuranColored,
                        Defaults.KeyDefaultEnableAmiriQuranColored.ToString())))
                    {
                        lvList.Add(new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontAmiriQuranColor,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts", MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontAmiriQuranColored", MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontAmiriQuranColoredSubTitle", MainPage.CurrentLang),
                            false, true, true)
                        {
                        });
                    }
                }
                else if (sTextFontKey == Defaults.ChoiceTitleKey.TextOther)
                {
                    // The TextOther script has one fixed font, Noor, with its first flag set. Its
                    // only optional addition is Hira.
                    lvList = new List<Choices>
                    {
                        new Choices(Defaults.ChoiceCategory.Text, Defaults.ChoiceTitleKey.TextUthmani,
                            sDesc, sDesc2,
                            Utilities.GetResourceLng("ChoiceEnmTextTextUthmani",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextTextUthmaniSubTitle",MainPage.CurrentLang),
                            false, true, false, lvMargin),
                        new Choices(Defaults.ChoiceCategory.Text, Defaults.ChoiceTitleKey.TextOther,
                            sDesc, sDesc2,
                            Utilities.GetResourceLng("ChoiceEnmTextTextOther",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextTextOtherSubTitle",MainPage.CurrentLang),
                            true, true, false, lvMargin),
                        new Choices(Defaults.ChoiceCategory.Text, Defaults.ChoiceTitleKey.TextSimple,
                            sDesc, sDesc2,
                            Utilities.GetResourceLng("ChoiceEnmTextTextSimple",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextTextSimpleSubTitle",MainPage.CurrentLang),
                            false, true, false, lvMargin),
                        new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontNoor,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts",MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontNooreHidayat",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextNoteNooreHidayatSubTitle",MainPage.CurrentLang),
                            true, true, true)
                        { }
                    };
                    if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ConstantsCommon.KeyEnableHira,
                        Defaults.KeyDefaultEnableHira.ToString())))
                    {
                        lvList.Add(new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontHira,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts", MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontHira", MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontHiraSubTitle", MainPage.CurrentLang),
                            false, true, true)
                        {
                        });
                    }
                }
                else
                {
                    // Any key other than the two above, including an unknown or empty one, falls
                    // here. TextUthmani gets the flag, and Hafs is the base font.
                    lvList = new List<Choices>
                    {
                        new Choices(Defaults.ChoiceCategory.Text, Defaults.ChoiceTitleKey.TextUthmani,
                            sDesc, sDesc2,
                            Utilities.GetResourceLng("ChoiceEnmTextTextUthmani",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextTextUthmaniSubTitle",MainPage.CurrentLang),
                            true, true, false, lvMargin),
                        new Choices(Defaults.ChoiceCategory.Text, Defaults.ChoiceTitleKey.TextOther,
                            sDesc, sDesc2,
                            Utilities.GetResourceLng("ChoiceEnmTextTextOther",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextTextOtherSubTitle",MainPage.CurrentLang),
                            false, true, false, lvMargin),
                        new Choices(Defaults.ChoiceCategory.Text, Defaults.ChoiceTitleKey.TextSimple,
                            sDesc, sDesc2,
                            Utilities.GetResourceLng("ChoiceEnmTextTextSimple",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextTextSimpleSubTitle",MainPage.CurrentLang),
                            false, true, false, lvMargin),
                        new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontHafs,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts",MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontHafs",MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontHafsSubTitle",MainPage.CurrentLang),
                            true, true, true)
                        { }
                    };
                    // This is the same Digital Khatt gate as in the simple-script branch. The
                    // check repeats in both branches because each branch builds its own list.
                    if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ConstantsCommon.KeyEnableFont7,
                        Defaults.KeyDefaultEnableFont7.ToString())) && VelraVan.Code.AppInfo.VersionMajor >= 7)
                    {
                        lvList.Add(new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontDigitalKhatt,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts", MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontDigitalKhatt", MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontDigitalKhattSubTitle", MainPage.CurrentLang),
                            false, true, true)
                        {
                        });
                    }
                    // The System font is offered only in this branch.
                    if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ConstantsCommon.KeyEnableSystem,
                        Defaults.KeyDefaultEnableSystem.ToString())))
                    {
                        lvList.Add(new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontSystem,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts", MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontSystem", MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontSystemSubTitle", MainPage.CurrentLang),
                            false, true, true)
                        {
                        });
                    }
                    if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ConstantsCommon.KeyEnableAmiriQuran,
                        Defaults.KeyDefaultEnableAmiriQuran.ToString())))
                    {
                        lvList.Add(new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontAmiriQuran,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts", MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontAmiriQuran", MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontAmiriQuranSubTitle", MainPage.CurrentLang),
                            false, true, true)
                        {
                        });
                    }
                    if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ConstantsCommon.KeyEnableAmiriQuranColored,
                        Defaults.KeyDefaultEnableAmiriQuranColored.ToString())))
                    {
                        lvList.Add(new Choices(Defaults.ChoiceCategory.Fonts, Defaults.ChoiceTitleKey.FontAmiriQuranColor,
                            Utilities.GetResourceLng("ChoiceEnmTextFonts", MainPage.CurrentLang), string.Empty,
                            Utilities.GetResourceLng("ChoiceEnmTextFontAmiriQuranColored", MainPage.CurrentLang),
                            Utilities.GetResourceLng("ChoiceEnmTextFontAmiriQuranColoredSubTitle", MainPage.CurrentLang),
                            false, true, true)
                        {
                        });
                    }
                }
                // The control receives the finished list once, after all optional fonts have been
                // appended.
                lvChoiceTextFonts.InitializeLvChoice(lvList);
            }
            catch (Exception ex)
            {
                // If any step fails, the error is logged and the control keeps whatever list it
                // had before.
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Builds the three language choices, Arabic, English and French. Their keys are
        /// Defaults.Languages values, and their titles are localized in the current language.
        /// </summary>
        private void InitializeLanguageChoices()
        {

            try
            {
                string sDesc = Utilities.GetResourceLng("ChoiceEnmLang", MainPage.CurrentLang);
                sDesc = string.Empty;
                Thickness lvMargin = new Thickness(0, 0, 0, 0);

                // The description and subtitle are empty for every language entry, and each entry
                // gets the zero margin.
                var lvList = new List<Choices>
                {
                    new Choices(Defaults.ChoiceCategory.Language, Defaults.Languages.Ar,
                        sDesc, string.Empty, Utilities.GetResourceLng("ChoiceEnmLangArabic",MainPage.CurrentLang),
                        string.Empty, false, true, false, lvMargin),
                    new Choices(Defaults.ChoiceCategory.Language, Defaults.Languages.En,
                        sDesc, string.Empty, Utilities.GetResourceLng("ChoiceEnmLangEnglish",MainPage.CurrentLang),
                        string.Empty, true, true, false, lvMargin),
                    new Choices(Defaults.ChoiceCategory.Language, Defaults.Languages.Fr,
                        sDesc, string.Empty, Utilities.GetResourceLng("ChoiceEnmLangFrench",MainPage.CurrentLang),
                        string.Empty, true, true, false, lvMargin)
                };


                // The list is passed whole. Nothing is added to it on any condition.
                lvChoiceLang.InitializeLvChoice(lvList);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds the auto-play choices. Each key is the enum member's name (Next, Repeat, Stop)
        /// taken from ToString, so the key string follows the enum member's name.
        /// </summary>
        private void InitializeAutoPlayChoices()
        {

            try
            {
                // All three entries share one section title. The first flag is set only on
                // AutoPlayNext.
                var lvList = new List<Choices>
                {
                    new Choices(Defaults.ChoiceCategory.AutoPlay, Defaults.EnmAudio.AutoPlayNext.ToString(),
                        Utilities.GetResourceLng("ChoiceEnmTextTitleAutoPlay",MainPage.CurrentLang), string.Empty,
                        Utilities.GetResourceLng("ChoiceEnmTextTextAutoPlayNext",MainPage.CurrentLang), Utilities.GetResourceLng("ChoiceEnmTextNoteAutoPlayNext",MainPage.CurrentLang), true, true, true),
                    new Choices(Defaults.ChoiceCategory.AutoPlay, Defaults.EnmAudio.AutoPlayRepeat.ToString(),
                        Utilities.GetResourceLng("ChoiceEnmTextTitleAutoPlay",MainPage.CurrentLang), string.Empty,
                        Utilities.GetResourceLng("ChoiceEnmTextTextAutoPlayRepeat",MainPage.CurrentLang), Utilities.GetResourceLng("ChoiceEnmTextNoteAutoPlayRepeat",MainPage.CurrentLang), false, true, true),
                    new Choices(Defaults.ChoiceCategory.AutoPlay, Defaults.EnmAudio.AutoPlayStop.ToString(),
                        Utilities.GetResourceLng("ChoiceEnmTextTitleAutoPlay",MainPage.CurrentLang),string.Empty,
                        Utilities.GetResourceLng("ChoiceEnmTextTextAutoPlayStop",MainPage.CurrentLang), Utilities.GetResourceLng("ChoiceEnmTextNoteAutoPlayStop",MainPage.CurrentLang), false, true, true)
                };


                lvChoiceAutoPlay.InitializeLvChoice(lvList);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds the tab display choices for icon and title, title only, or icon only. Their keys
        /// are EnmTabIconTitle names as strings.
        /// </summary>
        private void InitializeTabIconChoices()
        {

            try
            {
                // The first flag is set only on the IconTitle entry. The entries have no
                // subtitles.
                var lvList = new List<Choices>
                {
                    new Choices(Defaults.ChoiceCategory.TabIconTitle, Defaults.EnmTabIconTitle.IconTitle.ToString(),
                        Utilities.GetResourceLng("ChoiceEnmTextTitleTabIconTitle",MainPage.CurrentLang), string.Empty,
                        Utilities.GetResourceLng("ChoiceEnmTextTextIconTitle",MainPage.CurrentLang),
                        string.Empty, true, true, true),
                    new Choices(Defaults.ChoiceCategory.TabIconTitle, Defaults.EnmTabIconTitle.Title.ToString(),
                        Utilities.GetResourceLng("ChoiceEnmTextTitleTabIconTitle",MainPage.CurrentLang), string.Empty,
                        Utilities.GetResourceLng("ChoiceEnmTextTextTitle",MainPage.CurrentLang),
                        string.Empty, false, true, true),
                    new Choices(Defaults.ChoiceCategory.TabIconTitle, Defaults.EnmTabIconTitle.Icon.ToString(),
                        Utilities.GetResourceLng("ChoiceEnmTextTitleTabIconTitle",MainPage.CurrentLang), string.Empty,
                        Utilities.GetResourceLng("ChoiceEnmTextTextIcon",MainPage.CurrentLang),
                        string.Empty,false, true, true)
                };


                lvChoiceTabIconTitle.InitializeLvChoice(lvList);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds the two reading-mode choices, continuous and per line. They share the
        /// current-mode title.
        /// </summary>
        private void InitializeReadingModeChoices()
        {

            try
            {
                // The continuous entry uses the ReadingPerPage note as its subtitle, and the
                // per-line entry uses the ReadingPerLine note.
                var lvList = new List<Choices>()
                {
                    new Choices(Defaults.ChoiceCategory.ReadingMode, Defaults.ChoiceTitleKey.ReadingContinuous,
                        Utilities.GetResourceLng("ChoiceEnmTextTitleCurrentReadingModeType",MainPage.CurrentLang), string.Empty,
                        Utilities.GetResourceLng("ChoiceEnmTextTextContinuousReading",MainPage.CurrentLang),
                        Utilities.GetResourceLng("ChoiceEnmTextNoteReadingPerPage",MainPage.CurrentLang), true, true, true),
                    new Choices(Defaults.ChoiceCategory.ReadingMode, Defaults.ChoiceTitleKey.ReadingLine,
                        Utilities.GetResourceLng("ChoiceEnmTextTitleCurrentReadingModeType",MainPage.CurrentLang), string.Empty,
                        Utilities.GetResourceLng("ChoiceEnmTextTextReadingPerLine",MainPage.CurrentLang),
                        Utilities.GetResourceLng("ChoiceEnmTextNoteReadingPerLine",MainPage.CurrentLang), false, true, true)
                };


                lvChoiceReadingMode.InitializeLvChoice(lvList);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Snaps the slider to a multiple of stepFrequency, then applies the snapped size to the
        /// sample label, the preview text, the pending font size and the saved setting.
        /// </summary>
        private void OnFontSizeChanged(object sender, ValueChangedEventArgs e)
        {
            // allowEvent mirrors isLoaded, so value changes raised while the page is still loading
            // are ignored and nothing is saved.
            if (!allowEvent) return;
            try
            {
                // With stepFrequency 1 this rounds to a whole number. Math.Round rounds halves to
                // even, so 17.6 gives 18, 16.5 gives 16 and 17.5 gives 18.
                double newValue = Math.Round(e.NewValue / stepFrequency);
                // Writing the snapped value back can raise the change event again. That second
                // pass rounds an exact multiple to itself, so the value stops changing after one
                // repeat.
                slkSelect.Value = newValue * stepFrequency;
                lblSelect.FontSize = slkSelect.Value;
                lblPreview.Text = slkSelect.Value.ToString();
                // Both the pending size and the stored setting take the snapped slider value,
                // never the raw e.NewValue.
                Actions.PendingFontSize = slkSelect.Value;
                // The value is stored as the double's string form, for example "18".
                VelraVan.Code.Utilities.SetSettings(ConstantsCommon.KeyFontSizeQuran, slkSelect.Value.ToString());
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        #region Event

        /// <summary>
        /// Starts the full data load. lvOn acts as a single-job lock: while it is true, this
        /// handler and the other ShowBusyThen handlers do nothing.
        /// </summary>
        private void ShowBusyThenLoadAll(object sender, EventArgs e)
        {
            try
            {
                // Nothing in these handlers clears lvOn on success, so the next request can only
                // start once the lock is released after the queued job.
                if (!lvOn)
                {
                    lvOn = true;
                    isBusy = true;
                    ((VisualElement)lvDisplay).IsVisible = lvDisplay.IsRunning = true;
                    // The job is posted to the main thread, so this handler returns at once with
                    // the indicator already running.
                    Device.BeginInvokeOnMainThread(LoadDataAsync);
                }
            }
            catch (Exception ex)
            {
                // On failure the lock is released and the indicator hidden, so a later request can
                // start again. isBusy is not reset here.
                lvOn = false;
                ((VisualElement)lvDisplay).IsVisible = lvDisplay.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// An event entry point for the language refresh. It passes nulls because
        /// ShowBusyThenRefresh ignores its arguments.
        /// </summary>
        private void OnRefreshRequested2(object sender, EventArgs e)
        {
            try
            {
                ShowBusyThenRefresh(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Same locking pattern as ShowBusyThenLoadAll, but the queued job is ApplyLanguageAsync.
        /// </summary>
        private void ShowBusyThenRefresh(object sender, EventArgs e)
        {
            try
            {
                if (!lvOn)
                {
                    lvOn = true;
                    isBusy = true;
                    ((VisualElement)lvDisplay).IsVisible = lvDisplay.IsRunning = true;
                    Device.BeginInvokeOnMainThread(ApplyLanguageAsync);
                }
            }
            catch (Exception ex)
            {
                lvOn = false;
                ((VisualElement)lvDisplay).IsVisible = lvDisplay.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// An event entry point that runs the full-load path with null arguments.
        /// </summary>
        private void OnLoadAllRequested(object sender, EventArgs e)
        {
            try
            {
                ShowBusyThenLoadAll(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// An event entry point that runs ShowBusyThenSync, which queues CheckUpdatesAsync rather
        /// than SyncAsync.
        /// </summary>
        private void OnSyncRequested(object sender, EventArgs e)
        {
            try
            {
                ShowBusyThenSync(null, null);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Locks, shows the indicator and posts CheckUpdatesAsync to the main thread.
        /// </summary>
        private void ShowBusyThenSync(object sender, EventArgs e)
        {
            try
            {
                if (!lvOn)
                {
                    lvOn = true;
                    isBusy = true;
                    ((VisualElement)lvDisplay).IsVisible = lvDisplay.IsRunning = true;
                    Device.BeginInvokeOnMainThread(CheckUpdatesAsync);
                }
            }
            catch (Exception ex)
            {
                lvOn = false;
                ((VisualElement)lvDisplay).IsVisible = lvDisplay.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// The reload path posts SyncAsync under the same lvOn lock.
        /// </summary>
        private void ShowBusyThenReload(object sender, EventArgs e)
        {
            try
            {
                if (!lvOn)
                {
                    lvOn = true;
                    isBusy = true;
                    ((VisualElement)lvDisplay).IsVisible = lvDisplay.IsRunning = true;
                    Device.BeginInvokeOnMainThread(SyncAsync);
                }
            }
            catch (Exception ex)
            {
                lvOn = false;
                ((VisualElement)lvDisplay).IsVisible = lvDisplay.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Flips the shared EnableLog flag, then shows a short toast with the matching off or on
        /// text followed by the current log counter label.
        /// </summary>
        private void OnToggleLogging(object sender, EventArgs e)
        {
            try
            {
                // The toast text is picked from the flag's value before it flips, so the message
                // describes the new state.
                if (VelraVan.Code.Utilities.EnableLog)
                {
                    VelraVan.Code.Utilities.EnableLog = false;
                    // The counter text is added to the end of the localized text without a
                    // separator.
                    VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng("LogCounterOffText", MainPage.CurrentLang) + lblLogCounter.Text, VelraVan.Code.Enums.EnmToastLength.Short, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
                }
                else
                {
                    VelraVan.Code.Utilities.EnableLog = true;
                    VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng("LogCounterOnText", MainPage.CurrentLang) + lblLogCounter.Text, VelraVan.Code.Enums.EnmToastLength.Short, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        #endregion

    }
}
