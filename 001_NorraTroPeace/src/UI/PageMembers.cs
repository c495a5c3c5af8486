// Members of pages that their partial files use and none declares.
using Xamarin.Forms;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;

namespace NorraTro.Peace.UI
{
    public partial class Bookmarks
    {
        private static string CultureInfoDefault => LangId;
        private const string DateFormat = "dd MMM yyyy HH:mm";
        private const string DateFormat12 = "dd MMM yyyy hh:mm tt";
    }

    public partial class Search
    {
        private string language => LangId;

        // the search entry's clear button: empties the search and its results
        private void OnSearchCleared(object sender, System.EventArgs e)
        {
            searchEntry.Text = string.Empty;
            summaryLabel.Text = string.Empty;
            resultsList.ItemsSource = null;
            resultsList.IsVisible = false;
        }
    }

    public partial class PrayerTimings
    {
        private static bool isDeviceiOS => Device.RuntimePlatform == Device.iOS;

        /// <summary>Android 10 and 11, where exact alarms need the user's attention.</summary>
        private static bool isWrongVersion_10Or11 => VelraVan.Code.AppInfo.SdkNumber == 29 || VelraVan.Code.AppInfo.SdkNumber == 30;

        private bool ShowPositionReason => !string.IsNullOrWhiteSpace(lbl_reasonPosition.Text);

        private bool ShowCountdownLabel => isCountdownGoing;
    }

    /// <summary>The web page's settings: links, local pages, colours.</summary>
    internal static class ConfigurationsDefault
    {
        internal static bool EnableLog => VelraVan.Code.Utilities.isDebug;
        internal const string WebViewDarkBackground = "#1C1E21";
        internal const string WebViewDarkBackgroundLoadingIndicator = "#FFFFFF";
        // '|'-separated starts and ends of the addresses the web page hands to the phone's browser
        internal const string UrlExternalPrefixes = "mailto:|tel:|market:|whatsapp:|intent:";
        internal const string UrlExternalSuffixes = ".pdf|.apk|.zip";
        internal const string RootPathAssetsAndroid = "file:///android_asset/";
        internal const string RootPathAndroid = "file:///android_asset/";
        internal const string UrlStart = "file://";
        internal const string NotificationNo = "WebViewBrowser";
        internal static string ContactMail => Defaults.Pr;
        internal static string AppLinkMarket => Defaults.AppLinkMarket;
        internal static string AppLinkMarketWeb => Defaults.AppLinkMarketWeb;
        internal const string AppLinkMarketText = "AppLinkMarketText";
    }

    internal static class TAGGeneral
    {
        internal const string VersionFormat = "/";   // GetVersionText's separator of the version and the build
        internal const string PeaceWebViewAppRoot = "/app/";
        internal const string PeaceWebViewRoutineRoot = "/routine/";
    }

    /// <summary>Local pages the web page shows when its site cannot be reached.</summary>
    internal static class TAGWebViewFile
    {
        internal const string AppRootErrorFile = "app_error.html";
        internal const string RoutineRootErrorFile = "routine_error.html";
    }
}

namespace NorraTro.Peace.Controls
{
    public partial class PositionMode
    {
        // between the latitude and the longitude in the logged position
        private const string blSpace = " ";
    }

    public partial class AudioPlayerController
    {
        /// <summary>The screen the player is shown on, and the surah or juz that screen has open (set by the reading page).</summary>
        internal Code.Defaults.Screen CheckScreen { get; set; } = Code.Defaults.Screen.Ayat;
        internal int AyatOpenParentId { get; set; } = -1;

        /// <summary>Whether the player is to be closed when the reading page closes.</summary>
        internal bool IsNeedClosing { get; set; }
    }
}

