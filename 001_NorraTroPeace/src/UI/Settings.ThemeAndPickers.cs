using System;
using System.Collections.Generic;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorraTro.Peace.Code.Defaults;

namespace NorraTro.Peace.UI
{
    public partial class Settings : BasePage
    {
        #region Update AyatList layout
        /// <summary>
        /// Keeps the stored reading mode in line with whether translations are displayed. Showing
        /// translations forces the line mode. Hiding all of them restores the continuous mode, but
        /// only when the flag stored under StringTable.StringEntry5361() parses as true. Each
        /// branch stores the mode, updates the selector, logs the change and refreshes the font
        /// preview. Any exception is logged and swallowed, including a FormatException from
        /// Convert.ToBoolean when the stored flag is not a boolean string.
        /// </summary>
        private void ApplyReadingMode()
        {
            #region Set same type if applicable
            try
            {
                // This is skipped until the ayat list has been loaded and while isSettingsLoading
                // is set, so values applied during the page's own setup never trigger a mode
                // change.
                if (Defaults.IsAyatListLoaded && !this.isSettingsLoading)
                {
                    string askedReadingMode = VelraVan.Code.Utilities.GetSettings(StringTable.GetString2640(), ChoiceTitleKey.ReadingContinuous);
                    // Translations count as shown only when BuildTranslationSettings reports so in
                    // Item2 and at least one of the five translation switches is on. With all five
                    // switches off the result is false, whatever Item2 says.
                    bool translationsShown = AyatList.BuildTranslationSettings(false).Item2 && (this.swTranslationFirst.IsToggled || this.swTranslationSecond.IsToggled || this.swTranslationThird.IsToggled || this.swTranslationFourth.IsToggled || this.swTranslationFifth.IsToggled);
                    // Example: a stored continuous mode, Item2 true and only the second switch on
                    // make translationsShown true, so this branch switches to line mode. If the
                    // mode is already line, this branch does not run, and neither does the other
                    // one while translations are shown.
                    if (askedReadingMode != ChoiceTitleKey.ReadingLine && translationsShown)
                    {
                        askedReadingMode = ChoiceTitleKey.ReadingLine;
                        VelraVan.Code.Utilities.SetSettings(StringTable.GetString2640(), askedReadingMode);
                        // This writes the flag that the second branch later requires, together
                        // with the forced line mode.
                        VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry5361(), StringTable.GetString237());
                        // The selector is updated after the setting is stored, so the control
                        // shows the mode that was actually saved.
                        this.scAyatListType.SetSelected(new Choices(ChoiceCategory.ReadingMode, askedReadingMode));
                        Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.ReadingMode, askedReadingMode, StringTable.GetString2562(), null, null, null, null, null, null, null);
                        this.UpdateFontPreview();
                    }
                    else if (askedReadingMode != ChoiceTitleKey.ReadingContinuous && Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(StringTable.StringEntry5361(), StringTable.GetString233())) && !translationsShown)
                    {
                        // This is reached only when the mode is not continuous, the flag parses as
                        // true and no translation is shown. For example, line mode with all five
                        // switches off reverts to continuous here.
                        askedReadingMode = ChoiceTitleKey.ReadingContinuous;
                        VelraVan.Code.Utilities.SetSettings(StringTable.GetString2640(), askedReadingMode);
                        // The flag is reset to the same value that is used as its default when it
                        // is read in the condition above.
                        VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry5361(), StringTable.GetString233());
                        this.scAyatListType.SetSelected(new Choices(ChoiceCategory.ReadingMode, askedReadingMode));
                        Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.ReadingMode, askedReadingMode, StringTable.GetString2562(), null, null, null, null, null, null, null);
                        this.UpdateFontPreview();
                    }
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5404())); }
            #endregion
        }
        #endregion

        #region Settings - Content - Rows & Switches
        /// <summary>
        /// Each toggle handler below acts only once isPageLoad is set, so assigning switch values
        /// while the page is being filled neither stores nor logs anything. The value is stored as
        /// the bool's text, "True" or "False".
        /// </summary>
        private void OnPageNumberBarToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    // The setting is stored before the action is logged, so a failure while
                    // logging still leaves the new value saved.
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry3434(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.ShowPageNumberBar, e.Value.ToString(), null, null, null, null, null, null, null);
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry4178())); }
            }
        }

        /// <summary>
        /// This follows the same pattern: the switch state is stored under its own key as "True" or
        /// "False", then the change is logged as a settings action.
        /// </summary>
        private void OnHizbMarkToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry3966(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.ShowHizbMarkInArabicOther, e.Value.ToString(), null, null, null, null, null, null);
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5405())); }
            }
        }

        private void OnTranslationTextToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    // The setting is stored and then logged; exceptions are written to the log
                    // instead of reaching the switch.
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry4074(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.IncludeTranslationText, e.Value.ToString(), null, null, null, null, null, null);
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5406())); }
            }
        }

        private void OnTranslatorNameToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    // The switch state is stored under its own key, after which the logged action
                    // records the same text.
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry3430(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.IncludeTranslatorName, e.Value.ToString(), null, null, null, null, null, null);
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5407())); }
            }
        }

        private void OnAyatIdToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    // This follows the same store-then-log pattern as the other content toggles,
                    // keyed by StringTable.StringEntry3432().
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry3432(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.IncludeTranslationAyatId, e.Value.ToString(), null, null, null, null, null, null);
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5408())); }
            }
        }

        /// <summary>
        /// Unlike the other toggles, this one logs before it stores. If logging throws, the save,
        /// the reading-mode check and the animation are all skipped.
        /// </summary>
        private void OnShowTranslationsToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.ShowTranslations, e.Value.ToString(), null, null, null, null, null, null);
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry3428(), e.Value.ToString());
                    // This runs after the new value is stored, so the reading mode is re-evaluated
                    // against the current switch states.
                    this.ApplyReadingMode();
                    Code.Utilities.AnimateViewAsync(this.viewTranslations, 50u, 6d);
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5409())); }
            }
        }

        /// <summary>
        /// The handler is also ignored while isSettingsLaunch is set. ApplyThemeColor raises that
        /// flag around its own programmatic change to swUseDarkIcons, so that change is not saved,
        /// logged or repainted a second time here.
        /// </summary>
        private void OnDarkIconsToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                if (this.isPageLoad && !this.isSettingsLaunch)
                {
                    // The shared flag is updated before the tab bar text and the bottom bar
                    // background are reapplied, and before the tab pages' icons and titles are
                    // refreshed.
                    Defaults.UseDarkIcons = e.Value;
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString255(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.UseDarkIcons, e.Value.ToString(), null, null, null, null, null, null, null);
                    Code.Utilities.ApplyTabBarTextColor(Quran.tabbedPage);
                    Code.Utilities.ApplyStackLayoutBackground((StackLayout)this.slBottomBar);
                    this.RefreshTabPages();
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5410())); }
        }

        private void OnAudioContinueRestartToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    // The value is stored as "True" or "False" and then logged with its own action
                    // subtype.
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString2653(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.AudioContinueRestart, e.Value.ToString(), null, null, null, null, null, null, null);
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5411())); }
            }
        }
        private void OnAudioFixStorageToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    // This follows the same store-then-log pattern, keyed by
                    // StringTable.StringEntry5339().
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry5339(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.AudioFixStorage, e.Value.ToString(), null, null, null, null, null, null, null);
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5412())); }
            }
        }

        private void OnAudioExpandControlToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString2493(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.AudioExpandControl, e.Value.ToString(), null, null, null, null, null, null, null);
                    // This clears audioPlayerExpandSet on each of the three player instances
                    // (SurahList, Audio and JuzList) that currently exist, and skips any that are
                    // null.
                    if (SurahList.sharedAudioPlayer != null) { SurahList.sharedAudioPlayer.audioPlayerExpandSet = false; }
                    if (Audio.ActivePlayer != null) { Audio.ActivePlayer.audioPlayerExpandSet = false; }
                    if (JuzList.activeAudioPlayer != null) { JuzList.activeAudioPlayer.audioPlayerExpandSet = false; }
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5413())); }
            }
        }

        private void OnFixBottomNavigationBarToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry5340(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.FixBottomNavigationBar, e.Value.ToString(), null, null, null, null, null, null, null);
                    // After the new setting is stored, the platform implementation of IFaces,
                    // resolved through DependencyService, is asked to reapply the navigation bar
                    // color.
                    DependencyService.Get<IFaces>().SetNavigationBarColor();
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5414())); }
            }
        }

        /// <summary>
        /// Reapplies the icon and title of every child of the parent TabbedPage. When the page is
        /// not hosted in a TabbedPage, nothing happens.
        /// </summary>
        private void RefreshTabPages()
        {
            try
            {
                if (this.Parent is TabbedPage tabbedPage)
                {
                    foreach (Page page in tabbedPage.Children)
                    {
                        Code.Utilities.ApplyTabIconAndTitle(page);
                    }
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5415())); }
        }

        /// <summary>
        /// Each slider handler combines the moved slider's new value from the event with the
        /// current values of the other two sliders. Convert.ToInt32 on a double rounds to the
        /// nearest integer and sends halves to the even neighbour, so 127.5 gives 128 and 126.5
        /// gives 126. Nothing happens while suppressColorChange is set.
        /// </summary>
        private void OnRedChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                if (this.isPageLoad && !this.suppressColorChange)
                {
                    this.ApplyThemeColor(Convert.ToInt32(e.NewValue), Convert.ToInt32(this.sliGreen.Value), Convert.ToInt32(this.sliBlue.Value));
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5416())); }
        }

        private void OnGreenChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                if (this.isPageLoad && !this.suppressColorChange)
                {
                    this.ApplyThemeColor(Convert.ToInt32(this.sliRed.Value), Convert.ToInt32(e.NewValue), Convert.ToInt32(this.sliBlue.Value));
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5417())); }
        }

        private void OnBlueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                if (this.isPageLoad && !this.suppressColorChange)
                {
                    this.ApplyThemeColor(Convert.ToInt32(this.sliRed.Value), Convert.ToInt32(this.sliGreen.Value), Convert.ToInt32(e.NewValue));
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5418())); }
        }

        /// <summary>
        /// Applies an RGB theme colour in one pass. It remembers the components, updates the
        /// labels, recolours the tab bar and derives dark-icon use from the colour's brightness. It
        /// then repaints the tab text and bottom bar, syncs the switch, stores the colour and icon
        /// flag, and refreshes Defaults.ThemeRgb and the lists. It can run up to three times for
        /// one preset tap, because ApplyThemeFromButton sets each slider in turn.
        /// </summary>
        private void ApplyThemeColor(int red, int green, int blue)
        {
            try
            {
                if (this.isPageLoad)
                {
                    this.themeRed = red;
                    this.themeGreen = green;
                    this.themeBlue = blue;
                    this.lblRed.Text = StringTable.StringEntry5343() + red.ToString();
                    this.lblGreen.Text = StringTable.StringEntry5344() + green.ToString();
                    this.lblBlue.Text = StringTable.StringEntry5345() + blue.ToString();
                    Code.Utilities.ApplyTabBarColors(Quran.tabbedPage, red, green, blue);
                    // Dark icons are chosen from the brightness of the colour, using IsColorBright
                    // with Code.Utilities.StartIndex as its second argument. This replaces
                    // whatever value Defaults.UseDarkIcons held before.
                    Defaults.UseDarkIcons = Code.Utilities.IsColorBright(System.Drawing.Color.FromArgb(red, green, blue), Code.Utilities.StartIndex);
                    Code.Utilities.ApplyTabBarTextColor(Quran.tabbedPage);
                    Code.Utilities.ApplyStackLayoutBackground((StackLayout)this.slBottomBar);
                    // The switch is changed only when it disagrees. isSettingsLaunch is raised
                    // around the assignment so that OnDarkIconsToggled ignores the resulting
                    // Toggled event, and the tab pages are refreshed here instead.
                    if (this.swUseDarkIcons.IsToggled != Defaults.UseDarkIcons)
                    {
                        this.isSettingsLaunch = true;
                        this.swUseDarkIcons.IsToggled = Defaults.UseDarkIcons;
                        this.isSettingsLaunch = false;
                        this.RefreshTabPages();
                    }
                    // The three components are joined with the separator from
                    // StringTable.GetString153(). For (200, 30, 30) this gives "200", the
                    // separator, "30", the separator, "30".
                    string themeColor = this.themeRed.ToString() + StringTable.GetString153() + this.themeGreen.ToString() + StringTable.GetString153() + this.themeBlue.ToString();
                    // The same string is handed to Actions.PendingTabColor as well as being stored
                    // below.
                    Actions.PendingTabColor = themeColor;
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry3480(), themeColor);
                    // This stores the switch state, which equals Defaults.UseDarkIcons after the
                    // sync above.
                    VelraVan.Code.Utilities.SetSettings(StringTable.GetString255(), this.swUseDarkIcons.IsToggled.ToString());
                    // This is recomputed only after the new colour and icon flag have been stored.
                    Defaults.ThemeRgb = Code.Utilities.GetThemeRgbTuple(true);
                    Code.Utilities.RefreshLists();
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5419())); }
        }

        /// <summary>
        /// Queues RestoreAsync on the UI thread, and the handler returns before RestoreAsync runs.
        /// Exceptions thrown inside RestoreAsync are therefore not caught by this try block.
        /// </summary>
        private void RefreshOnMainThread(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(new System.Action(this.RestoreAsync));
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5420())); }
        }

        private void RequestRefresh(object sender, EventArgs e)
        {
            try
            {
                // This forwards the request to RefreshOnMainThread with a null sender and null
                // arguments.
                this.RefreshOnMainThread(null, null);
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5421())); }
        }

        private void OnAudioTabRequested(object sender, EventArgs e)
        {
            try
            {
                // This forwards the request to SwitchToAudioTab with a null sender and null
                // arguments.
                this.SwitchToAudioTab(null, null);
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5422())); }
        }

        private void SwitchToAudioTab(object sender, EventArgs e)
        {
            try
            {
                // The tab switch happens only when this page is hosted in a TabbedPage. It logs
                // the tap and then selects the child at index TabIds.Audio, and any exception is
                // logged and swallowed.
                if (this.Parent is TabbedPage tabbedPage && tabbedPage.Children.Count >= TabIds.Audio)
                {
                    Actions.SAction(Screen.Settings, ActionType.Tapped, null, ActionSubType.GoAudio, null, null, null, null, null, null, null, null, null);
                    tabbedPage.CurrentPage = tabbedPage.Children[TabIds.Audio];
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5423())); }
        }

        /// <summary>
        /// Fills the picker with "1" through "25", since the loop stops before 26. It then sets the
        /// title and selects the default. When settingKey is not empty, the selection is replaced
        /// with the stored value, and the default is used when nothing is stored. Items are cleared
        /// first, so repeated calls do not duplicate entries.
        /// </summary>
        private void PopulateNumberPicker(Picker picker, string settingKey, string defaultValue, string title)
        {
            try
            {
                picker.IsVisible = true;
                picker.Items.Clear();
                for (int number = 1; number < 26; number++)
                {
                    picker.Items.Add(number.ToString());
                }
                picker.Title = title;
                // Setting SelectedItem can raise the picker's change event. OnFirstPickerChanged
                // and OnSecondPickerChanged ignore that event while isPageLoad is false or
                // isPickerLoading is true.
                picker.SelectedItem = defaultValue;
                if (settingKey != string.Empty)
                {
                    picker.SelectedItem = VelraVan.Code.Utilities.GetSettings(settingKey, defaultValue);
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5424())); }
        }

        private void FocusFirstPicker(object sender, EventArgs e)
        {
            try
            {
                // Moves focus to pkFirst so the platform picker can present its choices.
                this.pkFirst.Focus();
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry2938())); }
        }

        private void FocusSecondPicker(object sender, EventArgs e)
        {
            try
            {
                // Moves focus to pkSecond in the same way as FocusFirstPicker does for pkFirst.
                this.pkSecond.Focus();
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry2945())); }
        }

        /// <summary>
        /// The previously stored value is read before saving, so the logged action carries both the
        /// new and the old value. Changing from "5" to "10" logs newValue "10" and oldValue "5".
        /// When nothing is stored yet, oldValue is the default from StringTable.StringEntry2929().
        /// </summary>
        private void OnFirstPickerChanged(object sender, EventArgs e)
        {
            if (this.isPageLoad && !this.isPickerLoading)
            {
                try
                {
                    if (this.pkFirst.SelectedItem != null)
                    {
                        string oldValue = VelraVan.Code.Utilities.GetSettings(StringTable.StringEntry2928(), StringTable.StringEntry2929());
                        string newValue = this.pkFirst.SelectedItem.ToString();
                        Actions.SAction(Screen.Settings, ActionType.Recent, StringTable.StringEntry2948(), ActionSubType.Changed, newValue, oldValue, null, null, null, null, null, null, null);
                        VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry2928(), newValue);
                    }
                    // Visibility is cycled off and on even when no item is selected, and the
                    // picker ends up visible.
                    this.pkFirst.IsVisible = false;
                    this.pkFirst.IsVisible = true;
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5425())); }
            }
        }

        /// <summary>
        /// This mirrors OnFirstPickerChanged for pkSecond, with its own setting key, default and
        /// logged label.
        /// </summary>
        private void OnSecondPickerChanged(object sender, EventArgs e)
        {
            if (this.isPageLoad && !this.isPickerLoading)
            {
                try
                {
                    if (this.pkSecond.SelectedItem != null)
                    {
                        string oldValue = VelraVan.Code.Utilities.GetSettings(StringTable.StringEntry2930(), StringTable.StringEntry2931());
                        string newValue = this.pkSecond.SelectedItem.ToString();
                        Actions.SAction(Screen.Settings, ActionType.Recent, StringTable.StringEntry2949(), ActionSubType.Changed, newValue, oldValue, null, null, null, null, null, null, null);
                        VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry2930(), newValue);
                    }
                    this.pkSecond.IsVisible = false;
                    this.pkSecond.IsVisible = true;
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5426())); }
            }
        }

        /// <summary>
        /// Reads a preset colour from the button's ClassId, which is expected to hold three
        /// comma-separated integers such as "200,30,30". Each slider assignment raises ValueChanged
        /// when the value actually changes, so ApplyThemeColor runs once per component. Starting
        /// from (10,10,10), the calls see (200,10,10), then (200,30,10), then (200,30,30). A
        /// ClassId with fewer than three parts, or with non-numeric parts, throws and is logged.
        /// </summary>
        private void ApplyThemeFromButton(object sender)
        {
            try
            {
                if (sender is Button button && !string.IsNullOrEmpty(button.ClassId))
                {
                    string[] rgb = button.ClassId.Split(',');
                    this.sliRed.Value = Convert.ToInt32(rgb[0]);
                    this.sliGreen.Value = Convert.ToInt32(rgb[1]);
                    this.sliBlue.Value = Convert.ToInt32(rgb[2]);
                    // The labels are set directly here, so they show the preset even when
                    // suppressColorChange or isPageLoad keeps ApplyThemeColor from running.
                    this.lblRed.Text = StringTable.StringEntry5343() + this.sliRed.Value.ToString();
                    this.lblGreen.Text = StringTable.StringEntry5344() + this.sliGreen.Value.ToString();
                    this.lblBlue.Text = StringTable.StringEntry5345() + this.sliBlue.Value.ToString();
                    // The log records the button's background colour as text together with the raw
                    // ClassId.
                    Actions.SAction(Screen.Settings, ActionType.Settings, ActionSubType.Theme.ToString(), ActionSubType.Changed, button.BackgroundColor.ToString(), button.ClassId, null, null, null, null, null, null, null);
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5427())); }
        }

        private void OnThemeButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from ApplyThemeFromButton are already logged inside it; this wrapper
                // only adds a second guard.
                this.ApplyThemeFromButton(sender);
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5428())); }
        }

        /// <summary>
        /// isBusy stops a second tap from starting another deletion while one is pending. The
        /// indicator is shown before DeleteDataAsync is queued on the UI thread.
        /// </summary>
        private void ShowBusyIndicator(object sender, EventArgs e)
        {
            try
            {
                if (!this.isBusy)
                {
                    this.isBusy = true;
                    this.aiBusy.IsVisible = this.aiBusy.IsRunning = true;
                    Device.BeginInvokeOnMainThread(new System.Action(this.DeleteDataAsync));
                }
            }
            catch (Exception ex)
            {
                // If the start fails, the flag and the indicator are reset, so the page does not
                // stay marked busy and the action can be tried again.
                this.isBusy = false;
                this.aiBusy.IsVisible = this.aiBusy.IsRunning = false;
                Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry4947()));
            }
        }

        private void ShowDarkThemeToast(object sender, EventArgs e)
        {
            try
            {
                // The toast is shown only under the dark app theme and is not shown under any
                // other theme. Its text is resolved through GetResourceLng.
                if (VelraVan.Code.Constants.AppThemer == VelraVan.Code.Enums.Themer.Dark)
                {
                    VelraVan.Code.Utilities.ShowToast(Code.Utilities.GetResourceLng(StringTable.GetString2053(), StringTable.GetString18()), VelraVan.Code.Enums.EnmToastLength.Short, false, null, VelraVan.Code.Enums.EnmActionIntent.None);
                }
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5429())); }
        }

        private void OnFullScreenToggled(object sender, ToggledEventArgs e)
        {
            if (this.isPageLoad)
            {
                try
                {
                    // The full-screen switch follows the same store-then-log pattern as the other
                    // toggles and only runs once isPageLoad is set.
                    VelraVan.Code.Utilities.SetSettings(StringTable.StringEntry3436(), e.Value.ToString());
                    Actions.SAction(Screen.Settings, ActionType.Settings, null, ActionSubType.FullScreen, e.Value.ToString(), null, null, null, null, null, null, null);
                }
                catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry4172())); }
            }
        }

        private void LoadTimeFormatChoices()
        {
            try
            {
                // Builds two time-format options keyed by EnmTimeFormats.HH12 and
                // EnmTimeFormats.HH24. Both use the same title resource. They differ in the
                // subtitle resource and in the first boolean flag, which is true only for HH12.
                List<Choices> choices = new List<Choices>()
                {
                    new Choices(ChoiceCategory.TimeFormat, EnmTimeFormats.HH12.ToString(), Code.Utilities.GetResourceLng(StringTable.GetString2166(), StringTable.GetString18()), string.Empty, Code.Utilities.GetResourceLng(StringTable.GetString1637(), StringTable.GetString18()), string.Empty, true, true, true),
                    new Choices(ChoiceCategory.TimeFormat, EnmTimeFormats.HH24.ToString(), Code.Utilities.GetResourceLng(StringTable.GetString2166(), StringTable.GetString18()), string.Empty, Code.Utilities.GetResourceLng(StringTable.GetString1639(), StringTable.GetString18()), string.Empty, false, true, true)
                };
                List<Choices> values = choices;
                // The list is passed to scTimeFormat; values refers to the same list instance as
                // choices.
                this.scTimeFormat.InitializeLvChoice(values);
            }
            catch (Exception ex) { Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(StringTable.StringEntry5430())); }
        }

        #endregion
    }
}
