using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using NorraTro.Peace.Controls;
using NorraTro.Peace.UI;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    // Members of Utilities that the pages call: images, fonts, measured sizes, the permission helper instance,
    // and the short context strings that go with the logged actions.
    public partial class Utilities
    {
        // ---- the instance that holds the permission requests and their events ----
        public event PermissionHandlerLocation OnPermissionLocation;
        public event PermissionHandlerStorage OnPermissionStorage;

        public static Utilities GetInstance()
        {
            lock (syncRoot)
                return instance ?? (instance = new Utilities());
        }

        public static Utilities A() => GetInstance();
        public static Utilities MyPermissions() => GetInstance();
        public static Utilities GetPermissionStorage() => GetInstance();

        internal void RaisePermissionLocation(bool hasPermission) => OnPermissionLocation?.Invoke(hasPermission);
        internal void RaisePermissionStorage(bool hasPermission) => OnPermissionStorage?.Invoke(hasPermission);

        // ---- analytics: an event named by the action, with the screen ----
        public class Analytics
        {
            public void AnalyticsInAction(Defaults.ActionSubType subType, Defaults.Screen screen)
            {
                LogEvent(subType.ToString(), nameof(Defaults.Screen), screen.ToString());
            }
        }

        private static readonly Analytics analytics = new Analytics();

        public static Analytics GetAnalytics() => analytics;

        // ---- images ----
        private static void SetImageOf(object view, string source)
        {
            switch (view)
            {
                case ImageButtonCustom custom: SetImg(custom, source); break;
                case ImageButton imageButton: SetImg(imageButton, source); break;
                case Image image: SetImg(image, source); break;
                case Button button: button.ImageSource = source; break;
                case Label label: label.Text = source; break;
            }
        }

        public static void SetImageSource(object view, string source) => SetImageOf(view, source);
        public static void SetImageResource(object view, string source) => SetImageOf(view, source);
        public static void SetSource(object view, string source) => SetImageOf(view, source);
        public static void ChangeImgSrc(object view, string source) => SetImageOf(view, source);
        public static void DisplayImage(object view, string source) => SetImageOf(view, source);
        public static void SafeSetImgBtnSource(object view, string source) => SetImageOf(view, source);
        public static void FillAutoSizeImage(object view, string source) => SetImageOf(view, source);
        public static void SetAudioIcon(object view, string source) => SetImageOf(view, source);
        public static void BreatheImgBtnTh(object view, string source) => SetImageOf(view, source);
        public static void SetImageFont(object view, string source) => SetImageOf(view, source);
        public static void LoadImageFont(object view, string source) => SetImageOf(view, source);

        // Sets the image again (after a change of theme its file may be another).
        public static void ChangeImgSrc(object view)
        {
            switch (view)
            {
                case ImageButton imageButton when imageButton.Source is FileImageSource file: imageButton.Source = file.File; break;
                case Image image when image.Source is FileImageSource file: image.Source = file.File; break;
            }
        }

        // Shows a view that was hidden while the page was locked.
        public static void A(VisualElement view)
        {
            if (view != null)
                view.IsVisible = true;
        }

        // Sets a view's image (A(view, resource) as some pages call SetImageSource).
        public static void A(VisualElement view, string source) => SetImageOf(view, source);

        // A text with a number in it.
        public static string GetResourceLng(string key, int value) => string.Format(GetResourceLng(key), value);

        // The title of the search popups.
        public static string GetResourceLng() => GetResourceLng(nameof(Defaults.Screen.Search));

        public static void SetText(object view, string text)
        {
            switch (view)
            {
                case Button button: button.Text = text; break;
                case Label label: label.Text = text; break;
                default: SetImageOf(view, text); break;
            }
        }

        public static void ApplyButtonTheme(View button)
        {
            if (button != null)
                button.BackgroundColor = Color.Transparent;
        }

        // Tab icons of the tab order popup (dark or light variant).
        private static string TabIcon(string name, bool dark) => "tab_" + name + (dark ? "_dark" : string.Empty) + ".png";
        public static string GetTabIconChapters(bool dark) => TabIcon("chapters", dark);
        public static string GetTabIconOrder(bool dark) => TabIcon("order", dark);
        public static string GetTabIconPages(bool dark) => TabIcon("pages", dark);
        public static string GetTabIconReaders(bool dark) => TabIcon("readers", dark);
        public static string GetTabIconSearch(bool dark) => TabIcon("search", dark);
        public static string GetTabIconNavigate(bool dark) => TabIcon("navigate", dark);
        public static string GetTabIconTopics(bool dark) => TabIcon("topics", dark);
        public static string GetTabIconLibrary(bool dark) => TabIcon("library", dark);
        public static string GetTabIconMore(bool dark) => TabIcon("more", dark);

        // The tab order in force (each tab's place, in the popup's row order), as the popup shows it and its actions log it.
        public static string GetTabsOrderDescription()
        {
            return GetResourceLng("TabOrderDescription") + ": " + string.Join(",", Defaults.TabIds.SettingsTabChaptersOrder, Defaults.TabIds.SettingsTabBaseOrder,
                Defaults.TabIds.SettingsTabPagesOrder, Defaults.TabIds.SettingsTabReadersOrder, Defaults.TabIds.SettingsTabSearchOrder, Defaults.TabIds.SettingsTabNavigateOrder,
                Defaults.TabIds.SettingsTabTafseerOrder, Defaults.TabIds.SettingsTabFiqhOrder, Defaults.TabIds.SettingsTabMoreOrder);
        }

        // ---- fonts ----
        // The font choice kept in the settings, and the font family of a font choice.
        public static string GetFontTag()
        {
            return VelraVan.Code.Utilities.GetSettings(Defaults.SettingKey.FontFamily, Defaults.ChoiceTitleKey.FontHafs);
        }

        public static string GetFontTag(string fontChoice)
        {
            return GetFont(fontChoice);
        }

        public static string GetFont(string fontChoice)
        {
            switch (fontChoice)
            {
                case Defaults.ChoiceTitleKey.FontNaskh: return "Naskh";
                case Defaults.ChoiceTitleKey.FontNaskhB: return "NaskhB";
                case Defaults.ChoiceTitleKey.FontNoor: return "Noor";
                case Defaults.ChoiceTitleKey.FontKufi: return "Kufi";
                case Defaults.ChoiceTitleKey.FontHira: return "Hira";
                case Defaults.ChoiceTitleKey.FontDigitalKhatt: return "DigitalKhatt";
                case Defaults.ChoiceTitleKey.FontAmiriQuran: return "AmiriQuran";
                case Defaults.ChoiceTitleKey.FontAmiriQuranColor: return "AmiriQuranColored";
                case Defaults.ChoiceTitleKey.FontSystem: return string.Empty;
                default: return "Hafs";
            }
        }

        // ---- measured changes: (changed, new value, what changed) for a view's size, scroll, or value ----
        private static (bool, double, string) MeasureChange(object sender, double previous)
        {
            double value;
            string what;
            switch (sender)
            {
                case ScrollView scroll: value = scroll.ScrollY; what = nameof(ScrollView.ScrollY); break;
                case Slider slider: value = slider.Value; what = nameof(Slider.Value); break;
                case Stepper stepper: value = stepper.Value; what = nameof(Stepper.Value); break;
                case VisualElement element: value = element.Height; what = nameof(VisualElement.Height); break;
                default:
                    var property = sender?.GetType().GetProperty("Value");
                    if (property == null)
                        return (false, previous, string.Empty);
                    value = Convert.ToDouble(property.GetValue(sender), CultureInfo.InvariantCulture);
                    what = "Value";
                    break;
            }
            bool changed = value >= 0 && Math.Abs(value - previous) > 0.5;
            return (changed, changed ? value : previous, changed ? what + ": " + previous.ToString(CultureInfo.InvariantCulture) + " -> " + value.ToString(CultureInfo.InvariantCulture) : string.Empty);
        }

        public static (bool, double, string) A(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) ApplyZoom(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) ApplyPendingValue(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool IsForward, double NewPlayTapper, string BtnName) BtnFastForwardBackwardTap(object sender, double previous)
        {
            var (changed, value, _) = MeasureChange(sender, previous);
            return (changed && value > previous, value, (sender as Element)?.StyleId ?? string.Empty);
        }
        public static (bool, double, string) GetSwipeLRChange(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) GetWheelValue(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) InvokeScrollTopEvent(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) IsBusy(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) PopupTouchY(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) ScrollToHeaderLvc(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) SetHeaderBackgroundText(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) SetLabelFontSize(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) JuzListLoader_OnSizeChanged(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) SizeChanged(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) TryGetGaugeValue(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) CopyProperties(object sender, double previous) => MeasureChange(sender, previous);
        public static (bool, double, string) GetHeightZero(object sender, double previous) => MeasureChange(sender, previous);

        // ---- navigation ----
        // Opens the web configuration page (url) of the app; false when there is none.
        private static async Task<bool> A(string title, string url, System.Collections.Generic.List<string> allowedHosts)
        {
            if (string.IsNullOrEmpty(url))
                return false;
            await Xamarin.Essentials.Launcher.OpenAsync(new Uri(url));
            return true;
        }

        public static async Task PopAllPagesAsync(INavigation navigation)
        {
            try
            {
                if (navigation != null && navigation.NavigationStack.Count > 1)
                    await navigation.PopToRootAsync();
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // Shows the screen's page (the share page, opened from the screen): the popups shown over it close first.
        public static async Task ShowScreenAsync(Defaults.Screen screen, bool animated)
        {
            try
            {
                foreach (var popup in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Reverse().ToList())
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(popup, animated);
                var navigation = Application.Current?.MainPage?.Navigation;
                if (navigation != null)
                    await NavigateToScreenAsync(screen, navigation);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // The popup's contact (MarketPopup): the popups shown close, then the contact link opens.
        public static async Task CloseToast(string link, bool animated)
        {
            try
            {
                foreach (var popup in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Reverse().ToList())
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(popup, animated);
                await OpenBrowser(link, animated);
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // The page on screen (the selected tab of the main tabbed page) and its header image.
        public static (BasePage page, Image image) GetRootPage()
        {
            Page page = Application.Current?.MainPage;
            while (true)
            {
                if (page is NavigationPage navigationPage && navigationPage.CurrentPage != null)
                    page = navigationPage.CurrentPage;
                else if (page is TabbedPage tabbedPage && tabbedPage.CurrentPage != null)
                    page = tabbedPage.CurrentPage;
                else
                    break;
            }
            return (page as BasePage, null);
        }

        // ---- notifications ----
        // The notification permission as the settings keep it; "Granted" when notifications are allowed.
        public static string GetNotificationsStatus(out string status)
        {
            bool allowed = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Defaults.SettingsNotificationsIsAllow, true.ToString()));
            status = allowed ? Defaults.EnmPermissionStatus.Granted.ToString() : "Denied";
            return status;
        }

        // Asks the user to allow notifications; the answer is kept as the setting.
        public static async Task<bool> NotificationsPopup()
        {
            bool allow = false;
            try
            {
                var page = Application.Current?.MainPage;
                if (page != null)
                    allow = await page.DisplayAlert(GetResourceLng("Notifications"), GetResourceLng("NotificationsAllowQuestion"), GetResourceLng("Yes"), GetResourceLng("No"));
                VelraVan.Code.Utilities.SetSettings(Defaults.SettingsNotificationsIsAllow, allow.ToString());
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
            return allow;
        }

        // Subscribes to the push topics when notifications are allowed, else unsubscribes from all.
        public static void handlePushNotifications(BasePage page, Image image)
        {
            try
            {
                bool allowed = Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Defaults.SettingsNotificationsIsAllow, true.ToString()));
                var push = Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current;
                if (allowed)
                    push.Subscribe(Defaults.ADDITIONALTOPICNAMES.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                else
                    push.UnsubscribeAll();
                if (image != null)
                    image.Opacity = allowed ? 1 : 0.5;
            }
            catch (Exception ex)
            {
                WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod());
            }
        }

        // Keeps the time (hour and minute) of the last change of the notification settings.
        public static void SetHourMinute()
        {
            VelraVan.Code.Utilities.SetSettings(Defaults.SettingsReminderDaysSelected, DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture));
        }

        // ---- rating: opens the store page (the app or the web page) and logs it ----
        public static async Task LogActionAsync(Defaults.Screen screen, string appLink, string webLink, string packageName, Defaults.EnmRateType rateType, Defaults.ActionSubType subType)
        {
            Actions.SAction(screen, Defaults.ActionType.NavigationOut, packageName, subType, rateType.ToString(), appLink);
            if (!await OpenBrowser(appLink))
                await OpenBrowser(webLink);
        }

        // ---- search sorting kept for the next search ----
        public static void SaveLocaleSorting()
        {
            VelraVan.Code.Utilities.SetSettings(Constants.Setting_Language, Defaults.CurrentAppLangPrimary);
        }

        // ---- context strings logged with the actions ----
        public static string GetTimeStamp() => DateTime.UtcNow.ToString(Defaults.DateTimeFormat, CultureInfo.InvariantCulture);
        public static string Get_Calture() => CultureInfo.CurrentCulture.Name;
        public static string GetLanguageCode() => Defaults.CurrentAppLangPrimary;
        public static string GetLanguageCodes() => Defaults.CurrentAppLangPrimary + "," + Defaults.HadithLanguage;
        public static string GetCheckInStatus() => VelraVan.Code.Utilities.GetSettings(Defaults.CalculationMethodsKey, Defaults.DefaultCalculationMethod) + "|" + VelraVan.Code.Utilities.GetSettings(Defaults.JuristicKey, Defaults.DefaultJuristic);
        public static string GetLatitude() => VelraVan.Code.Utilities.GetSettings(Constants.appCurrentLatitude, Constants.appDefault);
        public static string GetLongitude() => VelraVan.Code.Utilities.GetSettings(Constants.appCurrentLongitude, Constants.appDefault);
        public static string GetDeviceInfo() => Xamarin.Essentials.DeviceInfo.Model + " " + Xamarin.Essentials.DeviceInfo.VersionString;
        public static string GetDeviceDetails() => GetDeviceInfo() + " " + GetDeviceMetricsWidth() + "x" + GetDeviceMetricsHeight();
        public static string GetDeviceMetricsWidth() => Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Width.ToString(CultureInfo.InvariantCulture);
        public static string GetDeviceMetricsHeight() => Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Height.ToString(CultureInfo.InvariantCulture);
        public static string GetAbi() => System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString();
        public static string GetMacAdd() => string.Empty;
        public static string GetIp() => string.Empty;
        public static string GetPublicIpAddress() => string.Empty;
        public static string GetConnectivityInfo() => Xamarin.Essentials.Connectivity.NetworkAccess.ToString();
        public static string GetDbInfo() => "Content " + Defaults.ContentDbVersion + "|Translation " + Defaults.TranslationDbVersion + "|Hadith " + Defaults.HadithDbVersion + "|User " + Defaults.UserDbVersion;
        public static string GetTranslatedLangReqVersion() => Defaults.TranslationDbVersion;
        public static string GetTransliterationOption() => VelraVan.Code.Utilities.GetSettings(Defaults.SettingKey.TextFamily, Defaults.ChoiceTitleKey.TextUthmani);
        public static string GetCurrentState() => GetActivePageName() + "|" + GetConnectivityInfo();
        public static string GetAnalyticsContext() => GetActivePageName() + "|" + GetLanguageCode();
        public static string GetActivePageName() => GetRootPage().page?.GetType().Name ?? Application.Current?.MainPage?.GetType().Name ?? string.Empty;
        public static string GetFolderName() => Defaults.ExternalFolderName;
        public static string GetTitleDefault() => string.Empty;
        public static string GetAppInfosDesc() => GetDeviceDetails() + Environment.NewLine + GetDbInfo();
        public static string GetAppVersionText(bool withBuild, bool withDate, string separator) => GetVersionText(withBuild, withDate, separator);
        public static string GetVersionText(bool withBuild, bool withDate, string separator)
        {
            string text = Xamarin.Essentials.AppInfo.VersionString;
            if (withBuild)
                text += separator + Xamarin.Essentials.AppInfo.BuildString;
            if (withDate)
                text += separator + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            return text;
        }
        public static string d() => GetLanguageCode() + "|" + GetFontTag();
        public static string e() => GetAudioVoiceSetting();
        public static string E() => Defaults.HadithLanguage;
        public static string m() => GetResourceLng("NotAvailable");
    }
}