namespace NorraTro.Peace.UI
{
    public partial class JuzList
    {
        /// <summary>A row of the juz list: its number, its Arabic and English names, its ayats and rukus.</summary>
        private object LoadItemTemplate()
        {
            var grid = new Grid { Padding = new Thickness(5, 10), ColumnSpacing = 5 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var number = new Label { VerticalOptions = LayoutOptions.Center };
            number.SetBinding(Label.TextProperty, nameof(Models.Juz.JuzId));
            grid.Children.Add(number, 0, 0);

            var names = new StackLayout { Spacing = 0 };
            var name = new Label();
            name.SetBinding(Label.TextProperty, nameof(Models.Juz.JuzName));
            var nameEn = new LabelDescription();
            nameEn.SetBinding(Label.TextProperty, nameof(Models.Juz.JuzNameEn));
            names.Children.Add(name);
            names.Children.Add(nameEn);
            grid.Children.Add(names, 1, 0);

            var ayats = new Label { VerticalOptions = LayoutOptions.Center };
            ayats.SetBinding(Label.TextProperty, nameof(Models.Juz.Ayats));
            grid.Children.Add(ayats, 2, 0);

            var rukus = new Label { VerticalOptions = LayoutOptions.Center };
            rukus.SetBinding(Label.TextProperty, nameof(Models.Juz.Rukus));
            grid.Children.Add(rukus, 3, 0);

            return new ViewCell { View = grid };
        }
    }
}

namespace NorraTro.Peace.UI
{
    public partial class SurahList
    {
        // the surah list loads on appearing itself (no deferred check first)
        private static bool cognitiveServices => false;
    }

    /// <summary>The platform names Device.RuntimePlatform is compared with.</summary>
    internal static class Platforms
    {
        internal const string Android = Device.Android;
    }
}

namespace NorraTro.Peace.Controls
{
    public partial class HadithLanguagePopup
    {
        // The popup's current choices, compared on closing with the ones it opened with (initial...Switch, cached sizes).
        private bool IsLetterBoldHadith => firstSwitch.IsToggled;
        private bool IsLightBackHadith => secondSwitch.IsToggled;
        private bool IsLetterRightHadith => fourthSwitch.IsToggled;
        private bool IsLetterLeftHadith => detailsSwitch.IsToggled;
        private bool SelectedColorTheme => autoSwitch.IsToggled;

        // font sizes of the hadith texts: English, Arabic, Urdu, other language
        private double LetterFontSizeHadith;
        private double LetterFontSizeHadithXS;
        private double LetterFontSizeHadithS;
        private double LetterFontSizeHadithN;
    }

    /// <summary>Settings keys and AppResources keys of the hadith language popup.</summary>
    internal static class Sk
    {
        internal const string LanguagesApp = "LanguagesApp";
        internal const string LetterFontSizeHadith = "LetterFontSizeHadith";
        internal const string LetterFontSizeHadithXS = "LetterFontSizeHadithXS";
        internal const string LetterFontSizeHadithS = "LetterFontSizeHadithS";
        internal const string LetterFontSizeHadithN = "LetterFontSizeHadithN";
        internal const string Attention = "Attention";
        internal const string RestartAppForActiveParam = "RestartAppForActiveParam";
        internal const string Cancel = "Cancel";
        internal const string YesContinue = "YesContinue";
    }

    internal static class Preference
    {
        internal static string GetLanguage() => Code.Utilities.GetLanguage();
    }
}

namespace NorraTro.Peace.UI
{
    public partial class HadithsList
    {
        /// <summary>Shows or hides the page's busy indicator while a list loads.</summary>
        private void ShowLoadingIndicator(bool isLoading)
        {
            LoadingIndicator.IsVisible = LoadingIndicator.IsRunning = isLoading;
        }

        // the collections, books and chapters lists all show the one busy indicator while they load
        private void ToggleCollectionsPanel(bool isLoading) => ShowLoadingIndicator(isLoading);
        private void ToggleBooksPanel(bool isLoading) => ShowLoadingIndicator(isLoading);
        private void ToggleChaptersPanel(bool isLoading) => ShowLoadingIndicator(isLoading);
    }
}

namespace NorraTro.Peace.UI
{
    public partial class Azkaar
    {
        private const int SecondsForwardBackward = 10;
        private const int TimerTimeInSeconds = 1;

        private bool _CountDownTimer;
        // the seek buttons stay on the page while it plays (ShowStopped only dims them)
        private bool _IsActive = true;
        private double _SeekDuration;

        // the player's upper panel, its count and its options button, which UpdateUiOnMainThread shows with the seek
        // buttons: the page lays out no such views, so they are kept here and not shown
        private StackLayout stckPanel = new StackLayout();
        private StackLayout stckCount = new StackLayout();
        private Button btnOptions = new Button();

