/*
 * Shows the list of Juz entries in a sortable, searchable list page, built entirely in code, with
 * a recents strip, a Hizb-quarter search popup and a shared audio player bar. The entries come
 * from QuranDatabase through GetJuzList, which caches them in one static list shared by every
 * instance; sorting reorders that list in place, and search filters it into a new sequence for the
 * list view. Taps on a row, a quarter control or a search result go through the modalOpen guard,
 * show the activity indicator and push an AyatList modal on the main thread. Static flags
 * (needsReload, isSearchRendererPending) let other screens ask for work on the next Appearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Data;

using Localization;

using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;

using static VelraVan.Code.Enums;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CommonUtilities = VelraVan.Code.Utilities;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JuzList : BasePage
    {
        #region Variables

        /// <summary>
        /// Cached Juz rows loaded lazily by GetJuzList; static, so every JuzList instance sees the
        /// same list, and the in-place sorts in SortData and Appearing change it for all of them.
        /// </summary>
        private static List<Juz> lGoItems;

        /// <summary>
        /// Column the list is currently sorted by; SortData compares a tapped column against it to
        /// decide whether to flip direction.
        /// </summary>
        private Defaults.EnmSort eSort = Defaults.EnmSort.JuzId;
        /// <summary>
        /// Set after the first load attempt in Appearing, so later appearances reuse the list
        /// instead of assigning ItemsSource from scratch.
        /// </summary>
        private bool isLoad;
        /// <summary>
        /// Current sort direction; also chooses which arrow marker SetFontBoldText appends to the
        /// bold header label.
        /// </summary>
        private bool isSortAsc = true;
        /// <summary>
        /// Last scroll position reported by Utilities.InvokeScrollTopEvent; handed to the recents
        /// view as its scroll offset on load.
        /// </summary>
        private double lvScrollPos;
        /// <summary>
        /// Guards against opening two AyatList modals from quick repeated taps; set before
        /// navigation starts, cleared when the push finishes or fails, and reset on every
        /// Appearing.
        /// </summary>
        private static bool modalOpen;

        /// <summary>
        /// Player bar of the page that appeared most recently; SetPlayerController points it at
        /// this page's aPc.
        /// </summary>
        internal static AudioPlayerController activeAudioPlayer;
        /// <summary>
        /// Set elsewhere to ask the next Appearing to activate the custom search bar renderer and
        /// hide the recents.
        /// </summary>
        internal static bool isSearchRendererPending;
        /// <summary>
        /// Set elsewhere to force Appearing to reassign the list and re-subscribe messages even
        /// though isLoad is already true.
        /// </summary>
        internal static bool needsReload;
        /// <summary>
        /// The instance whose Appearing ran most recently.
        /// </summary>
        internal static JuzList currentInstance;

        /// <summary>
        /// Direction for ToggleScrollEnd: true jumps to the last row next, false to the first;
        /// flipped after each jump.
        /// </summary>
        private bool swap = true;

        /// <summary>
        /// Controls created in InitializeComponent and kept as fields because theming, sorting,
        /// search and the player code change them after construction.
        /// </summary>
        private Label lblTop;
        private StackLayoutCustom slPageName;
        private Grid slHeads;
        private Label lblRukus;
        private Label lblAyats;
        private Label lblJuzEn;
        private StackLayout slHeaders;
        private ActivityIndicator aiLoad;
        private Label lblJuz;
        private Label lblJuzId;
        private ListViewCustom lvDef;
        private RecentsView rv;
        private SearchBarCustom slSearch;
        private Button btnContextClose;
        private AudioPlayerController aPc;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the layout, sets automation id and tab icon/title, then clears the shared cache
        /// so the next GetJuzList call reloads from the database, and applies the theme colors over
        /// the defaults set in the layout.
        /// </summary>
        public JuzList()
        {
            InitializeComponent();
            Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(StringTable.Mg(), StringTable.GetString18()));
            
            Utilities.ApplyTabIconAndTitle(this);

            lGoItems = null;
            isLoad = false;

            ApplyTheme();
        }

        #endregion

        #region Layout

        /// <summary>
        /// Builds the page in code: top label, a one-pixel page-name strip, a header grid of five
        /// sort columns, the list grid and the audio player bar at the bottom. The list grid holds
        /// the list view and a transparent close button in the same cell, so the button can cover
        /// the list while a context menu is open. The list header holds the recents view, the
        /// search bar and a tappable row that opens the Hizb search popup. Size changes of the
        /// header labels feed ScrollEvent, and taps on them call the matching sort handler.
        /// </summary>
        private void InitializeComponent()
        {
            GridLengthTypeConverter gridLengthConverter = new GridLengthTypeConverter();
            VisualElement.VisibilityConverter visibilityConverter = new VisualElement.VisibilityConverter();

            StackLayout slRoot = new StackLayout
            {
                FlowDirection = (FlowDirection)new FlowDirectionConverter().ConvertFromInvariantString(StringTable.yG()),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            lblTop = new Label { Text = StringTable.yg() };
            lblTop.SizeChanged += ScrollEvent;
            slRoot.Children.Add(lblTop);

            slPageName = new StackLayoutCustom { HeightRequest = 1 };
            slRoot.Children.Add(slPageName);

            slHeads = new Grid
            {
                Padding = new Thickness(3, 10, 3, 10),
                BackgroundColor = Color.FromRgb(53, 80, 100),
                VerticalOptions = LayoutOptions.Start
            };
            slHeads.RowDefinitions.Add(new RowDefinition { Height = (GridLength)gridLengthConverter.ConvertFromInvariantString(StringTable.yH()) });

            ColumnDefinition colRukus = new ColumnDefinition();
            colRukus.SetBinding(ColumnDefinition.WidthProperty, Translate(new TranslateExtension
            {
                ConverterDouble = (ConverterDouble)GetStaticResource(StringTable.StringAt750()),
                Text = StringTable.QJ()
            }));
            slHeads.ColumnDefinitions.Add(colRukus);
            slHeads.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)gridLengthConverter.ConvertFromInvariantString(StringTable.aVX()) });
            slHeads.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)gridLengthConverter.ConvertFromInvariantString(StringTable.yH()) });
            slHeads.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)gridLengthConverter.ConvertFromInvariantString(StringTable.GetString75()) });
            slHeads.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)gridLengthConverter.ConvertFromInvariantString(StringTable.aVx()) });

            lblRukus = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            lblRukus.SetBinding(Label.TextProperty, Translate(new TranslateExtension { Text = StringTable.sn() }));
            Grid.SetColumn(lblRukus, 0);
            lblRukus.SetBinding(VisualElement.IsVisibleProperty, Translate(new TranslateExtension { Text = StringTable.Vx() }));
            lblRukus.SizeChanged += ScrollEvent;
            TapGestureRecognizer tapRukus = new TapGestureRecognizer();
            tapRukus.Tapped += RukuTapped;
            lblRukus.GestureRecognizers.Add(tapRukus);
            slHeads.Children.Add(lblRukus);

            lblAyats = new Label
            {
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            lblAyats.SetBinding(Label.TextProperty, Translate(new TranslateExtension { Text = StringTable.Mu() }));
            Grid.SetColumn(lblAyats, 1);
            lblAyats.SizeChanged += ScrollEvent;
            TapGestureRecognizer tapAyats = new TapGestureRecognizer();
            tapAyats.Tapped += AyatTapped;
            lblAyats.GestureRecognizers.Add(tapAyats);
            slHeads.Children.Add(lblAyats);

            lblJuzEn = new Label
            {
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            lblJuzEn.SetBinding(Label.TextProperty, Translate(new TranslateExtension { Text = StringTable.QG() }));
            Grid.SetColumn(lblJuzEn, 2);
            lblJuzEn.SetBinding(VisualElement.IsVisibleProperty, Translate(new TranslateExtension { Text = StringTable.Vx() }));
            lblJuzEn.SizeChanged += ScrollEvent;
            TapGestureRecognizer tapJuzEn = new TapGestureRecognizer();
            tapJuzEn.Tapped += JuzEnTapped;
            lblJuzEn.GestureRecognizers.Add(tapJuzEn);
            slHeads.Children.Add(lblJuzEn);

            slHeaders = new StackLayout
            {
                BackgroundColor = Color.FromRgb(53, 80, 100),
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(slHeaders, 3);

            aiLoad = new ActivityIndicator
            {
                Margin = new Thickness(5, 0, 5, 0),
                IsVisible = (bool)visibilityConverter.ConvertFromInvariantString(StringTable.yk()),
                IsRunning = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 27,
                WidthRequest = 27
            };
            aiLoad.SetDynamicResource(ActivityIndicator.ColorProperty, StringTable.StringAt784());
            slHeaders.Children.Add(aiLoad);

            lblJuz = new Label
            {
                Margin = new Thickness(0, 0, 10, 0),
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString(StringTable.abD()),
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.acc()),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };
            lblJuz.SetBinding(Label.TextProperty, Translate(new TranslateExtension { Text = StringTable.QH() }));
            lblJuz.SizeChanged += ScrollEvent;
            TapGestureRecognizer tapJuz = new TapGestureRecognizer();
            tapJuz.Tapped += JuzTapped;
            lblJuz.GestureRecognizers.Add(tapJuz);
            slHeaders.Children.Add(lblJuz);
            slHeads.Children.Add(slHeaders);

            lblJuzId = new Label
            {
                Text = StringTable.GetString156(),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString(StringTable.GetString593()),
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };
            Grid.SetColumn(lblJuzId, 4);
            TapGestureRecognizer tapJuzId = new TapGestureRecognizer();
            tapJuzId.Tapped += JuzIdTapped;
            lblJuzId.GestureRecognizers.Add(tapJuzId);
            slHeads.Children.Add(lblJuzId);

            slRoot.Children.Add(slHeads);
            slRoot.Children.Add(new StackLayoutCustom { HeightRequest = 4 });

            Grid grdList = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            lvDef = new ListViewCustom
            {
                EnableScrollFocusEntryCheck = true,
                SeparatorColor = Color.FromRgb(128, 128, 128),
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AutomationProperties.SetName(lvDef, StringTable.aVY());
            lvDef.ItemTapped += JuzTapped;

            StackLayout slListHeader = new StackLayout { Padding = new Thickness(0, 5, 5, 0) };

            rv = new RecentsView();
            slListHeader.Children.Add(rv);
            slListHeader.Children.Add(new StackLayoutCustom { HeightRequest = 4 });

            slSearch = new SearchBarCustom
            {
                Margin = new Thickness(0, 5, 0, 0),
                Text = StringTable.GetString18()
            };
            slSearch.SetBinding(SearchBar.FontSizeProperty, Translate(new TranslateExtension { Text = StringTable.og() }));
            slSearch.SetBinding(SearchBar.PlaceholderProperty, Translate(new TranslateExtension { Text = StringTable.Sj() }));
            slSearch.TextChanged += TextChanged;
            slSearch.SetBinding(SearchBar.HorizontalTextAlignmentProperty, Translate(new TranslateExtension
            {
                ConverterTextAlignmentLocale = (ConverterTextAlignmentLocale)GetStaticResource(StringTable.StringAt752()),
                Text = StringTable.pK()
            }));
            slSearch.HeightRequest = 35;
            AutomationProperties.SetName(slSearch, StringTable.aVy());
            slListHeader.Children.Add(slSearch);
            slListHeader.Children.Add(new StackLayoutCustom { HeightRequest = 2 });

            StackLayout slSearchHizb = new StackLayout
            {
                Margin = new Thickness(20, 5, 20, 5),
                Orientation = StackOrientation.Horizontal
            };
            slSearchHizb.SetBinding(VisualElement.FlowDirectionProperty, Translate(new TranslateExtension
            {
                ConverterFlowDirection = (ConverterFlowDirection)GetStaticResource(StringTable.StringAt754()),
                Text = StringTable.Ox()
            }));
            TapGestureRecognizer tapSearchHizb = new TapGestureRecognizer();
            tapSearchHizb.Tapped += SearchKeyDown;
            slSearchHizb.GestureRecognizers.Add(tapSearchHizb);

            Image imgSearchHizb = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            imgSearchHizb.SetDynamicResource(Image.SourceProperty, StringTable.StringAt815());
            slSearchHizb.Children.Add(imgSearchHizb);

            LabelDescription lblSearchHizb = new LabelDescription { Margin = new Thickness(7, 0, 7, 0) };
            lblSearchHizb.SetBinding(Label.TextProperty, Translate(new TranslateExtension { Text = StringTable.Sg() }));
            lblSearchHizb.SetBinding(Label.FontSizeProperty, Translate(new TranslateExtension { Text = StringTable.og() }));
            lblSearchHizb.VerticalOptions = LayoutOptions.Center;
            slSearchHizb.Children.Add(lblSearchHizb);

            slListHeader.Children.Add(slSearchHizb);
            slListHeader.Children.Add(new StackLayoutCustom { HeightRequest = 2 });

            lvDef.Header = slListHeader;
            lvDef.ItemTemplate = new DataTemplate(LoadItemTemplate);
            grdList.Children.Add(lvDef);

            btnContextClose = new Button
            {
                IsVisible = (bool)visibilityConverter.ConvertFromInvariantString(StringTable.yk()),
                BackgroundColor = Color.Transparent
            };
            btnContextClose.Clicked += RoundBtnClose;
            grdList.Children.Add(btnContextClose);

            slRoot.Children.Add(grdList);

            aPc = new AudioPlayerController
            {
                IsVisible = (bool)visibilityConverter.ConvertFromInvariantString(StringTable.yk()),
                Margin = new Thickness(0, 0, 0, 10),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            slRoot.Children.Add(aPc);

            Content = slRoot;
        }

        /// <summary>
        /// Turns a TranslateExtension into a binding without a XAML parser by calling ProvideValue
        /// with a null service provider.
        /// </summary>
        private static BindingBase Translate(TranslateExtension translate)
        {
            return ((IMarkupExtension<BindingBase>)translate).ProvideValue(null);
        }

        /// <summary>
        /// Looks a resource key up in the page's own dictionary first and falls back to the
        /// application dictionary, whose indexer throws if the key is absent there too.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

        #endregion

        #region Life Cycle

        /// <summary>
        /// Logs entry and exit around the appearing work; under UI tests the work is queued on the
        /// main thread instead of run inline, and any exception is logged rather than thrown.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingIn, Defaults.Screen.Juz);

                if (Defaults.isUITestActive)
                {
                    Device.BeginInvokeOnMainThread(AppearingOnMainThread);
                }
                else
                {
                    this.Appearing();
                }

                Utilities.LogLevelScreen(Defaults.EnmLevels.AppearingOut, Defaults.Screen.Juz);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.GetString1()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// On leaving the screen, flushes its settings, closes any open context menu and hides the
        /// close button, and drops focus from the search bar so the keyboard does not stay up.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();

                // Settings are flushed before the context-menu cleanup, so a failure there does
                // not keep them from being saved.
                Actions.FlushScreenSettings(Defaults.Screen.Juz, Defaults.Screen.Self);

                RoundBtnClose(null, null);
                slSearch.Unfocus();
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aAo()), null, null, null, true, false, null, null);
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Main-thread wrapper used under UI tests; logs with an extra detail string so those
        /// failures can be told apart from the inline path.
        /// </summary>
        private void AppearingOnMainThread()
        {
            try
            {
                this.Appearing();
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.GetString1()), StringTable.aAf(), null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Runs every time the page appears: resets the modal guard and spinner, reapplies the
        /// theme, records the screen entry and clears the search text. The first time, or when
        /// needsReload is set, it assigns the list and subscribes to messages. On later visits it
        /// restores Juz-id order when no audio is playing. It then refreshes recents and the player
        /// bar and handles the pending search-renderer request.
        /// </summary>
        private void Appearing()
        {
            try
            {
                // Recorded so other code can reach the visible JuzList instance.
                currentInstance = this;
                modalOpen = false;
                aiLoad.IsVisible = aiLoad.IsRunning = false;
              
                ApplyTheme();

                Quran.SAction(Defaults.Screen.Juz, true, Defaults.ActionSubType.Enter, null, null, null, null, null);

                // Clearing the text fires TextChanged when a filter was active, which puts the
                // full unfiltered list back.
                slSearch.Text = string.Empty;

                // needsReload is cleared before loading so a request made during the load is not
                // lost, and isLoad is set in finally so a failed load is not retried on every
                // appearance unless needsReload is set again.
                if (!isLoad || needsReload)
                {
                    try
                    {
                        needsReload = false;
                        lvDef.ItemsSource = GetJuzList();
                        rv.scrollOffset = lvScrollPos;
                        rv.CurrentScreen = Defaults.Screen.Juz;
                        rv.AllRecentsVisibility(false);
                    }
                    catch (Exception exc)
                    {
                        Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.GetString566()), null, null, null, true, false, null, null);
                    }
                    finally
                    {
                        isLoad = true;
                    }

                    // Subscriptions are made only on this load path; MsgSubscribes removes the old
                    // ones first, so repeated reloads do not stack handlers.
                    MsgSubscribes();
                }
                else if(GetJuzList() != null && GetJuzList().Count > 0)
                {
                    // While audio is playing the user's sort is kept; otherwise the list goes back
                    // to ascending Juz id. SetFontBold(None) clears every header arrow, so the Juz
                    // id label is not bolded here.
                    if(!Defaults.isInPlaying && eSort != Defaults.EnmSort.JuzId)
                    {
                        eSort = Defaults.EnmSort.JuzId;
                        isSortAsc = true;

                        SetFontBold(Defaults.EnmSort.None);
                        GetJuzList().Sort((left, right) => left.JuzId.CompareTo(right.JuzId));
                        // The list is sorted in place and List<T> sends no change notice, so
                        // ItemsSource is nulled and set again to make the view redraw.
                        lvDef.ItemsSource = null;
                    }
                    
                    lvDef.ItemsSource = GetJuzList();
                }

                rv.RefreshRecents(false);
                
                SetPlayerController();
                
                // Handled once: the flag is cleared before the renderer is switched on.
                if (isSearchRendererPending)
                {
                    isSearchRendererPending = false;
                    slSearch.SearchBarCustomRendererActivation = true;
                    rv.AllRecentsVisibility(false);
                }

                // On SDK numbers at or below Defaults.qY, turns on SearchBarClearAutoFocusOnStart
                // once; it is never turned off here.
                if (VelraVan.Code.AppInfo.SdkNumber <= Defaults.qY && !slSearch.SearchBarClearAutoFocusOnStart)
                {
                    slSearch.SearchBarClearAutoFocusOnStart = true;
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.GetString566()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Makes this page's player bar the active one and syncs it with
        /// SurahList.sharedAudioPlayer. The bar is visible only while that player reports an active
        /// download, and its icon, playing surah and other values are copied over. The icon is
        /// replaced only when it differs from the shared one.
        /// </summary>
        private void SetPlayerController()
        {
            try
            {
                aPc.CurrentScreen = Defaults.Screen.Juz;
                // Any code that drives JuzList.activeAudioPlayer now updates this page's bar until
                // another page takes it over.
                JuzList.activeAudioPlayer = aPc;
                SetAudioPlayerVisible(SurahList.sharedAudioPlayer.IsDownloadActive);

                if (JuzList.activeAudioPlayer != null)
                {
                    AudioPlayerValues oAudioPlayerValues = SurahList.sharedAudioPlayer.GetPlayerValues();

                    if (JuzList.activeAudioPlayer.GetPlayIconSource() != oAudioPlayerValues.BtnAudioAudioPlayerPlaySource)
                    {
                        JuzList.activeAudioPlayer.SetPlayIconSource(oAudioPlayerValues.BtnAudioAudioPlayerPlaySource);
                    }

                    aPc.PlayingSurahId = oAudioPlayerValues.AudioPlaySurahId;
                    JuzList.activeAudioPlayer.ApplyPlayerValues(oAudioPlayerValues);
                }

                aPc.RefreshPlayer(true);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aLT()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Listens for the two messages that show and hide the context close button; each
        /// subscription is removed first, so calling this more than once leaves one handler per
        /// message.
        /// </summary>
        private void MsgSubscribes()
        {
            try
            {
                MessagingCenter.Unsubscribe<object>(this, StringTable.aLH());
                MessagingCenter.Subscribe<object>(this, StringTable.aLH(), ShowContextCloseButton);

                MessagingCenter.Unsubscribe<object>(this, StringTable.aLh());
                MessagingCenter.Subscribe<object>(this, StringTable.aLh(), HideContextCloseButton);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.ck()), StringTable.aVk(), null, null,
                    true, false, null, null);
            }
        }

        /// <summary>
        /// Shows the transparent button over the list; tapping it runs RoundBtnClose, which closes
        /// the context menu and hides the button again. Any exception is swallowed.
        /// </summary>
        private void ShowContextCloseButton(object sender)
        {
            try
            {
                btnContextClose.IsVisible = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hides the context close button when the matching message arrives; any exception is
        /// swallowed.
        /// </summary>
        private void HideContextCloseButton(object sender)
        {
            try
            {
                btnContextClose.IsVisible = false;
            }
            catch
            {
            }
        }

        #endregion

        #region Click Events

        /// <summary>
        /// List-row tap handler; it takes the ListView's SelectedItem rather than the event's item
        /// and opens that Juz from its start. This overload matches ItemTapped, while the EventArgs
        /// overload below is bound to the Juz header label for sorting.
        /// </summary>
        private void JuzTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // If the sender is not a ListView or nothing is selected, the cast or navigation
                // fails; the catch resets the modal guard and spinner so later taps still work.
                Juz oJuz = (Juz)((ListView)sender).SelectedItem;
                OpenAyatForJuz(oJuz, false);
            }
            catch (Exception exc)
            {
                modalOpen = false;
                aiLoad.IsVisible = aiLoad.IsRunning = false;

                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVL()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Filters the shared list as the search text changes; does nothing when the list could not
        /// be loaded.
        /// </summary>
        private void TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (GetJuzList() != null)
                {
                    lvDef.BeginRefresh();

                    // Empty or whitespace-only text shows the full list again, with no filtering.
                    if (string.IsNullOrWhiteSpace(e.NewTextValue))
                    {
                        lvDef.ItemsSource = GetJuzList();
                    }
                    else
                    {
                        // Each non-empty search text is appended to Actions.QuickSearchJuzText, so
                        // the text builds up a record of every keystroke's value.
                        Actions.QuickSearchJuzText.Append(StringTable.GetString153() + e.NewTextValue);

                        // Case-insensitive substring match over ten text fields plus the Juz id as
                        // text; for example typing "3" matches Juz ids 3, 13, 23 and 30 as well as
                        // any field containing that digit. The result is a lazy query, evaluated
                        // by the list view and not cached.
                        lvDef.ItemsSource = GetJuzList().Where(x => 
                                x.JuzName.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                x.JuzNameEn.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                x.AlternateAr.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                x.AlternateEn.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                x.MeaningEn.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                x.MeaningEnEx.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                x.Remarks.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                x.Info.ToLower().Contains(e.NewTextValue.ToLower()) ||
                                x.JuzId.ToString().ToLower().Contains(e.NewTextValue.ToLower()) ||
                                x.JuzIdAr.ToLower().Contains(e.NewTextValue.ToLower()));
                    }

                    lvDef.EndRefresh();
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aDe()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Called when a header label changes size; asks Utilities.InvokeScrollTopEvent whether the
        /// stored scroll position should change and keeps the new value when the first tuple item
        /// is true.
        /// </summary>
        private void ScrollEvent(object sender, EventArgs e)
        {
            try
            {
                (bool, double, string) scrollTopResult = Utilities.InvokeScrollTopEvent(sender, lvScrollPos);

                if (scrollTopResult.Item1)
                {
                    lvScrollPos = scrollTopResult.Item2;
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.xx()), null, null, null, true, false, null, null);
            }
        }

        #region Sorting

        /// <summary>
        /// Sorts the shared list by the tapped column and redraws the list. Tapping the current
        /// column flips the direction; tapping another column starts ascending. For example, with
        /// Ayat ascending, tapping Ayat gives descending, tapping Ayat again gives ascending, and
        /// tapping Ruku gives ascending by Ruku. The sort is recorded as an action, the header
        /// label is bolded with an arrow, and the list scrolls to its first row unless audio is
        /// playing.
        /// </summary>
        private void SortData(Defaults.EnmSort eSortSelected)
        {
            try
            {
                if (GetJuzList() != null && GetJuzList().Count > 0)
                {
                    // The first two branches toggle the direction for a repeat tap; the third
                    // resets it for a new column.
                    if (eSortSelected == this.eSort && !this.isSortAsc)
                    {
                        this.isSortAsc = true;
                    }
                    else if (eSortSelected == this.eSort)
                    {
                        this.isSortAsc = false;
                    }
                    else
                    {
                        this.isSortAsc = true;
                    }

                    // The action is recorded with the new direction before the list is sorted.
                    Actions.SAction(Defaults.Screen.Juz, Defaults.ActionType.Sort, eSortSelected.ToString(), 
                        this.isSortAsc ? Defaults.ActionSubType.SortAscending : Defaults.ActionSubType.SortDescending, 
                        null, null, null, null, null, null, null, null, null);

                    // Descending order uses the same comparers with the arguments swapped;
                    // List.Sort is not stable, so rows with equal counts may change order between
                    // sorts.
                    if (this.isSortAsc)
                    {
                        if (eSortSelected == Defaults.EnmSort.Ruku)
                        {
                            GetJuzList().Sort((left, right) => left.Rukus.CompareTo(right.Rukus));
                        }
                        else if (eSortSelected == Defaults.EnmSort.Ayat)
                        {
                            GetJuzList().Sort((left, right) => left.Ayats.CompareTo(right.Ayats));
                        }
                        else if (eSortSelected == Defaults.EnmSort.JuzEn)
                        {
                            GetJuzList().Sort((left, right) => left.JuzNameEn.CompareTo(right.JuzNameEn));
                        }
                        else if (eSortSelected == Defaults.EnmSort.Juz)
                        {
                            GetJuzList().Sort((left, right) => left.JuzName.CompareTo(right.JuzName));
                        }
                        else if (eSortSelected == Defaults.EnmSort.JuzId)
                        {
                            GetJuzList().Sort((left, right) => left.JuzId.CompareTo(right.JuzId));
                        }
                    }
                    else
                    {
                        if (eSortSelected == Defaults.EnmSort.Ruku)
                        {
                            GetJuzList().Sort((left, right) => right.Rukus.CompareTo(left.Rukus));
                        }
                        else if (eSortSelected == Defaults.EnmSort.Ayat)
                        {
                            GetJuzList().Sort((left, right) => right.Ayats.CompareTo(left.Ayats));
                        }
                        else if (eSortSelected == Defaults.EnmSort.JuzEn)
                        {
                            GetJuzList().Sort((left, right) => right.JuzNameEn.CompareTo(left.JuzNameEn));
                        }
                        else if (eSortSelected == Defaults.EnmSort.Juz)
                        {
                            GetJuzList().Sort((left, right) => right.JuzName.CompareTo(left.JuzName));
                        }
                        else if (eSortSelected == Defaults.EnmSort.JuzId)
                        {
                            GetJuzList().Sort((left, right) => right.JuzId.CompareTo(left.JuzId));
                        }
                    }

                    SetFontBold(eSortSelected);

                    lvDef.BeginRefresh();
                    
                    // Nulling ItemsSource first forces the view to rebuild, because the in-place
                    // sort on the same list instance does not notify it.
                    lvDef.ItemsSource = null;
                    lvDef.ItemsSource = GetJuzList();

                    lvDef.EndRefresh();

                    // Stored after the redraw, so the next tap compares against this column.
                    eSort = eSortSelected;

                    // Scrolling to the top is skipped while audio is playing.
                    if (!Defaults.isInPlaying && GetJuzList() != null && GetJuzList().Count > 0)
                    {
                        lvDef.ScrollTo(GetJuzList()[0], ScrollToPosition.Start, false);
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.UH()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Bolds only the label of the given column and removes bold and arrows from the other
        /// four; None clears all five.
        /// </summary>
        private void SetFontBold(Defaults.EnmSort eSortSelected)
        {
            try
            {
                SetFontBoldText(lblRukus, eSortSelected == Defaults.EnmSort.Ruku, true);
                SetFontBoldText(lblAyats, eSortSelected == Defaults.EnmSort.Ayat, true);
                SetFontBoldText(lblJuzEn, eSortSelected == Defaults.EnmSort.JuzEn, true);
                SetFontBoldText(lblJuz, eSortSelected == Defaults.EnmSort.Juz, true);
                SetFontBoldText(lblJuzId, eSortSelected == Defaults.EnmSort.JuzId, true);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVl()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Strips both arrow markers from a label that is currently bold, then, if it should be
        /// bold, bolds it and appends the up or down marker according to isSortAsc. A label that is
        /// not bold is never stripped, so markers are only ever removed from bold labels.
        /// </summary>
        private void SetFontBoldText(Label lblSet, bool isBold, bool isAddArrow)
        {
            try
            {
                if (lblSet.FontAttributes == FontAttributes.Bold)
                {
                    lblSet.FontAttributes = FontAttributes.None;
                    lblSet.Text = lblSet.Text.Replace(StringTable.aVM(), string.Empty).Replace(StringTable.aVm(), string.Empty);
                }

                if (isBold)
                {
                    lblSet.FontAttributes = FontAttributes.Bold;

                    // The arrow shows the direction already stored by SortData, so SortData must
                    // update isSortAsc before calling SetFontBold.
                    if (isAddArrow)
                    {
                        if (isSortAsc)
                        {
                            lblSet.Text = lblSet.Text + StringTable.aVM();
                        }
                        else
                        {
                            lblSet.Text = lblSet.Text + StringTable.aVm();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVl()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Header tap handlers; each sorts by its own column, and the catch in each logs any
        /// failure under its own method name.
        /// </summary>
        private void RukuTapped(object sender, System.EventArgs e)
        {
            try
            {
                SortData(Defaults.EnmSort.Ruku);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVN()), null, null, null, true, false, null, null);
            }
        }

        private void AyatTapped(object sender, System.EventArgs e)
        {
            try
            {
                SortData(Defaults.EnmSort.Ayat);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVn()), null, null, null, true, false, null, null);
            }
        }

        private void JuzEnTapped(object sender, System.EventArgs e)
        {
            try
            {
                SortData(Defaults.EnmSort.JuzEn);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVO()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Header-label tap for the Juz name column; a separate overload from the row-tap JuzTapped
        /// above, chosen by the event's delegate type.
        /// </summary>
        private void JuzTapped(object sender, System.EventArgs e)
        {
            try
            {
                SortData(Defaults.EnmSort.Juz);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVo()), null, null, null, true, false, null, null);
            }
        }

        private void JuzIdTapped(object sender, System.EventArgs e)
        {
            try
            {
                SortData(Defaults.EnmSort.JuzId);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVP()), null, null, null, true, false, null, null);
            }
        }

        #endregion

        #region Context Menu Events

        /// <summary>
        /// Context-menu info action; it only shows a long localized toast.
        /// </summary>
        internal void OnInfoTapped(object sender, System.EventArgs e)
        {
            try
            {
                CommonUtilities.ShowToast(Utilities.GetResourceLng(StringTable.rH(), StringTable.GetString18()), EnmToastLength.Long, false, null, EnmActionIntent.None);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aNc()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Context-menu bookmark entry; forwards to CtxBookmarkClicked, which expects the sender to
        /// be a MenuItem carrying a Juz.
        /// </summary>
        internal void OnBookmarkToggled(object sender, System.EventArgs e)
        {
            try
            {
                CtxBookmarkClicked(sender, e);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aNC()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Bookmarks the first ayah of the Juz unless a bookmark already covers it. It looks the
        /// start ayah up by surah and ayah number and falls back to ayah 1 of the same surah.
        /// Existing bookmarks are found through GetBookmarksByRange with the ayah's ids; any hit
        /// counts as bookmarked. The action is recorded with the found state, then either a new Juz
        /// bookmark is inserted or a toast says it already exists.
        /// </summary>
        private void CtxBookmarkClicked(object sender, System.EventArgs e)
        {
            try
            {
                Juz oJuz = (Juz)((MenuItem)sender).CommandParameter;
                Ayat oAyat = QuranDatabase.GetInstance().GetAyatBySurahAndNumber(oJuz.SurahIdStart, oJuz.AyatIdStart);

                // If the fallback also returns null, the next line throws and the catch logs it,
                // so nothing is inserted.
                if (oAyat == null)
                {
                    oAyat = QuranDatabase.GetInstance().GetAyatBySurahAndNumber(oJuz.SurahIdStart, 1);
                }

                bool isBookmarked = false;
                List<Bookmark> oBookmarks = DalUser.GetDbUser.GetBookmarksByRange(1, oAyat.AyatId, oAyat.SurahId, 
                    oAyat.JuzId,oAyat.Id);

                if (oBookmarks != null && oBookmarks.Count > 0)
                {
                    isBookmarked = true;
                }

                Actions.SAction(Defaults.Screen.Juz, Defaults.ActionType.Menu, oJuz.JuzId.ToString(),
                    Defaults.ActionSubType.Bookmark, oJuz.JuzName, isBookmarked.ToString(), null, null, null, null, null,
                    null, null);

                // A Juz bookmark stores the ayah, surah, Juz and row ids of the start ayah, a
                // folder sequence from GetBookmarkFolderSeq, and creation time as both local and
                // UTC ticks.
                if (!isBookmarked)
                {
                    Bookmark oBookmark = new Bookmark()
                    {
                        Category = Defaults.EnmBookmarkCategories.Quran.ToString(),
                        Type = Defaults.EnmBookmarkTypes.Juz.ToString(),
                        IdFier = VelraVan.Code.AppInfo.IdFier,
                        FolderName = Defaults.EnmBookmarkFolders.Juz,
                        FolderNameAr = Defaults.EnmBookmarkFolders.JuzAr,
                        FolderSeq = Utilities.GetBookmarkFolderSeq(Defaults.EnmBookmarkFolders.Juz, 1),
                        IsJuz = 1,
                        AyatId = oAyat.AyatId,
                        SurahId = oAyat.SurahId,
                        JuzId = oAyat.JuzId,
                        AyatIdId = oAyat.Id,
                        CreatedOn = DateTime.Now.Ticks,
                        CreatedOnUtc = DateTime.UtcNow.Ticks
                    };

                    DalUser.GetDbUser.InsertBookmark(oBookmark);
                    // Tells the bookmarks screen to scroll to its top the next time it shows, so
                    // the new entry is in view.
                    Bookmarks.ScrollToTopPending = true;

                    CommonUtilities.ShowToast(String.Format(Utilities.GetResourceLng(StringTable.Qj(), StringTable.GetString18()),
                        oAyat.JuzId.ToString(), Environment.NewLine), EnmToastLength.Long, false, null, EnmActionIntent.None);
                }
                else
                {
                    CommonUtilities.ShowToast(String.Format(Utilities.GetResourceLng(StringTable.QI(), StringTable.GetString18()), oAyat.JuzId.ToString()), 
                                                                            EnmToastLength.Long, false, null, EnmActionIntent.None);
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVp()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Shares a text summary of the Juz: a localized title, the Juz name (with its English name
        /// and id in left-to-right layouts), the Rukus count and the ayah count, then
        /// Defaults.Strings.A(). async void, so failures are only logged in the catch below.
        /// </summary>
        internal async void OnShareMenuClicked(object sender, System.EventArgs e)
        {
            try
            {
                Juz oJuz = (Juz)((MenuItem)sender).CommandParameter;

                Actions.SAction(Defaults.Screen.Juz, Defaults.ActionType.Menu, oJuz.JuzId.ToString(),
                    Defaults.ActionSubType.Share, oJuz.JuzName, null, null, null, null, null, null,
                    null, null);

                string sContent;

                // Right-to-left layouts leave out the English name.
                if (!Utilities.IsRtl())
                {
                    sContent = StringTable.anT() + oJuz.JuzName + StringTable.GetString28() + oJuz.JuzNameEn + StringTable.GetText6261() + oJuz.JuzId.ToString();
                }
                else
                {
                    sContent = StringTable.anT() + oJuz.JuzName + StringTable.StringEntry5671() + oJuz.JuzId.ToString();
                }

                string sContentJuzId = StringTable.GetText6170() + oJuz.Rukus.ToString() + StringTable.GetString153();

                // The Rukus part is dropped in right-to-left layouts, so the shared text there
                // lists only the ayah count.
                if (Utilities.IsRtl())
                {
                    sContentJuzId = string.Empty;
                }
                
                await CommonUtilities.ShareUri(Utilities.GetResourceLng(StringTable.tW(), StringTable.GetString18()) + System.Environment.NewLine + sContent + System.Environment.NewLine + StringTable.GetString164() + sContentJuzId + Utilities.GetResourceLng(StringTable.Mu(), StringTable.GetString18()) + StringTable.GetString142() + oJuz.Ayats.ToString() + StringTable.GetString165() + System.Environment.NewLine + Defaults.Strings.A(), Utilities.GetResourceLng(StringTable.tP(), StringTable.GetString18()) + StringTable.GetString142() + Utilities.GetResourceLng(StringTable.uU(), StringTable.GetString18()), false);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.GetText6262()), null, null, null, true, false, null, null);
            }
        }

        #endregion

        /// <summary>
        /// Closes the most recent context menu through IContextManager on the platform named by the
        /// table string, then hides the transparent overlay button on every platform.
        /// OnDisappearing also calls it with null arguments.
        /// </summary>
        private void RoundBtnClose(object sender, System.EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == StringTable.StringAt943())
                {
                    DependencyService.Get<IContextManager>().CloseLastContextMenu();
                }

                btnContextClose.IsVisible = false;
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aLW()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Jumps alternately to the last and the first row of whatever the list shows, filtered or
        /// not; the first call goes to the end. swap flips only when a row was found, so an empty
        /// list leaves the direction unchanged. The action is recorded with the new swap value.
        /// </summary>
        internal void ToggleScrollEnd()
        {
            try
            {
                if (lvDef.ItemsSource != null)
                {
                    object zScrollTo = null;

                    if (swap)
                    {
                        zScrollTo = lvDef.ItemsSource.Cast<object>().LastOrDefault();
                    }
                    else
                    {
                        zScrollTo = lvDef.ItemsSource.Cast<object>().FirstOrDefault();
                    }

                    if (zScrollTo != null)
                    {
                        lvDef.ScrollTo(zScrollTo, ScrollToPosition.End, false);

                        swap = !swap;
                        Actions.SAction(Defaults.Screen.Juz, Defaults.ActionType.Jump, null, Defaults.ActionSubType.Scroll, swap.ToString(), null, null, null,
                                                    null, null, null, null, null);
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aLx()), null, null, null, true, false, null, null);
            }
        }

        #endregion

        /// <summary>
        /// Colors the header grid and its inner stack from the theme, gives the five header labels
        /// a contrasting text color and restyles the page-name strip; it overrides the fixed colors
        /// set in InitializeComponent and runs in the constructor and on every Appearing.
        /// </summary>
        internal void ApplyTheme()
        {
            try
            {
                (int iA, int iR, int iG) = Utilities.GetThemeRgbTuple(true);

                // Built from the three theme values with the three-argument
                // System.Drawing.Color.FromArgb overload, which treats them as red, green and blue
                // with full alpha.
                System.Drawing.Color OpacityColor = System.Drawing.Color.FromArgb(iA, iR, iG);

                slHeads.BackgroundColor = OpacityColor;
                slHeaders.BackgroundColor = OpacityColor;
                System.Drawing.Color colorText = Utilities.GetContrastTextColor();

                lblRukus.TextColor = colorText;
                lblAyats.TextColor = colorText;
                lblJuzEn.TextColor = colorText;
                lblJuz.TextColor = colorText;
                lblJuzId.TextColor = colorText;
                
                Utilities.ApplyStackLayoutBackground(slPageName);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aHx()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Quarter tap from an ImageButton; passes isBottom true so BtnPanelOpenClose reads the
        /// name from that control type.
        /// </summary>
        private void MenuBtnClicked(object sender, System.EventArgs e)
        {
            try
            {
                BtnPanelOpenClose(sender, true);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVQ()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Quarter tap from a FrameCustomNumberLight; passes isBottom false.
        /// </summary>
        private void BtnMenuClicked(object sender, System.EventArgs e)
        {
            try
            {
                BtnPanelOpenClose(sender, false);
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVq()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Opens the AyatList at a Hizb quarter named by the tapped control's automation name. The
        /// name is split on '-' and needs at least three parts; the second and third give a group
        /// number and a position in it. Ayahs are then loaded with the computed quarter, the tap is
        /// recorded, the spinner is shown and navigation is queued on the main thread. Every path
        /// that does not navigate clears modalOpen.
        /// </summary>
        private void BtnPanelOpenClose(object sender, bool isBottom)
        {
            try
            {
                if (!modalOpen)
                {
                    modalOpen = true;

                    object oCtrlName = null;

                    // The sender is cast with 'as', so a control of another type gives null and
                    // the GetValue call throws into the catch, which resets the guard and spinner.
                    if (isBottom && sender != null)
                    {
                        oCtrlName = (sender as ImageButton).GetValue(AutomationProperties.NameProperty);
                    }
                    else if(!isBottom && sender != null)
                    {
                        oCtrlName = (sender as FrameCustomNumberLight).GetValue(AutomationProperties.NameProperty);
                    }

                    if (oCtrlName != null)
                    {
                        // For example a name with parts x, 2 and 3 yields iQuarter = (2 - 1) * 8 +
                        // 3 = 11.
                        string[] sControl = oCtrlName.ToString().Split('-');

                        if (sControl.Length > 2)
                        {
                            // With iQuarter 11: iAyatId = 11 / 8 + 1 = 2 by integer division, and
                            // iAyatPart = (1.375 + 1 - 2) * 8 = 3.
                            int iQuarter = (Convert.ToInt32(sControl[1]) - 1) * 8 + Convert.ToInt32(sControl[2]);
                            int iAyatId = Convert.ToInt32(iQuarter / 8 + 1);
                            int iAyatPart = Convert.ToInt32((Convert.ToDouble(iQuarter) / 8 + 1 - iAyatId) * 8);

                            // With iQuarter 11: 11 / 4 = 2, and since iAyatPart 3 is not 4 the
                            // value becomes 3; this value only appears in the recorded action
                            // detail.
                            int iSurahId = Convert.ToInt32(iQuarter / 4);
                            if (iAyatPart != 4)
                            {
                                iSurahId = iSurahId + 1;
                            }

                            // iQuarter is passed to GetAyatsBySurah, and the first returned ayah
                            // supplies the Juz id for both the action and the AyatList.
                            List<Ayat> lAyats = QuranDatabase.GetInstance().GetAyatsBySurah(iQuarter);

                            if (lAyats != null && lAyats.Count > 0)
                            {
                                Actions.SAction(Defaults.Screen.Juz, Defaults.ActionType.TapQuarter, lAyats[0].JuzId.ToString(),
                                   Defaults.ActionSubType.Tapped, iSurahId.ToString() + StringTable.GetString94() + sControl[2] + StringTable.GetString94() + iQuarter.ToString()
                                    , Utilities.GetDeviceMetricsWidth()
                                    , Utilities.GetDeviceMetricsHeight(), lAyats[0].Id.ToString(), null, null, null, null, null);

                                aiLoad.IsVisible = aiLoad.IsRunning = true;
                                Device.BeginInvokeOnMainThread(() => NavigateToAyatList(lAyats, iQuarter));
                            }
                            else
                            {
                                modalOpen = false;
                            }
                        }
                        else
                        {
                            modalOpen = false;
                        }
                    }
                    else
                    {
                        modalOpen = false;
                    }
                }
                else
                {
                    // A tap while a modal is marked open does not navigate; it clears the flag, so
                    // the following tap can proceed.
                    modalOpen = false;
                }
            }
            catch (Exception exc)
            {
                modalOpen = false;
                aiLoad.IsVisible = aiLoad.IsRunning = false;

                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVR()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Pushes the AyatList for the Juz of the first ayah, starting at the given quarter, then
        /// clears the modal guard and hides the spinner once the push completes.
        /// </summary>
        private async void NavigateToAyatList(List<Ayat> lAyats, int iQuarter)
        {
            try
            {
                await Navigation.PushModalAsync(new AyatList(Defaults.Screen.Juz, lAyats[0].JuzId, true, iQuarter, -1, null, -1));

                modalOpen = false;
                aiLoad.IsVisible = aiLoad.IsRunning = false;
            }
            catch(Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVR()), StringTable.aAf(), null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Entry point for opening a Juz from a row, the search popup or elsewhere; takes the Juz
        /// as object and ignores calls while a modal is open. isIcon true means the Juz's
        /// HizbQuarterNo is used as the starting quarter.
        /// </summary>
        internal void OpenAyatForJuz(object sender, bool isIcon)
        {
            try
            {
                // Setting modalOpen before queueing the navigation blocks a second tap that
                // arrives before the push runs.
                if (!modalOpen)
                {
                    Juz oJuz = sender as Juz;
                    modalOpen = true;

                    Actions.SAction(Defaults.Screen.Juz, Defaults.ActionType.Tap, oJuz.JuzId.ToString(),
                        Defaults.ActionSubType.Tapped, oJuz.HizbQuarterNo.ToString(), Utilities.GetDeviceMetricsWidth(), Utilities.GetDeviceMetricsHeight(),
                        oJuz.JuzNameEn, isIcon.ToString(), null, null, null, null);

                    // The spinner is shown here and hidden by NavigateToJuzAyats after the push
                    // completes, or by the catch if recording or queueing fails.
                    aiLoad.IsVisible = aiLoad.IsRunning = true;
                    Device.BeginInvokeOnMainThread(() => NavigateToJuzAyats(oJuz, isIcon));
                }
            }
            catch (Exception exc)
            {
                modalOpen = false;
                aiLoad.IsVisible = aiLoad.IsRunning = false;

                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVr()), null, null, null, true, false, null, null);
            }
        }

        /// <summary>
        /// Pushes an AyatList for the Juz, passing its HizbQuarterNo as the start position when
        /// isIcon is true and -1 otherwise.
        /// </summary>
        private async void NavigateToJuzAyats(Juz oJuz, bool isIcon)
        {
            try
            {
                if (isIcon)
                {
                    await Navigation.PushModalAsync(new AyatList(Defaults.Screen.Juz, oJuz.JuzId, true, oJuz.HizbQuarterNo, -1, null, -1));
                }
                else
                {
                    await Navigation.PushModalAsync(new AyatList(Defaults.Screen.Juz, oJuz.JuzId, true, -1, -1, null, -1));
                }

                modalOpen = false;
                aiLoad.IsVisible = aiLoad.IsRunning = false;
            }
            catch(Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVr()), StringTable.aAf(), null, null, true, false, null, null);
            }
        }

        #region Global

        /// <summary>
        /// Returns the shared cached list, loading it from the database when it is null or empty;
        /// an empty result is therefore fetched again on each call. On an exception it logs and
        /// returns whatever is cached, which may be null, so callers check for null.
        /// </summary>
        internal static List<Juz> GetJuzList()
        {
            try
            {
                if (lGoItems == null || lGoItems.Count == 0)
                {
                    lGoItems = QuranDatabase.GetInstance().GetJuzFromQuery();
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aVS()), null, null, null, true, false, null, null);
            }

            return lGoItems;
        }

        /// <summary>
        /// Shows or hides this page's player bar; SetPlayerController ties it to the shared
        /// player's download state.
        /// </summary>
        internal void SetAudioPlayerVisible(bool isView)
        {
            try
            {
                aPc.IsVisible = isView;
            }
            catch(Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.aLP()), null, null, null, true, false, null, null);
            }
        }
        
        #endregion

        /// <summary>
        /// Opens a search popup over every Juz and Hizb-quarter row from GetJuzSorted, then opens
        /// the chosen one. Before showing, each row gets its display text: Juz start rows
        /// (IsParaStart 1) show id and name (plus English name in left-to-right layouts), ayah and
        /// surah, and the first Defaults.qr words of the cleaned ayah text. These rows also get a
        /// shorter DisplayEx2.
        /// </summary>
        private async void SearchKeyDown(object sender, System.EventArgs e)
        {
            try
            {
                List<Juz> lJuz = QuranDatabase.GetInstance().GetJuzSorted();

                foreach (Juz oJuzItem in lJuz)
                {
                    if (oJuzItem.IsParaStart == 1 && Utilities.IsRtl())
                    {
                        oJuzItem.DisplayEx1 = string.Concat(oJuzItem.JuzId, StringTable.GetString28(), oJuzItem.JuzName, Environment.NewLine, oJuzItem.AyatId, StringTable.GetString166(), oJuzItem.SurahId, StringTable.GetString28(),
                            string.Join(StringTable.GetString142(), oJuzItem.AyatTextClean.Replace(StringTable.GetText6097(), string.Empty).Split().Take(Defaults.qr)), StringTable.aDV());
                        oJuzItem.DisplayEx2 = string.Concat(oJuzItem.JuzId, StringTable.GetString28(), oJuzItem.JuzName);
                    }
                    else if (oJuzItem.IsParaStart == 1)
                    {
                        oJuzItem.DisplayEx1 = string.Concat(oJuzItem.JuzId, StringTable.GetString28(), oJuzItem.JuzName, StringTable.GetString28(), oJuzItem.JuzNameEn, Environment.NewLine, oJuzItem.AyatId, StringTable.GetString166(), oJuzItem.SurahId, StringTable.GetString28(),
                            string.Join(StringTable.GetString142(), oJuzItem.AyatTextClean.Replace(StringTable.GetText6097(), string.Empty).Split().Take(Defaults.qr)), StringTable.aDV());
                        oJuzItem.DisplayEx2 = string.Concat(oJuzItem.JuzId, StringTable.GetString28(), oJuzItem.JuzName, StringTable.GetString28(), oJuzItem.JuzNameEn);
                    }
                    else
                    {
                        // Rows that do not start a Juz show a localized prefix with the quarter
                        // part and Hizb instead of the name, and get no DisplayEx2.
                        oJuzItem.DisplayEx1 = string.Concat(Utilities.GetResourceLng(StringTable.pf(), StringTable.GetString18()), StringTable.GetString142(), oJuzItem.HizbQuarterNoPart, StringTable.GetString166(), oJuzItem.Hizb, Environment.NewLine, oJuzItem.AyatId, StringTable.GetString166(), oJuzItem.SurahId, StringTable.GetString28(),
                            string.Join(StringTable.GetString142(), oJuzItem.AyatTextClean.Replace(StringTable.GetText6097(), string.Empty).Split().Take(Defaults.qr)), StringTable.aDV());
                    }
                }

                // Waits until the popup closes; Utilities.OrDefaultKeyValue turns the close result
                // into a KeyValueDisplay or null when nothing was chosen.
                SearchPopup oSearchPopup = new SearchPopup(lJuz, Defaults.EnmSearchType.AyatListJuzHizb,
                    Utilities.GetResourceLng(StringTable.tc(), StringTable.GetString18()), Defaults.Screen.Ayat, null, null, null, true);

                if (oSearchPopup != null)
                {
                    await Utilities.PushPopupAsync(oSearchPopup);
                    KeyValueDisplay oKeyValueDisplay = Utilities.OrDefaultKeyValue(await oSearchPopup.PopupClosedTask);

                    // The chosen item's Value holds the Juz id and its Key the quarter number;
                    // both must be non-empty, and Convert.ToInt32 throws into the catch if either
                    // is not a number.
                    if (oKeyValueDisplay != null && !string.IsNullOrEmpty(oKeyValueDisplay.Value) && !string.IsNullOrEmpty(oKeyValueDisplay.Key))
                    {
                        Juz oJuz = new Juz();
                        oJuz.JuzId = Convert.ToInt32(oKeyValueDisplay.Value);
                        oJuz.HizbQuarterNo = Convert.ToInt32(oKeyValueDisplay.Key);
                        // Opens with isIcon true so AyatList starts at the chosen quarter; the Juz
                        // built here carries only those two ids.
                        OpenAyatForJuz(oJuz, true);
                    }
                }
            }
            catch (Exception exc)
            {
                Utilities.WriteLog(exc, CommonUtilities.GetCurrentMethod(StringTable.GetText6263()), null, null, null, true, false, null, null);
            }
        }
    }
}
