/*
 * Implements the Hijri calendar page's handlers for picking a month, choosing a date adjustment
 * and reacting to calendar month changes. Each handler logs an action comparing the new value with
 * the current `selectedDate` before overwriting it, then calls `RenderMonth` to redraw. Two
 * handlers may then scroll `CalendarScroll` back to `MonthStack`, if a stored boolean setting
 * allows it. `UpdateAdjustmentNotice` reads the same adjustment setting that `OnItemTapped`
 * writes. Every handler catches its own exceptions and passes them to `Utilities.WriteLog`, so
 * failures are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.UI
{
    public partial class HijriCalendar : BasePage
    {
        #region Methods

        #region Show or Hide

        /// <summary>
        /// Show or Hide
        /// </summary>
        private void UpdateAdjustmentNotice()
        {
            try
            {
                // The notice is shown only when the stored adjustment setting differs from its
                // default value, which is also the fallback used when nothing is stored. This is
                // the setting that `OnItemTapped` overwrites.
                if (VelraVan.Code.Utilities.GetSettings(Localization.StringTable.afr(), Localization.StringTable.RD()) != Localization.StringTable.RD())
                {
                    AdjustmentNotice.IsVisible = true;
                }
                else
                {
                    AdjustmentNotice.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.aUx()), Localization.StringTable.aAf());
            }
        }

        #endregion

        #region Change Year

        /// <summary>
        /// Change Year
        /// </summary>
        private async void OnDateSelectedAsync(object sender, EventArgs eventArgs)
        {
            try
            {
                // The list is ordered for the popup: the current month first, then the rest of
                // this year, then last year, next year, and finally every other year from 1901 to
                // 2075. For example, in May 2024 there are 1 + 11 + 12 + 12 + 172×12 = 2100
                // entries.
                List<KeyValueDisplay> keyValueDisplays = new List<KeyValueDisplay>();
                DateTime dateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

                // The key is null. `Value` holds the date formatted with a string-table pattern,
                // which is parsed back with that same pattern after selection. The display text
                // joins an English-culture rendering and an Arabic-culture rendering with a
                // separator.
                keyValueDisplays.Add(new KeyValueDisplay(null, dateTime.ToString(Localization.StringTable.aUV()), $"{dateTime.ToString(Localization.StringTable.GetText6247(), Defaults.CultureInfoEn)}{Localization.StringTable.GetString28()}{dateTime.ToString(Localization.StringTable.aUW(), Defaults.CultureInfoAr)}"));

                for (int i = 1; i < 13; i++)
                {
                    // The current month was already added first, so it is skipped here to avoid a
                    // duplicate.
                    if (i != DateTime.Now.Month)
                    {
                        dateTime = new DateTime(DateTime.Now.Year, i, 1);

                        keyValueDisplays.Add(new KeyValueDisplay(null, dateTime.ToString(Localization.StringTable.aUV()), $"{dateTime.ToString(Localization.StringTable.GetText6247(), Defaults.CultureInfoEn)}{Localization.StringTable.GetString28()}{dateTime.ToString(Localization.StringTable.aUW(), Defaults.CultureInfoAr)}"));
                    }
                }

                for (int i = 1; i < 13; i++)
                {
                    dateTime = new DateTime(DateTime.Now.Year - 1, i, 1);

                    keyValueDisplays.Add(new KeyValueDisplay(null, dateTime.ToString(Localization.StringTable.aUV()), $"{dateTime.ToString(Localization.StringTable.GetText6247(), Defaults.CultureInfoEn)}{Localization.StringTable.GetString28()}{dateTime.ToString(Localization.StringTable.aUW(), Defaults.CultureInfoAr)}"));
                }

                for (int i = 1; i < 13; i++)
                {
                    dateTime = new DateTime(DateTime.Now.Year + 1, i, 1);

                    keyValueDisplays.Add(new KeyValueDisplay(null, dateTime.ToString(Localization.StringTable.aUV()), $"{dateTime.ToString(Localization.StringTable.GetText6247(), Defaults.CultureInfoEn)}{Localization.StringTable.GetString28()}{dateTime.ToString(Localization.StringTable.aUW(), Defaults.CultureInfoAr)}"));
                }

                for (int i = 1901; i < 2076; i++)
                {
                    // These three years were added above, so they are skipped here. If a year
                    // falls outside 1901–2075, it simply does not appear in this loop.
                    if (i != DateTime.Now.Year && i != DateTime.Now.Year + 1 && i != DateTime.Now.Year - 1)
                    {
                        for (int d = 1; d < 13; d++)
                        {
                            dateTime = new DateTime(i, d, 1);

                            keyValueDisplays.Add(new KeyValueDisplay(null, dateTime.ToString(Localization.StringTable.aUV()), $"{dateTime.ToString(Localization.StringTable.GetText6247(), Defaults.CultureInfoEn)}{Localization.StringTable.GetString28()}{dateTime.ToString(Localization.StringTable.aUW(), Defaults.CultureInfoAr)}"));
                        }
                    }
                }

                if (keyValueDisplays != null && keyValueDisplays.Count > 0)
                {
                    SearchPopup searchPopup = new SearchPopup(keyValueDisplays, Defaults.EnmSearchType.MonthYear, Utilities.GetResourceLng(Localization.StringTable.tD(), Localization.StringTable.GetString18()), Defaults.Screen.HijriCalendar);

                    if (searchPopup != null)
                    {
                        // Pushing the popup returns once it is shown. The selection arrives later
                        // through `PopupClosedTask`.
                        await Utilities.PushPopupAsync(searchPopup);

                        KeyValueDisplay keyValueDisplay = Utilities.OrDefaultKeyValue(await searchPopup.PopupClosedTask);

                        // A null result or an empty `Value` means nothing was picked, so the page
                        // is left unchanged.
                        if (keyValueDisplay != null && !string.IsNullOrEmpty(keyValueDisplay.Value))
                        {
                            // `Convert.ToDateTime` parses with the current culture. If that
                            // throws, the outer catch logs the error and the selection is dropped.
                            DateTime dateTime1 = Convert.ToDateTime(keyValueDisplay.Value);

                            try
                            {
                                // When the value matches the list's format under the invariant
                                // culture, this exact parse replaces the culture-based result. A
                                // failure here keeps the earlier value.
                                if (DateTime.TryParseExact(keyValueDisplay.Value, Localization.StringTable.aUV(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime parsedDate))
                                {
                                    dateTime1 = parsedDate;
                                }
                            }
                            catch
                            {
                            }

                            // The action is logged before `selectedDate` is overwritten, so the
                            // old date is recorded as the previous value.
                            Actions.SAction(Defaults.Screen.HijriCalendar, Defaults.ActionType.Calendar, BuildActionInfo(), Defaults.ActionSubType.Tapped, dateTime1.ToString(Localization.StringTable.afK()), selectedDate.ToString(Localization.StringTable.afK()));

                            selectedDate = dateTime1;

                            RenderMonth(dateTime1);

                            // This animation call is not awaited, so the handler finishes without
                            // waiting for it.
                            Utilities.AnimateViewAsync(SelectedDateLabel, 50, 6);
                        }

                        searchPopup = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetText6248()));
            }
        }

        #endregion

        #region Chooses

        #region Tapped

        /// <summary>
        /// Chooses / Tapped
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="iItemTappedEventArgs"></param>
        private async void OnItemTapped(object sender, ItemTappedEventArgs iItemTappedEventArgs)
        {
            try
            {
                // If the tapped item is not a `Choices`, `choices` is null, the `TitleKey` access
                // below throws, and the catch logs it.
                Models.Choices choices = iItemTappedEventArgs.Item as Models.Choices;

                // The previous adjustment value is read before it is overwritten, so it can be
                // logged alongside the new key. If nothing is stored, it defaults to an empty
                // string.
                string value = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.afr(), string.Empty);

                VelraVan.Code.Utilities.SetSettings(Localization.StringTable.afr(), choices.TitleKey);

                Actions.SAction(Defaults.Screen.HijriCalendar, Defaults.ActionType.Settings, BuildActionInfo(), Defaults.ActionSubType.HijriDateAdjustment, choices.TitleKey, value);

                // The current month is redrawn with `selectedDate`, so the new adjustment takes
                // effect without changing the date.
                RenderMonth(selectedDate);

                // Scrolling depends on a stored setting that `Convert.ToBoolean` must be able to
                // parse. A value that is not a valid boolean throws, and the catch logs it.
                if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetText6249(), Localization.StringTable.GetString237())))
                {
                    await CalendarScroll.ScrollToAsync(MonthStack, ScrollToPosition.Start, true);
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetText6250()));
            }
        }

        #endregion

        #endregion

        #region Calendar

        #region Changed

        /// <summary>
        /// Calendar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="iMonthChangedEventArgs"></param>
        private async void OnMonthChanged(object sender, Syncfusion.SfCalendar.XForms.MonthChangedEventArgs iMonthChangedEventArgs)
        {
            try
            {
                // Month changes are ignored until `isReady` is true.
                if (isReady)
                {
                    if (sender is Syncfusion.SfCalendar.XForms.SfCalendar calendarView)
                    {
                        // The view is switched to a year view showing dates, and the selection is
                        // moved to the month the calendar reports as current.
                        calendarView.ViewMode = Syncfusion.SfCalendar.XForms.ViewMode.YearView;
                        calendarView.YearViewMode = Syncfusion.SfCalendar.XForms.YearViewMode.Date;
                        calendarView.SelectedDate = iMonthChangedEventArgs.CurrentValue;

                        // `current` is read back from the calendar's `SelectedDate`, which was
                        // just set from the event arguments.
                        DateTime current = Convert.ToDateTime(calendarView.SelectedDate);

                        // Both dates are logged in English and Arabic cultures. `selectedDate`
                        // still holds the previous date at this point.
                        Actions.SAction(Defaults.Screen.HijriCalendar, Defaults.ActionType.Calendar, BuildActionInfo(), Defaults.ActionSubType.Changed, $"{Localization.StringTable.GetText6251()}{current.ToString(Localization.StringTable.afK(), Defaults.CultureInfoEn)}{Localization.StringTable.GetText6252()}{current.ToString(Localization.StringTable.afK(), Defaults.CultureInfoAr)}", $"{Localization.StringTable.GetText6253()}{selectedDate.ToString(Localization.StringTable.afK(), Defaults.CultureInfoEn)}{Localization.StringTable.GetText6254()}{selectedDate.ToString(Localization.StringTable.afK(), Defaults.CultureInfoAr)}");

                        // After this line, `selectedDate` matches `current`, so later handlers
                        // such as `OnItemTapped` redraw this month.
                        selectedDate = Convert.ToDateTime(calendarView.SelectedDate);

                        RenderMonth(current);

                        // This is the same scroll setting that `OnItemTapped` checks, and a stored
                        // value that cannot be parsed is handled the same way.
                        if (Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetText6249(), Localization.StringTable.GetString237())))
                        {
                            await CalendarScroll.ScrollToAsync(MonthStack, ScrollToPosition.Start, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetText6255()));
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
