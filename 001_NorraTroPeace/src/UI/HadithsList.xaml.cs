	/*
	 * Declares the page state shared with the other HadithsList partial class file, and refreshes
	 * the screen each time it appears. OnAppearing calls RefreshScreen, which reads settings,
	 * collapses panels, re-subscribes messages, and clears cached lists when the version block
	 * status changes. It also reloads collections when the cache is empty or ForceReload is set,
	 * fills the hadith ID labels, and starts background resets. OnDisappearing flushes screen
	 * settings and unfocuses the four entries. The helper methods read stored settings through
	 * VelraVan.Code.Utilities and log exceptions with WriteLog.
	 */
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.Threading.Tasks;
	using NorraTro.Peace.Code;
	using NorraTro.Peace.Controls;
	using NorraTro.Peace.Models;
	using VelraVan.Code;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using static Data.MainHadithDatabase;
	using static NorraTro.Peace.Code.Actions;
	using static VelraVan.Code.Utilities;

	namespace NorraTro.Peace.UI
	{
		[XamlCompilation(XamlCompilationOptions.Compile)]
		public partial class HadithsList : BasePage
		{
			#region Class's Vars
			/// <summary>
			/// Null until the first SyncLastDeviceState call. It then holds the last seen first
			/// item of the version block status.
			/// </summary>
			private bool? LastRtlState;
			/// <summary>
			/// Updated by OnScrolled only when a usable offset is reported.
			/// </summary>
			private double ScrollOffset;

			/// <summary>
			/// Bound to ChaptersList in OnChapterTapped. A null or empty list triggers the action
			/// button pulse.
			/// </summary>
			private ObservableCollection<Hadiths> CurrentHadiths;
			private ObservableCollection<Hadiths> HadithCacheAlt;
			private ObservableCollection<Books> books;
			private ObservableCollection<Chapters> chapters;
			/// <summary>
			/// Refilled under LoadLock by LoadCollections. CachedLists is rebuilt from it.
			/// </summary>
			private ObservableCollection<Collections> CollectionCache;
			private ObservableCollection<Hadiths> SearchHadiths2;
			private ObservableCollection<Chapters> SearchChapters;
			private ObservableCollection<Books> SearchBooks2;
			#endregion

			#region Class' Handlers
			#region Booleans
			private bool ReturnFromLanguagePopup;
			private bool SearchActive;
			/// <summary>
			/// While true, OnCollectionTapped ignores taps.
			/// </summary>
			private bool IsSelectionBusy;
			private bool IsNavigatingBack;
			private bool ShowAllHadiths;
			private bool IsBusy;
			private bool IsRefreshing;
			private bool IsChapterListShown;
			private bool IsFirstAppearance = true;
			#endregion

			#region Numbers
			/// <summary>
			/// Set only by GetCollectionNames(true).
			/// </summary>
			private int CollectionCount;
			private NorraTro.Peace.Code.Defaults.HadithSections CurrentSection;
			private int DefaultPageSize = NorraTro.Peace.Code.Defaults.Pf;
			/// <summary>
			/// Exclusive upper bound for the random hadith numbers.
			/// </summary>
			private int MaxResults = NorraTro.Peace.Code.Defaults.oB;
			/// <summary>
			/// For ChapterIndex, BookIndex and CurrentCollectionId, -1 means nothing is selected.
			/// OnBackButtonPressed tests CurrentCollectionId against this value.
			/// </summary>
			private int ChapterIndex = -1;
			private int BookIndex = -1;
			private int CurrentCollectionId = -1;

			private ConcurrentDictionary<int, int> HadithPositions = new ConcurrentDictionary<int, int>();
			private ConcurrentDictionary<int, int> ChapterPositions = new ConcurrentDictionary<int, int>();
			#endregion

			#region Lists
			/// <summary>
			/// Filled with Collection values by GetCollectionNames.
			/// </summary>
			private List<string> CollectionArabicNames = new List<string>();

			private List<string> CollectionNames = new List<string>();
			#endregion

			#region Strings
			/// <summary>
			/// Overwritten from stored settings on every RefreshScreen.
			/// </summary>
			private string CurrentLanguage = Localization.StringTable.aEv();
			private string CollectionTitle = string.Empty;
			private string ChapterFilter = string.Empty;
			private string BookNumber = string.Empty;
			/// <summary>
			/// Keeps its initial value until SyncLastDeviceState stores the real status.
			/// </summary>
			private (bool, string) LastDeviceState = (true, string.Empty);
			/// <summary>
			/// Holds the hadith count text set in OnChapterTapped.
			/// </summary>
			private string BookFilter = string.Empty;
			private string HeaderSubtitle = string.Empty;
			private string HeaderTitle = string.Empty;
			private string SortOrder = string.Empty;
			#endregion
			#endregion
			#region Constructor
			public HadithsList()
			{
				// Must run first so that the XAML elements exist before the automation id and tab
				// settings are applied.
				InitializeComponent();

				NorraTro.Peace.Code.Utilities.SetPageAutomationId(this, NorraTro.Peace.Code.Utilities.GetResourceLng(Localization.StringTable.MG(), Localization.StringTable.GetString18()));
				NorraTro.Peace.Code.Utilities.ApplyTabIconAndTitle(this);
			}
			#endregion
			#region Screen's Flow
			#region Form Methods
			#region Event Methods

			#region Event of this Screen
			protected override void OnAppearing()
			{
				try
				{
					// Logs entering and leaving around the base call and the refresh.
					NorraTro.Peace.Code.Utilities.LogLevelScreen(NorraTro.Peace.Code.Defaults.EnmLevels.AppearingIn, NorraTro.Peace.Code.Defaults.Screen.HadithList);

					base.OnAppearing();

					RefreshScreen();

					NorraTro.Peace.Code.Utilities.LogLevelScreen(NorraTro.Peace.Code.Defaults.EnmLevels.AppearingOut, NorraTro.Peace.Code.Defaults.Screen.HadithList);
				}
				catch (Exception ex)
				{
					NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString1()));
				}
			}
			protected override void OnDisappearing()
			{
				try
				{
					base.OnDisappearing();

					// Stored screen settings are flushed each time the page leaves.
					NorraTro.Peace.Code.Actions.FlushScreenSettings(NorraTro.Peace.Code.Defaults.Screen.HadithList, NorraTro.Peace.Code.Defaults.Screen.Self);

					// All four entries are unfocused so that none keeps focus after the page is
					// hidden.
					ChapterEntry.Unfocus();
					BookEntry.Unfocus();
					SearchEntry.Unfocus();
					HadithEntry.Unfocus();
				}
				catch { }
			}
			#endregion
			private void RefreshScreen()
			{
				try
				{
					// Reset at the start so that the ShowHadithIds call below can run on this
					// appearance.
					SkipNextLoad = false;

					#region General Config - App
					NorraTro.Peace.Code.Defaults.oA = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.GetString257(), NorraTro.Peace.Code.Defaults.Languages.Ot);
					// Falls back to English when no language has been stored.
					CurrentLanguage = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.afy(), NorraTro.Peace.Code.Defaults.Languages.En);

					// All panels are collapsed and the loader is hidden before the rest of the
					// state is restored.
					ToggleCollectionsPanel(false);
					ToggleBooksPanel(false);
					ShowLoadingIndicator(false);
					ToggleChaptersPanel(false);

					Quran.SAction(NorraTro.Peace.Code.Defaults.Screen.HadithList, true, NorraTro.Peace.Code.Defaults.ActionSubType.Enter, null, null, null, null, null);

					NorraTro.Peace.Code.Utilities.ApplyStackLayoutBackground(ContentStack);

					// Runs before any loading, so the search messages are handled during this
					// appearance.
					SubscribeMessages();

					NorraTro.Peace.Code.Utilities.ApplyVersionFlags();

					// Runs before any loading so that lists from a different status are cleared
					// first.
					SyncLastDeviceState();

					UpdateChapterStackVisibility();

					// Must run before the ForceReload check below, because that check clears
					// ForceReload.
					ApplyLanguageDefaults();

					CollectionTitle = NorraTro.Peace.Code.Utilities.GetResourceLng(Localization.StringTable.lD(), Localization.StringTable.GetString18()).ToLower();

					// Convert.ToBoolean throws on stored text that is not a boolean. The outer
					// catch then logs it and skips the rest of the refresh.
					AutoScrollSwitch.IsToggled = System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.arL(), Localization.StringTable.GetString233()));

					UpdateListsVisibility();

					ApplyListHeights();
					#endregion

					// Returning from the language popup only clears the flag. Otherwise a pending
					// bookmark is loaded.
					if (ReturnFromLanguagePopup || HadithLanguagePopup.isLayoutDone)
					{
						ReturnFromLanguagePopup = false;
					}
					else if (CurrentBookmark != null)
					{
						LoadHadithsAsync2();
					}

					#region لو خطوه جلب البيانات ف اول مره لم تكتمل
					// ForceReload is cleared before reloading so that the next appearance does not
					// reload again.
					if (CollectionCache == null || CollectionCache.Count == 0 || ForceReload)
					{
						ForceReload = false;
						// The forced reload also returns navigation to collection level.
						LoadCollections(true, true);
						RefreshHeaderLabels();
						RefreshLists();
					}
					#endregion

					// Rebuilds the name lists and count after any reload, so later
					// GetCollectionNames(false) calls see them.
					GetCollectionNames(true);

					// Not awaited: the view reset runs on the thread pool.
					Task.Run(() => ResetHadithView());

					if (!SkipNextLoad)
						ShowHadithIds(-1, -1, -1, Localization.StringTable.arl());

					/// دا بيمنع انك بعد ما فتحت الابلكيشن
					/// لو دوست على انك تحدد حديث هيلاقى حديث تانى عشان هو محفوظ فى الديفوولت اول مره
					SkipNextLoad = true;

					Task.Run(() => CollapseFilters());

					if (IsBookmarkLoaded)
						IsBookmarkLoaded = false;

					// Runs after the background tasks start, without waiting for them.
					RefreshVisibility();

					#region Configuration
					HintStack.IsVisible = !NorraTro.Peace.Code.Defaults.Qw;
					#endregion
				}
				catch (Exception ex)
				{
					NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString566()));
				}
			}
			private void RefreshVisibility()
			{
				try
				{
					// Each frame is set hidden and then back to its previous value, so all three
					// frames end with the visibility they had before.
					var oldStatmenet = BookFrame.IsVisible;

					BookFrame.IsVisible = false;

					BookFrame.IsVisible = oldStatmenet;

					oldStatmenet = ChapterFrame.IsVisible;

					ChapterFrame.IsVisible = false;

					ChapterFrame.IsVisible = oldStatmenet;

					oldStatmenet = BookFrame2.IsVisible;

					BookFrame2.IsVisible = false;

					BookFrame2.IsVisible = oldStatmenet;
				}
				catch (Exception ex)
				{
					NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.arM()));
				}
			}
			private void UpdateChapterStackVisibility()
			{
				try
				{
					// A gate status of false hides the stack with HeightRequest 0. True shows it
					// with -1, which Xamarin.Forms treats as no requested height.
					var _isVisible = NorraTro.Peace.Code.Utilities.GetVersionGateStatus().Item1;

					var _heightDefault = -1d;

					if (!_isVisible)
					{
						_heightDefault = 0;
					}

					ChapterStack.IsVisible = _isVisible;

					ChapterStack.HeightRequest = _heightDefault;
				}
				catch (Exception ex)
				{
					NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.arm()));
				}
			}
			private void ShowHadithIds(int chapterId, int bookId, int hadithNo, string openedFrom)
			{
				try
				{
					// Only the first returned item is used for the labels.
					var _Items = global::Data.MainHadithDatabase.GetInstance().GetHadithsByRange(chapterId, bookId, hadithNo);

					if (_Items != null && _Items.Count > 0)
					{
						// Any key other than the two checked next, including HadithIdsKey, also
						// takes this branch and fills all three labels.
						if (openedFrom == Localization.StringTable.arl() ||
							(openedFrom != Localization.StringTable.arN() && openedFrom != Localization.StringTable.arn()))
						{
							// An id of zero is shown as an empty label.
							ChapterIdLabel.Text = _Items[0].ChapterId != 0 ? _Items[0].ChapterId.ToString() : string.Empty;

							BookIdLabel.Text = _Items[0].BookId != 0 ? _Items[0].BookId.ToString() : string.Empty;

							DetailLabel.Text = _Items[0].HadithId != 0 ? _Items[0].HadithId.ToString() : string.Empty;
						}
						else if (openedFrom == Localization.StringTable.arn())
						{
							ChapterIdLabel.Text = _Items[0].ChapterId != 0 ? _Items[0].ChapterId.ToString() : string.Empty;

							DetailLabel.Text = _Items[0].HadithId != 0 ? _Items[0].HadithId.ToString() : string.Empty;
						}
						else if (openedFrom == Localization.StringTable.arN())
						{
							DetailLabel.Text = _Items[0].HadithId != 0 ? _Items[0].HadithId.ToString() : string.Empty;
						}
						else
						{
							_Items = global::Data.MainHadithDatabase.GetInstance().GetHadithsByRange(-1, -1, -1);

							if (_Items != null && _Items.Count > 0)
							{
								ChapterIdLabel.Text = _Items[0].ChapterId != 0 ? _Items[0].ChapterId.ToString() : string.Empty;

								BookIdLabel.Text = _Items[0].BookId != 0 ? _Items[0].BookId.ToString() : string.Empty;

								DetailLabel.Text = _Items[0].HadithId != 0 ? _Items[0].HadithId.ToString() : string.Empty;
							}
						}
					}
					else
					{
						// With no matching hadiths, all three labels are cleared.
						DetailLabel.Text = string.Empty;
						BookIdLabel.Text = string.Empty;
						ChapterIdLabel.Text = string.Empty;
					}
				}
				catch (Exception ex)
				{
					NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.arO()));
				}
			}
			private void SyncLastDeviceState()
			{
				try
				{
					LastDeviceState = NorraTro.Peace.Code.Utilities.GetVersionBlockStatus();

					// The first call only seeds the stored value, so no lists are cleared on the
					// first appearance.
					if (!LastRtlState.HasValue)
						LastRtlState = LastDeviceState.Item1;

					// When the status changes, books, hadiths and chapters are nulled so that the
					// next load of each reloads from the database.
					if (LastRtlState != LastDeviceState.Item1)
					{
						LastRtlState = LastDeviceState.Item1;
						books = null;
						CurrentHadiths = null;
						chapters = null;
					}
				}
				catch (Exception ex)
				{
					NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.aro()));
				}
			}
			private void ApplyLanguageDefaults()
			{
				try
				{
					// Runs only while ForceReload is set and the stored flag parses as false.
					if (ForceReload && !System.Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(Localization.StringTable.aAX(), Localization.StringTable.GetString233())))
					{
						// Falls back to a string table value when no time zone display name is
						// available.
						var TimeInfoo = VelraVan.Code.TimeInfo.TimeZoneDisplayName ?? Localization.StringTable.aKA();
						var iLang = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.afy(), NorraTro.Peace.Code.Defaults.Languages.En);

						// Checked in order: language Ar, then a time zone name containing a string
						// table value, then language En. Any other language changes nothing. Each
						// branch writes four settings and sets a Defaults static after each write.
						if (iLang == NorraTro.Peace.Code.Defaults.Languages.Ar)
						{
							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString259(), Localization.StringTable.GetString237());
							NorraTro.Peace.Code.Defaults.Qv = true;

							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString258(), Localization.StringTable.GetString233());
							NorraTro.Peace.Code.Defaults.QV = false;

							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString260(), Localization.StringTable.GetString233());
							NorraTro.Peace.Code.Defaults.QW = false;

							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString261(), Localization.StringTable.GetString233());
							NorraTro.Peace.Code.Defaults.Qw = false;
						}
						else if (TimeInfoo.ToLower().Contains(Localization.StringTable.arP()))
						{
							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString259(), Localization.StringTable.GetString237());
							NorraTro.Peace.Code.Defaults.Qv = true;

							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString258(), Localization.StringTable.GetString237());
							NorraTro.Peace.Code.Defaults.QV = true;

							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString260(), Localization.StringTable.GetString237());
							NorraTro.Peace.Code.Defaults.QW = true;

							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString261(), Localization.StringTable.GetString233());
							NorraTro.Peace.Code.Defaults.Qw = false;
						}
						else if (iLang == NorraTro.Peace.Code.Defaults.Languages.En)
						{
							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString259(), Localization.StringTable.GetString237());
							NorraTro.Peace.Code.Defaults.Qv = true;

							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString258(), Localization.StringTable.GetString237());
							NorraTro.Peace.Code.Defaults.QV = true;

							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString260(), Localization.StringTable.GetString233());
							NorraTro.Peace.Code.Defaults.QW = false;

							VelraVan.Code.Utilities.SetSettings(Localization.StringTable.GetString261(), Localization.StringTable.GetString233());
							NorraTro.Peace.Code.Defaults.Qw = false;
						}
					}
				}
				catch (Exception ex)
				{
					NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.arp()));
				}
			}
			private void UpdateListsVisibility()
			{
				try
				{
					// All three lists are hidden only when all four flags are off. Any single
					// enabled flag shows all of them.
					if (!NorraTro.Peace.Code.Utilities.IsPrimaryFlagEnabled() && !NorraTro.Peace.Code.Utilities.IsSecondaryFlagEnabled() &&
						!NorraTro.Peace.Code.Utilities.IsTertiaryFlagEnabled() && !NorraTro.Peace.Code.Utilities.IsQuaternaryFlagEnabled())
					{
						ChaptersList.IsVisible = false;
						HadithsListView.IsVisible = false;
						CollectionsList.IsVisible = false;
					}
					else
					{
						ChaptersList.IsVisible = true;
						HadithsListView.IsVisible = true;
						CollectionsList.IsVisible = true;
					}
				}
				catch (Exception ex)
				{
					NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.arQ()));
				}
			}
			private void ApplyListHeights()
			{
				try
				{
					var _height = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.arq(), NorraTro.Peace.Code.Defaults.Qx.ToString());

					// Assigned only when the value differs, so an unchanged height causes no
					// property change.
					if (HadithsListView.HeightRequest != System.Convert.ToDouble(_height))
					{
						HadithsListView.HeightRequest = System.Convert.ToDouble(_height);
					}

					_height = VelraVan.Code.Utilities.GetSettings(Localization.StringTable.arR(), NorraTro.Peace.Code.Defaults.Qy.ToString());

					if (CollectionsList.HeightRequest != System.Convert.ToDouble(_height))
					{
						CollectionsList.HeightRequest = System.Convert.ToDouble(_height);
					}
				}
				catch (Exception ex)
				{
					NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.arr()));
				}
			}
			private void SubscribeMessages()
			{
				try
				{
					// RefreshScreen runs on every appearance. Removing the existing subscription
					// first keeps one handler per message instead of adding another each time.
					MessagingCenter.Unsubscribe<object>(this, Localization.StringTable.aLH());
					MessagingCenter.Subscribe<object>(this, Localization.StringTable.aLH(), (sender) => ShowSearchControls(sender));

					MessagingCenter.Unsubscribe<object>(this, Localization.StringTable.aLh());
					MessagingCenter.Subscribe<object>(this, Localization.StringTable.aLh(), (sender) => HideSearchControls(sender));
				}
				catch (Exception ex)
				{
					NorraTro.Peace.Code.Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(Localization.StringTable.GetString281()), Localization.StringTable.arS());
				}
			}
			#endregion
			#endregion
			#endregion
		}
	}
