/*
 * Code-behind for the verse list screen that handles theme, background colour, the bookmark radial
 * menu and several small panel handlers. Changing the background writes the tapped colour to both
 * stored background keys for the active dark or light theme, logs the old and new values through
 * Actions.SAction, and then calls ApplyThemeColors and RefreshList(false). ApplyThemeColors
 * repaints every themed view with the single colour from Utilities.GetPrimaryColorSetting. The
 * radial menu flow runs from OnBookmarkTapped, which toggles the menu, to HandleBookmarkAction,
 * which the menu's opened and drag-end events call. The shared fields radialMenuState,
 * isRadialMenuOpen and hideCountdown carry state between those calls.
 */
using Syncfusion.SfRadialMenu.XForms;
using System;
using System.Collections.ObjectModel;
using NorraTro.Peace.Code;
using NorraTro.Peace.Models;
using Xamarin.Forms;

namespace NorraTro.Peace.UI
{
    public partial class AyatList
    {
        /// <summary>
        /// Makes exactly one of darkThemeView and lightThemeView visible, matching the active
        /// theme, then repaints so the shown view gets the current colours.
        /// </summary>
        void ApplyLayoutMode()
        {
            try
            {
                // Theme is checked with the false argument here; the log calls below also record
                // the result with true.
                if (Utilities.IsDarkThemeActive(false))
                {
                    darkThemeView.IsVisible = true;
                    lightThemeView.IsVisible = false;
                }
                else
                {
                    darkThemeView.IsVisible = false;
                    lightThemeView.IsVisible = true;
                }
                ApplyThemeColors();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Handles taps on the background colour buttons. The button's own BackgroundColor, as hex,
        /// becomes the new value for both background keys of the active theme.
        /// </summary>
        void OnBackgroundColorTapped(object sender, EventArgs e)
        {
            try
            {
                // Restarts the hide countdown at hideDelaySeconds on each interaction. Every other
                // tap handler here does the same, except ShowSecondaryPanel.
                hideCountdown = hideDelaySeconds;
                if (sender is Button btn)
                {
                    string oldValue = string.Empty;
                    string oldValue2 = string.Empty;
                    string newValue = btn.BackgroundColor.ToHex();
                    // Old values are read before the writes below, with the theme defaults as
                    // fallback, so the log gets the previous colours. Swapping the read and the
                    // write would log the new colour as the old one.
                    if (Utilities.IsDarkThemeActive(false))
                    {
                        oldValue = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg1f, Defaults.DarkBackground1);
                        oldValue2 = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg2f, Defaults.DarkBackground2);
                        // Both keys get the same colour. For example, tapping a button whose
                        // colour is #FF202020 stores that hex under sdBg1f and sdBg2f in dark
                        // theme.
                        VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg1f, newValue);
                        VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg2f, newValue);
                    }
                    else
                    {
                        oldValue = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg1l, Defaults.LightBackground1);
                        oldValue2 = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg2l, Defaults.LightBackground2);
                        VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg1l, newValue);
                        VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg2l, newValue);
                    }
                    // Logs the change with the new value, both old values and the theme state. The
                    // colour is logged before the UI is repainted.
                    Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Settings, Defaults.ActionSubType.Background.ToString(), Defaults.ActionSubType.Changed, newValue, oldValue, Utilities.IsDarkThemeActive(true).ToString(), Defaults.ThemeSetting.ToString(), oldValue2);
                    // Repaint comes before the list refresh, so the rebuilt rows are drawn on
                    // containers that already have the new colour.
                    ApplyThemeColors();
                    RefreshList(false);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Restores both background keys of the active theme to their Defaults values. It logs and
        /// repaints in the same order as a colour change.
        /// </summary>
        void OnBackgroundReset(object sender, EventArgs e)
        {
            try
            {
                hideCountdown = hideDelaySeconds;
                string newValue = string.Empty;
                string oldValue = string.Empty;
                string oldValue2 = string.Empty;
                if (Utilities.IsDarkThemeActive(false))
                {
                    oldValue = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg1f, Defaults.DarkBackground1);
                    oldValue2 = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg2f, Defaults.DarkBackground2);
                    // newValue is assigned twice, so after this branch it holds the second
                    // default, and that is the value passed to SAction.
                    newValue = Defaults.DarkBackground1;
                    VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg1f, newValue);
                    newValue = Defaults.DarkBackground2;
                    VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg2f, newValue);
                }
                else
                {
                    oldValue = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg1l, Defaults.LightBackground1);
                    oldValue2 = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg2l, Defaults.LightBackground2);
                    newValue = Defaults.LightBackground1;
                    VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg1l, newValue);
                    newValue = Defaults.LightBackground2;
                    VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg2l, newValue);
                }
                Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Settings, Defaults.ActionSubType.Background.ToString(), Defaults.ActionSubType.Reset, newValue, oldValue, Utilities.IsDarkThemeActive(true).ToString(), Defaults.ThemeSetting.ToString(), oldValue2);
                ApplyThemeColors();
                RefreshList(false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Resolves the colour setting once and passes the same value to every themed container.
        /// Views added to the layout need a line here to follow theme changes.
        /// </summary>
        void ApplyThemeColors()
        {
            try
            {
                var resolved = Utilities.GetPrimaryColorSetting();

                // All of these calls pass false, false. Only the two accent views below pass true
                // as the third argument.
                Utilities.ApplyBackgroundColor(themedView1, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView2, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView3, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView4, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView5, resolved, false, false);
                Utilities.ApplyBackgroundColor(navigationPanel, resolved, false, false);
                Utilities.ApplyBackgroundColor(bottomPanel, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView6, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView7, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView8, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView9, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView10, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView11, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView12, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView13, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView14, resolved, false, false);
                Utilities.ApplyBackgroundColor(lightThemeView, resolved, false, false);
                Utilities.ApplyBackgroundColor(darkThemeView, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView15, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView16, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView17, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView18, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView19, resolved, false, false);
                Utilities.ApplyBackgroundColor(overlayPanel, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView20, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView21, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView22, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView23, resolved, false, false);
                Utilities.ApplyBackgroundColor(ayatListView, resolved, false, false);
                Utilities.ApplyBackgroundColor(ayatListView2, resolved, false, false);
                Utilities.ApplyBackgroundColor(numberFrame, resolved, false, false);
                Utilities.ApplyBackgroundColor(hintFrame, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView24, resolved, false, false);
                Utilities.ApplyBackgroundColor(juzPanel, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView25, resolved, false, false);
                Utilities.ApplyBackgroundColor(pickerColorList, resolved, false, false);
                Utilities.ApplyBackgroundColor(bookmarkPanel, resolved, false, false);
                Utilities.ApplyBackgroundColor(themedView26, resolved, false, false);

                // Each accent view first gets a base colour from a string resource parsed as hex.
                // ApplyBackgroundColor is then called with the true flag. Color.FromHex runs on
                // whatever the resource returns.
                accentView1.BackgroundColor = Xamarin.Forms.Color.FromHex(VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt789(), null));
                Utilities.ApplyBackgroundColor(accentView1, resolved, true, false);
                accentView2.BackgroundColor = Xamarin.Forms.Color.FromHex(VelraVan.Code.Utilities.GetResource(Localization.StringTable.StringAt789(), null));
                Utilities.ApplyBackgroundColor(accentView2, resolved, true, false);

                // The embedded audio player repaints itself last, after the page's own views.
                audioPlayer.ApplyThemeColors();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Tapping a list item reapplies the saved settings.
        /// </summary>
        void OnItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                ApplySavedSettings();
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Reapplies saved settings, but not while isLongPressActive is set.
        /// </summary>
        void OnAppearingRefresh(object sender, EventArgs e)
        {
            try
            {
                if (!isLongPressActive)
                {
                    ApplySavedSettings();
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Builds the colour picker items from a space-separated list chosen by theme. Each entry
        /// is trimmed and prefixed with Symbol_Dot. Items get 1-based ids: three entries become ids
        /// "1", "2" and "3".
        /// </summary>
        void LoadPickerColors()
        {
            try
            {
                bool isDark = Utilities.IsDarkThemeActive(false);
                // Split(' ') turns consecutive spaces into empty entries, and each of those still
                // becomes an item.
                string[] pickerColorArr = (isDark ? Defaults.DarkPickerColors : Defaults.LightPickerColors).Split(' ');
                var PickerColors = new ObservableCollection<PickerColors>();
                int cnt = 0;
                foreach (string se in pickerColorArr)
                {
                    cnt++;
                    PickerColors.Add(new PickerColors(cnt.ToString(), Defaults.Symbol_Dot + se.Trim(), isDark));
                }
                // A new collection replaces ItemsSource on every call, so calling this again
                // rebuilds the list.
                pickerColorList.ItemsSource = PickerColors;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Same storage flow as OnBackgroundColorTapped, but the colour comes from the PickerColors
        /// object bound to the tapped Frame. Taps on anything else are ignored, and the countdown
        /// is not reset for them.
        /// </summary>
        void OnPickerColorTapped(object sender, EventArgs e)
        {
            try
            {
                if (sender is Frame btn && btn.BindingContext is PickerColors pc)
                {
                    hideCountdown = hideDelaySeconds;
                    string oldValue = string.Empty;
                    string oldValue2 = string.Empty;
                    string newValue = pc.PickerColor.ToHex();
                    if (Utilities.IsDarkThemeActive(false))
                    {
                        oldValue = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg1f, Defaults.DarkBackground1);
                        oldValue2 = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg2f, Defaults.DarkBackground2);
                        VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg1f, newValue);
                        VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg2f, newValue);
                    }
                    else
                    {
                        oldValue = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg1l, Defaults.LightBackground1);
                        oldValue2 = VelraVan.Code.Utilities.GetSettings(ThisApp.sdBg2l, Defaults.LightBackground2);
                        VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg1l, newValue);
                        VelraVan.Code.Utilities.SetSettings(ThisApp.sdBg2l, newValue);
                    }
                    // This log call passes only the new and two old values, without the theme
                    // fields used by the button handler.
                    Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Settings, Defaults.ActionSubType.Background.ToString(), Defaults.ActionSubType.Changed, newValue, oldValue, oldValue2);
                    ApplyThemeColors();
                    RefreshList(false);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Swaps the navigation panel for the juz panel. It sets the hide countdown to a literal 30
        /// rather than hideDelaySeconds.
        /// </summary>
        void ShowSecondaryPanel(object sender, EventArgs e)
        {
            try
            {
                hideCountdown = 30;
                navigationPanel.IsVisible = false;
                juzPanel.IsVisible = true;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Keeps the indicator's visibility and animation in step: both are on or both are off.
        /// </summary>
        void SetLoadingIndicator(bool v)
        {
            try
            {
                loadingIndicator.IsVisible = v;
                loadingIndicator.IsRunning = v;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Toggles the radial bookmark menu. In alternate mode with no playback active, it only
        /// shows a localized toast and leaves the menu untouched.
        /// </summary>
        void OnBookmarkTapped(object sender, EventArgs e)
        {
            try
            {
                if (isAlternateMode && !isPlaybackActive)
                {
                    VelraVan.Code.Utilities.ShowToast(Utilities.GetResourceLng(ThisApp.peaceinworld()));
                }
                else
                {
                    // Stored setting read under sdParse with Defaults.qC as fallback and converted
                    // to bool. Convert.ToBoolean throws on text other than true/false, and the
                    // catch below logs that.
                    bool isRadialMenuVisible = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ThisApp.sdParse, Defaults.qC));
                    // Point is set to (1,1) just before the final (0,0), so the final assignment
                    // always differs from the value right before it.
                    radialMenu.Point = new Xamarin.Forms.Point(1, 1);
                    // Tuple of (new visibility, position, stored flag). Item1 is the opposite of
                    // the current visibility, so each tap flips the menu.
                    radialMenuState = (!radialMenu.IsVisible, new Xamarin.Forms.Point(0, 0), isRadialMenuVisible);
                    // Visibility also requires Defaults.RadialMenuEnabled, but the animate/unbusy
                    // choice below uses only Item1.
                    radialMenu.IsVisible = radialMenuState.Item1 && Defaults.RadialMenuEnabled;
                    radialMenu.Point = radialMenuState.Item2;
                    // radialMenuState.ToString() logs all three tuple values as the event label.
                    Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Show, radialMenuState.ToString(), Defaults.ActionSubType.Bookmarker, BuildAnalyticsCounters(), Utilities.GetCurrentState(), BuildAnalyticsSettings(), IsContinuousReading().ToString(), VelraVan.Code.Constants.ActionSource);
                    // Example: the menu was hidden, so Item1 is true and the menu is animated in
                    // with (50, 6). If it was visible, Item1 is false, so it hides and busy state
                    // is cleared.
                    if (radialMenuState.Item1)
                    {
                        Utilities.AnimateViewAsync(radialMenu, 50, 6);
                    }
                    else
                    {
                        SetBusyAsync(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Forwards to HandleBookmarkAction with the menu's current point. Exceptions are swallowed
        /// without logging.
        /// </summary>
        void OnRadialMenuOpened(object sender, OpenedEventArgs e)
        {
            try
            {
                HandleBookmarkAction(radialMenu.Point, Defaults.radialOpened);
            }
            catch { }
        }
        /// <summary>
        /// Forwards the drag's new position with the drag-end type. Failures are swallowed
        /// silently.
        /// </summary>
        void OnRadialMenuDragEnded(object sender, DragEndEventArgs e)
        {
            try
            {
                HandleBookmarkAction(e.NewValue, Defaults.dragEnd);
            }
            catch { }
        }
        void OnRadialMenuOpening(object sender, OpeningEventArgs e)
        {
        }
        /// <summary>
        /// Dispatches on the type string. Whatever the type, including unknown ones, it ends by
        /// setting radialMenu.IsOpen to false, so the menu closes after each call.
        /// </summary>
        void HandleBookmarkAction(Xamarin.Forms.Point p, string type)
        {
            try
            {
                // On drag end the state tuple keeps the current visibility and records the new
                // position p.
                if (type == Defaults.dragEnd)
                {
                    bool isRadialMenuVisible = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(ThisApp.sdParse, Defaults.qC));
                    radialMenuState = (radialMenu.IsVisible, p, isRadialMenuVisible);
                    Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Drag, radialMenuState.ToString() + Defaults.Symbol_Hyphen + type, Defaults.ActionSubType.Bookmarker, BuildAnalyticsCounters(), Utilities.GetCurrentState(), BuildAnalyticsSettings(), IsContinuousReading().ToString(), VelraVan.Code.Constants.ActionSource);
                    // In debug builds the state tuple is also shown on screen.
                    if (VelraVan.Code.Utilities.isDebug)
                    {
                        debugLabel.Text = radialMenuState.ToString();
                    }
                    if (isRadialMenuOpen)
                    {
                        SetBusyAsync(false);
                    }
                }
                else if (type == Defaults.radialOpened)
                {
                    // Each open resets the tap counter to 0.
                    radialMenuTapCount = 0;
                    // If the bookmark panel is already open, this open only clears busy state.
                    // Otherwise the panel is shown and the flag is set, so a repeat open does not
                    // reshow it or log again.
                    if (isRadialMenuOpen)
                    {
                        SetBusyAsync(false);
                    }
                    else
                    {
                        isRadialMenuOpen = true;
                        bookmarkPanel.IsVisible = true;
                        // Exactly one of the on/off views is visible, chosen by
                        // IsContinuousReading().
                        bookmarkOnView.IsVisible = IsContinuousReading();
                        bookmarkOffView.IsVisible = !IsContinuousReading();
                        Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Tapped, radialMenuState.ToString(), Defaults.ActionSubType.Bookmarker, BuildAnalyticsCounters(), Utilities.GetCurrentState(), BuildAnalyticsSettings(), IsContinuousReading().ToString(), VelraVan.Code.Constants.ActionSource);
                        // Stop then Start restarts the timer from a full interval instead of
                        // leaving it running from an earlier start.
                        radialMenuTimer.Stop();
                        radialMenuTimer.Start();
                    }
                }
                radialMenu.IsOpen = false;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Dismissing the bookmark UI clears busy state.
        /// </summary>
        void OnBookmarkDismissed(object sender, EventArgs e)
        {
            try
            {
                SetBusyAsync(false);
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Sets busy state with no try/catch, unlike the surrounding handlers.
        /// </summary>
        void StartBusy()
        {
            SetBusyAsync(true);
        }
        /// <summary>
        /// Inverts the switch's current state each time this handler runs.
        /// </summary>
        void OnToggleSwitched(object sender, EventArgs e)
        {
            try
            {
                allHideSwitch.IsToggled = !allHideSwitch.IsToggled;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Caches the header's measured height in headerHeight. Exceptions here are swallowed
        /// silently.
        /// </summary>
        void OnContentSizeChanged(object sender, EventArgs e)
        {
            try
            {
                headerHeight = headerLayout.Height;
            }
            catch { }
        }
        /// <summary>
        /// Stops both timers, clears playback flag and text, and restarts the hide countdown. The
        /// null-conditional calls let this run before either timer exists.
        /// </summary>
        void ResetPlaybackState()
        {
            try
            {
                playbackTimer?.Stop();
                isPlaybackActive = false;
                playbackText = string.Empty;
                radialMenuTimer?.Stop();
                hideCountdown = hideDelaySeconds;
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Opens the localized help page. isRefreshQueued blocks repeat taps; within this method it
        /// is cleared only in the catch path.
        /// </summary>
        void OnHelpRequested(object sender, EventArgs e)
        {
            try
            {
                if (!isRefreshQueued)
                {
                    isRefreshQueued = true;
                    SetLoadingIndicator(true);
                    Actions.SAction(Defaults.Screen.Ayat, Defaults.ActionType.Help, null, Defaults.ActionSubType.Show);
                    // Arabic or French UI switches both the page key and the parameter. Any other
                    // language keeps the default page with Symbol_DoubleQuote as the parameter.
                    string readerKey = Defaults.HelpPage;
                    string parameter = Defaults.Symbol_DoubleQuote;
                    if (Utilities.IsAr())
                    {
                        readerKey = Defaults.HelpPageAr;
                        parameter = Defaults.oar;
                    }
                    else if (Utilities.IsFr())
                    {
                        readerKey = Defaults.HelpPageFr;
                        parameter = Defaults.ofr;
                    }
                    // The same BuildUserAgent(true) suffix is appended to both the key and the
                    // parameter.
                    readerKey += Utilities.BuildUserAgent(true);
                    parameter += Utilities.BuildUserAgent(true);
                    // OpenReader is queued on the main thread instead of called directly.
                    // Exceptions it throws later are not caught by this try block.
                    Device.BeginInvokeOnMainThread(() => OpenReader(readerKey, parameter));
                }
            }
            catch (Exception ex)
            {
                // On failure the guard and indicator are reset, so help can be requested again.
                isRefreshQueued = false;
                SetLoadingIndicator(false);
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Hides the hint frame and records the UTC time it was hidden. A tap while it is already
        /// hidden leaves hintHiddenAt unchanged.
        /// </summary>
        void HideOverlayOnTap(object sender, EventArgs e)
        {
            try
            {
                if (hintFrame.IsVisible)
                {
                    hintHiddenAt = DateTime.UtcNow;
                    hintFrame.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }
    }
}
