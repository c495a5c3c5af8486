/*
 * Builds and drives the audio page: each time it appears it loads the selected reciter's surah
 * queue into a list, shows reciter details, attaches a player and starts one-second timers. The
 * queue combines audio rows already stored for the reciter with placeholder items for every surah
 * in the reciter's list, sorted by surah index and given sizes from AudioProcessor.ReciterSizes.
 * Messages and the storage-permission event are subscribed only on the first load, and each
 * subscription is removed before it is added so no handler runs twice. A download overlay mirrors
 * static download state (IsAudioActive, DownloadPercent, DownloadStatus, DownloadingSurah).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Localization;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Data;
using NorraTro.Peace.Models;
using static NorraTro.Peace.Code.Utilities;
using static NorraTro.Peace.Code.Defaults;
using static VelraVan.Code.Utilities;
using Syncfusion.XForms.ProgressBar;

namespace NorraTro.Peace.UI {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Audio : BasePage {
		#region Variables
		private double lastKnownOffset;
		/// <summary>
		/// Set just before a storage-permission request so that the next LoadAudioScreen, which
		/// runs when the page reappears after the prompt, skips one Enter action and then clears
		/// the flag.
		/// </summary>
		private bool suppressEnterAction;
		internal static AudioPlayerController ActivePlayer;
		internal static RecitersPopup ReciterSelectPopup;
		/// <summary>
		/// First-load guard: message subscriptions, reciter info and the first queue build run only
		/// while this is false.
		/// </summary>
		private bool isInitialized;
		private bool isFrameShown;
		private bool isStarted;
		private bool isActionVisible;
		/// <summary>
		/// Points to the instance that most recently ran LoadAudioScreen.
		/// </summary>
		internal static Audio CurrentPage;
		private int downloadAttemptCount;
		private StackLayoutCustom contentLayout;
		private ActivityIndicator loadingIndicator;
		private Label headerLabel;
		private ListViewCustom audioList;
		private Label countLabel;
		private LabelDescriptionSmall riwayatLabel;
		private Label offlineSizeLabel;
		private ImageButtonCustom downloadAllButton;
		private ImageButtonCustom previousButton;
		private ImageButtonCustom downloadButton;
		private ImageButtonCustom deleteButton;
		private SearchBarCustom searchBar;
		private StackLayout contentStack;
		private Label messageLabel;
		private Button cancelButton;
		private FrameCustom overlayFrame;
		private LabelDescription surahNameLabel;
		private LabelDescription detailLabel;
		private LabelDescription percentLabel;
		private AudioPlayerController playerController;
		/// <summary>
		/// Resolved once when the page is constructed, through the platform dependency service.
		/// </summary>
		private string storageRootPath = Xamarin.Forms.DependencyService.Get<VelraVan.Code.IFacesCommon>().GetInternalStorageRootPath(false);
		/// <summary>
		/// Comma-separated surah list used when a reciter has no Surahs value of its own.
		/// </summary>
		private string defaultSurahList = StringTable.aLG();
		private Color highlightColor = Color.Gray;
		private bool isInteractive = true;

		/// <summary>
		/// Returns favourites when the offline flag is set and favourite-all is on; otherwise
		/// returns the reciter's stored rows plus generated items for missing surahs. Any exception
		/// is logged and whatever the queue held at that point is returned, which may be empty.
		/// </summary>
		private ObservableCollection<AudioQueue> LoadAudioQueue(string reciterKey, bool isOfflineReciter) {
			var queue = new ObservableCollection<AudioQueue>();
			try {
				var list = DalUser.GetDbUser.GetFavouriteAudio();
				// Shows the empty-state stack only when favourite-all is on and there are no
				// favourites (null or zero items).
				if (IsFavouriteAllEnabled() && (list == null || list.Count == 0))
					contentStack.IsVisible = true;
				else
					contentStack.IsVisible = false;

				if (isOfflineReciter && IsFavouriteAllEnabled()) {
					queue = new ObservableCollection<AudioQueue>(list);
				} else {
					var reciter = global::Data.MoreDatabase.GetInstance().FindReciterByKey(reciterKey);

					if (reciter != null) {
						queue = new ObservableCollection<AudioQueue>(DalUser.GetDbUser.GetAudioByReciter(reciter.ReciterKey.ToLower()));

						var surahs = new List<string>();
						if (!string.IsNullOrEmpty(reciter.Surahs))
							surahs = reciter.Surahs.Split(',').ToList();
						else
							surahs = defaultSurahList.Split(',').ToList();

						// Surah ids are matched to list entries as raw strings, so an entry with
						// spaces never matches and gets a duplicate item. Example: Surahs "1,2,3"
						// with a stored row for 2 adds new items for 1 and 3.
						foreach (var item in surahs) {
							var isFound = queue.FirstOrDefault(w => w.SurahId.ToString() == item);
							if (isFound == null) {
								var queueItem = CreateAudioQueueItem(reciter, item.ToString(), "c452132e");
								if (queueItem != null)
									queue.Add(queueItem);
							}
						}

						// Sorting runs after the additions so generated items take their place
						// among the stored rows.
						queue = new ObservableCollection<AudioQueue>(queue.OrderBy(s => s.SurahIndex));
					}
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}

			return queue;
		}

		/// <summary>
		/// Builds an unsaved queue item for one surah, or returns null when the surah is unknown or
		/// building fails.
		/// </summary>
		internal static AudioQueue CreateAudioQueueItem(Models.Reciters reciter, string surah, string text) {
			// Step marker written to the log with the caller's text, so a failure shows how far
			// the method got.
			int tmp = 1;
			AudioQueue queueItem = null;
			try {
				var surahInfo = SurahList.FindSurah(surah);

				tmp = 2;

				if (surahInfo != null) {
					if (reciter.ReciterKey == null)
						tmp = 4;

					queueItem = new AudioQueue {
						SurahId = surahInfo.SurahId,
						SurahName = surahInfo.SurahName,
						SurahNameEn = surahInfo.SurahNameEn,
						SurahInfoVer = SurahInfoVer,
						ReciterKey = reciter.ReciterKey,
						IsExternal = reciter.IsExternal,
						IsOffline = reciter.ReciterKey.ToLower() == StringTable.xq() ? 1 : 0,
						ReciterEn = reciter.ReciterEn,
						ReciterAr = reciter.ReciterAr,
						SurahInfo = surahInfo.SurahName + "$$" + surahInfo.SurahNameEn + "$$" + surahInfo.AlternateAr + "$$" + surahInfo.AlternateEn + "$$" + surahInfo.MeaningEn + "$$" + surahInfo.MeaningEnEx + "$$" + surahInfo.Remarks
					};
					tmp = 5;
					ApplyReciterSize(queueItem, reciter.ReciterKey);
					tmp = 6;
				} else
					tmp = 3;
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod(), text + ": " + tmp.ToString());
			}

			return queueItem;
		}

		/// <summary>
		/// Fills Size only when it is still zero, matching the reciter key case-insensitively after
		/// trimming, together with the surah id. A size already set is never overwritten.
		/// </summary>
		private static void ApplyReciterSize(AudioQueue queueItem, string reciterKey) {
			try {
				if (queueItem.Size == 0 && AudioProcessor.ReciterSizes != null) {
					var reciterSize = AudioProcessor.ReciterSizes.Find(i => i.ReciterKey.ToLower().Trim() == reciterKey.ToLower().Trim() && i.SurahId == queueItem.SurahId);
					if (reciterSize != null)
						queueItem.Size = reciterSize.Size;
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}
		#endregion

		#region Methods
		public Audio() {
			InitializeComponent();
			// The row template is built after InitializeComponent, because it relies on the
			// controls that call creates.
			CreateRowTemplate();
			Utilities.SetPageAutomationId(this, Utilities.GetResourceLng(StringTable.Mc(), StringTable.GetString18()));
			Utilities.ApplyTabIconAndTitle(this);
		}

		protected override void OnAppearing() {
			try {
				LogLevelScreen(EnmLevels.AppearingIn, Screen.Audio);
				base.OnAppearing();
				LoadAudioScreen();
				LogLevelScreen(EnmLevels.AppearingOut, Screen.Audio);
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod(), "873485f1");
			}
		}

		protected override void OnDisappearing() {
			try {
				// Marks the page inactive before flushing screen settings.
				IsActive = false;
				IsInBackground = true;
				base.OnDisappearing();
				Actions.FlushScreenSettings(Screen.Audio, Screen.Self);
				this.searchBar.Unfocus();
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		/// <summary>
		/// Runs on every appearance. One-time setup happens only when isInitialized is false; after
		/// that the queue is rebuilt only when NeedsRefresh is set, and that flag is cleared first.
		/// </summary>
		private void LoadAudioScreen() {
			try {
				if (suppressEnterAction) {
					suppressEnterAction = false;
				} else
					Quran.SAction(Screen.Audio, true, ActionSubType.Enter);

				CurrentPage = this;
				loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;
				isFrameShown = false;
				overlayFrame.IsVisible = false;
				highlightColor = Color.FromHex(GetResource(StringTable.StringAt780()));

				Utilities.ApplyStackLayoutBackground(contentLayout);
				ToggleFavouriteAll(false, deleteButton);

				if (!isInitialized) {
					SubscribeMessages();
					// Removing the handler before adding it keeps a single StartBackgroundWork
					// subscription.
					Utilities.A().OnPermissionStorage -= StartBackgroundWork;
					Utilities.A().OnPermissionStorage += StartBackgroundWork;
					ShowReciterInfo();
					UpdateButtonOpacity();
					RefreshQueueList(true);
					ProcessAudioForReciter();

					// Counts appearances up to ShowFollowAppTimesOpen; on each counted one it
					// sends a message and checks the rating status.
					if (Settings.activeCount < ShowFollowAppTimesOpen) {
						Settings.activeCount++;
						MessagingCenter.Send<object>(this, StringTable.aLg());
						App.CheckAppRatingStatus(false);
					}

					isInitialized = true;
				} else if (NeedsRefresh) {
					NeedsRefresh = false;
					RefreshQueueList(true);
				}

				LoadPlayer();
				// Starts a further one-second CheckReciterChange timer on each appearance; how
				// long each runs depends on what that callback returns.
				StartProgressTimer();
				Task.Run(() => AudioProcessor.ProcessReciters(true));
				if (VelraVan.Code.AppInfo.SdkNumber <= EnmLayoutAndroidSdk && !searchBar.SearchBarClearAutoFocusOnStart)
					searchBar.SearchBarClearAutoFocusOnStart = true;
				// Resets the attempt counter so every appearance starts from zero.
				downloadAttemptCount = 0;
				StartUpdateTimer();
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		/// <summary>
		/// Removes the same six message keys that SubscribeMessages registers.
		/// </summary>
		private void UnsubscribeMessages() {
			try {
				MessagingCenter.Unsubscribe<object, string>(this, StringTable.acj());
				MessagingCenter.Unsubscribe<object>(this, StringTable.aLH());
				MessagingCenter.Unsubscribe<object>(this, StringTable.aLh());
				MessagingCenter.Unsubscribe<object, AudioQueue>(this, StringTable.Yh());
				MessagingCenter.Unsubscribe<object, AudioQueue>(this, StringTable.YI());
				MessagingCenter.Unsubscribe<object>(this, StringTable.aLI());
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod(), "Audio");
			}
		}

		private void UnsubscribePermissionHandler() {
			try {
				Utilities.A().OnPermissionStorage -= StartBackgroundWork;
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod(), "Audio");
			}
		}
		/// <summary>
		/// Unsubscribing each key right before subscribing makes repeated calls leave one handler
		/// per message.
		/// </summary>
		private void SubscribeMessages() {
			try {
				MessagingCenter.Unsubscribe<object>(this, StringTable.aLI());
				MessagingCenter.Subscribe<object>(this, StringTable.aLI(), OnAppearing2);
				MessagingCenter.Unsubscribe<object, string>(this, StringTable.acj());
				MessagingCenter.Subscribe<object, string>(this, StringTable.acj(), LoadSurah);
				MessagingCenter.Unsubscribe<object>(this, StringTable.aLH());
				MessagingCenter.Subscribe<object>(this, StringTable.aLH(), ShowCancelButton);
				MessagingCenter.Unsubscribe<object>(this, StringTable.aLh());
				MessagingCenter.Subscribe<object>(this, StringTable.aLh(), HideCancelButton);
				MessagingCenter.Unsubscribe<object, AudioQueue>(this, StringTable.Yh());
				MessagingCenter.Subscribe<object, AudioQueue>(this, StringTable.Yh(), HandleQueueItem);
				MessagingCenter.Unsubscribe<object, AudioQueue>(this, StringTable.YI());
				MessagingCenter.Subscribe<object, AudioQueue>(this, StringTable.YI(), HandleQueueItemForced);
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		/// <summary>
		/// Seeking only resets the favourite state of the given item. Any other update rebuilds the
		/// whole list.
		/// </summary>
		private void HandleQueueUpdate(AudioQueue queueItem, bool isSeeking) {
			try {
				ToggleFavouriteAll(false, deleteButton);
				UpdateButtonOpacity();

				if (isSeeking) {
					ResetFavouriteState(queueItem);
				} else {
					RefreshQueueList(true);
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		private void ShowReciterInfo() {
			try {
				// Update reciter details
				var reciterKey = GetReciterKey();
				var reciter = global::Data.MoreDatabase.GetInstance().FindReciterByKey(reciterKey);
				if (reciter != null) {
					countLabel.Text = reciter.ReciterEnArNL;
					riwayatLabel.Text = reciter.RiwayatEnAr;
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		/// <summary>
		/// Storage-permission handler; it does nothing unless the flag is true.
		/// </summary>
		private void StartBackgroundWork(bool isVisibility) {
			try {
				if (isVisibility) {
					StartUpdateTimer();
					Task.Run(() => AudioProcessor.ProcessInitState());
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		/// <summary>
		/// Returns whether storage permission is held, or the result of the request when one is
		/// made. The process branch also runs when permission is missing but isRequest is false.
		/// </summary>
		private bool CheckStoragePermission(bool isProcess, bool isRequest) {
			bool hasPermission = false;
			try {
				hasPermission = Xamarin.Forms.DependencyService.Get<VelraVan.Code.IFacesCommon>().HasPermissions(VelraVan.Code.Enums.GetEnmListStorage(), false, true);
				// The non-short-circuit & evaluates both operands; the result matches && here
				// because both are plain bools.
				if (!hasPermission & isRequest) {
					suppressEnterAction = true;
					hasPermission = Utilities.A().RequestStoragePermission(ActionSubType.Load, Screen.Audio);
				} else if (isProcess) {
					StartUpdateTimer();
					Task.Run(StopAudioServiceWithDelay);
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
			return hasPermission;
		}

		private void StartProgressTimer() {
			try {
				Device.StartTimer(TimeSpan.FromSeconds(1), CheckReciterChange);
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		private void ProcessAudioForReciter() {
			try {
				AudioProcessor.A(GetReciterKey().ToLower(), Screen.Audio);
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		/// <summary>
		/// Rebuilds queueItems, fills sizes, totals the downloaded items, binds the list, then
		/// reapplies any search text so a filter survives the reload.
		/// </summary>
		private void RefreshQueueList(bool isOfflineReciter = true) {
			try {
				var reciterKey = GetReciterKey();
				queueItems = LoadAudioQueue(reciterKey, isOfflineReciter);

				decimal downloaded = 0;
				foreach (var item in queueItems) {
					ApplyReciterSize(item, reciterKey);
					// Only items with IsDown equal to 1 add to the downloaded total.
					if (item.IsDown == 1)
						downloaded += Utilities.ConvertBytesToMegabytes(downloaded.ToString(), item.Size.ToString(), true);
					// Clearing AppearingDone lets each row run its appearing logic again after the
					// rebind.
					if (item.AppearingDone)
						item.AppearingDone = false;
				}

				offlineSizeLabel.Text = downloaded.ToString() + StringTable.StringAt1104();
				// When the composed text equals the StringTable.aLN() value, the label is blanked.
				if (offlineSizeLabel.Text == StringTable.aLN())
					offlineSizeLabel.Text = string.Empty;

				audioList.ItemsSource = queueItems;
				if (searchBar != null && !string.IsNullOrEmpty(searchBar.Text) && searchBar.Text.Length > 0)
					FilterQueue(searchBar.Text);
				UpdateDownloadProgress();
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		/// <summary>
		/// Three states: the xq() reciter with favourite-all dims previous and download but keeps
		/// download-all at 0.8; the xq() reciter alone dims all three to 0.3; any other reciter
		/// shows all three at 0.8.
		/// </summary>
		private void UpdateButtonOpacity() {
			try {
				var reciterKey = GetReciterKey();
				if (reciterKey.ToLower() == StringTable.xq() && IsFavouriteAllEnabled()) {
					previousButton.Opacity = 0.3;
					downloadButton.Opacity = 0.3;
					downloadAllButton.Opacity = 0.8;
				} else if (reciterKey.ToLower() == StringTable.xq()) {
					previousButton.Opacity = 0.3;
					downloadButton.Opacity = 0.3;
					downloadAllButton.Opacity = 0.3;
				} else {
					previousButton.Opacity = 0.8;
					downloadButton.Opacity = 0.8;
					downloadAllButton.Opacity = 0.8;
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		/// <summary>
		/// Makes the button visible, then sets opacity 1 for active or 0.3 for inactive, writing
		/// only when the value differs.
		/// </summary>
		private void SetButtonActive(ImageButton image, bool isGreen) {
			try {
				if (image != null) {
					if (!image.IsVisible) {
						image.IsVisible = true;
					}

					if (isGreen && image.Opacity != 1) {
						image.Opacity = 1;
					} else if (!isGreen && image.Opacity != 0.3) {
						image.Opacity = 0.3;
					}
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		/// <summary>
		/// Same visibility and opacity rule as SetButtonActive, but the opacity is written on every
		/// call.
		/// </summary>
		private void SetImageActive(Image image, bool isGreen) {
			try {
				if (image != null) {
					if (!image.IsVisible) {
						image.IsVisible = true;
					}

					if (isGreen) {
						image.Opacity = 1;
					} else {
						image.Opacity = 0.3;
					}
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}
		/// <summary>This will show the player</summary>
		internal void SetPlayerVisible(bool isVisibility) {
			try {
				playerController.IsVisible = isVisibility;
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}
		#endregion

		#region Downloder
		private void StartUpdateTimer() {
			try {
				// IsTimerStarted keeps CloseFavouriteOverlay to a single running timer. A new
				// timer can start only after something resets the flag.
				if (!IsTimerStarted) {
					IsTimerStarted = true;
					Device.StartTimer(TimeSpan.FromSeconds(1), CloseFavouriteOverlay);
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}

		/// <summary>
		/// While IsAudioActive is set, the overlay is shown and synced from the static download
		/// fields; otherwise it is hidden. Labels are written only when their text differs.
		/// </summary>
		private void UpdateDownloadProgress() {
			try {
				if (IsAudioActive) {
					if (downloadProgress != null) {
						downloadProgress.Progress = DownloadPercent;
					}

					if (!overlayFrame.IsVisible) {
						overlayFrame.IsVisible = true;
					}

					if (!string.IsNullOrEmpty(DownloadStatus) && detailLabel.Text != DownloadStatus) {
						detailLabel.Text = DownloadStatus;
					}

					if (percentLabel.Text != DownloadPercent.ToString()) {
						percentLabel.Text = DownloadPercent.ToString();
					}

					// The surah label takes the last space-separated word, cut before the
					// GetString164() marker when that marker is present. Example: "Now loading
					// Yasin" with no marker shows "Yasin".
					if (!string.IsNullOrEmpty(DownloadingSurah) && surahNameLabel.Text.ToLower() != DownloadingSurah.ToLower()) {
						var texts = DownloadingSurah.Split(' ');
						if (DownloadingSurah.IndexOf(StringTable.GetString164()) != -1) {
							texts = DownloadingSurah.Substring(0, DownloadingSurah.IndexOf(StringTable.GetString164())).Trim().Split(' ');
						}

						if (texts.Length - 1 >= 0)
							surahNameLabel.Text = texts[texts.Length - 1];
					}
				} else if (overlayFrame.IsVisible) {
					overlayFrame.IsVisible = false;
				}
			} catch (Exception ex) {
				WriteLog(ex, GetCurrentMethod());
			}
		}
		#endregion
	}
}
