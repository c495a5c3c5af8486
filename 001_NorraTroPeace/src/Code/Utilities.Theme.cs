/*
 * UI and file helpers for a Xamarin.Forms app: short fade pulses on controls, timed show/hide of
 * views, choosing tab icons and titles, deriving theme colors and applying them to tab, navigation
 * and status bars, opening a themed modal web view, and moving files to and from a backup
 * location. Theme colors start in GetThemeRgbTuple, which returns black in the dark theme or else
 * reads an "R,G,B" setting. GetThemeColor converts that tuple, and DarkenRgbColor derives the
 * status bar shade from it. IsDarkThemeActive picks the text color and the icon variant.
 * MainNavigationPage is set by NavigateToScreenAsync and recolored later by
 * ApplyThemeToTabbedPage. Most methods catch exceptions and log them with WriteLog instead of
 * throwing, and the backup methods also record each outcome through SAction.
 */
using System;
using System.IO;
using static VelraVan.Code.Utilities;

using System.Threading.Tasks;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using System.Net.Http;
using Xamarin.Forms;
using static NorraTro.Peace.Code.Defaults;
using static NorraTro.Peace.Code.Actions;
using Localization;
using Color = Xamarin.Forms.Color;

namespace NorraTro.Peace.Code
{
    public partial class Utilities
    {
        /// <summary>
        /// Holds the last NavigationPage created by NavigateToScreenAsync so that
        /// ApplyThemeToTabbedPage can recolor its bar. It stays null until the first navigation,
        /// and ApplyNavigationBarColors then does nothing.
        /// </summary>
        internal static NavigationPage? MainNavigationPage;

        /// <summary>
        /// Plays a two-step fade as a tap cue: it awaits a fade toward the opacity value `distance`
        /// over `duration` milliseconds, then a fade back to 1. Because it is async void, the
        /// caller gets control back at the first await and cannot wait for the pulse to end. Any
        /// exception, for example from a disposed control, is swallowed.
        /// </summary>
        internal static async void AnimateImageButtonAsync(ImageButton button, uint duration = 50, double distance = 6)
        {
            try
            {
                await button.FadeTo(distance, duration);
                await button.FadeTo(1, duration);
            }
            catch { }
        }
        /// <summary>
        /// Same two-step fade as AnimateImageButtonAsync, applied to a Button; errors are swallowed
        /// and the caller cannot await it.
        /// </summary>
        internal static async void AnimateButtonAsync(Button button, uint duration = 50, double distance = 6)
        {
            try
            {
                await button.FadeTo(distance, duration);
                await button.FadeTo(1, duration);
            }
            catch { }
        }
        /// <summary>
        /// Same two-step fade applied to a StackLayout; the caller cannot await completion, and any
        /// exception is discarded.
        /// </summary>
        internal static async void AnimateStackLayoutAsync(StackLayout layout, uint duration = 50, double distance = 6)
        {
            try
            {
                await layout.FadeTo(distance, duration);
                await layout.FadeTo(1, duration);
            }
            catch { }
        }
        /// <summary>
        /// General form of the fade pulse for any View, with the same fire-and-forget behaviour and
        /// swallowed exceptions.
        /// </summary>
        internal static async void AnimateViewAsync(View view, uint duration = 50, double distance = 6)
        {
            try
            {
                await view.FadeTo(distance, duration);
                await view.FadeTo(1, duration);
            }
            catch { }
        }