        /// <summary>The count-down beside the progress: the time left of the playing audio (each progress tick starts it once).</summary>
        private bool OnTimerTick()
        {
            if (_CountDownTimer)
                counterLabel.Text = VelraVan.Code.Utilities.FormatTimeMinuteSeconds(System.Math.Max(0, GetAudioPlayer().Duration - GetAudioPlayer().CurrentPosition) / 1000d);
            return false;
        }

        /// <summary>AppResources keys of the azkaar page, and its log tag.</summary>
        private static class R
        {
            internal const string AreYouSure = "AreYouSure";
            internal const string AudioPlayPause = "AudioPlayPause";
            internal const string AzkaarLogTag = "Azkaar";
            internal const string ButtonNo = "ButtonNo";
            internal const string ButtonYes = "ButtonYes";
            internal const string CollapseAll = "CollapseAll";
            internal const string CollapsedAutomationName = "Collapsed";
            internal const string ExpandAll = "ExpandAll";
            internal const string ExpandedAutomationName = "Expanded";
            internal const string TagDeleteWarning = "TagDeleteWarning";
            internal const string ToastCopy = "ToastCopy";
            internal const string TopDhikrTextTitle = "TopDhikrTextTitle";
        }
    }
}

namespace NorraTro.Peace.UI
{
    public partial class Azkaar
    {
        /// <summary>Builds a row of the azkaar list (BuildLayout hands it the list's views in Arguments).</summary>
        private sealed partial class CaptureScope
        {
            internal Azkaar Owner;
            internal object[] Arguments;

            /// <summary>A dhikr: its heading (tap: expand or collapse; its reset button clears the count), its text with the count left
            /// (tap: one less), its footer and its reference; the menu marks it favourite, shares it, copies it or shows its text.
            /// OnCellAppearing finds the views by name.</summary>
            internal object LoadTemplate()
            {
                var cell = new ViewCell();
                var scope = new NameScope();
                NameScope.SetNameScope(cell, scope);
                T Named<T>(T element, string name) where T : Element
                {
                    ((INameScope)scope).RegisterName(name, element);
                    element.StyleId = name;
                    return element;
                }
                cell.Appearing += Owner.OnCellAppearing;
                cell.ContextActions.Add(Menu(Code.Utilities.GetResourceLng("Favourite"), Owner.ToggleFavourite));
                cell.ContextActions.Add(Menu(Code.Utilities.GetResourceLng("Share"), Owner.ShareItem));
                cell.ContextActions.Add(Menu(Code.Utilities.GetResourceLng("Copy"), (s, e) => Owner.ShowCopyClick(s)));
                cell.ContextActions.Add(Menu(Code.Utilities.GetResourceLng("Text"), (s, e) => Owner.ShowTextClick(s)));

                var header = new StackLayout { Orientation = StackOrientation.Horizontal };
                header.GestureRecognizers.Add(Tap(Owner.HandleHeaderTap));
                header.Children.Add(Bound(new Label(), nameof(Models.Azkaars.OrderNoBind)));
                header.Children.Add(Bound(new Label { FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.StartAndExpand }, nameof(Models.Azkaars.HeaderEn)));
                var favourite = Named(new ImageButtonCustom { HeightRequest = 22 }, "ImgFavourite");
                favourite.SetBinding(ImageButton.SourceProperty, nameof(Models.Azkaars.ImgFavourite));
                favourite.SetBinding(ImageButton.CommandParameterProperty, ".");
                favourite.Clicked += Owner.OnFavouriteToggled;
                header.Children.Add(favourite);
                var reset = Named(new ImageButtonCustom { HeightRequest = 22 }, "ImgReset");
                reset.SetDynamicResource(ImageButton.SourceProperty, Localization.StringTable.StringAt918());
                reset.Clicked += (s, e) => Owner.TagClick(s);
                header.Children.Add(reset);
                // the audio buttons: the azkaar's file (its second, the dua's, when it has two); OnCellAppearing shows which plays
                foreach (var (name, classId, files) in new[] { ("ImgAudio", (string)null, 1), ("ImgAudioEvening", Code.Helper.DataEntryKeys.Dua, 2) })
                {
                    var audio = Named(new ImageButtonCustom { HeightRequest = 22, ClassId = classId }, name);
                    audio.SetBinding(ImageButton.SourceProperty, name); // the model's image of the same name
                    audio.SetBinding(ImageButton.CommandParameterProperty, ".");
                    audio.BindingContextChanged += (s, e) => audio.IsVisible = ((audio.BindingContext as Models.Azkaars)?.FileNames ?? string.Empty).Split('|', System.StringSplitOptions.RemoveEmptyEntries).Length >= files;
                    audio.Clicked += Owner.OnAudioPlayPauseClicked;
                    header.Children.Add(audio);
                }

