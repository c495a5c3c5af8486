/*
 * Handles the Settings page's switches, pickers, sliders and lifecycle events. Most handlers act
 * only once _IsPageLoaded is true. They then store a value through
 * VelraVan.Code.Utilities.SetSettings or a static field and report the change through
 * Actions.SAction. Most catch their own exceptions and log them with Utilities.WriteLog, so a
 * failure stops only the rest of that handler. The five numbered reciter toggles share _IsToggling
 * with the five selection-changed handlers, so picker changes raised while a toggle runs are not
 * reported as Changed actions. They also share settings keys, so a slot that is switched back on
 * starts from the reciter last chosen for it.
 */
using System;
using System.Threading.Tasks;
using NorraTro.Peace.Code;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static VelraVan.Code.Enums;

namespace NorraTro.Peace.UI
{
    public partial class Settings : BasePage
    {
        /// <summary>
        /// Starts the __Toggled_Direct work on a thread-pool thread and returns at once. Because
        /// Task.Run is not awaited, exceptions thrown inside that work never reach this catch
        /// block; only failures while the work is being scheduled are logged here.
        /// </summary>
        void RunToggleTaskAsync(object sender, ToggledEventArgs e)
        {
            try
            {
                // Ignores toggles raised while the page is still loading or already closing, so
                // setting switch values during setup or teardown does not start background work.
                if (_IsPageLoaded && !_IsClosing)
                {
                    // The buttons are disabled and the loading indicator is shown before the work
                    // starts, so the user cannot trigger a second run while the first is queued.
                    // This method never re-enables them itself.
                    SetControlsEnabled(false);
                    SetLoadingIndicator(true);
                    Task.Run(() => __Toggled_Direct(sender, e));
                }
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5373())); }
        }

        /// <summary>
        /// Enables or disables btnDirect and btnHOTSPOT together. An exception on the first
        /// assignment leaves the second button unchanged.
        /// </summary>
        void SetControlsEnabled(bool IsEnabled)
        {
            try
            {
                btnDirect.IsEnabled = IsEnabled;
                btnHOTSPOT.IsEnabled = IsEnabled;
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5374())); }
        }

        /// <summary>
        /// Refreshes the six bullet views in a fixed order inside a single try block. If one view
        /// throws, the views after it are skipped for this call and the exception is logged.
        /// </summary>
        void RefreshBullets()
        {
            try
            {
                bulletsView1.RefreshBullets();
                bulletsView2.RefreshBullets();
                bulletsView3.RefreshBullets();
                bulletsView4.RefreshBullets();
                bulletsView5.RefreshBullets();
                bulletsView6.RefreshBullets();
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5375())); }
        }

        /// <summary>
        /// Sets PickerCustomRendererActivation on the three option pickers and the five reciter
        /// pickers. As in RefreshBullets, a failure part-way leaves the later pickers unset.
        /// </summary>
        void ActivatePickerRenderers()
        {
            try
            {
                pkrOption1.PickerCustomRendererActivation = true;
                pkrOption2.PickerCustomRendererActivation = true;
                pkrOption3.PickerCustomRendererActivation = true;
                pkrTranslationTrans1LangReciter.PickerCustomRendererActivation = true;
                pkrTranslationTrans2LangReciter.PickerCustomRendererActivation = true;
                pkrTranslationTrans3LangReciter.PickerCustomRendererActivation = true;
                pkrTranslationTrans4LangReciter.PickerCustomRendererActivation = true;
                pkrTranslationTrans5LangReciter.PickerCustomRendererActivation = true;
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5376())); }
        }

        /// <summary>
        /// Changes only the static VelraVan.Code.Utilities.CheckLiveDirectEnabled flag and reports
        /// it. No SetSettings call is made here, unlike the screen-on and scroll handlers below.
        /// </summary>
        void OnLiveDirectToggled(object sender, ToggledEventArgs e)
        {
            if (_IsPageLoaded)
            {
                try
                {
                    VelraVan.Code.Utilities.CheckLiveDirectEnabled = e.Value;
                    // The switch value is logged as its Boolean text, for example "True" or
                    // "False", under the OptimumContCheck subtype.
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, Convert.ToString(e.Value), Defaults.ActionSubType.OptimumContCheck);
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5377())); }
            }
        }

        /// <summary>
        /// Applies the keep-screen-on state through the platform service first, then stores it,
        /// then reports it. If the service call throws, for example because DependencyService.Get
        /// returns null when no implementation is registered, the setting is not saved and nothing
        /// is reported.
        /// </summary>
        void OnKeepScreenOnToggled(object sender, ToggledEventArgs e)
        {
            if (_IsPageLoaded)
            {
                try
                {
                    DependencyService.Get<VelraVan.Code.IFacesCommon>().KeepScreenOn(e.Value);
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString277(), Convert.ToString(e.Value));
                    // The subtype follows the new value: true is reported as ScreenOn and false as
                    // ScreenOff, while the value text is sent as well.
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, Convert.ToString(e.Value), e.Value ? Defaults.ActionSubType.ScreenOn : Defaults.ActionSubType.ScreenOff);
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.KeepScreenOnMethodName())); }
            }
        }

        /// <summary>
        /// Stores the scroll-on-tap switch as Boolean text under ScrollOnTapKey and reports it. No
        /// other state is changed here.
        /// </summary>
        void OnScrollOnTapToggled(object sender, ToggledEventArgs e)
        {
            if (_IsPageLoaded)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ScrollOnTapKey(), Convert.ToString(e.Value));
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, Convert.ToString(e.Value), Defaults.ActionSubType.ScrollOnTap);
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5378())); }
            }
        }
        /// <summary>
        /// Same pattern as the scroll-on-tap handler, using ScrollWithAyatKey and the
        /// ScrollWithAyatAudio subtype.
        /// </summary>
        void OnScrollWithAyatAudioToggled(object sender, ToggledEventArgs e)
        {
            if (_IsPageLoaded)
            {
                try
                {
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ScrollWithAyatKey(), Convert.ToString(e.Value));
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, Convert.ToString(e.Value), Defaults.ActionSubType.ScrollWithAyatAudio);
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5379())); }
            }
        }
        /// <summary>
        /// Writes the switch value to the static Defaults.ReverseName, with no SetSettings call in
        /// this handler, and reports it under the SortOrder subtype.
        /// </summary>
        void OnSortOrderToggled(object sender, ToggledEventArgs e)
        {
            if (_IsPageLoaded)
            {
                try
                {
                    Defaults.ReverseName = e.Value;
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Settings, Convert.ToString(e.Value), Defaults.ActionSubType.SortOrder);
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5380())); }
            }
        }

        /// <summary>
        /// When resendSecondsLeft is zero or more, a Close message action carrying that count is
        /// reported before cleanup starts. A negative count skips the report.
        /// </summary>
        void OnPageDisappearing(object sender, EventArgs e)
        {
            try
            {
                if (resendSecondsLeft >= 0)
                {
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Message, null, Defaults.ActionSubType.Close, Convert.ToString(resendSecondsLeft));
                }
                // Cleanup is started whether or not the Close action was reported. Only exceptions
                // raised synchronously by this call reach the catch below.
                RunCleanupAsync();
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5381())); }
        }

        /// <summary>
        /// Keeps the latest vertical scroll offset in _myPreviousPosition. Any exception is
        /// swallowed without logging, so a failed update keeps the previous offset.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                _myPreviousPosition = e.ScrollY;
            }
            catch
            { }
        }

        #region Audio settings

        /// <summary>
        /// Raises sldrFontSize by one step of 1 and publishes the new value in
        /// Actions.PendingFontSize. No setting is written here.
        /// </summary>
        void IncreaseSliderValue(object sender, EventArgs e)
        {
            try
            {
                // Only moves when the full step still fits. With Maximum 40 and Value 39.5, the
                // check compares 40 >= 40.5, fails, and the value stays at 39.5 rather than being
                // clamped to 40.
                if ((sldrFontSize.Maximum) >= (sldrFontSize.Value + 1))
                {
                    sldrFontSize.Value += 1;
                    Actions.PendingFontSize = sldrFontSize.Value;
                }
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.IncreaseSliderMethodName())); }
        }

        /// <summary>
        /// Mirror of IncreaseSliderValue. With Minimum 10 and Value 10.5, the check compares 10
        /// &lt;= 9.5, fails, and the value is left unchanged.
        /// </summary>
        void DecreaseSliderValue(object sender, EventArgs e)
        {
            try
            {
                if ((sldrFontSize.Minimum) <= (sldrFontSize.Value - 1))
                {
                    sldrFontSize.Value -= 1;
                    Actions.PendingFontSize = sldrFontSize.Value;
                }
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.DecreaseSliderMethodName())); }
        }

        /// <summary>
        /// Turns the multi-reciter setting on when a reciter slot is enabled and the stored setting
        /// does not yet read as true. Passing false does nothing.
        /// </summary>
        void ApplySettingToggle(bool IsEnabled)
        {
            try
            {
                // The stored text is parsed with Convert.ToBoolean. Text that is not a Boolean
                // string throws FormatException, which is logged, and the switch is left as it
                // was.
                if (IsEnabled && !(Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.MultiReciterKey(), Localization.StringTable.GetString233()))))
                {
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.MultiReciterKey(), Localization.StringTable.GetString237());
                    // Setting IsToggled to true raises the switch's Toggled event only when its
                    // value actually changes, so whatever handler is attached runs inside this
                    // call.
                    swtheMultiReciter.IsToggled = true;
                }
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.MultiReciterKey())); }
        }

        /// <summary>
        /// Handles the switch for reciter slot 1. Turning it on ensures multi-reciter mode, records
        /// slot 1 in _MultiReciterType and fills its picker. Turning it off hides the picker and
        /// its paired control, resets the slot state and clears ReciterKey1.
        /// </summary>
        void OnPickerOneToggled(object sender, ToggledEventArgs e)
        {
            // While _IsToggling is true, the selection-changed handlers still store a new picker
            // value but skip reporting it. Selections made while the picker is being filled here
            // are therefore not logged as Changed.
            _IsToggling = true;
            if (_IsPageLoaded)
            {
                try
                {
                    if (e.Value)
                    {
                        ApplySettingToggle(true);
                        _MultiReciterType = 1;
                        // The picker's initial reciter comes from the StringEntry5382 setting,
                        // which OnPickerOneSelectionChanged also writes. When that setting is not
                        // stored, the default reciter code is derived from the localized
                        // DefaultReciterKey resource through GetRecitersCode.
                        PopulatePicker(pkrTranslationTrans1LangReciter, picTranslation1Trans1LangReciter, VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringEntry5382(), Defaults.GetRecitersCode(Utilities.GetResourceLng(Localization.StringTable.DefaultReciterKey(), Localization.StringTable.GetString18()))), true);
                    }
                    else
                    {
                        // The off path clears only ReciterKey1 and leaves the StringEntry5382
                        // value in place. Re-enabling the slot therefore starts from the last
                        // reciter chosen for it.
                        pkrTranslationTrans1LangReciter.IsVisible = false;
                        picTranslation1Trans1LangReciter.IsVisible = false;
                        SetStateAsync(1, false);
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ReciterKey1(), string.Empty);
                        // Re-applies the reading mode after the slot's reciter key has been
                        // emptied, so the change takes effect without reopening the page.
                        ApplyReadingMode();
                    }
                    // Runs on both the on and off paths, so the visibility of the sub-options
                    // always reflects the new switch value.
                    UpdateSubOptionsVisibility();
                    // The Toggled report sends the code of the picker's current selection together
                    // with the switch value.
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.GetString226(), Defaults.ActionSubType.Toggled, Defaults.GetRecitersCode(pkrTranslationTrans1LangReciter.SelectedItem.ToString()), Convert.ToString(e.Value));
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5383())); }
            }
            // This reset sits outside the try block, and the catch swallows errors, so the flag is
            // cleared even when the handler fails part-way.
            _IsToggling = false;
        }

        /// <summary>
        /// Same flow as OnPickerOneToggled for slot 2, using the StringEntry5384 and ReciterKey2
        /// keys and SetStateAsync(2, false).
        /// </summary>
        void OnPickerTwoToggled(object sender, ToggledEventArgs e)
        {
            _IsToggling = true;
            if (_IsPageLoaded)
            {
                try
                {
                    if (e.Value)
                    {
                        ApplySettingToggle(true);
                        _MultiReciterType = 2;
                        PopulatePicker(pkrTranslationTrans2LangReciter, picTranslation2Trans2LangReciter, VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringEntry5384(), Defaults.GetRecitersCode(Utilities.GetResourceLng(Localization.StringTable.DefaultReciterKey(), Localization.StringTable.GetString18()))), true);
                    }
                    else
                    {
                        pkrTranslationTrans2LangReciter.IsVisible = false;
                        picTranslation2Trans2LangReciter.IsVisible = false;
                        SetStateAsync(2, false);
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ReciterKey2(), string.Empty);
                        ApplyReadingMode();
                    }
                    UpdateSubOptionsVisibility();
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.SeparateReaderName2(), Defaults.ActionSubType.Toggled, Defaults.GetRecitersCode(pkrTranslationTrans2LangReciter.SelectedItem.ToString()), Convert.ToString(e.Value));
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5385())); }
            }
            _IsToggling = false;
        }

        /// <summary>
        /// Same flow as OnPickerOneToggled for slot 3, using the StringEntry5386 and ReciterKey3
        /// keys.
        /// </summary>
        void OnPickerThreeToggled(object sender, ToggledEventArgs e)
        {
            _IsToggling = true;
            if (_IsPageLoaded)
            {
                try
                {
                    if (e.Value)
                    {
                        ApplySettingToggle(true);
                        _MultiReciterType = 3;
                        PopulatePicker(pkrTranslationTrans3LangReciter, picTranslation3Trans3LangReciter, VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringEntry5386(), Defaults.GetRecitersCode(Utilities.GetResourceLng(Localization.StringTable.DefaultReciterKey(), Localization.StringTable.GetString18()))), true);
                    }
                    else
                    {
                        pkrTranslationTrans3LangReciter.IsVisible = false;
                        picTranslation3Trans3LangReciter.IsVisible = false;
                        SetStateAsync(3, false);
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ReciterKey3(), string.Empty);
                        ApplyReadingMode();
                    }
                    UpdateSubOptionsVisibility();
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.SeparateReaderName3(), Defaults.ActionSubType.Toggled, Defaults.GetRecitersCode(pkrTranslationTrans3LangReciter.SelectedItem.ToString()), Convert.ToString(e.Value));
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5387())); }
            }
            _IsToggling = false;
        }

        /// <summary>
        /// Same flow as OnPickerOneToggled for slot 4, using the StringEntry5388 and ReciterKey4
        /// keys.
        /// </summary>
        void OnPickerFourToggled(object sender, ToggledEventArgs e)
        {
            _IsToggling = true;
            if (_IsPageLoaded)
            {
                try
                {
                    if (e.Value)
                    {
                        ApplySettingToggle(true);
                        _MultiReciterType = 4;
                        PopulatePicker(pkrTranslationTrans4LangReciter, picTranslation4Trans4LangReciter, VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringEntry5388(), Defaults.GetRecitersCode(Utilities.GetResourceLng(Localization.StringTable.DefaultReciterKey(), Localization.StringTable.GetString18()))), true);
                    }
                    else
                    {
                        pkrTranslationTrans4LangReciter.IsVisible = false;
                        picTranslation4Trans4LangReciter.IsVisible = false;
                        SetStateAsync(4, false);
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ReciterKey4(), string.Empty);
                        ApplyReadingMode();
                    }
                    UpdateSubOptionsVisibility();
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.SeparateReaderName4(), Defaults.ActionSubType.Toggled, Defaults.GetRecitersCode(pkrTranslationTrans4LangReciter.SelectedItem.ToString()), Convert.ToString(e.Value));
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5389())); }
            }
            _IsToggling = false;
        }

        /// <summary>
        /// Same flow as OnPickerOneToggled for slot 5, using the StringEntry5390 and ReciterKey5
        /// keys.
        /// </summary>
        void OnPickerFiveToggled(object sender, ToggledEventArgs e)
        {
            _IsToggling = true;
            if (_IsPageLoaded)
            {
                try
                {
                    if (e.Value)
                    {
                        ApplySettingToggle(true);
                        _MultiReciterType = 5;
                        PopulatePicker(pkrTranslationTrans5LangReciter, picTranslation5Trans5LangReciter, VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringEntry5390(), Defaults.GetRecitersCode(Utilities.GetResourceLng(Localization.StringTable.DefaultReciterKey(), Localization.StringTable.GetString18()))), true);
                    }
                    else
                    {
                        pkrTranslationTrans5LangReciter.IsVisible = false;
                        picTranslation5Trans5LangReciter.IsVisible = false;
                        SetStateAsync(5, false);
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ReciterKey5(), string.Empty);
                        ApplyReadingMode();
                    }
                    UpdateSubOptionsVisibility();
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.SeparateReaderName5(), Defaults.ActionSubType.Toggled, Defaults.GetRecitersCode(pkrTranslationTrans5LangReciter.SelectedItem.ToString()), Convert.ToString(e.Value));
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5391())); }
            }
            _IsToggling = false;
        }

        /// <summary>
        /// Stores the reciter picked for slot 1 and reports the change unless a toggle or a theme
        /// change is in progress.
        /// </summary>
        void OnPickerOneSelectionChanged(object sender, EventArgs e)
        {
            if (_IsPageLoaded)
            {
                try
                {
                    // Both checks must pass; a cleared picker (index -1) or a null item skips
                    // storing, and only the visibility refresh below runs.
                    if (pkrTranslationTrans1LangReciter.SelectedIndex != -1 && pkrTranslationTrans1LangReciter.SelectedItem != null)
                    {
                        // The old code is read before either key is written, so the Changed report
                        // carries the previous and the new reciter codes. An empty string is sent
                        // when nothing was stored before.
                        string OldValue = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringEntry5382(), string.Empty);
                        string NewValue = Defaults.GetRecitersCode(Convert.ToString(pkrTranslationTrans1LangReciter.SelectedItem));
                        // Selection changes raised during OnPickerOneToggled or while
                        // IsThemeChanging is set are stored but not reported.
                        if (!_IsToggling && !IsThemeChanging)
                        {
                            Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.GetString226(), Defaults.ActionSubType.Changed, NewValue, OldValue);
                        }
                        // Both keys receive the same code. ReciterKey1 is the one cleared when the
                        // slot is switched off, while StringEntry5382 keeps the choice for the
                        // next time the slot is enabled.
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ReciterKey1(), NewValue);
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.StringEntry5382(), NewValue);
                        ApplyReadingMode();
                    }
                    // Hides the picker and shows it again on every selection change, even when
                    // nothing was stored, so it always ends up visible after this handler.
                    pkrTranslationTrans1LangReciter.IsVisible = false;
                    pkrTranslationTrans1LangReciter.IsVisible = true;
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5392())); }
            }
        }

        /// <summary>
        /// Same flow as OnPickerOneSelectionChanged for slot 2, writing ReciterKey2 and
        /// StringEntry5384.
        /// </summary>
        void OnPickerTwoSelectionChanged(object sender, EventArgs e)
        {
            if (_IsPageLoaded)
            {
                try
                {
                    if (pkrTranslationTrans2LangReciter.SelectedIndex != -1 && pkrTranslationTrans2LangReciter.SelectedItem != null)
                    {
                        string OldValue = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringEntry5384(), string.Empty);
                        string NewValue = Defaults.GetRecitersCode(Convert.ToString(pkrTranslationTrans2LangReciter.SelectedItem));
                        if (!_IsToggling && !IsThemeChanging)
                        {
                            Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.SeparateReaderName2(), Defaults.ActionSubType.Changed, NewValue, OldValue);
                        }
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ReciterKey2(), NewValue);
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.StringEntry5384(), NewValue);
                        ApplyReadingMode();
                    }
                    pkrTranslationTrans2LangReciter.IsVisible = false;
                    pkrTranslationTrans2LangReciter.IsVisible = true;
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5393())); }
            }
        }

        /// <summary>
        /// Same flow as OnPickerOneSelectionChanged for slot 3, writing ReciterKey3 and
        /// StringEntry5386.
        /// </summary>
        void OnPickerThreeSelectionChanged(object sender, EventArgs e)
        {
            if (_IsPageLoaded)
            {
                try
                {
                    if (pkrTranslationTrans3LangReciter.SelectedIndex != -1 && pkrTranslationTrans3LangReciter.SelectedItem != null)
                    {
                        string OldValue = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringEntry5386(), string.Empty);
                        string NewValue = Defaults.GetRecitersCode(Convert.ToString(pkrTranslationTrans3LangReciter.SelectedItem));
                        if (!_IsToggling && !IsThemeChanging)
                        {
                            Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.SeparateReaderName3(), Defaults.ActionSubType.Changed, NewValue, OldValue);
                        }
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ReciterKey3(), NewValue);
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.StringEntry5386(), NewValue);
                        ApplyReadingMode();
                    }
                    pkrTranslationTrans3LangReciter.IsVisible = false;
                    pkrTranslationTrans3LangReciter.IsVisible = true;
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5394())); }
            }
        }

        /// <summary>
        /// Same flow as OnPickerOneSelectionChanged for slot 4, writing ReciterKey4 and
        /// StringEntry5388.
        /// </summary>
        void OnPickerFourSelectionChanged(object sender, EventArgs e)
        {
            if (_IsPageLoaded)
            {
                try
                {
                    if (pkrTranslationTrans4LangReciter.SelectedIndex != -1 && pkrTranslationTrans4LangReciter.SelectedItem != null)
                    {
                        string OldValue = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringEntry5388(), string.Empty);
                        string NewValue = Defaults.GetRecitersCode(Convert.ToString(pkrTranslationTrans4LangReciter.SelectedItem));
                        if (!_IsToggling && !IsThemeChanging)
                        {
                            Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.SeparateReaderName4(), Defaults.ActionSubType.Changed, NewValue, OldValue);
                        }
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ReciterKey4(), NewValue);
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.StringEntry5388(), NewValue);
                        ApplyReadingMode();
                    }
                    pkrTranslationTrans4LangReciter.IsVisible = false;
                    pkrTranslationTrans4LangReciter.IsVisible = true;
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5395())); }
            }
        }

        /// <summary>
        /// Same flow as OnPickerOneSelectionChanged for slot 5, writing ReciterKey5 and
        /// StringEntry5390.
        /// </summary>
        void OnPickerFiveSelectionChanged(object sender, EventArgs e)
        {
            if (_IsPageLoaded)
            {
                try
                {
                    if (pkrTranslationTrans5LangReciter.SelectedIndex != -1 && pkrTranslationTrans5LangReciter.SelectedItem != null)
                    {
                        string OldValue = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.StringEntry5390(), string.Empty);
                        string NewValue = Defaults.GetRecitersCode(Convert.ToString(pkrTranslationTrans5LangReciter.SelectedItem));
                        if (!_IsToggling && !IsThemeChanging)
                        {
                            Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.SeparateReaderName5(), Defaults.ActionSubType.Changed, NewValue, OldValue);
                        }
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.ReciterKey5(), NewValue);
                        VelraVan.Code.Utilities.SetSettings(Localization.StringTable.StringEntry5390(), NewValue);
                        ApplyReadingMode();
                    }
                    pkrTranslationTrans5LangReciter.IsVisible = false;
                    pkrTranslationTrans5LangReciter.IsVisible = true;
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5396())); }
            }
        }

        /// <summary>
        /// Snaps the new value to the nearest multiple of _LyricsStepSize and uses it as the font
        /// size of the two preview labels. It also shows the value as text, publishes it and stores
        /// it under FontSizeTranslationKey.
        /// </summary>
        void OnFontSizeChanged2(object sender, ValueChangedEventArgs e)
        {

            if (_IsPageLoaded)
            {
                try
                {
                    // Math.Round rounds halves to the even number. With a step of 2, 17.3 gives
                    // 8.65, which rounds to 9 and becomes 18. A value of 17 gives 8.5, which
                    // rounds to 8 and becomes 16.
                    double proscriba = Math.Round(e.NewValue / _LyricsStepSize);
                    // Writing the snapped value back changes the slider only when it differs from
                    // the current one. A value already on a step is left as it is.
                    sldrLyricsVolume.Value = proscriba * _LyricsStepSize;
                    lblVoluemValue.FontSize = sldrLyricsVolume.Value;
                    lblVoluemPreValue.FontSize = sldrLyricsVolume.Value;
                    lblPrevImage.Text = sldrLyricsVolume.Value.ToString();
                    Actions.PendingFontSizeTranslation = sldrLyricsVolume.Value;
                    // The value is stored with double.ToString, which uses the current culture's
                    // number format.
                    VelraVan.Code.Utilities.SetSettings(Localization.StringTable.FontSizeTranslationKey(), sldrLyricsVolume.Value.ToString());
                }
                catch (Exception ex)
                { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5397())); }
            }
        }

        /// <summary>
        /// Raises sldrLyricsVolume by 1 only when the full step fits under Maximum, then publishes
        /// the value. Storing is left to whatever ValueChanged handler the slider has.
        /// </summary>
        void IncreaseFontSize(object sender, EventArgs e)
        {
            try
            {
                // With Maximum 30 and Value 29.5, the check compares 30 >= 30.5, fails, and the
                // slider does not move.
                if ((sldrLyricsVolume.Maximum) >= (sldrLyricsVolume.Value + 1))
                {
                    sldrLyricsVolume.Value += 1;
                    Actions.PendingFontSizeTranslation = sldrLyricsVolume.Value;
                }
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5399())); }
        }

        /// <summary>
        /// Mirror of IncreaseFontSize. It lowers the slider by 1 only when the result stays at or
        /// above Minimum.
        /// </summary>
        void DecreaseFontSize(object sender, EventArgs e)
        {
            try
            {
                if ((sldrLyricsVolume.Minimum) <= (sldrLyricsVolume.Value - 1))
                {
                    sldrLyricsVolume.Value -= 1;
                    Actions.PendingFontSizeTranslation = sldrLyricsVolume.Value;
                }
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5398())); }
        }

        #endregion

        /// <summary>
        /// Chooses between closing with and without animation based only on whether a sender is
        /// given. A direct call with a null sender closes without animation.
        /// </summary>
        void OnToggleStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender == null)
                {
                    CloseAndSetState(false);
                }
                else
                {
                    CloseAndSetState(true);
                }
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5400())); }
        }

        /// <summary>
        /// Reports a Close translation action with the remaining count when retrySecondsLeft is
        /// zero or more, then resets the state with the given animate flag.
        /// </summary>
        void CloseAndSetState(bool animate)
        {
            try
            {
                if (retrySecondsLeft >= 0)
                {
                    Actions.SAction(Defaults.Screen.Settings, Defaults.ActionType.Translation, Localization.StringTable.CloseStateName(), Defaults.ActionSubType.Close, Convert.ToString(retrySecondsLeft));
                }
                // Passes -1 as the slot number, unlike the reciter toggles, which pass their slot
                // numbers 1 to 5.
                SetStateAsync(-1, animate);
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5401())); }
        }

        /// <summary>
        /// Starts page initialization. Only exceptions raised synchronously by the call are caught
        /// and logged here.
        /// </summary>
        void OnInitialized(object sender, EventArgs e)
        {
            try
            {
                InitializeAsync();
            }
            catch (Exception ex)
            { Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5402())); }
        }

        /// <summary>
        /// The _IsMenuLoading flag acts as a gate, so repeated events start BackupAsync at most
        /// once while the flag stays set. On success this method leaves the flag set, so later
        /// calls return without effect.
        /// </summary>
        void OnLoadingStarted(object sender, EventArgs e)
        {
            try
            {
                if (!_IsMenuLoading)
                {
                    _IsMenuLoading = true;
                    // Marks the theme as changed and shows the loading indicator before
                    // BackupAsync is queued, so the indicator is visible while the queued work
                    // waits to run.
                    _IsThemeChanged = true;
                    actLoading.IsVisible = actLoading.IsRunning = true;
                    // BackupAsync is queued to run later on the main thread rather than called
                    // here, so this handler returns before that work starts.
                    Device.BeginInvokeOnMainThread(BackupAsync);
                }
            }
            catch (Exception ex)
            {
                // When scheduling fails, the gate and the indicator are reset so that a later
                // event can try again. _IsThemeChanged stays true.
                _IsMenuLoading = false;
                actLoading.IsVisible = actLoading.IsRunning = false;
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.StringEntry5403()));
            }
        }
    }
}
