/*
 * Event handlers and helpers for a Xamarin.Forms settings page: three font-size steppers, four
 * language switches, collapsible sections, a surah picker, and buttons for submit, export, alarms,
 * notification settings and a translation database restore. Each stepper has a ValueChanged
 * handler that snaps, displays and persists the size, and minus and plus buttons that only move
 * Value, leaving the rest to that event. The language switches share UpdateLanguageToggles, which
 * locks whichever switch is the last one left on. Section expansion is tracked through the
 * accessibility name of RteadofOutline, which UpdateExpandAllLabel writes and OnExpandAllTapped
 * and UpdateSectionsVisibility read. Most handlers skip work until IsLoaded is true, and every
 * handler catches its own exceptions and logs them with WriteLog.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;

namespace NorraTro.Peace.UI
{
    public partial class Settings : BasePage
    {
        #region RadioButton Event

        #endregion

        #region Stepper Event

        #region 1st Language
        /// <summary>
        /// Snaps the new value to the nearest multiple of _step, then mirrors it into the label's
        /// font size, the size text, Defaults, the pending value in Actions, and the stored
        /// setting. With a _step of 2, a new value of 13 gives Math.Round(6.5), which is 6 under
        /// the default to-even rounding, so the stepper is set to 12. Writing the snapped value
        /// raises ValueChanged again, but that pass finds a multiple already and leaves Value as it
        /// is.
        /// </summary>
        private void OnPrayerFontSizeChanged(object sender, ValueChangedEventArgs e)
        {
            // Value changes that happen while IsLoaded is false are neither shown nor saved.
            if (IsLoaded)
            {
                try
                {
                    double _val = Math.Round(e.NewValue / _step);
                    StepperFirstSize.Value = _val * _step;
                    LblFirstLanguage.FontSize = StepperFirstSize.Value;
                    LblFirstSize.Text = StepperFirstSize.Value.ToString();
                    NorraTro.Peace.Code.Defaults.HadithEnglishFontSize = StepperFirstSize.Value;
                    NorraTro.Peace.Code.Actions.PendingHadithEnglishFontSize = StepperFirstSize.Value;
                    // The value is stored as text under the GetString263 key, the same key
                    // LoadFontSizes reads back.
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString263(), StepperFirstSize.Value.ToString());
                }
                catch (Exception ex)
                {
                    NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5432()));
                }
            }
        }

        /// <summary>
        /// Lowers the size by exactly 1, not by _step, and only if the result stays at or above
        /// Minimum. For example, with Minimum 10 and Value 10.5, 9.5 would fall below 10, so
        /// nothing changes. The new Value raises the stepper's ValueChanged event, so any snapping,
        /// label update and saving happen in the attached handler rather than here.
        /// </summary>
        private void DecreasePrayerFontSize(object sender, EventArgs e)
        {
            try
            {
                if (StepperFirstSize.Minimum <= StepperFirstSize.Value - 1)
                {
                    StepperFirstSize.Value--;
                    // Pending size is updated from the value as it stands right after the
                    // decrement.
                    NorraTro.Peace.Code.Actions.PendingHadithEnglishFontSize = StepperFirstSize.Value;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5433()));
            }
        }

        /// <summary>
        /// Mirror of DecreasePrayerFontSize. It adds 1 only if the result stays at or below
        /// Maximum, and relies on ValueChanged for everything else.
        /// </summary>
        private void IncreasePrayerFontSize(object sender, EventArgs e)
        {
            try
            {
                if (StepperFirstSize.Maximum >= StepperFirstSize.Value + 1)
                {
                    StepperFirstSize.Value++;
                    NorraTro.Peace.Code.Actions.PendingHadithEnglishFontSize = StepperFirstSize.Value;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5434()));
            }
        }
        #endregion

        #region 2nd Language

        /// <summary>
        /// Same snap-and-persist sequence as the first-language handler, applied to the second
        /// stepper, Defaults.HadithArabicFontSize and the GetString264 setting key.
        /// </summary>
        private void OnSecondFontSizeChanged(object sender, ValueChangedEventArgs e)
        {
            if (IsLoaded)
            {
                try
                {
                    double _val = Math.Round(e.NewValue / _step);
                    StepperSecondSize.Value = _val * _step;
                    LblSecondLanguage.FontSize = StepperSecondSize.Value;
                    LblSecondSize.Text = StepperSecondSize.Value.ToString();
                    NorraTro.Peace.Code.Defaults.HadithArabicFontSize = StepperSecondSize.Value;
                    NorraTro.Peace.Code.Actions.PendingHadithArabicFontSize = StepperSecondSize.Value;
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString264(), StepperSecondSize.Value.ToString());
                }
                catch (Exception ex)
                {
                    NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5435()));
                }
            }
        }

        /// <summary>
        /// Steps the second size down by 1 only if it stays within Minimum, and records the new
        /// value as pending.
        /// </summary>
        private void DecreaseSecondFontSize(object sender, EventArgs e)
        {
            try
            {
                if (StepperSecondSize.Minimum <= StepperSecondSize.Value - 1)
                {
                    StepperSecondSize.Value--;
                    NorraTro.Peace.Code.Actions.PendingHadithArabicFontSize = StepperSecondSize.Value;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5437()));
            }
        }

        /// <summary>
        /// Steps the second size up by 1 only if it stays within Maximum, and records the new value
        /// as pending.
        /// </summary>
        private void IncreaseSecondFontSize(object sender, EventArgs e)
        {
            try
            {
                if (StepperSecondSize.Maximum >= StepperSecondSize.Value + 1)
                {
                    StepperSecondSize.Value++;
                    NorraTro.Peace.Code.Actions.PendingHadithArabicFontSize = StepperSecondSize.Value;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5438()));
            }
        }
        #endregion

        #region 3rd Language

        /// <summary>
        /// Same snap-and-persist sequence for the third stepper, written to
        /// Defaults.HadithUrduFontSize and the ThirdFontSizeSettingKey setting.
        /// </summary>
        private void OnThirdFontSizeChanged(object sender, ValueChangedEventArgs e)
        {
            if (IsLoaded)
            {
                try
                {
                    double _val = Math.Round(e.NewValue / _step);
                    StepperThirdSize.Value = _val * _step;
                    LblThirdLanguage.FontSize = StepperThirdSize.Value;
                    LblThirdSize.Text = StepperThirdSize.Value.ToString();
                    NorraTro.Peace.Code.Defaults.HadithUrduFontSize = StepperThirdSize.Value;
                    NorraTro.Peace.Code.Actions.PendingHadithUrduFontSize = StepperThirdSize.Value;
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ThirdFontSizeSettingKey(), StepperThirdSize.Value.ToString());
                }
                catch (Exception ex)
                {
                    NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5436()));
                }
            }
        }

        /// <summary>
        /// Steps the third size down by 1 only if it stays within Minimum, and records the new
        /// value as pending.
        /// </summary>
        private void DecreaseThirdFontSize(object sender, EventArgs e)
        {
            try
            {
                if (StepperThirdSize.Minimum <= StepperThirdSize.Value - 1)
                {
                    StepperThirdSize.Value--;
                    NorraTro.Peace.Code.Actions.PendingHadithUrduFontSize = StepperThirdSize.Value;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5439()));
            }
        }

        /// <summary>
        /// Steps the third size up by 1 only if it stays within Maximum, and records the new value
        /// as pending.
        /// </summary>
        private void IncreaseThirdFontSize(object sender, EventArgs e)
        {
            try
            {
                if (StepperThirdSize.Maximum >= StepperThirdSize.Value + 1)
                {
                    StepperThirdSize.Value++;
                    NorraTro.Peace.Code.Actions.PendingHadithUrduFontSize = StepperThirdSize.Value;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5440()));
            }
        }
        #endregion
        #endregion

        #region private void LoadFontSizes()

        /// <summary>
        /// Restores all three sizes from stored settings. Each value falls back to the matching
        /// Defaults size, written as a string, when nothing is stored. The label font, the stepper
        /// value and the size text are set in that order for each language.
        /// </summary>
        private void LoadFontSizes()
        {
            try
            {
                // Convert.ToInt16 accepts only integer text. A stored value such as "14.5" throws,
                // and the catch then logs it, leaving this language and the ones after it
                // unrestored.
                int _val = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString263(), NorraTro.Peace.Code.Defaults.HadithEnglishFontSize.ToString()));
                LblFirstLanguage.FontSize = _val;
                StepperFirstSize.Value = _val;
                LblFirstSize.Text = StepperFirstSize.Value.ToString();
                _val = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString264(), NorraTro.Peace.Code.Defaults.HadithArabicFontSize.ToString()));
                LblSecondLanguage.FontSize = _val;
                StepperSecondSize.Value = _val;
                LblSecondSize.Text = StepperSecondSize.Value.ToString();
                _val = Convert.ToInt16(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.ThirdFontSizeSettingKey(), NorraTro.Peace.Code.Defaults.HadithUrduFontSize.ToString()));
                LblThirdLanguage.FontSize = _val;
                StepperThirdSize.Value = _val;
                LblThirdSize.Text = StepperThirdSize.Value.ToString();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.LoadFontSizesMethodName()));
            }
        }
        #endregion

        #region private void UpdateLanguageToggles()

        /// <summary>
        /// Stops the user from turning off the last active language switch. A switch is disabled
        /// when the other three are all off. Every switch is first re-enabled so that locks from an
        /// earlier call are cleared.
        /// </summary>
        private void UpdateLanguageToggles()
        {
            try
            {
                TogAr.IsEnabled = true;
                TogOt.IsEnabled = true;
                TogTr.IsEnabled = true;
                optionSwitch.IsEnabled = true;
                // For example, with only TogAr on, this condition holds and TogAr is disabled,
                // while the other three stay enabled so another language can be switched on.
                if (!TogOt.IsToggled && !TogTr.IsToggled && !optionSwitch.IsToggled)
                {
                    TogAr.IsEnabled = false;
                }
                if (!TogOt.IsToggled && !TogAr.IsToggled && !optionSwitch.IsToggled)
                {
                    TogTr.IsEnabled = false;
                }
                if (!TogTr.IsToggled && !TogAr.IsToggled && !optionSwitch.IsToggled)
                {
                    TogOt.IsEnabled = false;
                }
                if (!TogOt.IsToggled && !TogTr.IsToggled && !TogAr.IsToggled)
                {
                    optionSwitch.IsEnabled = false;
                }
                // With all four off, each check above has disabled its switch. TogAr is enabled
                // again here so at least one switch can still be turned on.
                if (!TogAr.IsToggled && !TogOt.IsToggled && !TogTr.IsToggled && !optionSwitch.IsToggled)
                {
                    TogAr.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.UpdateLanguageTogglesMethodName()));
            }
        }
        #endregion

        #region Toggled Event

        /// <summary>
        /// Records the change through SAction, stores the new state under its own key, sets the
        /// shared language-changed flag, updates Defaults, then re-evaluates the switch locks. The
        /// locks are computed from the switches' IsToggled states, so they always reflect the
        /// toggle that just happened.
        /// </summary>
        void OnHadithLanguageToggled(object sender, ToggledEventArgs e)
        {
            if (IsLoaded)
            {
                try
                {
                    NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Hadith, Defaults.ActionType.Settings, Localization.StringTable.HadithLanguageActionName(), Defaults.ActionSubType.LanguageHadith, Localization.StringTable.HadithFirstLanguageName(), e.Value.ToString());
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString258(), e.Value.ToString());
                    // All four language toggles write the same GetString237 value to this key,
                    // whatever the switch's new state.
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.LanguageChangedSettingKey(), Localization.StringTable.GetString237());
                    NorraTro.Peace.Code.Defaults.ShowHadithPrimaryLanguage = e.Value;
                    UpdateLanguageToggles();
                }
                catch (Exception ex)
                {
                    NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.HadithLanguageToggledMethodName()));
                }
            }
        }

        /// <summary>
        /// Same sequence as OnHadithLanguageToggled for the second language, stored under
        /// GetString259 and Defaults.ShowHadithSecondaryLanguage.
        /// </summary>
        void OnHadithSecondaryToggled(object sender, ToggledEventArgs e)
        {
            if (IsLoaded)
            {
                try
                {
                    NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Hadith, Defaults.ActionType.Settings, Localization.StringTable.HadithLanguageActionName(), Defaults.ActionSubType.LanguageHadith, Localization.StringTable.HadithSecondLanguageName(), e.Value.ToString());
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString259(), e.Value.ToString());
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.LanguageChangedSettingKey(), Localization.StringTable.GetString237());
                    NorraTro.Peace.Code.Defaults.ShowHadithSecondaryLanguage = e.Value;
                    UpdateLanguageToggles();
                }
                catch (Exception ex)
                {
                    NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.HadithSecondaryToggledMethodName()));
                }
            }
        }

        /// <summary>
        /// Same sequence for the third language, stored under GetString260 and
        /// Defaults.ShowHadithTertiaryLanguage.
        /// </summary>
        void OnHadithTertiaryToggled(object sender, ToggledEventArgs e)
        {
            if (IsLoaded)
            {
                try
                {
                    NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Hadith, Defaults.ActionType.Settings, Localization.StringTable.HadithLanguageActionName(), Defaults.ActionSubType.LanguageHadith, Localization.StringTable.HadithThirdLanguageName(), e.Value.ToString());
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString260(), e.Value.ToString());
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.LanguageChangedSettingKey(), Localization.StringTable.GetString237());
                    NorraTro.Peace.Code.Defaults.ShowHadithTertiaryLanguage = e.Value;
                    UpdateLanguageToggles();
                }
                catch (Exception ex)
                {
                    NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.HadithTertiaryToggledMethodName()));
                }
            }
        }
        /// <summary>
        /// Handles the settings-language switch with the usual record, persist, Defaults and lock
        /// steps. When it is switched on, it also marks the settings language as chosen, both in
        /// storage and in Defaults.IsSettingsLanguageSet, and animates languageChoices.
        /// </summary>
        void OnSettingsLanguageToggled(object sender, ToggledEventArgs e)
        {
            if (IsLoaded)
            {
                try
                {
                    NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, Localization.StringTable.HadithLanguageActionName(), Defaults.ActionSubType.LanguageHadith, Localization.StringTable.SettingsLanguageName(), e.Value.ToString());
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString261(), e.Value.ToString());
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.LanguageChangedSettingKey(), Localization.StringTable.GetString237());
                    NorraTro.Peace.Code.Defaults.ShowSettingsLanguage = e.Value;
                    // Only a switch-on sets IsSettingsLanguageSet. Switching off leaves the
                    // earlier mark in place.
                    if (e.Value == true)
                    {
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString262(), Localization.StringTable.GetString237());
                        NorraTro.Peace.Code.Defaults.IsSettingsLanguageSet = true;
                    }
                    UpdateLanguageToggles();
                    if (e.Value == true)
                    {
                        // Called without waiting on the animation, so the handler continues at
                        // once.
                        NorraTro.Peace.Code.Utilities.AnimateViewAsync(languageChoices, 50, 6);
                    }
                    // The toast depends only on the current app language, so it shows on both
                    // switch-on and switch-off while the language is Ot.
                    if (NorraTro.Peace.Code.Defaults.CurrentLanguage == NorraTro.Peace.Code.Defaults.Languages.Ot)
                    {
                        VelraVan.Code.Utilities.ShowToast(NorraTro.Peace.Code.Utilities.GetResourceLng(Localization.StringTable.SettingsLanguageNoticeKey(), Localization.StringTable.GetString18()), VelraVan.Code.Enums.EnmToastLength.Long, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
                    }
                }
                catch (Exception ex)
                {
                    NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.SettingsLanguageToggledMethodName()));
                }
            }
        }
        #endregion

        #region Tapped Event

        /// <summary>
        /// Acts as a single expand-all or collapse-all toggle. When the outline's name equals
        /// StringEntry5441, which UpdateExpandAllLabel sets while any section is open, the tap is
        /// logged as collapse-all. UpdateSectionsVisibility then reads the same name and closes
        /// every section; otherwise it logs expand-all and opens them all.
        /// </summary>
        private void OnExpandAllTapped(object sender, EventArgs e)
        {
            try
            {
                if (RteadofOutline.GetValue(AutomationProperties.NameProperty).ToString() == Localization.StringTable.StringEntry5441())
                {
                    NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Expand, Localization.StringTable.CollapseAllActionName(), Defaults.ActionSubType.All);
                }
                else
                {
                    NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Expand, Localization.StringTable.ExpandAllActionName(), Defaults.ActionSubType.All);
                }
                UpdateSectionsVisibility(false, false);
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.ExpandAllTappedMethodName()));
            }
        }

        /// <summary>
        /// Shows or hides StcIn and recolors its outline StcOut, but only when the visibility
        /// actually changes, unless IsForceChange asks for it to be applied again. Showing uses the
        /// StringAt783 color resource and hiding uses StringAt789. For example, with IsTrue true
        /// and StcIn already visible, nothing happens unless IsForceChange is true, in which case
        /// the color is reapplied.
        /// </summary>
        private void SetSectionVisibility(StackLayout StcIn, StackLayout StcOut, bool IsTrue, bool IsForceChange = false)
        {
            try
            {
                // When either layout is null, the call does nothing.
                if (StcIn != null && StcOut != null)
                {
                    if ((IsTrue && !StcIn.IsVisible) || (IsTrue && StcIn.IsVisible && IsForceChange))
                    {
                        StcIn.IsVisible = true;
                        StcOut.BackgroundColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt783()));
                    }
                    else if ((!IsTrue && StcIn.IsVisible) || (!IsTrue && !StcIn.IsVisible && IsForceChange))
                    {
                        StcIn.IsVisible = false;
                        StcOut.BackgroundColor = Color.FromHex(VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt789()));
                    }
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.SectionVisibilityMethodName()));
            }
        }

        /// <summary>
        /// Works out one target state for all seven sections and applies it. IsTrue overrides the
        /// toggle and always expands. Otherwise the sections open only if none was open, judged by
        /// the current outline name.
        /// </summary>
        private void UpdateSectionsVisibility(bool IsTrue, bool IsForceChange)
        {
            try
            {
                bool _isQuick = true;
                if (RteadofOutline.GetValue(AutomationProperties.NameProperty).ToString() == Localization.StringTable.StringEntry5441())
                {
                    _isQuick = false;
                }
                if (IsTrue)
                {
                    _isQuick = true;
                }
                SetSectionVisibility(StcFirstSize, StcFirstOutline, _isQuick, IsForceChange);
                SetSectionVisibility(StcSecondSize, StcSecondOutline, _isQuick, IsForceChange);
                SetSectionVisibility(StcLocation, StcLocationOutline, _isQuick, IsForceChange);
                SetSectionVisibility(StcAlignSoardONOFF, StcAlignSoard, _isQuick, IsForceChange);
                SetSectionVisibility(StcThirdSize, StcThirdOutline, _isQuick, IsForceChange);
                SetSectionVisibility(StcHadithSwitches, StcHadithSwitchesOutline, _isQuick, IsForceChange);
                SetSectionVisibility(StcFormatTimeON, StcFormatTimeOutline, _isQuick, IsForceChange);
                // Must run after the section changes so that the outline name reflects the new
                // state for the next expand-all tap.
                UpdateExpandAllLabel();
                // The bottom margin layout follows the expanded state, even when IsForceChange
                // leaves the sections unchanged.
                this.LytBottomMargine.IsVisible = _isQuick;
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.SectionVisibilityMethodName()));
            }
        }

        /// <summary>
        /// Sets RteadofOutline's accessibility name to StringEntry5441 if at least one of the seven
        /// sections is visible, and to StringEntry5442 if none is. OnExpandAllTapped and
        /// UpdateSectionsVisibility use this name as the page's record of whether anything is open.
        /// </summary>
        private void UpdateExpandAllLabel()
        {
            try
            {
                if (StcFirstSize.IsVisible || StcSecondSize.IsVisible || StcHadithSwitches.IsVisible || StcFormatTimeON.IsVisible || StcAlignSoardONOFF.IsVisible || StcLocation.IsVisible || StcThirdSize.IsVisible)
                {
                    RteadofOutline.SetValue(AutomationProperties.NameProperty, Localization.StringTable.StringEntry5441());
                }
                else
                {
                    RteadofOutline.SetValue(AutomationProperties.NameProperty, Localization.StringTable.StringEntry5442());
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5443()));
            }
        }

        /// <summary>
        /// Toggles the one section whose header was tapped. The tapped StackLayout's AutomationId
        /// is matched against seven known ids. An id that matches none is still logged, but nothing
        /// is toggled.
        /// </summary>
        private void OnSectionHeaderTapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout _stc = sender as StackLayout;
                if (_stc != null && !string.IsNullOrEmpty(_stc.AutomationId))
                {
                    // The logged name is the AutomationId with the StringEntry5444 text removed.
                    string _name = _stc.AutomationId.Replace(Localization.StringTable.StringEntry5444(), string.Empty);
                    // This state is read from the tapped header layout itself, before any section
                    // changes.
                    string _state = _stc.IsVisible ? Localization.StringTable.VisibleText() : Localization.StringTable.HiddenText();
                    NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Expand, _name + Localization.StringTable.GetString110() + _state, Defaults.ActionSubType.Headings);
                    if (_stc.AutomationId == Localization.StringTable.StringEntry5445())
                    {
                        // Passing the negated current visibility makes SetSectionVisibility flip
                        // this section, since the change check always passes without
                        // IsForceChange.
                        SetSectionVisibility(StcLocation, StcLocationOutline, !StcLocation.IsVisible);
                    }
                    else if (_stc.AutomationId == Localization.StringTable.StringEntry5446())
                    {
                        SetSectionVisibility(StcFirstSize, StcFirstOutline, !StcFirstSize.IsVisible);
                    }
                    else if (_stc.AutomationId == Localization.StringTable.StringEntry5447())
                    {
                        SetSectionVisibility(StcSecondSize, StcSecondOutline, !StcSecondSize.IsVisible);
                    }
                    else if (_stc.AutomationId == Localization.StringTable.StringEntry5448())
                    {
                        SetSectionVisibility(StcFormatTimeON, StcFormatTimeOutline, !StcFormatTimeON.IsVisible);
                    }
                    else if (_stc.AutomationId == Localization.StringTable.StringEntry5449())
                    {
                        SetSectionVisibility(StcThirdSize, StcThirdOutline, !StcThirdSize.IsVisible);
                    }
                    else if (_stc.AutomationId == Localization.StringTable.StringEntry5450())
                    {
                        SetSectionVisibility(StcHadithSwitches, StcHadithSwitchesOutline, !StcHadithSwitches.IsVisible);
                    }
                    else if (_stc.AutomationId == Localization.StringTable.StringEntry5451())
                    {
                        SetSectionVisibility(StcAlignSoardONOFF, StcAlignSoard, !StcAlignSoardONOFF.IsVisible);
                    }
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5452()));
            }
        }

        /// <summary>
        /// Passes the sender and the current pendingValue to ApplyPendingValue, which returns a
        /// success flag and a new value. The field is replaced only when the flag is true; on
        /// failure it keeps its old value.
        /// </summary>
        private void OnPendingValueApplied(object sender, EventArgs e)
        {
            try
            {
                var _result = NorraTro.Peace.Code.Utilities.ApplyPendingValue(sender, pendingValue);
                if (_result.Item1)
                {
                    pendingValue = _result.Item2;
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.PendingValueAppliedMethodName()));
            }
        }

        #endregion

        #region Goto Surah
        /// <summary>
        /// Switches the hosting TabbedPage to the tab at index Defaults.TabIds.Surahs. If the
        /// page's Parent is not a TabbedPage, nothing happens. An index outside Children throws,
        /// and the catch logs it.
        /// </summary>
        private void OnSurahTapped(object sender, EventArgs e)
        {
            try
            {
                var _Host = Parent as TabbedPage;
                if (_Host != null && _Host.Children.Count >= 0)
                {
                    NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Tapped, Localization.StringTable.StringEntry5453(), Defaults.ActionSubType.GoSurah);
                    _Host.CurrentPage = _Host.Children[Defaults.TabIds.Surahs];
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5454()));
            }
        }

        #endregion

        #region SetOutline

        /// <summary>
        /// Moves focus to one of five outline elements chosen by the button's CommandParameter
        /// text. A null parameter, a sender that is not an ImageButtonCustom, or text matching none
        /// of the five targets leaves focus where it is.
        /// </summary>
        private void OnFocusRequested(object sender, EventArgs e)
        {
            try
            {
                ImageButtonCustom _cmd = sender as ImageButtonCustom;
                if (_cmd != null && _cmd.CommandParameter != null)
                {
                    string _gosurah = _cmd.CommandParameter.ToString();
                    if (_gosurah == Localization.StringTable.GetString226())
                    {
                        this.TapOutlineFirst.Focus();
                    }
                    else if (_gosurah == Localization.StringTable.FocusTargetSecond())
                    {
                        this.TapOutlineSecond.Focus();
                    }
                    else if (_gosurah == Localization.StringTable.FocusTargetThird())
                    {
                        this.TapOutlineThird.Focus();
                    }
                    else if (_gosurah == Localization.StringTable.FocusTargetFourth())
                    {
                        this.TapOutlineLocation.Focus();
                    }
                    else if (_gosurah == Localization.StringTable.FocusTargetFifth())
                    {
                        this.TapOutlineAlignSoard.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5455()));
            }
        }
        #endregion

        #region private void SetLoadingIndicator(bool IsOpne)

        /// <summary>
        /// Keeps the indicator's visibility and animation in step: true shows it and starts it,
        /// false hides it and stops it.
        /// </summary>
        private void SetLoadingIndicator(bool IsOpne)
        {
            try
            {
                this.loadingIndicator.IsVisible = IsOpne;
                this.loadingIndicator.IsRunning = IsOpne;
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5456()));
            }
        }
        #endregion

        #region FocusSelector & OnSelectorChanged

        /// <summary>
        /// Lets another tappable element move focus to PickerSurah.
        /// </summary>
        private void FocusSelector(object sender, EventArgs e)
        {
            try
            {
                this.PickerSurah.Focus();
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5457()));
            }
        }

        /// <summary>
        /// Saves the chosen surah and records the change, but only after the page has loaded and
        /// while IsRorsSurah is false.
        /// </summary>
        private void OnSelectorChanged(object sender, EventArgs e)
        {
            if (IsLoaded)
            {
                if (!IsRorsSurah)
                {
                    try
                    {
                        if (PickerSurah.SelectedItem != null)
                        {
                            // The previous value is read before it is overwritten, so SAction can
                            // record both the new and the old selection.
                            string _prv = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.SurahSettingKey(), Localization.StringTable.DefaultSurahValue());
                            var _item = PickerSurah.SelectedItem.ToString();
                            NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Recent, Localization.StringTable.SurahSelectorActionName(), Defaults.ActionSubType.Changed, _item, _prv);
                            VelraVan.Code.Utilities.SetSettings(Localization.StringTable.SurahSettingKey(), _item);
                        }
                        // The picker is hidden and shown again even when nothing is selected, so
                        // it always ends up visible.
                        PickerSurah.IsVisible = false;
                        PickerSurah.IsVisible = true;

                    }
                    catch (Exception ex)
                    {
                        NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5458()));
                    }
                }
            }
        }
        #endregion

        #region Submit, Export, Alarms, App Settings and Restore

        /// <summary>
        /// Starts a submit if none is in progress. IsRoadSetings acts as the busy flag and is set
        /// before the work is queued, so further taps are ignored while it stays true. This method
        /// clears it only in the catch. SubmitAsync runs later on the main thread through the
        /// queued lambda, so exceptions it raises do not reach this catch.
        /// </summary>
        private void OnRefreshRequested(object sender, EventArgs e)
        {
            try
            {
                if (!IsRoadSetings)
                {
                    IsRoadSetings = true;
                    IsImportState = true;
                    // Shows and starts the busy indicator in one chained assignment.
                    BusyIndicator.IsVisible = BusyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SubmitAsync();
                    });
                }
            }
            catch (Exception ex)
            {
                IsRoadSetings = false;
                BusyIndicator.IsVisible = BusyIndicator.IsRunning = false;
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.RefreshRequestedMethodName()));
            }
        }

        /// <summary>
        /// Same guarded pattern as OnRefreshRequested, but it queues ExportAsync. It shares the
        /// IsRoadSetings flag, so a submit in progress also blocks an export, and the other way
        /// round.
        /// </summary>
        private void OnExpandRequested(object sender, EventArgs e)
        {
            try
            {
                if (!IsRoadSetings)
                {
                    IsRoadSetings = true;
                    IsImportState = true;
                    BusyIndicator.IsVisible = BusyIndicator.IsRunning = true;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ExportAsync();
                    });
                }
            }
            catch (Exception ex)
            {
                IsRoadSetings = false;
                BusyIndicator.IsVisible = BusyIndicator.IsRunning = false;
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5459()));
            }
        }

        /// <summary>
        /// On Android API level 31 and above, asks the platform service to set up exact-alarm
        /// scheduling. Below that level the tap does nothing. The busy flag is set and cleared
        /// within this one synchronous call, so it only blocks re-entry while the call runs.
        /// </summary>
        private void OnExactAlarmsRequested(object sender, EventArgs e)
        {
            try
            {
                if (!IsRoadSetings)
                {
                    IsRoadSetings = true;
                    if (VelraVan.Code.AppInfo.SdkNumber >= 31)
                    {
                        DependencyService.Get<NorraTro.Peace.Code.IFaces>().SetScheduleExactAlarms();
                    }
                    IsRoadSetings = false;
                }
            }
            catch (Exception ex)
            {
                IsRoadSetings = false;
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.ExactAlarmsRequestedMethodName()));
            }
        }

        /// <summary>
        /// Opens the app's notification settings, then checks the notification permission again.
        /// The warning label is shown only while NotificationsEnabled is false. The label reflects
        /// the permission as read right after the settings screen is requested.
        /// </summary>
        private void OnOpenNotificationSettings(object sender, EventArgs e)
        {
            try
            {
                DependencyService.Get<VelraVan.Code.IFacesCommon>().OpenAppSettings(VelraVan.Code.Enums.EnmActionIntent.AppNotification);
                App.CheckNotificationPermission(false);
                this.LblBackSettingsAppotification.IsVisible = !VelraVan.Code.Constants.NotificationsEnabled;
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.OpenNotificationSettingsMethodName()));
            }
        }

        /// <summary>
        /// Starts a translation database restore when none is running, a version is available, and
        /// the stored version is lower than primarySetting.Version(). Both versions are parsed as
        /// invariant-culture decimals, so "1.2" counts as greater than "1.10" and no restore
        /// starts. Text that does not parse throws, and the catch logs it.
        /// </summary>
        private void OnRestoreCheckRequested(object sender, EventArgs e)
        {
            try
            {
                string _db = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString288(), NorraTro.Peace.Code.Defaults.DefaultDbVersion);
                if (!global::Data.DbMaintenance.IsTranslationRestoreRunning && !string.IsNullOrEmpty(primarySetting.Version()) && decimal.Parse(_db, CultureInfo.InvariantCulture) < decimal.Parse(primarySetting.Version(), CultureInfo.InvariantCulture))
                {
                    string _dbLast = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString288(), NorraTro.Peace.Code.Defaults.DefaultDbVersion);
                    NorraTro.Peace.Code.Actions.SAction(Defaults.Screen.Maintenance, Defaults.ActionType.DBTranslation, Localization.StringTable.StringEntry5460(), Defaults.ActionSubType.RestoreWeb, _dbLast, primarySetting.Version(), primarySetting.Checksum(), primarySetting.Source());
                    // The restore is started without waiting for it. Starting the refresh timer
                    // only when it is not already running prevents a second timer on repeated
                    // taps.
                    global::Data.DbMaintenance.RestoreTranslationDbAsync(Defaults.Screen.App, primarySetting.Version(), primarySetting.Checksum(), primarySetting.Source());
                    if (!refreshTimerRunning)
                    {
                        StartRefreshTimer();
                    }
                }
            }
            catch (Exception ex)
            {
                NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5461()));
            }
        }
        #endregion
    }
}