                var main = Named(new StackLayout { Spacing = 2 }, "stackMain");
                main.GestureRecognizers.Add(Tap(Owner.OnStackDecreaseTapped));
                main.Children.Add(Named(Bound(new Label { HorizontalTextAlignment = TextAlignment.End }, nameof(Models.Azkaars.TextAr)), "lblCount"));
                main.Children.Add(Bound(new Label(), nameof(Models.Azkaars.TextEn)));
                main.Children.Add(Named(Bound(new Label { FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.Center }, nameof(Models.Azkaars.CountsBind)), "lblCountBtn"));

                var footer = Named(new StackLayout(), "stackFooter");
                footer.Children.Add(Bound(new Label(), nameof(Models.Azkaars.FooterAr)));
                var reference = Named(new StackLayout(), "stackReference");
                reference.Children.Add(Bound(new LabelDescription(), nameof(Models.Azkaars.ReferenceBind)));

                cell.View = new StackLayout { Padding = new Thickness(10, 5), Spacing = 2, Children = { header, main, footer, reference } };
                return cell;
            }

            private static MenuItem Menu(string text, System.EventHandler clicked)
            {
                var item = new MenuItem { Text = text };
                item.SetBinding(MenuItem.CommandParameterProperty, ".");
                item.Clicked += clicked;
                return item;
            }

            private static TapGestureRecognizer Tap(System.EventHandler tapped)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                return tap;
            }

            private static Label Bound(Label label, string path)
            {
                label.SetBinding(Label.TextProperty, path);
                return label;
            }
        }
    }
}

namespace NorraTro.Peace.Controls
{
    public partial class RecentsView
    {
        private double lastLabelWidth;

        /// <summary>The recents' labels fit their text to their width when their size changes.</summary>
        private void OnLabelSizeChanged(object sender, System.EventArgs e)
        {
            (bool changed, double width, string _) = Utilities.A(sender, lastLabelWidth);
            if (changed)
                lastLabelWidth = width;
        }
    }
}

namespace NorraTro.Peace.Controls
{
    public partial class AudioPlayerCustom
    {
        // Handlers of the buttons InitializeComponent builds, each doing the player's own action.
        private void OnPlayClicked(object sender, System.EventArgs e) => TogglePlayPause(sender);
        private void OnPlaySurahClicked(object sender, System.EventArgs e) => OnSurahChanged(sender);
        private void OnReciterTapped(object sender, System.EventArgs e) => OpenRecitersPopup();
        private void OnExpandClicked(object sender, System.EventArgs e) => ApplyExpandState(true);
        private void OnDescriptionTapped(object sender, System.EventArgs e) => OpenAyatPicker();

        private double lastTitleWidth;

        /// <summary>The title fits its text to its width when its size changes.</summary>
        private void OnTitleSizeChanged(object sender, System.EventArgs e)
        {
            (bool changed, double width, string _) = Code.Utilities.A(sender, lastTitleWidth);
            if (changed)
                lastTitleWidth = width;
        }
    }
}

namespace NorraTro.Peace.Controls
{
    public partial class HadithLanguagePopup
    {
        // its Close button: CloseHadithLanguagePopup saves the choices and removes the popup (back is kept by the popup itself)
        private void OnCloseClicked(object sender, System.EventArgs e) => CloseHadithLanguagePopup();

        /// <summary>Shows the popup busy (or not) while it closes and saves, from any thread.</summary>
        private void RefreshOnMainThread(bool isBusy)
        {
            Device.BeginInvokeOnMainThread(() => busyIndicator.IsVisible = busyIndicator.IsRunning = isBusy);
        }
    }
}

namespace NorraTro.Peace.UI
{
    /// <summary>The qibla page's "determining the direction" status: its text key, the growing dots, the help title key.</summary>
    internal static class Std2Determine
    {
        internal static class NoStr
        {
            internal const string No = "QiblaDetermining";
            internal const string Qb = "QiblaHelpTitle";
            internal static string J => BasePage.LangId;
            internal const string No54 = ".";
            internal const string No55 = "..";
            internal const string No53 = "...";
        }
    }
}