        /// <summary>
        /// Shows or hides `view` over half of `duration`, optionally fading `target` alongside it,
        /// then tags the view's AutomationId with its new state. It returns true once the delay has
        /// passed and the state is set, and false if anything threw. The fades themselves are not
        /// awaited; Task.Delay sets the timing instead.
        /// </summary>
        internal static async Task<bool> ToggleViewAsync(View view, bool isVisible, string? automationId = null, uint duration = 2000, View? target = null)
        {
            try
            {
                if (isVisible)
                {
                    // Keeps the view's current opacity as the fade-in goal, but uses 1 when it is
                    // 0 so a fully transparent view still becomes visible. For example, opacity
                    // 0.6 fades 0 → 0.6, and opacity 0 fades 0 → 1.
                    double opacity = view.Opacity > 0 ? view.Opacity : 1;
                    view.Opacity = 0;
                    // Splits the time budget: the default 2000 ms gives a 1000 ms fade and a 1000
                    // ms wait, and the full duration is never used.
                    uint halfDuration = (uint)duration / 2;
                    // Started without await so that the view and `target` fade together; the
                    // following delay waits for roughly the same span.
                    view.FadeTo(opacity, halfDuration);
                    if(target != null) { target.FadeTo(1, halfDuration); }
                    await Task.Delay((int)halfDuration);
                    // IsVisible is only switched on after the wait, so the opacity animation runs
                    // before the view takes part in layout.
                    view.IsVisible = true;
                }
                else
                {
                    // Starts the hide from full opacity, whatever the current value is, so the
                    // fade-out always spans 1 → 0.
                    view.Opacity = 1;
                    uint halfDuration = (uint)duration / 2;
                    view.FadeTo(0, halfDuration);
                    if (target != null) { target.FadeTo(0, halfDuration); }
                    await Task.Delay((int)halfDuration);
                    // IsVisible becomes false only after the fade time has passed, so the view
                    // keeps its layout space until the fade-out ends.
                    view.IsVisible = false;
                }
                // A visible view gets the id with ".Active" appended and a hidden view gets the
                // bare id, so UI tests can read the state. A null or empty id leaves AutomationId
                // unchanged.
                if(!string.IsNullOrEmpty(automationId)) view.AutomationId = isVisible ? $"{automationId}.Active" : automationId;
                return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Sets the page's AutomationId and logs a failure together with the id it tried to set.
        /// </summary>
        internal static void SetPageAutomationId(Page page, string automationId)
        {
            try
            {
                page.AutomationId = automationId;
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod(), automationId);
            }
        }
        /// <summary>
        /// Chooses the tab icon and title for a page by matching its AutomationId against localized
        /// resource names. Each name is accepted either as is or with the StringTable.aHw() suffix
        /// appended. The first matching branch wins, and a page that matches none is left
        /// unchanged. Inside each branch, Icon mode sets the icon and clears the title, Title mode
        /// clears the icon and sets a localized title, and any other setting value, including the
        /// IconTitle default, sets both.
        /// </summary>
        internal static void ApplyTabIconAndTitle(Page page)
        {
            try
            {
                // Reads the display mode from settings. When the setting is absent, the default is
                // the IconTitle name, which falls through to the "both" branch below.
                string mode = GetSettings(StringTable.aHW(), EnmTabIconTitle.IconTitle.ToString());

                if (page.AutomationId == GetResourceLng(StringTable.MJ(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.MJ(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        // IsDarkThemeActive(true) is also true when Defaults.QE is false, so the
                        // first icon of each pair is used in that case even under a light theme.
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString681() : StringTable.StringAt1041();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.uz(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString681() : StringTable.StringAt1041();
                        page.Title = GetResourceLng(StringTable.uz(), StringTable.GetString18());
                    }
                }
                else if (page.AutomationId == GetResourceLng(StringTable.MF(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.MF(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString702() : StringTable.StringAt1060();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.uX(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString702() : StringTable.StringAt1060();
                        page.Title = GetResourceLng(StringTable.uX(), StringTable.GetString18());
                    }
                }
                else if (page.AutomationId == GetResourceLng(StringTable.Me(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.Me(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString695() : StringTable.StringAt1053();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.uW(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString695() : StringTable.StringAt1053();
                        page.Title = GetResourceLng(StringTable.uW(), StringTable.GetString18());
                    }
                }
                else if (page.AutomationId == GetResourceLng(StringTable.Mg(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.Mg(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString696() : StringTable.StringAt1054();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.uY(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString696() : StringTable.StringAt1054();
                        page.Title = GetResourceLng(StringTable.uY(), StringTable.GetString18());
                    }
                }
                else if (page.AutomationId == GetResourceLng(StringTable.MH(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.MH(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString697() : StringTable.StringAt1055();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.uy(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString697() : StringTable.StringAt1055();
                        page.Title = GetResourceLng(StringTable.uy(), StringTable.GetString18());
                    }
                }
                else if (page.AutomationId == GetResourceLng(StringTable.Mi(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.Mi(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString698() : StringTable.StringAt1056();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.Va(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString698() : StringTable.StringAt1056();
                        page.Title = GetResourceLng(StringTable.Va(), StringTable.GetString18());
                    }
                }
                else if (page.AutomationId == GetResourceLng(StringTable.MI(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.MI(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString699() : StringTable.StringAt1057();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.VA(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString699() : StringTable.StringAt1057();
                        page.Title = GetResourceLng(StringTable.VA(), StringTable.GetString18());
                    }
                }
                else if (page.AutomationId == GetResourceLng(StringTable.MG(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.Mf(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.Mf(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString700() : StringTable.StringAt1058();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.ux(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString700() : StringTable.StringAt1058();
                        page.Title = GetResourceLng(StringTable.ux(), StringTable.GetString18());
                    }
                }
                else if (page.AutomationId == GetResourceLng(StringTable.Mc(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.Mc(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString704() : StringTable.StringAt1062();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.uV(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString704() : StringTable.StringAt1062();
                        page.Title = GetResourceLng(StringTable.uV(), StringTable.GetString18());
                    }
                }
                else if (page.AutomationId == GetResourceLng(StringTable.MD(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.MD(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString704() : StringTable.StringAt1062();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.uv(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString704() : StringTable.StringAt1062();
                        page.Title = GetResourceLng(StringTable.uv(), StringTable.GetString18());
                    }
                }
                else if (page.AutomationId == GetResourceLng(StringTable.MK(), StringTable.GetString18()) || page.AutomationId == GetResourceLng(StringTable.MK(), StringTable.GetString18()) + StringTable.aHw())
                {
                    if (mode == EnmTabIconTitle.Icon.ToString())
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString701() : StringTable.StringAt1059();
                        page.Title = null;
                    }
                    else if (mode == EnmTabIconTitle.Title.ToString())
                    {
                        page.IconImageSource = null;
                        page.Title = GetResourceLng(StringTable.Vb(), StringTable.GetString18());
                    }
                    else
                    {
                        page.IconImageSource = IsDarkThemeActive(true) ? StringTable.GetString701() : StringTable.StringAt1059();
                        page.Title = GetResourceLng(StringTable.Vb(), StringTable.GetString18());
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
            }
        }
        /// <summary>
        /// Paints the grid with the theme color from settings, or black in the dark theme. The
        /// System.Drawing.Color is converted implicitly to the Xamarin.Forms color type on
        /// assignment.
        /// </summary>
        internal static void SetGridBackgroundFromTheme(Grid grid)
        {
            try
            {
                var rgb = GetThemeRgbTuple(true);
                var color = System.Drawing.Color.FromArgb(rgb.Item1, rgb.Item2, rgb.Item3);
                grid.BackgroundColor = color;
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
            }
        }
        /// <summary>
        /// Returns the theme color as an (R, G, B) tuple. The dark theme always yields black,
        /// whatever is stored. Otherwise the comma-separated string from Defaults.QA is split, or,
        /// when `useSettings` is true, the stored setting with Defaults.QA as its fallback. A value
        /// of "33,150,243" gives (33, 150, 243), and any parts after the third are ignored. Fewer
        /// than three parts, or a non-numeric part, throws inside the try; the error is logged and
        /// Defaults.Qa is returned.
        /// </summary>
        internal static (int, int, int) GetThemeRgbTuple(bool useSettings)
        {
            try
            {
                if (Constants.AppThemer == Themer.Dark)
                {
                    return (0, 0, 0);
                }
                // Split first from the built-in default so that `parts` has a value when
                // `useSettings` is false.
                string[] parts = Defaults.QA.Split(',');
                if (useSettings)
                {
                    parts = GetSettings(StringTable.aHY(), Defaults.QA).Split(',');
                }
                return (Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]));
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
                return Defaults.Qa;
            }
        }
        /// <summary>
        /// Converts the RGB tuple into a System.Drawing.Color. Components outside 0–255 make
        /// FromArgb throw. The catch then rebuilds the color from Defaults.Qa, or from black in the
        /// dark theme, without logging.
        /// </summary>
        internal static System.Drawing.Color GetThemeColor(bool useSettings)
        {
            try
            {
                var rgb = GetThemeRgbTuple(useSettings);
                return System.Drawing.Color.FromArgb(rgb.Item1, rgb.Item2, rgb.Item3);
            }
            catch
            {
                (int, int, int) rgb = Defaults.Qa;
                if (Constants.AppThemer == Themer.Dark)
                {
                    rgb = (0, 0, 0);
                }
                return System.Drawing.Color.FromArgb(rgb.Item1, rgb.Item2, rgb.Item3);
            }
        }
        /// <summary>
        /// Scales the red, green and blue components, which Xamarin.Forms holds in the range 0–1,
        /// by `factor`. With the default 0.8, a component of 1.0 becomes 0.8, which is 204 on a
        /// 0–255 scale. The three-argument constructor sets alpha to 1, so any transparency in
        /// `color` is lost. On failure the input color is returned unchanged.
        /// </summary>
        internal static Xamarin.Forms.Color DarkenColor(Xamarin.Forms.Color color, float factor = 0.8f)
        {
            try
            {
                return new Xamarin.Forms.Color(color.R * factor, color.G * factor, color.B * factor);
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
                return color;
            }
        }
        /// <summary>
        /// Converts 0–255 integers to a Xamarin.Forms color and then darkens it. For example, (100,
        /// 200, 50) with factor 0.8 becomes the equivalent of (80, 160, 40). A failure is logged
        /// and returns Transparent.
        /// </summary>
        internal static Xamarin.Forms.Color DarkenRgbColor(int red, int green, int blue, float factor = 0.8f)
        {
            try
            {
                return DarkenColor(Xamarin.Forms.Color.FromRgb(red, green, blue), factor);
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
                return Xamarin.Forms.Color.Transparent;
            }
        }
        /// <summary>
        /// Sets the tab bar to the exact RGB color and the status bar to a darker shade of it. The
        /// darker shade is passed as a hex string to the platform service registered for IFaces. A
        /// null page is ignored without error.
        /// </summary>
        internal static void ApplyTabBarColors(TabbedPage page, int red, int green, int blue)
        {
            try
            {
                if (page != null)
                {
                    System.Drawing.Color color = System.Drawing.Color.FromArgb(red, green, blue);
                    page.BarBackgroundColor = color;
                    DependencyService.Get<IFaces>().SetStatusBarColor(DarkenRgbColor(red, green, blue).ToHex());
                }
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
            }
        }
        /// <summary>
        /// Sets the tab label color to white or black, matching the contrast rule in
        /// GetContrastTextColor. A null page is skipped.
        /// </summary>
        internal static void ApplyTabBarTextColor(TabbedPage page)
        {
            try
            {
                if (page != null)
                {
                    page.BarTextColor = GetContrastTextColor();
                }
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
            }
        }
        /// <summary>
        /// With `includeLightBars` true, which is the default, this also reports true when
        /// Defaults.QE is false, so light bars still get white text and the dark icon variants.
        /// With false it reflects only the app theme. Errors return false.
        /// </summary>
        internal static bool IsDarkThemeActive(bool includeLightBars = true)
        {
            try
            {
                if (includeLightBars)
                {
                    return Constants.AppThemer == Themer.Dark || !Defaults.QE;

                }
                return Constants.AppThemer == Themer.Dark;
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Returns white text whenever IsDarkThemeActive() is true, using its default that also
        /// checks Defaults.QE, and black otherwise, including after an exception.
        /// </summary>
        internal static Xamarin.Forms.Color GetContrastTextColor()
        {
            try
            {
                if (IsDarkThemeActive())
                {
                    return Xamarin.Forms.Color.White;
                }
            }
            catch
            {
            }
            return Xamarin.Forms.Color.Black;
        }
        /// <summary>
        /// Decides whether a color counts as bright using the luminance Y = 0.299R + 0.587G +
        /// 0.114B. Mode 1 rounds Y to an integer and needs Y above 150. Mode 2 needs Y/255 above
        /// 0.5, that is Y above 127.5. Any other mode uses 1 − Y/255 &lt; 0.5, which gives the same
        /// result as mode 2. For mid-grey (128, 128, 128), mode 1 returns false because 255 − 128 =
        /// 127 is not below 105. Modes 2 and above return true because 128/255 ≈ 0.502.
        /// </summary>
        internal static bool IsColorBright(System.Drawing.Color color, int mode)
        {
            try
            {
                int threshold = 105;
                // Convert.ToInt32 rounds halves to the nearest even number, so a luminance of
                // exactly 150.5 becomes 150 and counts as not bright in mode 1.
                int brightness = Convert.ToInt32((color.R * 0.299) + (color.G * 0.587) + (color.B * 0.114));
                var isBright = (255 - brightness) < threshold;
                if (mode == 1)
                {
                    return isBright;
                }
                if ((((0.299 * color.R) + (0.587 * color.G) + (0.114 * color.B)) / 255) > 0.5)
                {
                    isBright = true;
                }
                else
                {
                    isBright = false;
                }
                if (mode == 2)
                {
                    return isBright;
                }
                if (1 - (((0.299 * color.R) + (0.587 * color.G) + (0.114 * color.B)) / 255) < 0.5)
                {
                    isBright = true;
                }
                else
                {
                    isBright = false;
                }
                return isBright;
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
                return false;
            }
        }

        /// <summary>
        /// Opens a UI.WebViewBrowser for `screen` as an animated modal page, wrapped in a
        /// NavigationPage whose bar uses the theme color from settings and the contrast text color.
        /// It returns true after the push completes. Any failure in building or pushing is logged
        /// and returns false.
        /// </summary>
        internal static async Task<bool> NavigateToScreenAsync(INavigation navigation, Defaults.Screen screen, string title, string subtitle, bool allowBack, bool showToolbar, string? url = null, bool showNavigation = false, bool showMenu = false, bool showHeader = false)
        {
            try
            {
                NavigationPage navPage = new NavigationPage(new UI.WebViewBrowser(screen, title, subtitle, allowBack, showToolbar, url, showNavigation, showMenu, showHeader))
                {
                    BarBackgroundColor = (Color)GetThemeColor(true),
                    BarTextColor = GetContrastTextColor()
                };
                // Stored before the push so that later theme changes through
                // ApplyThemeToTabbedPage reach this page's bar. The field is kept even if the push
                // then fails.
                MainNavigationPage = navPage;
                await navigation.PushModalAsync(navPage, true);
                return true;
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
            }
            return false;
        }

        /// <summary>
        /// Applies the current theme bar color and contrast text color to a navigation page. Null,
        /// such as MainNavigationPage before any navigation, is skipped.
        /// </summary>
        internal static void ApplyNavigationBarColors(NavigationPage? page)
        {
            try
            {
                if (page != null)
                {
                    page.BarBackgroundColor = GetThemeColor(true);
                    page.BarTextColor = GetContrastTextColor();
                }
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
            }
        }
        /// <summary>
        /// Hiding sets HeightRequest to 0 as well as IsVisible false. Showing sets HeightRequest
        /// back to -1, which is Xamarin.Forms' value for "size to content", so the layout can
        /// measure itself again.
        /// </summary>
        internal static void SetStackLayoutVisible(StackLayout layout, bool isVisible)
        {
            try
            {
                if (isVisible)
                {
                    layout.IsVisible = true;
                    layout.HeightRequest = -1;
                }
                else
                {
                    layout.IsVisible = false;
                    layout.HeightRequest = 0;
                }
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
            }
        }
        /// <summary>
        /// Uses the built-in Defaults.Qa color, darkened by the default factor. It reads neither
        /// the user setting nor the dark theme.
        /// </summary>
        internal static void ApplyStackLayoutBackground(StackLayout layout)
        {
            try
            {
                if (layout != null)
                {
                    layout.BackgroundColor = DarkenRgbColor(Defaults.Qa.Item1, Defaults.Qa.Item2, Defaults.Qa.Item3);
                }
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod());
            }
        }
        /// <summary>
        /// Writes one log entry built from a fixed prefix, the status code, the body, the reason
        /// phrase and `details`, joined by the same separator string. Null content or details
        /// become empty text, and a failure while logging is swallowed.
        /// </summary>
        private static void LogHttpResponse(HttpResponseMessage response, string? content, string? details)
        {
            try
            {
                WriteLog(StringTable.ahD() + response.StatusCode.ToString() + StringTable.GetString110() + (content ?? string.Empty) + StringTable.GetString110() + response.ReasonPhrase + StringTable.GetString110() + (details ?? string.Empty),
                    GetCurrentMethod(), details, GetLiveState());
            }
            catch { }
        }

        /// <summary>
        /// Moves `filePath` into its backup location, replacing any earlier backup, and records the
        /// move through SAction. The location is the file's directory name plus the
        /// StringTable.ahE() suffix, then the StringTable.GetString115() prefix and the file name.
        /// RestoreBakupAndMove and DeleteBackup build the same path. It returns true both after a
        /// move and when the source file does not exist, in which case nothing is done or recorded.
        /// It returns false after logging and recording a failure.
        /// </summary>
        public static bool CreateBakupAndMove(string filePath, string source, Defaults.ActionType actionType)
        {
            // Declared before the try so that the failure record in the catch can report whatever
            // path and sizes were found before the error.
            string bakupFilePath = string.Empty, existFileSize = string.Empty, thisFileSize = string.Empty;
            try
            {
                FileInfo finfo = new(filePath);
                if (finfo.Exists)
                {
                    thisFileSize = finfo.Length.ToString();
                    string dirPath = Path.GetDirectoryName(filePath) + StringTable.ahE();
                    bakupFilePath = dirPath + StringTable.GetString115() + Path.GetFileName(filePath);
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }
                    FileInfo bakupFileInfo = new(bakupFilePath);
                    if (bakupFileInfo.Exists)
                    {
                        existFileSize = bakupFileInfo.Length.ToString();
                    }
                    // Removes the previous backup first so that File.Move does not fail on an
                    // existing target. File.Delete does not throw when the backup is absent. The
                    // old backup's size was captured just above for the record.
                    File.Delete(bakupFilePath);
                    File.Move(filePath, bakupFilePath);
                    // Success record: StringTable.ahe() is the status argument, the old backup's
                    // size goes in existValue, the moved file's size in value, and the caller's
                    // `source` in preValue. The catch uses StringTable.ahf() in the same position.
                    SAction(Screen.Maintenance, actionType, StringTable.ahe(), Defaults.ActionSubType.BackupCreateAndMove, existValue: existFileSize,
                        oldValue: filePath, newValue: bakupFilePath, preValue: source, value: thisFileSize);
                }
                return true;
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod(), GetLiveState());
                SAction(Screen.Maintenance, actionType, StringTable.ahf(), Defaults.ActionSubType.BackupCreateAndMove, existValue: existFileSize,
                    oldValue: filePath, newValue: bakupFilePath, preValue: source, value: thisFileSize, exception: GetException(e));
            }
            return false;
        }

        /// <summary>
        /// Puts the backup back in place of `filePath`, overwriting the current file, which is then
        /// gone, and consuming the backup. When no backup exists, nothing changes and nothing is
        /// recorded. Unlike the other two backup methods, it passes `source` as the third SAction
        /// argument and the ahe/ahf status in existValue, with the backup size in preValue.
        /// </summary>
        public static void RestoreBakupAndMove(string filePath, string source, Defaults.ActionType actionType)
        {
            string bakupFilePath = string.Empty, existFileSize = string.Empty, thisFileSize = string.Empty;
            try
            {
                // The size of the file about to be replaced is read before the overwrite so that
                // the record shows both sizes.
                FileInfo finfo = new(filePath);
                if (finfo.Exists)
                {
                    thisFileSize = finfo.Length.ToString();
                }

                bakupFilePath = Path.GetDirectoryName(filePath) + StringTable.ahE() + StringTable.GetString115() + Path.GetFileName(filePath);
                FileInfo bakupFileInfo = new(bakupFilePath);
                if (bakupFileInfo.Exists)
                {
                    existFileSize = bakupFileInfo.Length.ToString();

                    // The current file is deleted before the move because File.Move fails when the
                    // target already exists.
                    File.Delete(filePath);
                    File.Move(bakupFilePath, filePath);
                    SAction(Screen.Maintenance, actionType, source, Defaults.ActionSubType.RestoreBakupAndMove,
                        existValue: StringTable.ahe(), oldValue: filePath, newValue: bakupFilePath, preValue: existFileSize, value: thisFileSize);
                }
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod(), GetLiveState());
                SAction(Screen.Maintenance, actionType, source,
                    Defaults.ActionSubType.RestoreBakupAndMove, existValue: StringTable.ahf(), oldValue: filePath, newValue: bakupFilePath,
                    preValue: existFileSize, value: thisFileSize, exception: GetException(e));
            }
        }

        /// <summary>
        /// Deletes the backup that CreateBakupAndMove would have made for `filePath` and records
        /// its size. The file at `filePath` itself is not touched. If no backup exists, nothing is
        /// recorded.
        /// </summary>
        public static void DeleteBackup(string filePath, string source, Defaults.ActionType actionType)
        {
            string bakupFilePath = string.Empty, existFileSize = string.Empty;
            try
            {
                FileInfo finfo = new(filePath);
                bakupFilePath = Path.GetDirectoryName(filePath) + StringTable.ahE() + StringTable.GetString115() + Path.GetFileName(filePath);
                FileInfo bakupFileInfo = new(bakupFilePath);
                if (bakupFileInfo.Exists)
                {
                    existFileSize = bakupFileInfo.Length.ToString();
                    bakupFileInfo.Delete();
                    SAction(Screen.Maintenance, actionType, StringTable.ahe(), Defaults.ActionSubType.DeleteBackup, existValue: existFileSize,
                        oldValue: filePath, newValue: bakupFilePath, preValue: source);
                }
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod(), GetLiveState());
                SAction(Screen.Maintenance, actionType, StringTable.ahf(), Defaults.ActionSubType.DeleteBackup, existValue: existFileSize,
                    oldValue: filePath, newValue: bakupFilePath, preValue: source, exception: GetException(e));
            }
        }

        /// <summary>
        /// Reads the settings RGB once and applies it everywhere the theme shows: tab bar and
        /// status bar, tab text, the stored MainNavigationPage, and the platform navigation bar.
        /// The darkened hex is also saved in Defaults.StatusBarHexColor for later reuse. Each
        /// helper called here catches its own errors, so one failing step does not stop the others.
        /// </summary>
        private static void ApplyThemeToTabbedPage(TabbedPage page)
        {
            try
            {
                var rgb = GetThemeRgbTuple(true);
                ApplyTabBarColors(page, rgb.Item1, rgb.Item2, rgb.Item3);
                ApplyTabBarTextColor(page);
                ApplyNavigationBarColors(MainNavigationPage);
                // Calls the same IFaces platform service as ApplyTabBarColors, here with no color
                // argument.
                DependencyService.Get<IFaces>().SetNavigationBarColor();
                Defaults.StatusBarHexColor = DarkenRgbColor(rgb.Item1, rgb.Item2, rgb.Item3).ToHex();
            }
            catch (Exception e)
            {
                WriteLog(e, GetCurrentMethod(), GetLiveState());
            }
        }
    }
}
