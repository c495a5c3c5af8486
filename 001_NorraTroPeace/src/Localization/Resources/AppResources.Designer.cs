namespace NorraTro.Peace.Localization.Resources {
	using System;
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public class AppResources {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		internal AppResources() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NorraTro.Peace.Localization.Resources.AppResources", typeof(AppResources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		public static string About {
			get {
				return ResourceManager.GetString("About", resourceCulture);
			}
		}

		public static string AbuDawud {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AbuDawudKey(), resourceCulture);
			}
		}

		public static string AcquiringLocationPleaseWait {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AcquiringLocationPleaseWaitKey(), resourceCulture);
			}
		}

		public static string AddExtraMinutes {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AddExtraMinutesKey(), resourceCulture);
			}
		}

		public static string AddExtraMinutesShort {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AddExtraMinutesShortKey(), resourceCulture);
			}
		}

		public static string Additional {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AdditionalKey(), resourceCulture);
			}
		}

		public static string AdditionalLanguage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AdditionalLanguageKey(), resourceCulture);
			}
		}

		public static string AddNewTasbeeh {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AddNewTasbeehKey(), resourceCulture);
			}
		}

		public static string AddOneDay {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AddOneDayKey(), resourceCulture);
			}
		}

		public static string AddOneDayNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AddOneDayNumberKey(), resourceCulture);
			}
		}

		public static string AddTwoDays {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AddTwoDaysKey(), resourceCulture);
			}
		}

		public static string AddTwoDaysNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AddTwoDaysNumberKey(), resourceCulture);
			}
		}

		public static string AdjustmentForHightLatitude {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AdjustmentForHightLatitudeKey(), resourceCulture);
			}
		}

		public static string AdjustMinute {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AdjustMinuteKey(), resourceCulture);
			}
		}

		public static string AftarFajr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AftarFajrKey(), resourceCulture);
			}
		}

		public static string AfterAsar {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AfterAsarKey(), resourceCulture);
			}
		}

		public static string AfterIsha {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AfterIshaKey(), resourceCulture);
			}
		}

		public static string AfterMaghrib {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AfterMaghribKey(), resourceCulture);
			}
		}

		public static string AfterPrayer {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AfterPrayerKey(), resourceCulture);
			}
		}

		public static string Ago {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AgoKey(), resourceCulture);
			}
		}

		public static string Ahmad {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AhmadKey(), resourceCulture);
			}
		}

		public static string AlAdabAlMufrad {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AlAdabAlMufradKey(), resourceCulture);
			}
		}

		public static string Alafasy {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AlafasyKey(), resourceCulture);
			}
		}

		public static string All {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AllKey(), resourceCulture);
			}
		}

		public static string AllahNamesWithMeaning {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AllahNamesWithMeaningKey(), resourceCulture);
			}
		}

		public static string AllahQuranMuhammad {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AllahQuranMuhammadKey(), resourceCulture);
			}
		}

		public static string AllCollections {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AllCollectionsKey(), resourceCulture);
			}
		}

		public static string AllowPermission {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AllowPermissionKey(), resourceCulture);
			}
		}

		public static string AllReciters {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AllRecitersKey(), resourceCulture);
			}
		}

		public static string AllRiwayat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AllRiwayatKey(), resourceCulture);
			}
		}

		public static string AllWords {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AllWordsKey(), resourceCulture);
			}
		}

		public static string AlQuranAlKareemAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AlQuranAlKareemArKey(), resourceCulture);
			}
		}

		public static string AlternatingRowColor {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AlternatingRowColorKey(), resourceCulture);
			}
		}

		public static string AlternatingRowColorDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AlternatingRowColorDescKey(), resourceCulture);
			}
		}

		public static string AM {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AMKey(), resourceCulture);
			}
		}

		public static string AMShort {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AMShortKey(), resourceCulture);
			}
		}

		public static string Angle60OfNight {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Angle60OfNightKey(), resourceCulture);
			}
		}

		public static string AngleBased {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AngleBasedKey(), resourceCulture);
			}
		}

		public static string Anytime {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AnytimeKey(), resourceCulture);
			}
		}

		public static string AppPermissionNotification {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AppPermissionNotificationKey(), resourceCulture);
			}
		}

		public static string AppPermissionNotificationDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AppPermissionNotificationDescKey(), resourceCulture);
			}
		}

		public static string AppShortDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AppShortDescKey(), resourceCulture);
			}
		}

		public static string Arabic {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ArabicKey(), resourceCulture);
			}
		}

		public static string ArabicAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ArabicArKey(), resourceCulture);
			}
		}

		public static string ArabicAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ArabicAyatKey(), resourceCulture);
			}
		}

		public static string AreYouSureToResetFontSize {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AreYouSureToResetFontSizeKey(), resourceCulture);
			}
		}

		public static string AreYouSureToRestartApp {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AreYouSureToRestartAppKey(), resourceCulture);
			}
		}

		public static string Asar {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AsarKey(), resourceCulture);
			}
		}

		public static string AtleastOneLanguageToBeEnabled {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AtleastOneLanguageToBeEnabledKey(), resourceCulture);
			}
		}

		public static string Audio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioKey(), resourceCulture);
			}
		}

		public static string AudioAlafasy {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioAlafasyKey(), resourceCulture);
			}
		}

		public static string AudioAlMueaqly {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioAlMueaqlyKey(), resourceCulture);
			}
		}

		public static string AudioAlsudais {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioAlsudaisKey(), resourceCulture);
			}
		}

		public static string AudioBusy {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioBusyKey(), resourceCulture);
			}
		}

		public static string AudioBusyCall {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioBusyCallKey(), resourceCulture);
			}
		}

		public static string AudioContinueResume {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioContinueResumeKey(), resourceCulture);
			}
		}

		public static string AudioContinueResumeDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioContinueResumeDescKey(), resourceCulture);
			}
		}

		public static string AudioListen {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioListenKey(), resourceCulture);
			}
		}

		public static string AudioListenToQuran {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioListenToQuranKey(), resourceCulture);
			}
		}

		public static string AudioManager {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioManagerKey(), resourceCulture);
			}
		}

		public static string AudioManagerDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioManagerDescKey(), resourceCulture);
			}
		}

		public static string AudioManagerNoteA {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioManagerNoteAKey(), resourceCulture);
			}
		}

		public static string AudioManagerNoteB {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioManagerNoteBKey(), resourceCulture);
			}
		}

		public static string AudioManagerNoteC {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioManagerNoteCKey(), resourceCulture);
			}
		}

		public static string AudioMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioModeKey(), resourceCulture);
			}
		}

		public static string AudioNoteA {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioNoteAKey(), resourceCulture);
			}
		}

		public static string AudioNoteB {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioNoteBKey(), resourceCulture);
			}
		}

		public static string AudioPlayerService {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioPlayerServiceKey(), resourceCulture);
			}
		}

		public static string AudioPlayerServiceDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioPlayerServiceDescKey(), resourceCulture);
			}
		}

		public static string AudioPlayerServiceDescEnable {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioPlayerServiceDescEnableKey(), resourceCulture);
			}
		}

		public static string AudioQueue {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioQueueKey(), resourceCulture);
			}
		}

		public static string AudioStorageFix {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioStorageFixKey(), resourceCulture);
			}
		}

		public static string AudioStorageFixDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioStorageFixDescKey(), resourceCulture);
			}
		}

		public static string AudioTimingFix {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioTimingFixKey(), resourceCulture);
			}
		}

		public static string AudioTimingFixDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioTimingFixDescKey(), resourceCulture);
			}
		}

		public static string AudioVoice {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AudioVoiceKey(), resourceCulture);
			}
		}

		public static string AutomaticMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomaticModeKey(), resourceCulture);
			}
		}

		public static string AutomationIdAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdAudioKey(), resourceCulture);
			}
		}

		public static string AutomationIdAudioManager {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdAudioManagerKey(), resourceCulture);
			}
		}

		public static string AutomationIdAudioQueue {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdAudioQueueKey(), resourceCulture);
			}
		}

		public static string AutomationIdAyatList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdAyatListKey(), resourceCulture);
			}
		}

		public static string AutomationIdAzkaar {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdAzkaarKey(), resourceCulture);
			}
		}

		public static string AutomationIdBackHome {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GetString570(), resourceCulture);
			}
		}

		public static string AutomationIdBookmarks {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdBookmarksKey(), resourceCulture);
			}
		}

		public static string AutomationIdHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdHadithKey(), resourceCulture);
			}
		}

		public static string AutomationIdHadithList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdHadithListKey(), resourceCulture);
			}
		}

		public static string AutomationIdJuz {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdJuzKey(), resourceCulture);
			}
		}

		public static string AutomationIdMore {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdMoreKey(), resourceCulture);
			}
		}

		public static string AutomationIdRecents {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdRecentsKey(), resourceCulture);
			}
		}

		public static string AutomationIdSearch {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdSearchKey(), resourceCulture);
			}
		}

		public static string AutomationIdSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdSettingsKey(), resourceCulture);
			}
		}

		public static string AutomationIdSurah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdSurahKey(), resourceCulture);
			}
		}

		public static string AutomationIdSystemInfo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdSystemInfoKey(), resourceCulture);
			}
		}

		public static string AutomationIdTasbeeh {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutomationIdTasbeehKey(), resourceCulture);
			}
		}

		public static string AutoPlay {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoPlayKey(), resourceCulture);
			}
		}

		public static string AutoPlayNextSurahAyatTurnedOff {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoPlayNextSurahAyatTurnedOffKey(), resourceCulture);
			}
		}

		public static string AutoPlayNextSurahAyatTurnedOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoPlayNextSurahAyatTurnedOnKey(), resourceCulture);
			}
		}

		public static string AutoPlayNextSurahTurnedOff {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoPlayNextSurahTurnedOffKey(), resourceCulture);
			}
		}

		public static string AutoPlayNextSurahTurnedOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoPlayNextSurahTurnedOnKey(), resourceCulture);
			}
		}

		public static string AutoPlayNextTurnedOff {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoPlayNextTurnedOffKey(), resourceCulture);
			}
		}

		public static string AutoPlayNextTurnedOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoPlayNextTurnedOnKey(), resourceCulture);
			}
		}

		public static string AutoPlaySameRepeatOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoPlaySameRepeatOnKey(), resourceCulture);
			}
		}

		public static string AutoPlaySameSurahAyatRepeatOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoPlaySameSurahAyatRepeatOnKey(), resourceCulture);
			}
		}

		public static string AutoPlaySameSurahRepeatOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoPlaySameSurahRepeatOnKey(), resourceCulture);
			}
		}

		public static string AutopPlayTurnedOffChangeSetting {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutopPlayTurnedOffChangeSettingKey(), resourceCulture);
			}
		}

		public static string AutoScrollSpeed {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoScrollSpeedKey(), resourceCulture);
			}
		}

		public static string AutoScrollStarted {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoScrollStartedKey(), resourceCulture);
			}
		}

		public static string AutoScrollStopped {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AutoScrollStoppedKey(), resourceCulture);
			}
		}

		public static string AvailableBooks {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AvailableBooksKey(), resourceCulture);
			}
		}

		public static string AvailableBooksAdditional {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AvailableBooksAdditionalKey(), resourceCulture);
			}
		}

		public static string Ayat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StringAt1107(), resourceCulture);
			}
		}

		public static string AyatAl {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AyatAlKey(), resourceCulture);
			}
		}

		public static string AyatAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AyatArKey(), resourceCulture);
			}
		}

		public static string AyatCopiedToClipboard {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AyatCopiedToClipboardKey(), resourceCulture);
			}
		}

		public static string AyatExistsInBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AyatExistsInBookmarkKey(), resourceCulture);
			}
		}

		public static string AyatList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AyatListKey(), resourceCulture);
			}
		}

		public static string Ayats {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AyatsKey(), resourceCulture);
			}
		}

		public static string AyatsAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AyatsArKey(), resourceCulture);
			}
		}

		public static string AyatSavedToBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AyatSavedToBookmarkKey(), resourceCulture);
			}
		}

		public static string AyatuhaAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AyatuhaArKey(), resourceCulture);
			}
		}

		public static string AyatulKursiAfterPrayer {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AyatulKursiAfterPrayerKey(), resourceCulture);
			}
		}

		public static string Azan1 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Azan1Key(), resourceCulture);
			}
		}

		public static string Azan10 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Azan10Key(), resourceCulture);
			}
		}

		public static string Azan2 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Azan2Key(), resourceCulture);
			}
		}

		public static string Azan3 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Azan3Key(), resourceCulture);
			}
		}

		public static string Azan4 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Azan4Key(), resourceCulture);
			}
		}

		public static string Azan5 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Azan5Key(), resourceCulture);
			}
		}

		public static string Azan6 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Azan6Key(), resourceCulture);
			}
		}

		public static string Azan7 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Azan7Key(), resourceCulture);
			}
		}

		public static string Azan8 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Azan8Key(), resourceCulture);
			}
		}

		public static string Azan9 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Azan9Key(), resourceCulture);
			}
		}

		public static string AzanVoice {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AzanVoiceKey(), resourceCulture);
			}
		}

		public static string AzanVoiceDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AzanVoiceDescKey(), resourceCulture);
			}
		}

		public static string AzanVoiceWidget {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AzanVoiceWidgetKey(), resourceCulture);
			}
		}

		public static string AzanVolumeLevel {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GetString489(), resourceCulture);
			}
		}

		public static string AzanVolumeLevelDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AzanVolumeLevelDescKey(), resourceCulture);
			}
		}

		public static string AzkaarCopiedToClipboard {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AzkaarCopiedToClipboardKey(), resourceCulture);
			}
		}

		public static string AzkaarDua {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AzkaarDuaKey(), resourceCulture);
			}
		}

		public static string AzkaarSetToFavourite {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.AzkaarSetToFavouriteKey(), resourceCulture);
			}
		}

		public static string Back {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BackKey(), resourceCulture);
			}
		}

		public static string BangladeshBd {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BangladeshBdKey(), resourceCulture);
			}
		}

		public static string BasedOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BasedOnKey(), resourceCulture);
			}
		}

		public static string Before {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BeforeKey(), resourceCulture);
			}
		}

		public static string BeforeSleep {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BeforeSleepKey(), resourceCulture);
			}
		}

		public static string Began {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BeganKey(), resourceCulture);
			}
		}

		public static string Begin {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BeginKey(), resourceCulture);
			}
		}

		public static string Book {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookKey(), resourceCulture);
			}
		}

		public static string BookAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StringAt1112(), resourceCulture);
			}
		}

		public static string BookBd {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookBdKey(), resourceCulture);
			}
		}

		public static string BookCopiedToClipboard {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookCopiedToClipboardKey(), resourceCulture);
			}
		}

		public static string BookEn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookEnKey(), resourceCulture);
			}
		}

		public static string BookExistsInBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookExistsInBookmarkKey(), resourceCulture);
			}
		}

		public static string BookFr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookFrKey(), resourceCulture);
			}
		}

		public static string BookId {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookIdKey(), resourceCulture);
			}
		}

		public static string Bookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkKey(), resourceCulture);
			}
		}

		public static string BookmarkerInfoDragDropContinuous {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkerInfoDragDropContinuousKey(), resourceCulture);
			}
		}

		public static string BookmarkerInfoDragDropLine {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkerInfoDragDropLineKey(), resourceCulture);
			}
		}

		public static string BookmarkFolder {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkFolderKey(), resourceCulture);
			}
		}

		public static string BookmarkFolderNameUpdated {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkFolderNameUpdatedKey(), resourceCulture);
			}
		}

		public static string BookmarkFolderNoteUpdated {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkFolderNoteUpdatedKey(), resourceCulture);
			}
		}

		public static string BookmarkFolderSequenceUpdated {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkFolderSequenceUpdatedKey(), resourceCulture);
			}
		}

		public static string BookmarkNote {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkNoteKey(), resourceCulture);
			}
		}

		public static string BookmarkRemoved {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkRemovedKey(), resourceCulture);
			}
		}

		public static string BookmarkTagHistory {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkTagHistoryKey(), resourceCulture);
			}
		}

		public static string BookmarkTagHistoryCount {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkTagHistoryCountKey(), resourceCulture);
			}
		}

		public static string BookmarkTagPositionSaved {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkTagPositionSavedKey(), resourceCulture);
			}
		}

		public static string BookmarkUpdated {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookmarkUpdatedKey(), resourceCulture);
			}
		}

		public static string BookOt {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookOtKey(), resourceCulture);
			}
		}

		public static string BookRu {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookRuKey(), resourceCulture);
			}
		}

		public static string Books {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BooksKey(), resourceCulture);
			}
		}

		public static string BooksAvailableForSelectedAdditionalLanguage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BooksAvailableForSelectedAdditionalLanguageKey(), resourceCulture);
			}
		}

		public static string BookSavedToBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookSavedToBookmarkKey(), resourceCulture);
			}
		}

		public static string BooksList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BooksListKey(), resourceCulture);
			}
		}

		public static string BookTm {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookTmKey(), resourceCulture);
			}
		}

		public static string BookTr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BookTrKey(), resourceCulture);
			}
		}

		public static string BookUr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StringAt1114(), resourceCulture);
			}
		}

		public static string Bukhari {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BukhariKey(), resourceCulture);
			}
		}

		public static string BulughAlMaram {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.BulughAlMaramKey(), resourceCulture);
			}
		}

		public static string CalculationMethods {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CalculationMethodsKey(), resourceCulture);
			}
		}

		public static string Calendar {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CalendarKey(), resourceCulture);
			}
		}

		public static string Cancel {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GetString66(), resourceCulture);
			}
		}

		public static string CancelAllDownloadingAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CancelAllDownloadingAudioKey(), resourceCulture);
			}
		}

		public static string CategoryTextDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CategoryTextDescKey(), resourceCulture);
			}
		}

		public static string Change {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChangeKey(), resourceCulture);
			}
		}

		public static string ChangeReadingModeBetween {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChangeReadingModeBetweenKey(), resourceCulture);
			}
		}

		public static string ChangeThemeColor {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChangeThemeColorKey(), resourceCulture);
			}
		}

		public static string ChangeThemeColorDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChangeThemeColorDescKey(), resourceCulture);
			}
		}

		public static string Chapter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterKey(), resourceCulture);
			}
		}

		public static string ChapterAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StringAt1115(), resourceCulture);
			}
		}

		public static string ChapterBd {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterBdKey(), resourceCulture);
			}
		}

		public static string ChapterCopiedToClipboard {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterCopiedToClipboardKey(), resourceCulture);
			}
		}

		public static string ChapterEn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterEnKey(), resourceCulture);
			}
		}

		public static string ChapterExistsInBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterExistsInBookmarkKey(), resourceCulture);
			}
		}

		public static string ChapterFr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterFrKey(), resourceCulture);
			}
		}

		public static string ChapterId {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterIdKey(), resourceCulture);
			}
		}

		public static string ChapterOt {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterOtKey(), resourceCulture);
			}
		}

		public static string ChapterRu {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterRuKey(), resourceCulture);
			}
		}

		public static string Chapters {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChaptersKey(), resourceCulture);
			}
		}

		public static string ChapterSavedToBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterSavedToBookmarkKey(), resourceCulture);
			}
		}

		public static string ChaptersList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChaptersListKey(), resourceCulture);
			}
		}

		public static string ChapterTm {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterTmKey(), resourceCulture);
			}
		}

		public static string ChapterTr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChapterTrKey(), resourceCulture);
			}
		}

		public static string ChapterUr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StringAt1116(), resourceCulture);
			}
		}

		public static string CheckIsLive {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CheckIsLiveKey(), resourceCulture);
			}
		}

		public static string ChildrenLearning {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChildrenLearningKey(), resourceCulture);
			}
		}

		public static string ChooseActionsFor {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ChooseActionsForKey(), resourceCulture);
			}
		}

		public static string City {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CityKey(), resourceCulture);
			}
		}

		public static string Close {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CloseKey(), resourceCulture);
			}
		}

		public static string Collection {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CollectionKey(), resourceCulture);
			}
		}

		public static string Collections {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CollectionsKey(), resourceCulture);
			}
		}

		public static string CollectionsList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CollectionsListKey(), resourceCulture);
			}
		}

		public static string Compact {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CompactKey(), resourceCulture);
			}
		}

		public static string Confirm {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmKey(), resourceCulture);
			}
		}

		public static string ConfirmAgain {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmAgainKey(), resourceCulture);
			}
		}

		public static string ConfirmCancelDownloading {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmCancelDownloadingKey(), resourceCulture);
			}
		}

		public static string ConfirmDelete {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmDeleteKey(), resourceCulture);
			}
		}

		public static string ConfirmDeleteAllAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmDeleteAllAudioKey(), resourceCulture);
			}
		}

		public static string ConfirmDownloadAllAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmDownloadAllAudioKey(), resourceCulture);
			}
		}

		public static string ConfirmReadingQuran {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmReadingQuranKey(), resourceCulture);
			}
		}

		public static string ConfirmRemove {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmRemoveKey(), resourceCulture);
			}
		}

		public static string ConfirmResetCounter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmResetCounterKey(), resourceCulture);
			}
		}

		public static string ConfirmResetFontSize {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmResetFontSizeKey(), resourceCulture);
			}
		}

		public static string ConfirmResetTabs {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmResetTabsKey(), resourceCulture);
			}
		}

		public static string ConfirmResetTabsDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmResetTabsDescKey(), resourceCulture);
			}
		}

		public static string ConfirmRestart {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmRestartKey(), resourceCulture);
			}
		}

		public static string ConfirmSave {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmSaveKey(), resourceCulture);
			}
		}

		public static string ConfirmSaveAction {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmSaveActionKey(), resourceCulture);
			}
		}

		public static string ConfirmSortFavourite {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmSortFavouriteKey(), resourceCulture);
			}
		}

		public static string ConfirmSortFavouriteMsg {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmSortFavouriteMsgKey(), resourceCulture);
			}
		}

		public static string ConfirmSwitch {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmSwitchKey(), resourceCulture);
			}
		}

		public static string ConfirmSwitchAllBelowCollections {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmSwitchAllBelowCollectionsKey(), resourceCulture);
			}
		}

		public static string ConfirmSyncAudioPreExists {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmSyncAudioPreExistsKey(), resourceCulture);
			}
		}

		public static string ConfirmSyncAudioPreExistsDetail {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmSyncAudioPreExistsDetailKey(), resourceCulture);
			}
		}

		public static string ConfirmTabChange {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmTabChangeKey(), resourceCulture);
			}
		}

		public static string ConfirmTabChangeDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConfirmTabChangeDescKey(), resourceCulture);
			}
		}

		public static string ConnectWifiLimitedMobile {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ConnectWifiLimitedMobileKey(), resourceCulture);
			}
		}

		public static string Contact {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ContactKey(), resourceCulture);
			}
		}

		public static string ContactReportIssues {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ContactReportIssuesKey(), resourceCulture);
			}
		}

		public static string ContactReportIssuesDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ContactReportIssuesDescKey(), resourceCulture);
			}
		}

		public static string Continue {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ContinueKey(), resourceCulture);
			}
		}

		public static string ContinueFromLastListening {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ContinueFromLastListeningKey(), resourceCulture);
			}
		}

		public static string ContinueListenNext {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ContinueListenNextKey(), resourceCulture);
			}
		}

		public static string ContinueRestart {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ContinueRestartKey(), resourceCulture);
			}
		}

		public static string Continuous {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ContinuousKey(), resourceCulture);
			}
		}

		public static string ContinuousAyatReading {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ContinuousAyatReadingKey(), resourceCulture);
			}
		}

		public static string ContinuousAyatReadingArabicTextOnly {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ContinuousAyatReadingArabicTextOnlyKey(), resourceCulture);
			}
		}

		public static string Copy {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CopyKey(), resourceCulture);
			}
		}

		public static string CopyToClipboard {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CopyToClipboardKey(), resourceCulture);
			}
		}

		public static string Count {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CountKey(), resourceCulture);
			}
		}

		public static string Country {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CountryKey(), resourceCulture);
			}
		}

		public static string Counts {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CountsKey(), resourceCulture);
			}
		}

		public static string CountsCurrent {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CountsCurrentKey(), resourceCulture);
			}
		}

		public static string CountsIncrementBy {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CountsIncrementByKey(), resourceCulture);
			}
		}

		public static string CountsTarget {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CountsTargetKey(), resourceCulture);
			}
		}

		public static string CountsTotal {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CountsTotalKey(), resourceCulture);
			}
		}

		public static string CurrentOperationNotApplicable {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CurrentOperationNotApplicableKey(), resourceCulture);
			}
		}

		public static string CurrentOperationNotApplicableProcessingReciter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.CurrentOperationNotApplicableProcessingReciterKey(), resourceCulture);
			}
		}

		public static string Daily {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DailyKey(), resourceCulture);
			}
		}

		public static string Dark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DarkKey(), resourceCulture);
			}
		}

		public static string Day {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DayKey(), resourceCulture);
			}
		}

		public static string Debug {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DebugKey(), resourceCulture);
			}
		}

		public static string DecreasedTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DecreasedToKey(), resourceCulture);
			}
		}

		public static string DeleteAllAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DeleteAllAudioKey(), resourceCulture);
			}
		}

		public static string DeleteAllAudioFiles {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DeleteAllAudioFilesKey(), resourceCulture);
			}
		}

		public static string DeleteAllAudioOf {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DeleteAllAudioOfKey(), resourceCulture);
			}
		}

		public static string DeleteAudioFile {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DeleteAudioFileKey(), resourceCulture);
			}
		}

		public static string DeleteTasbeeh {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DeleteTasbeehKey(), resourceCulture);
			}
		}

		public static string DeletingDone {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DeletingDoneKey(), resourceCulture);
			}
		}

		public static string Direction {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DirectionKey(), resourceCulture);
			}
		}

		public static string Direction1 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Direction1Key(), resourceCulture);
			}
		}

		public static string Direction2 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Direction2Key(), resourceCulture);
			}
		}

		public static string Direction3 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Direction3Key(), resourceCulture);
			}
		}

		public static string Direction4 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Direction4Key(), resourceCulture);
			}
		}

		public static string DirectionMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DirectionModeKey(), resourceCulture);
			}
		}

		public static string Disclaimer {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DisclaimerKey(), resourceCulture);
			}
		}

		public static string DisclaimerHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DisclaimerHadithKey(), resourceCulture);
			}
		}

		public static string DisclaimerHadithLines {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DisclaimerHadithLinesKey(), resourceCulture);
			}
		}

		public static string DisclaimerText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DisclaimerTextKey(), resourceCulture);
			}
		}

		public static string DisclaimerTextHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DisclaimerTextHadithKey(), resourceCulture);
			}
		}

		public static string DisplayInfo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DisplayInfoKey(), resourceCulture);
			}
		}

		public static string DisplayUsingPreviousLastReadSetting {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DisplayUsingPreviousLastReadSettingKey(), resourceCulture);
			}
		}

		public static string Done {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DoneKey(), resourceCulture);
			}
		}

		public static string DownloadAllAudioOf {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DownloadAllAudioOfKey(), resourceCulture);
			}
		}

		public static string DownloadAt {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DownloadAtKey(), resourceCulture);
			}
		}

		public static string DownloadHadithDB {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DownloadHadithDBKey(), resourceCulture);
			}
		}

		public static string DownloadHadithDBInProgress {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DownloadHadithDBInProgressKey(), resourceCulture);
			}
		}

		public static string DownloadRemainingAudioFile {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DownloadRemainingAudioFileKey(), resourceCulture);
			}
		}

		public static string DownloadWillStartNowPleaseConnectOrCheckStorage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DownloadWillStartNowPleaseConnectOrCheckStorageKey(), resourceCulture);
			}
		}

		public static string DownloadWillStartNowPleaseWait {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DownloadWillStartNowPleaseWaitKey(), resourceCulture);
			}
		}

		public static string DuaAzkaar {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DuaAzkaarKey(), resourceCulture);
			}
		}

		public static string DuaSupplications {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DuaSupplicationsKey(), resourceCulture);
			}
		}

		public static string Duhar {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.DuharKey(), resourceCulture);
			}
		}

		public static string EditBookmarkFolderName {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EditBookmarkFolderNameKey(), resourceCulture);
			}
		}

		public static string EditBookmarkFolderSequence {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EditBookmarkFolderSequenceKey(), resourceCulture);
			}
		}

		public static string EditBookmarkFolderSequenceDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EditBookmarkFolderSequenceDescKey(), resourceCulture);
			}
		}

		public static string EditBookmarkNote {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EditBookmarkNoteKey(), resourceCulture);
			}
		}

		public static string EditBookmarkNoteFolder {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EditBookmarkNoteFolderKey(), resourceCulture);
			}
		}

		public static string EditTasbeehDetails {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EditTasbeehDetailsKey(), resourceCulture);
			}
		}

		public static string EgyptDegree {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EgyptDegreeKey(), resourceCulture);
			}
		}

		public static string EgyptianGeneralAuthority {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EgyptianGeneralAuthorityKey(), resourceCulture);
			}
		}

		public static string EnableAllowPermission {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnableAllowPermissionKey(), resourceCulture);
			}
		}

		public static string EnableAzanSound {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnableAzanSoundKey(), resourceCulture);
			}
		}

		public static string EnableAzanVoice {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnableAzanVoiceKey(), resourceCulture);
			}
		}

		public static string EnableDisableScrollUpDown {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnableDisableScrollUpDownKey(), resourceCulture);
			}
		}

		public static string EnablePrayerNotification {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnablePrayerNotificationKey(), resourceCulture);
			}
		}

		public static string EnableWidgetClick {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnableWidgetClickKey(), resourceCulture);
			}
		}

		public static string EnableWidgetClickDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnableWidgetClickDescKey(), resourceCulture);
			}
		}

		public static string English {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnglishKey(), resourceCulture);
			}
		}

		public static string EnglishEn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnglishEnKey(), resourceCulture);
			}
		}

		public static string EnterBookmarkNote {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnterBookmarkNoteKey(), resourceCulture);
			}
		}

		public static string EnterFolderName {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnterFolderNameKey(), resourceCulture);
			}
		}

		public static string EnterFolderSequence {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnterFolderSequenceKey(), resourceCulture);
			}
		}

		public static string EnterNewFolderName {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnterNewFolderNameKey(), resourceCulture);
			}
		}

		public static string EnterTasbeehText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnterTasbeehTextKey(), resourceCulture);
			}
		}

		public static string EnterTasbeehTextDescription {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnterTasbeehTextDescriptionKey(), resourceCulture);
			}
		}

		public static string EnterTextTosearch {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EnterTextTosearchKey(), resourceCulture);
			}
		}

		public static string Error {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GetString70(), resourceCulture);
			}
		}

		public static string ErrorOccuredStorage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ErrorOccuredStorageKey(), resourceCulture);
			}
		}

		public static string EveryDayNight {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.EveryDayNightKey(), resourceCulture);
			}
		}

		public static string ExactMatch {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ExactMatchKey(), resourceCulture);
			}
		}

		public static string ExpandAudioControl {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ExpandAudioControlKey(), resourceCulture);
			}
		}

		public static string ExpandAudioControlDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ExpandAudioControlDescKey(), resourceCulture);
			}
		}

		public static string Explore {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ExploreKey(), resourceCulture);
			}
		}

		public static string Export {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ExportKey(), resourceCulture);
			}
		}

		public static string ExportedTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ExportedToKey(), resourceCulture);
			}
		}

		public static string Fajr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FajrKey(), resourceCulture);
			}
		}

		public static string Favourite {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FavouriteKey(), resourceCulture);
			}
		}

		public static string Feedback {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FeedbackKey(), resourceCulture);
			}
		}

		public static string File {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FileKey(), resourceCulture);
			}
		}

		public static string Files {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FilesKey(), resourceCulture);
			}
		}

		public static string FilterByJuzRuku {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FilterByJuzRukuKey(), resourceCulture);
			}
		}

		public static string FilterByJuzSurahAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FilterByJuzSurahAyatKey(), resourceCulture);
			}
		}

		public static string FilterByPageNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FilterByPageNumberKey(), resourceCulture);
			}
		}

		public static string FilterbySajda {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FilterbySajdaKey(), resourceCulture);
			}
		}

		public static string FilterBySurahAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FilterBySurahAyatKey(), resourceCulture);
			}
		}

		public static string FilterBySurahRuku {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FilterBySurahRukuKey(), resourceCulture);
			}
		}

		public static string FixBottomNavigationBarColor {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FixBottomNavigationBarColorKey(), resourceCulture);
			}
		}

		public static string FixBottomNavigationBarColorDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FixBottomNavigationBarColorDescKey(), resourceCulture);
			}
		}

		public static string FixNoorFont {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FixNoorFontKey(), resourceCulture);
			}
		}

		public static string FixNoorFontDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FixNoorFontDescKey(), resourceCulture);
			}
		}

		public static string FixPrayerNotificationSound {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FixPrayerNotificationSoundKey(), resourceCulture);
			}
		}

		public static string FixPrayerNotificationSoundDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FixPrayerNotificationSoundDescKey(), resourceCulture);
			}
		}

		public static string FlowDirection {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FlowDirectionKey(), resourceCulture);
			}
		}

		public static string Folder {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FolderKey(), resourceCulture);
			}
		}

		public static string FolderWithSquenceExists {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FolderWithSquenceExistsKey(), resourceCulture);
			}
		}

		public static string Font {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontKey(), resourceCulture);
			}
		}

		public static string FontAmiriQuran {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontAmiriQuranKey(), resourceCulture);
			}
		}

		public static string FontAmiriQuranColor {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontAmiriQuranColorKey(), resourceCulture);
			}
		}

		public static string FontAmiriQuranColorDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontAmiriQuranColorDescKey(), resourceCulture);
			}
		}

		public static string FontAmiriQuranDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontAmiriQuranDescKey(), resourceCulture);
			}
		}

		public static string FontArabicTypesetting {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontArabicTypesettingKey(), resourceCulture);
			}
		}

		public static string FontArabicTypesettingDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontArabicTypesettingDescKey(), resourceCulture);
			}
		}

		public static string FontDigitalKhatt {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitalKhattKey(), resourceCulture);
			}
		}

		public static string FontDigitalKhattCff {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitalKhattCffKey(), resourceCulture);
			}
		}

		public static string FontDigitalKhattCffDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitalKhattCffDescKey(), resourceCulture);
			}
		}

		public static string FontDigitalKhattDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitalKhattDescKey(), resourceCulture);
			}
		}

		public static string FontDigits {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsKey(), resourceCulture);
			}
		}

		public static string FontDigitsAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsArKey(), resourceCulture);
			}
		}

		public static string FontDigitsSize1214 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsSize1214Key(), resourceCulture);
			}
		}

		public static string FontDigitsSize1314 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsSize1314Key(), resourceCulture);
			}
		}

		public static string FontDigitsSize1415 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsSize1415Key(), resourceCulture);
			}
		}

		public static string FontDigitsSize1514 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsSize1514Key(), resourceCulture);
			}
		}

		public static string FontDigitsSize1516 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsSize1516Key(), resourceCulture);
			}
		}

		public static string FontDigitsSize1517 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsSize1517Key(), resourceCulture);
			}
		}

		public static string FontDigitsSize1617 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsSize1617Key(), resourceCulture);
			}
		}

		public static string FontDigitsSize1618 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsSize1618Key(), resourceCulture);
			}
		}

		public static string FontDigitsSize1820 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsSize1820Key(), resourceCulture);
			}
		}

		public static string FontDigitsSizeLargeX {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontDigitsSizeLargeXKey(), resourceCulture);
			}
		}

		public static string FontHafsDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontHafsDescKey(), resourceCulture);
			}
		}

		public static string FontHiraDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontHiraDescKey(), resourceCulture);
			}
		}

		public static string FontKufi {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontKufiKey(), resourceCulture);
			}
		}

		public static string FontKufiDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontKufiDescKey(), resourceCulture);
			}
		}

		public static string FontNabi {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontNabiKey(), resourceCulture);
			}
		}

		public static string FontNabiDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontNabiDescKey(), resourceCulture);
			}
		}

		public static string FontNaskhDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontNaskhDescKey(), resourceCulture);
			}
		}

		public static string FontNaskhDescBold {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontNaskhDescBoldKey(), resourceCulture);
			}
		}

		public static string FontNaskhUthmanTaha {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontNaskhUthmanTahaKey(), resourceCulture);
			}
		}

		public static string FontNaskhUthmanTahaBold {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontNaskhUthmanTahaBoldKey(), resourceCulture);
			}
		}

		public static string FontNoorDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontNoorDescKey(), resourceCulture);
			}
		}

		public static string FontNoorehira {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontNoorehiraKey(), resourceCulture);
			}
		}

		public static string FontNoorehuda {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontNoorehudaKey(), resourceCulture);
			}
		}

		public static string FontPreviewArabic {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontPreviewArabicKey(), resourceCulture);
			}
		}

		public static string FontPreviewDark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontPreviewDarkKey(), resourceCulture);
			}
		}

		public static string FontPreviewHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontPreviewHadithKey(), resourceCulture);
			}
		}

		public static string FontPreviewLight {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontPreviewLightKey(), resourceCulture);
			}
		}

		public static string FontPreviewTranslation {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontPreviewTranslationKey(), resourceCulture);
			}
		}

		public static string FontSize {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontSizeKey(), resourceCulture);
			}
		}

		public static string FontSizeLimitReached {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontSizeLimitReachedKey(), resourceCulture);
			}
		}

		public static string FontStyle {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontStyleKey(), resourceCulture);
			}
		}

		public static string FontSystem {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontSystemKey(), resourceCulture);
			}
		}

		public static string FontSystemDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontSystemDescKey(), resourceCulture);
			}
		}

		public static string FontUthmanicHafs {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FontUthmanicHafsKey(), resourceCulture);
			}
		}

		public static string ForAccurateQiblaDirection {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ForAccurateQiblaDirectionKey(), resourceCulture);
			}
		}

		public static string ForArabicTryPlainText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ForArabicTryPlainTextKey(), resourceCulture);
			}
		}

		public static string ForWidget {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ForWidgetKey(), resourceCulture);
			}
		}

		public static string French {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FrenchKey(), resourceCulture);
			}
		}

		public static string FrenchFr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FrenchFrKey(), resourceCulture);
			}
		}

		public static string From {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FromKey(), resourceCulture);
			}
		}

		public static string FromHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FromHadithKey(), resourceCulture);
			}
		}

		public static string FromMakkahMadinah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FromMakkahMadinahKey(), resourceCulture);
			}
		}

		public static string FromQuraan {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FromQuraanKey(), resourceCulture);
			}
		}

		public static string FromQuran {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FromQuranKey(), resourceCulture);
			}
		}

		public static string FullScreen {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FullScreenKey(), resourceCulture);
			}
		}

		public static string FullScreenMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FullScreenModeKey(), resourceCulture);
			}
		}

		public static string FullScreenModeDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.FullScreenModeDescKey(), resourceCulture);
			}
		}

		public static string GeneralSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GeneralSettingsKey(), resourceCulture);
			}
		}

		public static string GiftQuran {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GiftQuranKey(), resourceCulture);
			}
		}

		public static string GiftQuranHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GiftQuranHadithKey(), resourceCulture);
			}
		}

		public static string Go {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GoKey(), resourceCulture);
			}
		}

		public static string GoToFilters {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GoToFiltersKey(), resourceCulture);
			}
		}

		public static string GoToFiltersDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GoToFiltersDescKey(), resourceCulture);
			}
		}

		public static string Grade {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GradeKey(), resourceCulture);
			}
		}

		public static string GradeAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GradeArKey(), resourceCulture);
			}
		}

		public static string GradeBd {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GradeBdKey(), resourceCulture);
			}
		}

		public static string GradeEn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GradeEnKey(), resourceCulture);
			}
		}

		public static string GradeFr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GradeFrKey(), resourceCulture);
			}
		}

		public static string GradeId {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GradeIdKey(), resourceCulture);
			}
		}

		public static string GradeOt {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GradeOtKey(), resourceCulture);
			}
		}

		public static string GradeRu {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GradeRuKey(), resourceCulture);
			}
		}

		public static string GradeTm {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GradeTmKey(), resourceCulture);
			}
		}

		public static string GradeTr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GradeTrKey(), resourceCulture);
			}
		}

		public static string GregorianDate {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GregorianDateKey(), resourceCulture);
			}
		}

		public static string Groups {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.GroupsKey(), resourceCulture);
			}
		}

		public static string Hadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithKey(), resourceCulture);
			}
		}

		public static string HadithAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithArKey(), resourceCulture);
			}
		}

		public static string HadithBd {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithBdKey(), resourceCulture);
			}
		}

		public static string HadithCollection {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithCollectionKey(), resourceCulture);
			}
		}

		public static string HadithContentInfo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithContentInfoKey(), resourceCulture);
			}
		}

		public static string HadithCopiedToClipboard {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithCopiedToClipboardKey(), resourceCulture);
			}
		}

		public static string HadithDatabaseUpdateAvailable {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithDatabaseUpdateAvailableKey(), resourceCulture);
			}
		}

		public static string HadithDatabaseUpdateAvailableClickForUpdate {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithDatabaseUpdateAvailableClickForUpdateKey(), resourceCulture);
			}
		}

		public static string HadithDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithDescKey(), resourceCulture);
			}
		}

		public static string HadithDescFormat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithDescFormatKey(), resourceCulture);
			}
		}

		public static string HadithEn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithEnKey(), resourceCulture);
			}
		}

		public static string HadithExistsInBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithExistsInBookmarkKey(), resourceCulture);
			}
		}

		public static string HadithFr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithFrKey(), resourceCulture);
			}
		}

		public static string HadithId {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithIdKey(), resourceCulture);
			}
		}

		public static string HadithLanguages {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithLanguagesKey(), resourceCulture);
			}
		}

		public static string HadithLanguagesAndSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithLanguagesAndSettingsKey(), resourceCulture);
			}
		}

		public static string HadithLanguagesAndSettingsDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithLanguagesAndSettingsDescKey(), resourceCulture);
			}
		}

		public static string HadithLanguagesTranslations {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithLanguagesTranslationsKey(), resourceCulture);
			}
		}

		public static string HadithLanguagesTranslationsDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithLanguagesTranslationsDescKey(), resourceCulture);
			}
		}

		public static string HadithLibrary {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithLibraryKey(), resourceCulture);
			}
		}

		public static string HadithList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithListKey(), resourceCulture);
			}
		}

		public static string HadithNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithNumberKey(), resourceCulture);
			}
		}

		public static string HadithOt {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithOtKey(), resourceCulture);
			}
		}

		public static string HadithRu {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithRuKey(), resourceCulture);
			}
		}

		public static string HadithSavedToBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithSavedToBookmarkKey(), resourceCulture);
			}
		}

		public static string HadithSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithSettingsKey(), resourceCulture);
			}
		}

		public static string HadithsList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithsListKey(), resourceCulture);
			}
		}

		public static string HadithTm {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithTmKey(), resourceCulture);
			}
		}

		public static string HadithTr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithTrKey(), resourceCulture);
			}
		}

		public static string HadithUr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HadithUrKey(), resourceCulture);
			}
		}

		public static string HajjUmrahTitle {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HajjUmrahTitleKey(), resourceCulture);
			}
		}

		public static string Hanafi {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HanafiKey(), resourceCulture);
			}
		}

		public static string Head {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HeadKey(), resourceCulture);
			}
		}

		public static string Help {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HelpKey(), resourceCulture);
			}
		}

		public static string Hide {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HideKey(), resourceCulture);
			}
		}

		public static string HideNote {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HideNoteKey(), resourceCulture);
			}
		}

		public static string High {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HighKey(), resourceCulture);
			}
		}

		public static string HijriAH {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HijriAHKey(), resourceCulture);
			}
		}

		public static string HijriCalendar {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HijriCalendarKey(), resourceCulture);
			}
		}

		public static string HijriCalendarForOtherMonths {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HijriCalendarForOtherMonthsKey(), resourceCulture);
			}
		}

		public static string HijriCalendarNoteA {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HijriCalendarNoteAKey(), resourceCulture);
			}
		}

		public static string HijriCalendarNoteB {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HijriCalendarNoteBKey(), resourceCulture);
			}
		}

		public static string HijriCalendarNoteC {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HijriCalendarNoteCKey(), resourceCulture);
			}
		}

		public static string HijriDate {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HijriDateKey(), resourceCulture);
			}
		}

		public static string HijriDateAdjustment {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HijriDateAdjustmentKey(), resourceCulture);
			}
		}

		public static string Hizb {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HizbKey(), resourceCulture);
			}
		}

		public static string HizbAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HizbArKey(), resourceCulture);
			}
		}

		public static string HizbHizb {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HizbHizbKey(), resourceCulture);
			}
		}

		public static string HomeScreenWidget {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HomeScreenWidgetKey(), resourceCulture);
			}
		}

		public static string HomeScreenWidgetDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HomeScreenWidgetDescKey(), resourceCulture);
			}
		}

		public static string HomeScreenWidgetPreview {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HomeScreenWidgetPreviewKey(), resourceCulture);
			}
		}

		public static string HorizontalOptionsEnInArRTL {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HorizontalOptionsEnInArRTLKey(), resourceCulture);
			}
		}

		public static string HorizontalOptionsExpand {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HorizontalOptionsExpandKey(), resourceCulture);
			}
		}

		public static string HorizontalOptionsExpandEnInArRTL {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HorizontalOptionsExpandEnInArRTLKey(), resourceCulture);
			}
		}

		public static string HorizontalOptionsExpandSearch {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HorizontalOptionsExpandSearchKey(), resourceCulture);
			}
		}

		public static string HorizontalTextAlignment {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HorizontalTextAlignmentKey(), resourceCulture);
			}
		}

		public static string HorizontalTextAlignmentSearch {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HorizontalTextAlignmentSearchKey(), resourceCulture);
			}
		}

		public static string Hour {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HourKey(), resourceCulture);
			}
		}

		public static string Hours {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HoursKey(), resourceCulture);
			}
		}

		public static string Hours12 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Hours12Key(), resourceCulture);
			}
		}

		public static string Hours12Example {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Hours12ExampleKey(), resourceCulture);
			}
		}

		public static string Hours24 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Hours24Key(), resourceCulture);
			}
		}

		public static string Hours24Example {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Hours24ExampleKey(), resourceCulture);
			}
		}

		public static string HukumAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HukumArKey(), resourceCulture);
			}
		}

		public static string HukumUr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.HukumUrKey(), resourceCulture);
			}
		}

		public static string IbnMajah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IbnMajahKey(), resourceCulture);
			}
		}

		public static string Ibrahim {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IbrahimKey(), resourceCulture);
			}
		}

		public static string IconOnly {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IconOnlyKey(), resourceCulture);
			}
		}

		public static string IconWithTitle {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IconWithTitleKey(), resourceCulture);
			}
		}

		public static string ImgPrayerWidgetTheme {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ImgPrayerWidgetThemeKey(), resourceCulture);
			}
		}

		public static string ImgPrayerWidgetThemeAdditional {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ImgPrayerWidgetThemeAdditionalKey(), resourceCulture);
			}
		}

		public static string ImgPrayerWidgetThemeLight {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ImgPrayerWidgetThemeLightKey(), resourceCulture);
			}
		}

		public static string ImgPrayerWidgetThemeLightAdditional {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ImgPrayerWidgetThemeLightAdditionalKey(), resourceCulture);
			}
		}

		public static string ImgSearchHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ImgSearchHadithKey(), resourceCulture);
			}
		}

		public static string ImgSearchHadithDark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ImgSearchHadithDarkKey(), resourceCulture);
			}
		}

		public static string ImgStartupScreenMenu {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ImgStartupScreenMenuKey(), resourceCulture);
			}
		}

		public static string In {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.InKey(), resourceCulture);
			}
		}

		public static string InArabic {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.InArabicKey(), resourceCulture);
			}
		}

		public static string IncludeTranslationAyatId {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IncludeTranslationAyatIdKey(), resourceCulture);
			}
		}

		public static string IncludeTranslationAyatIdDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IncludeTranslationAyatIdDescKey(), resourceCulture);
			}
		}

		public static string IncludeTranslationText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IncludeTranslationTextKey(), resourceCulture);
			}
		}

		public static string IncludeTranslationTextDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IncludeTranslationTextDescKey(), resourceCulture);
			}
		}

		public static string IncludeTranslatorName {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IncludeTranslatorNameKey(), resourceCulture);
			}
		}

		public static string IncludeTranslatorNameDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IncludeTranslatorNameDescKey(), resourceCulture);
			}
		}

		public static string IncreasedTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IncreasedToKey(), resourceCulture);
			}
		}

		public static string IncreaseHeightBooksChaptersList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IncreaseHeightBooksChaptersListKey(), resourceCulture);
			}
		}

		public static string IndonesiaId {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IndonesiaIdKey(), resourceCulture);
			}
		}

		public static string Info {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.InfoKey(), resourceCulture);
			}
		}

		public static string InSettingsAndSearchScreen {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.InSettingsAndSearchScreenKey(), resourceCulture);
			}
		}

		public static string IsArabic {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IsArabicKey(), resourceCulture);
			}
		}

		public static string IsFavourite {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IsFavouriteKey(), resourceCulture);
			}
		}

		public static string Isha {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IshaKey(), resourceCulture);
			}
		}

		public static string IslamicSocietyOfNorthAmerica {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.IslamicSocietyOfNorthAmericaKey(), resourceCulture);
			}
		}

		public static string ISNADegree {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ISNADegreeKey(), resourceCulture);
			}
		}

		public static string JamiTirmidhi {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JamiTirmidhiKey(), resourceCulture);
			}
		}

		public static string Jump {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JumpKey(), resourceCulture);
			}
		}

		public static string JumpTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JumpToKey(), resourceCulture);
			}
		}

		public static string Juristic {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JuristicKey(), resourceCulture);
			}
		}

		public static string JuristicDescWidget {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JuristicDescWidgetKey(), resourceCulture);
			}
		}

		public static string JustifiedText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JustifiedTextKey(), resourceCulture);
			}
		}

		public static string Juz {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JuzKey(), resourceCulture);
			}
		}

		public static string JuzAl {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JuzAlKey(), resourceCulture);
			}
		}

		public static string JuzAlAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JuzAlArKey(), resourceCulture);
			}
		}

		public static string JuzAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JuzArKey(), resourceCulture);
			}
		}

		public static string JuzExistsInBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JuzExistsInBookmarkKey(), resourceCulture);
			}
		}

		public static string JuzListRukuWidthInfo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JuzListRukuWidthInfoKey(), resourceCulture);
			}
		}

		public static string JuzListRukuWidthTitle {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JuzListRukuWidthTitleKey(), resourceCulture);
			}
		}

		public static string JuzSavedToBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.JuzSavedToBookmarkKey(), resourceCulture);
			}
		}

		public static string Karachi {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.KarachiKey(), resourceCulture);
			}
		}

		public static string KarachiDegree {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.KarachiDegreeKey(), resourceCulture);
			}
		}

		public static string KeepScreenOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.KeepScreenOnKey(), resourceCulture);
			}
		}

		public static string Language {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LanguageKey(), resourceCulture);
			}
		}

		public static string LanguageArabic {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LanguageArabicKey(), resourceCulture);
			}
		}

		public static string LanguageEnAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LanguageEnArKey(), resourceCulture);
			}
		}

		public static string LanguageEnglish {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LanguageEnglishKey(), resourceCulture);
			}
		}

		public static string LanguageFrench {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LanguageFrenchKey(), resourceCulture);
			}
		}

		public static string LastListened {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LastListenedKey(), resourceCulture);
			}
		}

		public static string LastRead {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LastReadKey(), resourceCulture);
			}
		}

		public static string LastReadHistory {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LastReadHistoryKey(), resourceCulture);
			}
		}

		public static string LastReadHistoryDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LastReadHistoryDescKey(), resourceCulture);
			}
		}

		public static string LastReadorListened {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LastReadorListenedKey(), resourceCulture);
			}
		}

		public static string LessOneDay {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LessOneDayKey(), resourceCulture);
			}
		}

		public static string LessOneDayNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LessOneDayNumberKey(), resourceCulture);
			}
		}

		public static string LessTwoDays {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LessTwoDaysKey(), resourceCulture);
			}
		}

		public static string LessTwoDaysNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LessTwoDaysNumberKey(), resourceCulture);
			}
		}

		public static string Library {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LibraryKey(), resourceCulture);
			}
		}

		public static string LibraryReadings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LibraryReadingsKey(), resourceCulture);
			}
		}

		public static string Light {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LightKey(), resourceCulture);
			}
		}

		public static string LightDark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LightDarkKey(), resourceCulture);
			}
		}

		public static string LikeOnFacebook {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LikeOnFacebookKey(), resourceCulture);
			}
		}

		public static string LineByLine {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LineByLineKey(), resourceCulture);
			}
		}

		public static string LineByLineAyatReading {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LineByLineAyatReadingKey(), resourceCulture);
			}
		}

		public static string LineByLineReadingArabicWithTranslation {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LineByLineReadingArabicWithTranslationKey(), resourceCulture);
			}
		}

		public static string List {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ListKey(), resourceCulture);
			}
		}

		public static string ListChapters {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ListChaptersKey(), resourceCulture);
			}
		}

		public static string ListenedCount {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ListenedCountKey(), resourceCulture);
			}
		}

		public static string ListenToAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ListenToAyatKey(), resourceCulture);
			}
		}

		public static string ListenToAyatVoiceDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ListenToAyatVoiceDescKey(), resourceCulture);
			}
		}

		public static string LiveBroadcast {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LiveBroadcastKey(), resourceCulture);
			}
		}

		public static string LiveBroadcastMakkahMadinah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LiveBroadcastMakkahMadinahKey(), resourceCulture);
			}
		}

		public static string LocationDisabled {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LocationDisabledKey(), resourceCulture);
			}
		}

		public static string LongPressAyatToFilterList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LongPressAyatToFilterListKey(), resourceCulture);
			}
		}

		public static string LooksLikeFeatureNotSupported {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LooksLikeFeatureNotSupportedKey(), resourceCulture);
			}
		}

		public static string LoopRepeatSame {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LoopRepeatSameKey(), resourceCulture);
			}
		}

		public static string LoseLastReadPositionBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LoseLastReadPositionBookmarkKey(), resourceCulture);
			}
		}

		public static string Low {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.LowKey(), resourceCulture);
			}
		}

		public static string Madani {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MadaniKey(), resourceCulture);
			}
		}

		public static string MadaniAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MadaniArKey(), resourceCulture);
			}
		}

		public static string Maghrib {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MaghribKey(), resourceCulture);
			}
		}

		public static string Maher {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MaherKey(), resourceCulture);
			}
		}

		public static string Makkah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MakkahKey(), resourceCulture);
			}
		}

		public static string MakkahDegree {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MakkahDegreeKey(), resourceCulture);
			}
		}

		public static string Makki {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MakkiKey(), resourceCulture);
			}
		}

		public static string MakkiAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MakkiArKey(), resourceCulture);
			}
		}

		public static string Malik {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MalikKey(), resourceCulture);
			}
		}

		public static string ManageBookmarks {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ManageBookmarksKey(), resourceCulture);
			}
		}

		public static string ManualAppPermission {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ManualAppPermissionKey(), resourceCulture);
			}
		}

		public static string ManualAppPermissionDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ManualAppPermissionDescKey(), resourceCulture);
			}
		}

		public static string ManuallySelectCountryCity {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ManuallySelectCountryCityKey(), resourceCulture);
			}
		}

		public static string ManualMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ManualModeKey(), resourceCulture);
			}
		}

		public static string ManualScheduleExactAlarms {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ManualScheduleExactAlarmsKey(), resourceCulture);
			}
		}

		public static string ManualScheduleExactAlarmsDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ManualScheduleExactAlarmsDescKey(), resourceCulture);
			}
		}

		public static string ManualTimeAdjustment {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ManualTimeAdjustmentKey(), resourceCulture);
			}
		}

		public static string MarginBulletsChoices {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MarginBulletsChoicesKey(), resourceCulture);
			}
		}

		public static string MayNotUsingAutoCheckManual {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MayNotUsingAutoCheckManualKey(), resourceCulture);
			}
		}

		public static string MayNotUsingCurrentPosition {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MayNotUsingCurrentPositionKey(), resourceCulture);
			}
		}

		public static string MiddleOfNight {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MiddleOfNightKey(), resourceCulture);
			}
		}

		public static string MidNight {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MidNightKey(), resourceCulture);
			}
		}

		public static string Minute {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MinuteKey(), resourceCulture);
			}
		}

		public static string Minutes {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MinutesKey(), resourceCulture);
			}
		}

		public static string Mishkat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MishkatKey(), resourceCulture);
			}
		}

		public static string MishkatAlMasabih {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MishkatAlMasabihKey(), resourceCulture);
			}
		}

		public static string Mode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ModeKey(), resourceCulture);
			}
		}

		public static string More {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MoreKey(), resourceCulture);
			}
		}

		public static string MorePrayerTimings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MorePrayerTimingsKey(), resourceCulture);
			}
		}

		public static string MsgNetCheck {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MsgNetCheckKey(), resourceCulture);
			}
		}

		public static string MsgNotApplicableListenReadMismatched {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MsgNotApplicableListenReadMismatchedKey(), resourceCulture);
			}
		}

		public static string MsgNotApplicableNotListeningAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MsgNotApplicableNotListeningAyatKey(), resourceCulture);
			}
		}

		public static string MsgPermissionAppInfo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MsgPermissionAppInfoKey(), resourceCulture);
			}
		}

		public static string MsgPermissionMissing {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MsgPermissionMissingKey(), resourceCulture);
			}
		}

		public static string MsgPermissionMissingAppSetting {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MsgPermissionMissingAppSettingKey(), resourceCulture);
			}
		}

		public static string MsgPermissionMissingLocation {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MsgPermissionMissingLocationKey(), resourceCulture);
			}
		}

		public static string MsgTapAgainToGoAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MsgTapAgainToGoAyatKey(), resourceCulture);
			}
		}

		public static string Muslim {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MuslimKey(), resourceCulture);
			}
		}

		public static string MuslimWorldLeague {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MuslimWorldLeagueKey(), resourceCulture);
			}
		}

		public static string MusnadAhmad {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MusnadAhmadKey(), resourceCulture);
			}
		}

		public static string MuwattaMalik {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MuwattaMalikKey(), resourceCulture);
			}
		}

		public static string MWLDegree {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.MWLDegreeKey(), resourceCulture);
			}
		}

		public static string Nasai {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NasaiKey(), resourceCulture);
			}
		}

		public static string Near {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NearKey(), resourceCulture);
			}
		}

		public static string NextSurah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NextSurahKey(), resourceCulture);
			}
		}

		public static string Night {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NightKey(), resourceCulture);
			}
		}

		public static string NightDark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NightDarkKey(), resourceCulture);
			}
		}

		public static string No {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoKey(), resourceCulture);
			}
		}

		public static string NoAdjustment {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoAdjustmentKey(), resourceCulture);
			}
		}

		public static string NoAdjustmentNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoAdjustmentNumberKey(), resourceCulture);
			}
		}

		public static string NoFavouriteSet {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoFavouriteSetKey(), resourceCulture);
			}
		}

		public static string NoFavouriteSetTapToViewAll {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoFavouriteSetTapToViewAllKey(), resourceCulture);
			}
		}

		public static string None {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoneKey(), resourceCulture);
			}
		}

		public static string NonStopScrollingWithoutPause {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NonStopScrollingWithoutPauseKey(), resourceCulture);
			}
		}

		public static string NoOptionalFilesDownloaded {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoOptionalFilesDownloadedKey(), resourceCulture);
			}
		}

		public static string NooraniEnglish {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NooraniEnglishKey(), resourceCulture);
			}
		}

		public static string NooraniQaida {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NooraniQaidaKey(), resourceCulture);
			}
		}

		public static string NooraniQaidaUrduEnglish {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NooraniQaidaUrduEnglishKey(), resourceCulture);
			}
		}

		public static string NooraniUrdu {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NooraniUrduKey(), resourceCulture);
			}
		}

		public static string NoResultFoundSearch {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoResultFoundSearchKey(), resourceCulture);
			}
		}

		public static string NoResultFoundSearchIn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoResultFoundSearchInKey(), resourceCulture);
			}
		}

		public static string North {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NorthKey(), resourceCulture);
			}
		}

		public static string NotApplicable {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NotApplicableKey(), resourceCulture);
			}
		}

		public static string NotApplicableBecauseDefaultReciter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NotApplicableBecauseDefaultReciterKey(), resourceCulture);
			}
		}

		public static string Note {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoteKey(), resourceCulture);
			}
		}

		public static string NoteBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoteBookmarkKey(), resourceCulture);
			}
		}

		public static string NoteCopiedClipboard {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoteCopiedClipboardKey(), resourceCulture);
			}
		}

		public static string NoteCopiedToClipboard {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NoteCopiedToClipboardKey(), resourceCulture);
			}
		}

		public static string Num0 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Num0Key(), resourceCulture);
			}
		}

		public static string Num1 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Num1Key(), resourceCulture);
			}
		}

		public static string Num2 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Num2Key(), resourceCulture);
			}
		}

		public static string Num3 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Num3Key(), resourceCulture);
			}
		}

		public static string Num4 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Num4Key(), resourceCulture);
			}
		}

		public static string Num5 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Num5Key(), resourceCulture);
			}
		}

		public static string Num6 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Num6Key(), resourceCulture);
			}
		}

		public static string Num7 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Num7Key(), resourceCulture);
			}
		}

		public static string Num8 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Num8Key(), resourceCulture);
			}
		}

		public static string Num9 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.Num9Key(), resourceCulture);
			}
		}

		public static string Number {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NumberKey(), resourceCulture);
			}
		}

		public static string NumberBookmarkTagHistoryRows {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NumberBookmarkTagHistoryRowsKey(), resourceCulture);
			}
		}

		public static string NumberListenedRows {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NumberListenedRowsKey(), resourceCulture);
			}
		}

		public static string NumberReadRows {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.NumberReadRowsKey(), resourceCulture);
			}
		}

		public static string Off {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OffKey(), resourceCulture);
			}
		}

		public static string Ok {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OkKey(), resourceCulture);
			}
		}

		public static string On {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OnKey(), resourceCulture);
			}
		}

		public static string OneLanguageRequired {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OneLanguageRequiredKey(), resourceCulture);
			}
		}

		public static string OneSeventh {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OneSeventhKey(), resourceCulture);
			}
		}

		public static string OneSeventhOfNight {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OneSeventhOfNightKey(), resourceCulture);
			}
		}

		public static string OnFriday {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OnFridayKey(), resourceCulture);
			}
		}

		public static string Open {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OpenKey(), resourceCulture);
			}
		}

		public static string OpenSurahToRead {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OpenSurahToReadKey(), resourceCulture);
			}
		}

		public static string Optimizations {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OptimizationsKey(), resourceCulture);
			}
		}

		public static string OptimizationsDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OptimizationsDescKey(), resourceCulture);
			}
		}

		public static string Order {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OrderKey(), resourceCulture);
			}
		}

		public static string OrderRevelation {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OrderRevelationKey(), resourceCulture);
			}
		}

		public static string OrderSurahList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OrderSurahListKey(), resourceCulture);
			}
		}

		public static string OtherReasonSpellingNotMatched {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.OtherReasonSpellingNotMatchedKey(), resourceCulture);
			}
		}

		public static string PageAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PageArKey(), resourceCulture);
			}
		}

		public static string PageNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PageNumberKey(), resourceCulture);
			}
		}

		public static string PageNumberWithSign {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PageNumberWithSignKey(), resourceCulture);
			}
		}

		public static string Para {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ParaKey(), resourceCulture);
			}
		}

		public static string ParaAl {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ParaAlKey(), resourceCulture);
			}
		}

		public static string Pause {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PauseKey(), resourceCulture);
			}
		}

		public static string PauseScrollingShort {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PauseScrollingShortKey(), resourceCulture);
			}
		}

		public static string Permission {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PermissionKey(), resourceCulture);
			}
		}

		public static string PermissionLocationMissing {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PermissionLocationMissingKey(), resourceCulture);
			}
		}

		public static string PermissionMayNeededStorage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PermissionMayNeededStorageKey(), resourceCulture);
			}
		}

		public static string Play {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PlayKey(), resourceCulture);
			}
		}

		public static string PleaseCheckHadithCollectionsEnabled {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseCheckHadithCollectionsEnabledKey(), resourceCulture);
			}
		}

		public static string PleaseCheckHadithLanguagesEnabled {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseCheckHadithLanguagesEnabledKey(), resourceCulture);
			}
		}

		public static string PleaseCheckLocationOrManualMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseCheckLocationOrManualModeKey(), resourceCulture);
			}
		}

		public static string PleaseCheckNotCompassSupported {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseCheckNotCompassSupportedKey(), resourceCulture);
			}
		}

		public static string PleaseChooseActionDotted {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseChooseActionDottedKey(), resourceCulture);
			}
		}

		public static string PleaseClickHereForUpdate {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseClickHereForUpdateKey(), resourceCulture);
			}
		}

		public static string PleaseConnectToInternetOrCheckStorage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseConnectToInternetOrCheckStorageKey(), resourceCulture);
			}
		}

		public static string PleaseEnableAdditional {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseEnableAdditionalKey(), resourceCulture);
			}
		}

		public static string PleaseEnterTextSearchSelectLanguage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseEnterTextSearchSelectLanguageKey(), resourceCulture);
			}
		}

		public static string PleaseEnterValidFolderSequence {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseEnterValidFolderSequenceKey(), resourceCulture);
			}
		}

		public static string PleaseNote {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseNoteKey(), resourceCulture);
			}
		}

		public static string PleaseSelectAdditionalLanguage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectAdditionalLanguageKey(), resourceCulture);
			}
		}

		public static string PleaseSelectAyatFromList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectAyatFromListKey(), resourceCulture);
			}
		}

		public static string PleaseSelectAyatTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectAyatToKey(), resourceCulture);
			}
		}

		public static string PleaseSelectCorrectLanguage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectCorrectLanguageKey(), resourceCulture);
			}
		}

		public static string PleaseSelectJuzRuku {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectJuzRukuKey(), resourceCulture);
			}
		}

		public static string PleaseSelectJuzSurahAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectJuzSurahAyatKey(), resourceCulture);
			}
		}

		public static string PleaseSelectPage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectPageKey(), resourceCulture);
			}
		}

		public static string PleaseSelectRequiredFilter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectRequiredFilterKey(), resourceCulture);
			}
		}

		public static string PleaseSelectSajda {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectSajdaKey(), resourceCulture);
			}
		}

		public static string PleaseSelectSurahAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectSurahAyatKey(), resourceCulture);
			}
		}

		public static string PleaseSelectSurahRuku {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PleaseSelectSurahRukuKey(), resourceCulture);
			}
		}

		public static string PM {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PMKey(), resourceCulture);
			}
		}

		public static string PMShort {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PMShortKey(), resourceCulture);
			}
		}

		public static string PrayerTimings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsNoteA {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsNoteAKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsNoteB {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsNoteBKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsNoteC {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsNoteCKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsNoteD {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsNoteDKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsNoteE {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsNoteEKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsNoteF {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsNoteFKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsNoteG {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsNoteGKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsOtherDates {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsOtherDatesKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsSettingsKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsSettingsDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsSettingsDescKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsSettingsDescWidget {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsSettingsDescWidgetKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsWidget {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsWidgetKey(), resourceCulture);
			}
		}

		public static string PrayerTimingsWidgetSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerTimingsWidgetSettingsKey(), resourceCulture);
			}
		}

		public static string PrayerWidgetNotificationNote {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerWidgetNotificationNoteKey(), resourceCulture);
			}
		}

		public static string PrayerWidgetNotificationSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerWidgetNotificationSettingsKey(), resourceCulture);
			}
		}

		public static string PrayerWidgetNotificationSettingsDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerWidgetNotificationSettingsDescKey(), resourceCulture);
			}
		}

		public static string PrayerWidgetTheme {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PrayerWidgetThemeKey(), resourceCulture);
			}
		}

		public static string PressBackToExit {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PressBackToExitKey(), resourceCulture);
			}
		}

		public static string PreventAutomaticScreenOff {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.PreventAutomaticScreenOffKey(), resourceCulture);
			}
		}

		public static string Processing {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ProcessingKey(), resourceCulture);
			}
		}

		public static string ProcessingAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ProcessingAudioKey(), resourceCulture);
			}
		}

		public static string ProcessingAudioFile {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ProcessingAudioFileKey(), resourceCulture);
			}
		}

		public static string Qasmi {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QasmiKey(), resourceCulture);
			}
		}

		public static string Qibla {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QiblaKey(), resourceCulture);
			}
		}

		public static string QiblaDirectionAndFinder {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QiblaDirectionAndFinderKey(), resourceCulture);
			}
		}

		public static string QiblaDirectionFinder {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QiblaDirectionFinderKey(), resourceCulture);
			}
		}

		public static string QiblaNoteAboveShownDirection {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QiblaNoteAboveShownDirectionKey(), resourceCulture);
			}
		}

		public static string QiblaNoteExperimentalFeature {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QiblaNoteExperimentalFeatureKey(), resourceCulture);
			}
		}

		public static string QiblaNoteMetallicMegnatic {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QiblaNoteMetallicMegnaticKey(), resourceCulture);
			}
		}

		public static string QiblaNoteTurnMobileGreen {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QiblaNoteTurnMobileGreenKey(), resourceCulture);
			}
		}

		public static string QuickJump {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuickJumpKey(), resourceCulture);
			}
		}

		public static string QuickSearchBooksList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuickSearchBooksListKey(), resourceCulture);
			}
		}

		public static string QuickSearchChaptersList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuickSearchChaptersListKey(), resourceCulture);
			}
		}

		public static string QuickSearchHadithList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuickSearchHadithListKey(), resourceCulture);
			}
		}

		public static string QuickSearchInAudioManagerSurahList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuickSearchInAudioManagerSurahListKey(), resourceCulture);
			}
		}

		public static string QuickSearchInAudioSurahList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuickSearchInAudioSurahListKey(), resourceCulture);
			}
		}

		public static string QuickSearchJuzList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuickSearchJuzListKey(), resourceCulture);
			}
		}

		public static string QuickSearchSurahList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuickSearchSurahListKey(), resourceCulture);
			}
		}

		public static string Quran {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StringAt1108(), resourceCulture);
			}
		}

		public static string QuranAndHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranAndHadithKey(), resourceCulture);
			}
		}

		public static string QuranAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranAudioKey(), resourceCulture);
			}
		}

		public static string QuranAudioShareReciter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranAudioShareReciterKey(), resourceCulture);
			}
		}

		public static string QuranAudioShareReciterSurah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranAudioShareReciterSurahKey(), resourceCulture);
			}
		}

		public static string QuranAudioSharing {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranAudioSharingKey(), resourceCulture);
			}
		}

		public static string QuranHadithAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranHadithArKey(), resourceCulture);
			}
		}

		public static string QuranHadithEn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranHadithEnKey(), resourceCulture);
			}
		}

		public static string QuranHadithFr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranHadithFrKey(), resourceCulture);
			}
		}

		public static string QuranKareem {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranKareemKey(), resourceCulture);
			}
		}

		public static string QuranLearning {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranLearningKey(), resourceCulture);
			}
		}

		public static string QuranLibrary {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranLibraryKey(), resourceCulture);
			}
		}

		public static string QuranScriptFormat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranScriptFormatKey(), resourceCulture);
			}
		}

		public static string QuranWaqfSigns {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.QuranWaqfSignsKey(), resourceCulture);
			}
		}

		public static string RandomHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RandomHadithKey(), resourceCulture);
			}
		}

		public static string RateApp {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RateAppKey(), resourceCulture);
			}
		}

		public static string RateOnStore {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RateOnStoreKey(), resourceCulture);
			}
		}

		public static string RateQuranHadithApp {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RateQuranHadithAppKey(), resourceCulture);
			}
		}

		public static string ReadAsInLastOpenedSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReadAsInLastOpenedSettingsKey(), resourceCulture);
			}
		}

		public static string ReadCount {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReadCountKey(), resourceCulture);
			}
		}

		public static string Reading {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReadingKey(), resourceCulture);
			}
		}

		public static string ReadingColonContinuous {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReadingColonContinuousKey(), resourceCulture);
			}
		}

		public static string ReadingColonLineByLine {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReadingColonLineByLineKey(), resourceCulture);
			}
		}

		public static string ReadingMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReadingModeKey(), resourceCulture);
			}
		}

		public static string ReadQuranWithoutManualSwipe {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReadQuranWithoutManualSwipeKey(), resourceCulture);
			}
		}

		public static string Recents {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RecentsKey(), resourceCulture);
			}
		}

		public static string Reciter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReciterKey(), resourceCulture);
			}
		}

		public static string ReciterAudioManager {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReciterAudioManagerKey(), resourceCulture);
			}
		}

		public static string ReciterList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReciterListKey(), resourceCulture);
			}
		}

		public static string ReciterMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ReciterModeKey(), resourceCulture);
			}
		}

		public static string RemoveAllFromRecents {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RemoveAllFromRecentsKey(), resourceCulture);
			}
		}

		public static string RemoveBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RemoveBookmarkKey(), resourceCulture);
			}
		}

		public static string RemovedFromBookmarkId {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RemovedFromBookmarkIdKey(), resourceCulture);
			}
		}

		public static string RemovedFromRecents {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RemovedFromRecentsKey(), resourceCulture);
			}
		}

		public static string RemovedFromRecentsId {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RemovedFromRecentsIdKey(), resourceCulture);
			}
		}

		public static string RemoveFromBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RemoveFromBookmarkKey(), resourceCulture);
			}
		}

		public static string RemoveFromFavourite {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RemoveFromFavouriteKey(), resourceCulture);
			}
		}

		public static string RemoveFromRecents {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RemoveFromRecentsKey(), resourceCulture);
			}
		}

		public static string Reset {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ResetKey(), resourceCulture);
			}
		}

		public static string ResetCurrentCounterToZero {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ResetCurrentCounterToZeroKey(), resourceCulture);
			}
		}

		public static string ResetIconColor {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ResetIconColorKey(), resourceCulture);
			}
		}

		public static string ResetIconsColor {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ResetIconsColorKey(), resourceCulture);
			}
		}

		public static string ResetTabs {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ResetTabsKey(), resourceCulture);
			}
		}

		public static string ResetTabsToDefaultPositions {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ResetTabsToDefaultPositionsKey(), resourceCulture);
			}
		}

		public static string ResetTasbeehCurrentCounterToZero {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ResetTasbeehCurrentCounterToZeroKey(), resourceCulture);
			}
		}

		public static string ResourceVer {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ResourceVerKey(), resourceCulture);
			}
		}

		public static string Restart {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RestartKey(), resourceCulture);
			}
		}

		public static string RestartApp {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RestartAppKey(), resourceCulture);
			}
		}

		public static string RestartAppDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RestartAppDescKey(), resourceCulture);
			}
		}

		public static string RestartingApp {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RestartingAppKey(), resourceCulture);
			}
		}

		public static string RetainSortPosition {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RetainSortPositionKey(), resourceCulture);
			}
		}

		public static string RetainSortPositionDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RetainSortPositionDescKey(), resourceCulture);
			}
		}

		public static string Reveal {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RevealKey(), resourceCulture);
			}
		}

		public static string RevealSurahList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RevealSurahListKey(), resourceCulture);
			}
		}

		public static string Riyad {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RiyadKey(), resourceCulture);
			}
		}

		public static string RiyadSalihin {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RiyadSalihinKey(), resourceCulture);
			}
		}

		public static string Rotate {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RotateKey(), resourceCulture);
			}
		}

		public static string Rotation {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RotationKey(), resourceCulture);
			}
		}

		public static string RubElHizb {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RubElHizbKey(), resourceCulture);
			}
		}

		public static string Ruku {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RukuKey(), resourceCulture);
			}
		}

		public static string RukuAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RukuArKey(), resourceCulture);
			}
		}

		public static string RukuatuhaAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RukuatuhaArKey(), resourceCulture);
			}
		}

		public static string Rukus {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RukusKey(), resourceCulture);
			}
		}

		public static string RussianRu {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.RussianRuKey(), resourceCulture);
			}
		}

		public static string SahihBukhari {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SahihBukhariKey(), resourceCulture);
			}
		}

		public static string SahihMuslim {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SahihMuslimKey(), resourceCulture);
			}
		}

		public static string Sajda {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StringAt1105(), resourceCulture);
			}
		}

		public static string SajdaAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SajdaArKey(), resourceCulture);
			}
		}

		public static string SajdaFormatAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SajdaFormatArKey(), resourceCulture);
			}
		}

		public static string Salaam {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SalaamKey(), resourceCulture);
			}
		}

		public static string SameSurahRepeat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SameSurahRepeatKey(), resourceCulture);
			}
		}

		public static string Save {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SaveKey(), resourceCulture);
			}
		}

		public static string SaveTabs {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SaveTabsKey(), resourceCulture);
			}
		}

		public static string SaveToBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SaveToBookmarkKey(), resourceCulture);
			}
		}

		public static string ScreenMayTurnOff {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScreenMayTurnOffKey(), resourceCulture);
			}
		}

		public static string ScreenOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScreenOnKey(), resourceCulture);
			}
		}

		public static string ScreenWillRemainOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScreenWillRemainOnKey(), resourceCulture);
			}
		}

		public static string Scroll {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScrollKey(), resourceCulture);
			}
		}

		public static string ScrollInProcessBookmarker {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScrollInProcessBookmarkerKey(), resourceCulture);
			}
		}

		public static string ScrollMaximumReached {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScrollMaximumReachedKey(), resourceCulture);
			}
		}

		public static string ScrollMaximumReachedEnd {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScrollMaximumReachedEndKey(), resourceCulture);
			}
		}

		public static string ScrollMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScrollModeKey(), resourceCulture);
			}
		}

		public static string ScrollOnTap {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScrollOnTapKey(), resourceCulture);
			}
		}

		public static string ScrollOnTapDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScrollOnTapDescKey(), resourceCulture);
			}
		}

		public static string ScrollWithAyatAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScrollWithAyatAudioKey(), resourceCulture);
			}
		}

		public static string ScrollWithAyatAudioDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ScrollWithAyatAudioDescKey(), resourceCulture);
			}
		}

		public static string Search {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchKey(), resourceCulture);
			}
		}

		public static string SearchBooksList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchBooksListKey(), resourceCulture);
			}
		}

		public static string SearchByHadithNumberOrText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchByHadithNumberOrTextKey(), resourceCulture);
			}
		}

		public static string SearchByNumberOrText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchByNumberOrTextKey(), resourceCulture);
			}
		}

		public static string SearchByText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchByTextKey(), resourceCulture);
			}
		}

		public static string SearchByTextQuranOrTranslation {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchByTextQuranOrTranslationKey(), resourceCulture);
			}
		}

		public static string SearchChaptersList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchChaptersListKey(), resourceCulture);
			}
		}

		public static string SearchDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchDescKey(), resourceCulture);
			}
		}

		public static string SearchHadithBooksChapters {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchHadithBooksChaptersKey(), resourceCulture);
			}
		}

		public static string SearchHadithDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchHadithDescKey(), resourceCulture);
			}
		}

		public static string SearchHadithList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchHadithListKey(), resourceCulture);
			}
		}

		public static string SearchIn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchInKey(), resourceCulture);
			}
		}

		public static string SearchInBooks {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchInBooksKey(), resourceCulture);
			}
		}

		public static string SearchInBooksList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchInBooksListKey(), resourceCulture);
			}
		}

		public static string SearchInChapters {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchInChaptersKey(), resourceCulture);
			}
		}

		public static string SearchInChaptersList {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchInChaptersListKey(), resourceCulture);
			}
		}

		public static string SearchInHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchInHadithKey(), resourceCulture);
			}
		}

		public static string SearchJumpTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchJumpToKey(), resourceCulture);
			}
		}

		public static string SearchQuranDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchQuranDescKey(), resourceCulture);
			}
		}

		public static string SearchResult {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchResultKey(), resourceCulture);
			}
		}

		public static string SearchText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchTextKey(), resourceCulture);
			}
		}

		public static string SearchTypeAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchTypeAyatKey(), resourceCulture);
			}
		}

		public static string SearchTypeAyatTranslation {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchTypeAyatTranslationKey(), resourceCulture);
			}
		}

		public static string SearchTypeBook {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchTypeBookKey(), resourceCulture);
			}
		}

		public static string SearchTypeChapter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchTypeChapterKey(), resourceCulture);
			}
		}

		public static string SearchTypeHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SearchTypeHadithKey(), resourceCulture);
			}
		}

		public static string SectionAudioManager {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionAudioManagerKey(), resourceCulture);
			}
		}

		public static string SectionFontSize {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionFontSizeKey(), resourceCulture);
			}
		}

		public static string SectionFontSizeHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionFontSizeHadithKey(), resourceCulture);
			}
		}

		public static string SectionFontSizeHadithArabic {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionFontSizeHadithArabicKey(), resourceCulture);
			}
		}

		public static string SectionFontSizeHadithEnglish {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionFontSizeHadithEnglishKey(), resourceCulture);
			}
		}

		public static string SectionFontSizeHadithUrdu {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionFontSizeHadithUrduKey(), resourceCulture);
			}
		}

		public static string SectionFontSizeTranslation {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionFontSizeTranslationKey(), resourceCulture);
			}
		}

		public static string SectionQuranAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionQuranAudioKey(), resourceCulture);
			}
		}

		public static string SectionQuranText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionQuranTextKey(), resourceCulture);
			}
		}

		public static string SectionQuranTranslations {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionQuranTranslationsKey(), resourceCulture);
			}
		}

		public static string SectionReadingScreen {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionReadingScreenKey(), resourceCulture);
			}
		}

		public static string SectionThemeSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SectionThemeSettingsKey(), resourceCulture);
			}
		}

		public static string Select {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectKey(), resourceCulture);
			}
		}

		public static string SelectAndCopyText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectAndCopyTextKey(), resourceCulture);
			}
		}

		public static string SelectAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectAyatKey(), resourceCulture);
			}
		}

		public static string SelectAyatDots {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectAyatDotsKey(), resourceCulture);
			}
		}

		public static string SelectAyatNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectAyatNumberKey(), resourceCulture);
			}
		}

		public static string SelectAyatNumberToGoTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectAyatNumberToGoToKey(), resourceCulture);
			}
		}

		public static string SelectAyatTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectAyatToKey(), resourceCulture);
			}
		}

		public static string SelectAyatToListen {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectAyatToListenKey(), resourceCulture);
			}
		}

		public static string SelectAyatToListenDots {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectAyatToListenDotsKey(), resourceCulture);
			}
		}

		public static string SelectAyatToListenGoTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectAyatToListenGoToKey(), resourceCulture);
			}
		}

		public static string SelectCity {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectCityKey(), resourceCulture);
			}
		}

		public static string SelectCityDots {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectCityDotsKey(), resourceCulture);
			}
		}

		public static string SelectCountry {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectCountryKey(), resourceCulture);
			}
		}

		public static string SelectCountryDots {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectCountryDotsKey(), resourceCulture);
			}
		}

		public static string SelectedReciter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectedReciterKey(), resourceCulture);
			}
		}

		public static string SelectFromExisting {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectFromExistingKey(), resourceCulture);
			}
		}

		public static string SelectHadithToGoTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectHadithToGoToKey(), resourceCulture);
			}
		}

		public static string SelectJuz {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectJuzKey(), resourceCulture);
			}
		}

		public static string SelectJuzToGoTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectJuzToGoToKey(), resourceCulture);
			}
		}

		public static string SelectMonthYear {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectMonthYearKey(), resourceCulture);
			}
		}

		public static string SelectOrChoose {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectOrChooseKey(), resourceCulture);
			}
		}

		public static string SelectPage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectPageKey(), resourceCulture);
			}
		}

		public static string SelectPageNmber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectPageNmberKey(), resourceCulture);
			}
		}

		public static string SelectPageNumberToGoTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectPageNumberToGoToKey(), resourceCulture);
			}
		}

		public static string SelectReciter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectReciterKey(), resourceCulture);
			}
		}

		public static string SelectRuku {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectRukuKey(), resourceCulture);
			}
		}

		public static string SelectRukuNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectRukuNumberKey(), resourceCulture);
			}
		}

		public static string SelectRukuNumberToGoTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectRukuNumberToGoToKey(), resourceCulture);
			}
		}

		public static string SelectSajda {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectSajdaKey(), resourceCulture);
			}
		}

		public static string SelectSajdaNumber {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectSajdaNumberKey(), resourceCulture);
			}
		}

		public static string SelectSurah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectSurahKey(), resourceCulture);
			}
		}

		public static string SelectSurahToGoTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectSurahToGoToKey(), resourceCulture);
			}
		}

		public static string SelectSurahToListen {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectSurahToListenKey(), resourceCulture);
			}
		}

		public static string SelectTranslationDots {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SelectTranslationDotsKey(), resourceCulture);
			}
		}

		public static string SetHijriSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SetHijriSettingsKey(), resourceCulture);
			}
		}

		public static string SetPrayerTimingsSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SetPrayerTimingsSettingsKey(), resourceCulture);
			}
		}

		public static string SetQiblaLocationSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SetQiblaLocationSettingsKey(), resourceCulture);
			}
		}

		public static string Settings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SettingsKey(), resourceCulture);
			}
		}

		public static string SettingsApplicableInLightTheme {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SettingsApplicableInLightThemeKey(), resourceCulture);
			}
		}

		public static string SettingsDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SettingsDescKey(), resourceCulture);
			}
		}

		public static string SettingsNote {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SettingsNoteKey(), resourceCulture);
			}
		}

		public static string SettingsWidget {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SettingsWidgetKey(), resourceCulture);
			}
		}

		public static string ShafiMalikiHanbali {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShafiMalikiHanbaliKey(), resourceCulture);
			}
		}

		public static string Share {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareKey(), resourceCulture);
			}
		}

		public static string ShareAllBookmarks {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareAllBookmarksKey(), resourceCulture);
			}
		}

		public static string ShareAyat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareAyatKey(), resourceCulture);
			}
		}

		public static string ShareAzkaar {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareAzkaarKey(), resourceCulture);
			}
		}

		public static string ShareBook {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareBookKey(), resourceCulture);
			}
		}

		public static string ShareBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareBookmarkKey(), resourceCulture);
			}
		}

		public static string ShareChapter {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareChapterKey(), resourceCulture);
			}
		}

		public static string SharedVia {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SharedViaKey(), resourceCulture);
			}
		}

		public static string ShareGift {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareGiftKey(), resourceCulture);
			}
		}

		public static string ShareHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareHadithKey(), resourceCulture);
			}
		}

		public static string ShareJuz {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareJuzKey(), resourceCulture);
			}
		}

		public static string ShareSurah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShareSurahKey(), resourceCulture);
			}
		}

		public static string SharingBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SharingBookmarkKey(), resourceCulture);
			}
		}

		public static string SharingBookmarks {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SharingBookmarksKey(), resourceCulture);
			}
		}

		public static string SharingJuz {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SharingJuzKey(), resourceCulture);
			}
		}

		public static string SharingSurah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SharingSurahKey(), resourceCulture);
			}
		}

		public static string ShowAvailableOnlyHadiths {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowAvailableOnlyHadithsKey(), resourceCulture);
			}
		}

		public static string ShowCurrentNextPrayer {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowCurrentNextPrayerKey(), resourceCulture);
			}
		}

		public static string ShowHizb {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowHizbKey(), resourceCulture);
			}
		}

		public static string ShowHizbMarkInArabicOther {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowHizbMarkInArabicOtherKey(), resourceCulture);
			}
		}

		public static string ShowHizbMarkInArabicOtherDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowHizbMarkInArabicOtherDescKey(), resourceCulture);
			}
		}

		public static string ShowIconsTitle {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowIconsTitleKey(), resourceCulture);
			}
		}

		public static string ShowingAll {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowingAllKey(), resourceCulture);
			}
		}

		public static string ShowingDatesAsPerHijriAdjustment {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowingDatesAsPerHijriAdjustmentKey(), resourceCulture);
			}
		}

		public static string ShowingFavourite {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowingFavouriteKey(), resourceCulture);
			}
		}

		public static string ShowingFavouriteAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowingFavouriteAudioKey(), resourceCulture);
			}
		}

		public static string ShowingReciterAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowingReciterAudioKey(), resourceCulture);
			}
		}

		public static string ShowPageBreaks {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowPageBreaksKey(), resourceCulture);
			}
		}

		public static string ShowPageBreaksDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowPageBreaksDescKey(), resourceCulture);
			}
		}

		public static string ShowRecentHistoryReadingListening {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowRecentHistoryReadingListeningKey(), resourceCulture);
			}
		}

		public static string ShowTranslation {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowTranslationKey(), resourceCulture);
			}
		}

		public static string ShowTranslationDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowTranslationDescKey(), resourceCulture);
			}
		}

		public static string ShowUrduQuranInfo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowUrduQuranInfoKey(), resourceCulture);
			}
		}

		public static string ShowUrduQuranInfoDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ShowUrduQuranInfoDescKey(), resourceCulture);
			}
		}

		public static string SimilarToMushaf {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SimilarToMushafKey(), resourceCulture);
			}
		}

		public static string Social {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SocialKey(), resourceCulture);
			}
		}

		public static string Sort {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SortKey(), resourceCulture);
			}
		}

		public static string SortByMostDownloads {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SortByMostDownloadsKey(), resourceCulture);
			}
		}

		public static string SortByName {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SortByNameKey(), resourceCulture);
			}
		}

		public static string SortBySize {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SortBySizeKey(), resourceCulture);
			}
		}

		public static string SortFavorites {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SortFavoritesKey(), resourceCulture);
			}
		}

		public static string Speed {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SpeedKey(), resourceCulture);
			}
		}

		public static string Started {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StartedKey(), resourceCulture);
			}
		}

		public static string StartedListening {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StartedListeningKey(), resourceCulture);
			}
		}

		public static string StartedListeningWait {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StartedListeningWaitKey(), resourceCulture);
			}
		}

		public static string StartListeningFromBegining {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StartListeningFromBeginingKey(), resourceCulture);
			}
		}

		public static string StopAfterFinish {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StopAfterFinishKey(), resourceCulture);
			}
		}

		public static string StoragePermissionRequire {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StoragePermissionRequireKey(), resourceCulture);
			}
		}

		public static string StoreAudioFileConnectWifi {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.StoreAudioFileConnectWifiKey(), resourceCulture);
			}
		}

		public static string Sudais {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SudaisKey(), resourceCulture);
			}
		}

		public static string SunanAbuDawud {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SunanAbuDawudKey(), resourceCulture);
			}
		}

		public static string SunanIbnMajah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SunanIbnMajahKey(), resourceCulture);
			}
		}

		public static string SunanNasai {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SunanNasaiKey(), resourceCulture);
			}
		}

		public static string Sunrise {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SunriseKey(), resourceCulture);
			}
		}

		public static string Surah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SurahKey(), resourceCulture);
			}
		}

		public static string SurahAl {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SurahAlKey(), resourceCulture);
			}
		}

		public static string SurahAlAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SurahAlArKey(), resourceCulture);
			}
		}

		public static string SurahAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SurahArKey(), resourceCulture);
			}
		}

		public static string SurahExistsInBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SurahExistsInBookmarkKey(), resourceCulture);
			}
		}

		public static string SurahListRowSpan {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SurahListRowSpanKey(), resourceCulture);
			}
		}

		public static string SurahListRukuWidthInfo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SurahListRukuWidthInfoKey(), resourceCulture);
			}
		}

		public static string SurahListRukuWidthTitle {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SurahListRukuWidthTitleKey(), resourceCulture);
			}
		}

		public static string SurahSavedToBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SurahSavedToBookmarkKey(), resourceCulture);
			}
		}

		public static string SureToRemoveAllRecents {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SureToRemoveAllRecentsKey(), resourceCulture);
			}
		}

		public static string SureToRemoveBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SureToRemoveBookmarkKey(), resourceCulture);
			}
		}

		public static string SwitchTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SwitchToKey(), resourceCulture);
			}
		}

		public static string SysetmInfo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SysetmInfoKey(), resourceCulture);
			}
		}

		public static string System {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.SystemKey(), resourceCulture);
			}
		}

		public static string TabScreenOrder {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TabScreenOrderKey(), resourceCulture);
			}
		}

		public static string TabScreenOrderChange {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TabScreenOrderChangeKey(), resourceCulture);
			}
		}

		public static string TabScreenOrderChangeDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TabScreenOrderChangeDescKey(), resourceCulture);
			}
		}

		public static string TakhreejAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TakhreejArKey(), resourceCulture);
			}
		}

		public static string TakhreejUr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TakhreejUrKey(), resourceCulture);
			}
		}

		public static string TamilTm {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TamilTmKey(), resourceCulture);
			}
		}

		public static string TapHereForSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TapHereForSettingsKey(), resourceCulture);
			}
		}

		public static string TapHereForSettingsPrayerTimings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TapHereForSettingsPrayerTimingsKey(), resourceCulture);
			}
		}

		public static string TapHereForSettingsPrayerTimingsReminders {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TapHereForSettingsPrayerTimingsRemindersKey(), resourceCulture);
			}
		}

		public static string TapHereOrScrollForListHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TapHereOrScrollForListHadithKey(), resourceCulture);
			}
		}

		public static string TapHereToChangeTabOrder {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TapHereToChangeTabOrderKey(), resourceCulture);
			}
		}

		public static string TapHereToUpdate {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TapHereToUpdateKey(), resourceCulture);
			}
		}

		public static string TapOnAboveRespectiveIcon {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TapOnAboveRespectiveIconKey(), resourceCulture);
			}
		}

		public static string TapOnAyatToJumpToSurahScreen {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TapOnAyatToJumpToSurahScreenKey(), resourceCulture);
			}
		}

		public static string Tasbeeh {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehKey(), resourceCulture);
			}
		}

		public static string TasbeehCountsCurrentShouldLessThanTarget {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehCountsCurrentShouldLessThanTargetKey(), resourceCulture);
			}
		}

		public static string TasbeehCountsIncrementShouldBeMoreThan0 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehCountsIncrementShouldBeMoreThan0Key(), resourceCulture);
			}
		}

		public static string TasbeehCurrentCountRequired {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehCurrentCountRequiredKey(), resourceCulture);
			}
		}

		public static string TasbeehDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehDescKey(), resourceCulture);
			}
		}

		public static string TasbeehDescription {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehDescriptionKey(), resourceCulture);
			}
		}

		public static string TasbeehDescriptionIsArabic {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehDescriptionIsArabicKey(), resourceCulture);
			}
		}

		public static string TasbeehDetails {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehDetailsKey(), resourceCulture);
			}
		}

		public static string TasbeehTargetShouldBeMoreThan0 {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehTargetShouldBeMoreThan0Key(), resourceCulture);
			}
		}

		public static string TasbeehTargetShouldBeMoreThanCurrent {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehTargetShouldBeMoreThanCurrentKey(), resourceCulture);
			}
		}

		public static string TasbeehText {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehTextKey(), resourceCulture);
			}
		}

		public static string TasbeehTextDescription {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehTextDescriptionKey(), resourceCulture);
			}
		}

		public static string TasbeehTextIsArabic {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehTextIsArabicKey(), resourceCulture);
			}
		}

		public static string TasbeehTextRequired {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TasbeehTextRequiredKey(), resourceCulture);
			}
		}

		public static string TehranDegree {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TehranDegreeKey(), resourceCulture);
			}
		}

		public static string TextArabicOther {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TextArabicOtherKey(), resourceCulture);
			}
		}

		public static string TextArabicSimple {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TextArabicSimpleKey(), resourceCulture);
			}
		}

		public static string TextArabicUthmani {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TextArabicUthmaniKey(), resourceCulture);
			}
		}

		public static string TextOtherDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TextOtherDescKey(), resourceCulture);
			}
		}

		public static string TextSimpleDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TextSimpleDescKey(), resourceCulture);
			}
		}

		public static string TextStyle {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TextStyleKey(), resourceCulture);
			}
		}

		public static string TextUthmaniDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TextUthmaniDescKey(), resourceCulture);
			}
		}

		public static string Theme {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ThemeKey(), resourceCulture);
			}
		}

		public static string ThemeDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ThemeDescKey(), resourceCulture);
			}
		}

		public static string ThemeMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ThemeModeKey(), resourceCulture);
			}
		}

		public static string ThisWillResetTabIcons {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ThisWillResetTabIconsKey(), resourceCulture);
			}
		}

		public static string Time {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TimeKey(), resourceCulture);
			}
		}

		public static string TimeDisplayFormat {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TimeDisplayFormatKey(), resourceCulture);
			}
		}

		public static string TimeFormatDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TimeFormatDescKey(), resourceCulture);
			}
		}

		public static string TimeTo {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TimeToKey(), resourceCulture);
			}
		}

		public static string TimeZone {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TimeZoneKey(), resourceCulture);
			}
		}

		public static string TimingsBasedOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TimingsBasedOnKey(), resourceCulture);
			}
		}

		public static string Tirmidhi {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TirmidhiKey(), resourceCulture);
			}
		}

		public static string TitleApp {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleAppKey(), resourceCulture);
			}
		}

		public static string TitleAppEnAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleAppEnArKey(), resourceCulture);
			}
		}

		public static string TitleAudio {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleAudioKey(), resourceCulture);
			}
		}

		public static string TitleAudioManager {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleAudioManagerKey(), resourceCulture);
			}
		}

		public static string TitleAzkaar {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleAzkaarKey(), resourceCulture);
			}
		}

		public static string TitleAzkaarAndDua {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleAzkaarAndDuaKey(), resourceCulture);
			}
		}

		public static string TitleBookmark {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleBookmarkKey(), resourceCulture);
			}
		}

		public static string TitleHadith {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleHadithKey(), resourceCulture);
			}
		}

		public static string TitleJuz {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleJuzKey(), resourceCulture);
			}
		}

		public static string TitleMore {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleMoreKey(), resourceCulture);
			}
		}

		public static string TitleOnly {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleOnlyKey(), resourceCulture);
			}
		}

		public static string TitleQuran {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleQuranKey(), resourceCulture);
			}
		}

		public static string TitleSearch {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleSearchKey(), resourceCulture);
			}
		}

		public static string TitleSettings {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleSettingsKey(), resourceCulture);
			}
		}

		public static string TitleSurah {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleSurahKey(), resourceCulture);
			}
		}

		public static string TitleTasbeeh {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TitleTasbeehKey(), resourceCulture);
			}
		}

		public static string ToastMessage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ToastMessageKey(), resourceCulture);
			}
		}

		public static string ToGiveMoreAccurate {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ToGiveMoreAccurateKey(), resourceCulture);
			}
		}

		public static string ToRemoveNoteEmptyAbove {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ToRemoveNoteEmptyAboveKey(), resourceCulture);
			}
		}

		public static string ToRemoveNoteEmptyBelow {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ToRemoveNoteEmptyBelowKey(), resourceCulture);
			}
		}

		public static string ToReportIssuesFeedback {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.ToReportIssuesFeedbackKey(), resourceCulture);
			}
		}

		public static string TransitionAnimations {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TransitionAnimationsKey(), resourceCulture);
			}
		}

		public static string TransitionAnimationsDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TransitionAnimationsDescKey(), resourceCulture);
			}
		}

		public static string TranslationDatabaseUpdateAvailable {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TranslationDatabaseUpdateAvailableKey(), resourceCulture);
			}
		}

		public static string TranslationDatabaseUpdateAvailableClickForUpdate {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TranslationDatabaseUpdateAvailableClickForUpdateKey(), resourceCulture);
			}
		}

		public static string TranslationDisclaimerCopied {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TranslationDisclaimerCopiedKey(), resourceCulture);
			}
		}

		public static string TranslationMode {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TranslationModeKey(), resourceCulture);
			}
		}

		public static string TranslationNote {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TranslationNoteKey(), resourceCulture);
			}
		}

		public static string TranslationNoteClickHere {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TranslationNoteClickHereKey(), resourceCulture);
			}
		}

		public static string TranslationNoteClickHereMulti {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TranslationNoteClickHereMultiKey(), resourceCulture);
			}
		}

		public static string TranslationProcessingPleaseWait {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TranslationProcessingPleaseWaitKey(), resourceCulture);
			}
		}

		public static string TranslationTafseer {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TranslationTafseerKey(), resourceCulture);
			}
		}

		public static string TurkishTr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TurkishTrKey(), resourceCulture);
			}
		}

		public static string TurnOff {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.TurnOffKey(), resourceCulture);
			}
		}

		public static string UmmAlQuraUniversity {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UmmAlQuraUniversityKey(), resourceCulture);
			}
		}

		public static string UniversityOfIslamicSciences {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UniversityOfIslamicSciencesKey(), resourceCulture);
			}
		}

		public static string UniversityOfTehran {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UniversityOfTehranKey(), resourceCulture);
			}
		}

		public static string Update {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UpdateKey(), resourceCulture);
			}
		}

		public static string UpdateAvailable {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UpdateAvailableKey(), resourceCulture);
			}
		}

		public static string UpdateAvailableLowerCase {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UpdateAvailableLowerCaseKey(), resourceCulture);
			}
		}

		public static string UpdateCompleted {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UpdateCompletedKey(), resourceCulture);
			}
		}

		public static string UpdateInProgress {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UpdateInProgressKey(), resourceCulture);
			}
		}

		public static string UpdateNotCompletedCheckNetOrTryLater {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UpdateNotCompletedCheckNetOrTryLaterKey(), resourceCulture);
			}
		}

		public static string UpdateWillStartNowConnectionRequired {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UpdateWillStartNowConnectionRequiredKey(), resourceCulture);
			}
		}

		public static string UpdateWillStartNowPleaseConnectOrCheckStorage {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UpdateWillStartNowPleaseConnectOrCheckStorageKey(), resourceCulture);
			}
		}

		public static string UpdatingHadithDatabase {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UpdatingHadithDatabaseKey(), resourceCulture);
			}
		}

		public static string Urdu {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UrduKey(), resourceCulture);
			}
		}

		public static string UrduUr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UrduUrKey(), resourceCulture);
			}
		}

		public static string UseBelowSelections {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UseBelowSelectionsKey(), resourceCulture);
			}
		}

		public static string UseDarkIconColor {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UseDarkIconColorKey(), resourceCulture);
			}
		}

		public static string UseManualCorrection {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UseManualCorrectionKey(), resourceCulture);
			}
		}

		public static string UseSelections {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.UseSelectionsKey(), resourceCulture);
			}
		}

		public static string Ver {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VerKey(), resourceCulture);
			}
		}

		public static string Version {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VersionKey(), resourceCulture);
			}
		}

		public static string VersionIsOff {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VersionIsOffKey(), resourceCulture);
			}
		}

		public static string VersionIsOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VersionIsOnKey(), resourceCulture);
			}
		}

		public static string VisibilityAr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VisibilityArKey(), resourceCulture);
			}
		}

		public static string VisibilityEn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VisibilityEnKey(), resourceCulture);
			}
		}

		public static string VisibilityEnOffArOn {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VisibilityEnOffArOnKey(), resourceCulture);
			}
		}

		public static string VisibilityEnOnArOff {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VisibilityEnOnArOffKey(), resourceCulture);
			}
		}

		public static string Visible {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VisibleKey(), resourceCulture);
			}
		}

		public static string VoiceAlafasyDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VoiceAlafasyDescKey(), resourceCulture);
			}
		}

		public static string VoiceMaherDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VoiceMaherDescKey(), resourceCulture);
			}
		}

		public static string VoiceSudaisDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.VoiceSudaisDescKey(), resourceCulture);
			}
		}

		public static string WazahatUr {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.WazahatUrKey(), resourceCulture);
			}
		}

		public static string Weekly {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.WeeklyKey(), resourceCulture);
			}
		}

		public static string WorshipDesc {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.WorshipDescKey(), resourceCulture);
			}
		}

		public static string Yes {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.YesKey(), resourceCulture);
			}
		}

		public static string YouCanShareAndGift {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.YouCanShareAndGiftKey(), resourceCulture);
			}
		}

		public static string YourRatingImportant {
			get {
				return ResourceManager.GetString(global::Localization.StringTable.YourRatingImportantKey(), resourceCulture);
			}
		}
	}
}
