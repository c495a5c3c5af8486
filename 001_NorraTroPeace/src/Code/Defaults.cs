using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace NorraTro.Peace.Code
{
    // The app's defaults: values that the code starts from, values that App.LoadSettings may replace from the
    // settings XML (ReadXmlSetting keeps their type), and the state flags that the pages share.
    public static partial class Defaults
    {
        // ---- formats and cultures ----
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public const string DateFormat5 = "HH:mm:ss";
        public const string Qc = "yyyy-MM-dd HH:mm:ss.fff";
        public const string DateMin = "0001-01-01 00:00:00";
        public static readonly CultureInfo CultureInfoEn = Culture("en-US");
        public static readonly CultureInfo CultureInfoAr = Culture("ar-SA");
        public static readonly CultureInfo CultureInfoAe = Culture("ar-AE");

        private static CultureInfo Culture(string name)
        {
            try
            {
                return new CultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.InvariantCulture;
            }
        }

        public const string DateFormat = "dd MMM yyyy HH:mm";
        public const string DateFormat12 = "dd MMM yyyy hh:mm tt";
        public const string Qp = "HH:mm";
        public const string QP = "dd MMM yyyy";
        public const string CultureInfoDefault = "";

        // ---- languages ----
        // the app's language as the settings keep it (TranslateResourceManager.SetCulture writes it)
        public static string CurrentAppLangPrimary => VelraVan.Code.Utilities.GetSettings(Constants.Setting_Language, Languages.En);
        public static string CurrentLanguage = Languages.English;   // the language of the hadith texts shown beside the Arabic
        public static string SelectedLocaleLang = "english";
        public static string HadithLanguage = "en";
        public static string MadhabName = "Hanafi";
        // the hadith language popup's choice of the other language: the same hadith extra language as the Settings page's (oA)
        public static string strLng { get => oA; set => oA = value; }
        public static string oA = Languages.Ot;
        public const string oar = "ar";
        public const string ofr = "fr";
        public static bool IsSettingsLanguageSet;
        public static bool IsUrdu;
        public static bool IsTranslation = true;
        public static bool ShowEnglish = true;
        public static bool ShowOtherLanguage;
        public static bool ShowHadithPrimaryLanguage = true;
        public static bool ShowHadithSecondaryLanguage = true;
        public static bool ShowHadithTertiaryLanguage;
        public static bool ShowSettingsLanguage;
        public static bool HadithLanguageVisibleAr = true;
        public static bool HadithLanguageVisibleEn = true;
        public static bool HadithLanguageVisibleUr;
        // the other language's line of the hadiths: shown by the Settings page's additional language switch (ShowSettingsLanguage,
        // saved under GetString261) or by the language popup's Other language switch (bDisplay19H00)
        public static bool HadithLanguageVisibleOt => ShowSettingsLanguage || bDisplay19H00;
        public static bool HadithLanguageVisibleOtAvailableOnly;

        // ---- database versions and hashes (the versions shipped in the assets) ----
        public const string DefaultDbVersion = "1";
        public const string ContentDbVersion = "1";
        public const string TranslationDbVersion = "1";
        public const string HadithDbVersion = "1";
        public const string HadithArDbVersion = "1";
        public const string HadithBdDbVersion = "1";
        public const string HadithEnDbVersion = "1";
        public const string HadithExtDbVersion = "1";
        public const string HadithFrDbVersion = "1";
        public const string HadithIdDbVersion = "1";
        public const string HadithRuDbVersion = "1";
        public const string HadithTmDbVersion = "1";
        public const string HadithTrDbVersion = "1";
        public const string HadithUrDbVersion = "1";
        public const string MoreDbVersion = "1";
        public const string UserDbVersion = "1";
        // MD5 of the shipped assets (md5sum 002_NorraTroPeaceAndroid/Assets/<file>): renew them after make_assets.py
        public const string ContentDbHash = "ec082437e024fc364bd99163fdf8d562";
        public const string TranslationDbHash = "40d6a9550ebb08febcfe9f1fc491c780";
        public const string HadithDbHash = "6a1cc409a242463c8b06a255a9279d0c";
        public const string CurrentLibraryVersion = "1.0";
        public static string ExtraResourceVersion = "1";
        public static string SetVerResourceAr = "1";
        public static string SetVerResourceEn = "1";
        public static string SetVerResourceFr = "1";
        public static bool CheckHadithDB = true;
        public const int HadithDbUpdateThreshold = 60;
        public static string KeyVerSurah = "1";
        public static string oi = "1";
        public const string Os = HadithDbVersion;
        public const string Or = TranslationDbVersion;
        public const string Oq = ContentDbVersion;

        // ---- hadith defaults ----
        public const string DefaultCollectionId = "";
        public const string DefaultCollectionGuid = "";
        public const string DefaultBookGuid = "";
        public const string DefaultChapterGuid = "";
        public const string DefaultChapterId = "";
        public static bool IsBookChaptersMissing;
        public static bool IsChapterToggleOff;
        public static bool IsInitialised;
        // the hadith font sizes the Settings page sets are those the hadith pages show (Pa, PC, Pd)
        public static double HadithEnglishFontSize { get => Pa; set => Pa = value; }
        public static double HadithArabicFontSize { get => PC; set => PC = value; }
        public static double HadithUrduFontSize { get => Pd; set => Pd = value; }
        public const double FontSizeHadithInfoFont = 14;
        public const double FontSizeHadithInfoFontAr = 18;
        public const double FontSizeHadithInfoFontEn = 14;
        public const double FontSizeHadithInfoFontUr = 16;

        // ---- font sizes (current values and their limits) ----
        public const double FontSizeAr = 22;
        public const double FontSizeEn = 16;
        public const double FontSizeUr = 20;
        public const double FontSizeOt = 16;
        public const double MinFontSize = 10;
        public const double MaxFontSize = 40;
        public const double Title = 18;
        public const double SubTitle = 14;
        public const double TitleAr1 = 22;
        public const double TitleAr2 = 18;
        public static double Pa = 16;   // hadith primary (English) font size
        public const double PB = 10;
        public const double Pb = 40;
        public static double PC = 22;   // hadith Arabic font size
        public const double Pc = 12;
        public const double PD = 44;
        public static double Pd = 20;   // hadith Urdu font size
        public const double PE = 12;
        public const double Pe = 40;
        public static double oZ = 16;   // hadith other-language font size
        public const double oz = 10;
        public const double PA = 40;
        public static double ov = 14;   // azkaar text font size (the size its cells start at)
        public static double oV = 22;   // Quran text font size
        public static double oX = 16;   // translation font size
        public static double qZ = 1;
        public static int Qx = 0;
        public static int Qy = 0;
        public const int QuoteOfTheDay = 7;

        // ---- text preview ----
        public const int PreviewWordCount = 8;
        public const int MAX_WORD_COUNT_AYAT_PREVIEW = 10;
        public const int DefaultClipWordsCount = 12;

        // ---- timings ----
        public static int DelayTaskMillisecond = 100;
        public const int DownloadWaitMillisecond = 500;
        public const double ActivityIntervalMinutes = 5;
        public const double MaxMessageInterval = 5;
        public const int MaxMinutesSendTimeReset = 30;
        public const int MaxSecondaryRetries = 3;
        public const double ButtonRefreshSeconds = 3;
        public const double ScrollResumeReportSeconds = 10;
        public const double UpdateCheckMinutes = 60;
        public const double VersionCheckDays = 1;
        public const int PN = 30;
        public const int Rc = 10;
        public const int Pf = 30;
        public const double Ph = 100;
        public const int deathTimer = 60;
        public const int rateAppPromptLaunch = 5;
        public static bool IsClockReset = true;
        public static int LocalTimeZoneOffset = (int)TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes;
        public const int SiteDefaultTimeZoneOffset = 180;
        public static int Pi = 15; // prayer alarm interval (minutes), set from the settings XML
        public static int UserId = 0;

        // ---- flags read from the settings XML (App.LoadSettings) ----
        public static bool EnableFirebaseNotification = true;
        public static bool EnableJustifiedText = true;
        public static bool UseJustifiedAyatText;
        public static bool EnablePrayerWidgetExact = true;
        public static bool EnableStopAlarm = true;
        public static bool FixAudioLoad;
        public static int AudioFixLoadSeconds = 5;
        public static bool ShowAudioNotificationActions = true;
        public static int SdkEnableScrollFocusEntryCheck = 30;   // the last Android SDK that needs the entry focus check
        public static int UnbindAudioServiceBindConnectionWaitSecond = 2;
        public static string UnhandledExceptionMsg = "Something went wrong. Please try again.";
        public static bool UnhandledExceptionMsgShow;
        public static int PrayerIntervalMillisNotification = 60000;
        public static int PrayerIntervalMillisWidget = 60000;
        public static int PrayerLastAlarmIdleWaitMillis = 2000;
        public static int PrayerLastAzanNotificationWaitMillis = 2000;
        public static string NotificationTitle = "Quran Hadith";
        public static string NotificationTitleAzkaar = "Azkaar";
        public const string NotificationTitleDark = "Quran Hadith";
        public const string NotificationTitleEn = "Quran Hadith";
        public const string NotificationTitleEnDark = "Quran Hadith";
        public const string NotificationTitleFr = "Coran Hadith";
        public const string NotificationTitleFrDark = "Coran Hadith";
        public static bool oO;
        public static bool RC;
        public static bool QE;
        public static bool QN = true;
        public static int qN = 1000;
        public static int qX = 3;   // launches before the test-version notice shows
        public static int qY = 24;
        public static int qr = 8;
        public static int qw = 100;
        public static string Pq = string.Empty;   // the app's id on its server (basic authorization)
        public static string PS = "com.norratro.peace";
        public static string Pt = "samsungapps://ProductDetail/com.norratro.peace";   // the Galaxy Store (app, then web)
        public static string PU = "https://galaxystore.samsung.com/detail/com.norratro.peace";
        public static string Ps = "appmarket://details?id=com.norratro.peace";   // AppGallery (app, then web)
        public static string PT = "https://appgallery.huawei.com/app/com.norratro.peace";
        public static int Ra = 0;   // launches before the database sections of the settings show
        public static string PV = "/Audio/";   // the recitation files' folder under the app's files folder
        public static string PX = "{1}/{0}.mp3?";   // the ayah file; the player appends its user agent as the query
        public static string Pr = "mailto:support@norratro.example";
        public static string QA = "0,0,0";
        public static string pZ = "fb://page";
        public static string qC = "True";
        public static bool PI, PK, PL, PM, PO, PP, PQ, PW, PY, PZ, Pj, Pk, Pl, Pm, Pn, Po, Pp, Pu, Pw, Px, Py, Pz;
        public static bool QB, QM, QT, QU, Qb, Ql, Qm, Qn, Qo, Qs, Qt;
        public static bool RA, RB, RE, RF, RG, RH, Rb, Rd, Re, Rf, Rg, Rh;
        public static bool oC, oH, oI, oN, oP, oQ, oT, oU, oa, ob, oc, oh, om, on, oo, op, os, ot, ou;
        public static bool pA, pB, pC, pF, pI, pP, pR, pS, pT, pU, pV, pW, pX, pY, pa, pb, pe, pf, ph, po, pr, ps, pt, pu, pv, pw, px, pz;
        public static bool qD, qE, qG, qH, qI, qM, qO, qP, qQ, qR, qS, qT, qW, qa, qb, qc, qd, qe, qf, qg, qh, ql, qm, qn, qo, qp, qq, qs, qt, qx, qz;
        public static string qy = string.Empty;

        // ---- reading and audio options read from the settings at start ----
        public static bool MaoIndexWordClicked;
        public static bool ShowBookmarkedIconInAyatNumber;
        public static bool ShowBookmarkedByInAyatBottomSheet;
        public static bool ShowFamilyMembersInTagList;
        public static bool SkipPlayingHayaatIndication;
        public static bool SkipPlayingBasmallah { get => ShowSettingsLanguage; set => ShowSettingsLanguage = value; }   // GetString261 at start: see HadithLanguageVisibleOt
        public static bool AyatNumberNoOrder;
        public static bool LoadForwardMessages;
        public static bool LoadAsImport;
        public static bool LoadAsImportBrowsing;
        public static bool ProhibitedFilesPreReset;
        // App.LoadDisplaySettings loads at start, under these names, the hadith English and Arabic sizes that the language
        // popup saves (Pa under GetString263, PC under GetString264)
        public static int PlayVerseAutoNextVerseMode { get => (int)Pa; set => Pa = value; }
        public static int PopupYesSelection { get => (int)PC; set => PC = value; }
        // the hadith extra language (saved under GetString257): App.LoadDisplaySettings loads it at start under this name, the
        // Settings page selects it and the hadith queries read it as oA
        public static string RomanisationLanguage { get => oA; set => oA = value; }
        public static string SurahInfoVer = "1";
        public const string LimitedOs = "Android";
        public const string Format_DateTimeFormat = DateTimeFormat;
        public const string SendInformationKey = "";
        public const string SendInformationTimeSpanHHMM = "00:00";
        public const string SendInformationTimeSpanHHMMSS = "00:00:00";

        // ---- screen state shared by the pages ----
        public static bool IsAyatListLoaded;
        public static bool IsBookmarkerEnabled = true;
        public static bool IsFormsInitialized;
        public static bool IsListViewLocatorScrollIndex;
        public static bool IsDeveloperMode;
        public static bool isInPlaying;
        public static bool isUITestActive;
        public static bool HandleShowTipsOnNextAppear;
        public static bool HandleShowWelcomeOnNextAppear;
        public static bool RadialMenuEnabled = true;
        public static bool ShowNotificationToast = true;
        public static bool ShowSideBar;
        public static bool SHOW_INFO = true;
        public static bool hidden;
        public static bool qF => Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(SettingsNotificationsIsAllow, true.ToString()));   // notifications allowed (the Settings switch)
        public static bool QV, QW, Qv, Qw, QX;
        public static bool ReverseName;
        public static bool UseDarkIcons;
        // the hadith language popup's switches (OnPrimaryToggled, OnSecondaryToggled, OnTertiaryToggled, OnDetailsToggled) keep these,
        // saved under their settings; the hadith lists read them back as the Primary..Quaternary flag values below
        public static bool bIs14H303H = SavedFlag(VelraVan.Code.Defaults.Constant.SettingsIs14H303H, true), b14H30 = SavedFlag(VelraVan.Code.Defaults.Constant.Settings14H30, true),
            bDisplay17H30 = SavedFlag(VelraVan.Code.Defaults.Constant.SettingsDisplay17H30, false), bDisplay19H00 = SavedFlag(VelraVan.Code.Defaults.Constant.SettingsDisplay19H00, false);
        private static bool SavedFlag(string key, bool defaultValue) => Convert.ToBoolean(VelraVan.Code.Utilities.GetSettings(key, defaultValue.ToString()));
        public static bool AudioCommentaryMenu;
        public static bool EnabledOptionOne2;
        // the English, Urdu and other-language lines of the hadith jump list (BuildDisplayText) follow the popup's switches
        public static bool optionThree1 => bIs14H303H;
        public static bool optionThree2 => bDisplay17H30;
        public static bool optionThree3 => bDisplay19H00;
        public static bool sendSearchSurahToDAL;
        public static bool sortPerformanceEnabled;
        public static bool WaitAfterDownload = true;
        public static bool RemoveBlockedTagsEnabled = true;
        public static bool RemoveBlockedTextEnabled;
        public static bool PrimaryFlagSwitch = true, SecondaryFlagSwitch = true, TertiaryFlagSwitch = true, QuaternaryFlagSwitch = true, QuinaryFlagSwitch;
        public static bool PrimaryFlagValue => bIs14H303H;
        public static bool SecondaryFlagValue => b14H30;
        public static bool TertiaryFlagValue => bDisplay17H30;
        public static bool QuaternaryFlagValue => bDisplay19H00;
        public static bool QuinaryFlagValue;
        public static (int, int, int) Qa = (0, 121, 107);
        public static (int, int, int) ThemeRgb = (0, 121, 107);
        public static string StatusBarHexColor = "#00594F";
        public static bool ThemeSetting;
        public const int VisibilityThreshold = 0;
        public const string NumberOfRecords = "50";
        public const int oB = 50;
        public const int androidSdkNugat = 25;
        public const int EnmLayoutAndroidSdk = 24;
        public const int ShowFollowAppTimesOpen = 3;
        public static bool MAWAQIT;
        public const string Attempt = "Attempt ";

        // ---- colours ----
        public const string PrimaryColorLight = "#00796B";
        public const string PrimaryColorDark = "#004D40";
        public const string SecondaryColorLight = "#FFC107";
        public const string SecondaryColorDark = "#FFA000";
        public const string LightBackground1 = "#FFFFFF";
        public const string LightBackground2 = "#F5F5F5";
        public const string DarkBackground1 = "#121212";
        public const string DarkBackground2 = "#1E1E1E";
        public const string LightPickerColors = "#00796B,#1976D2,#C2185B,#7B1FA2,#388E3C,#F57C00";
        public const string DarkPickerColors = "#004D40,#0D47A1,#880E4F,#4A148C,#1B5E20,#E65100";
        public const string nQContainerForeground = "NeedleColor";

        // ---- the Android head: notification channels, files of the databases and of the texts, the Kaaba ----
        public const string ChannelName = "Quran Hadith";
        public const string ChannelDescription = "Recitation and reminders";
        public const string ChannelNamePrayer = "Prayer times";
        public const string ChannelDescriptionPrayer = "Azan and prayer time notifications";
        public const string Backupper = "_";
        public const string Backup = ".";
        public const string dbshm = "-shm";
        public const string dbtype = "-wal";
        public const string Dir_Assets = "";
        public const string strings = "strings.xml";
        public const string stringsar = "strings_ar.xml";
        public const string stringsfr = "strings_fr.xml";
        public const string ResElement = "string";
        public const string ResName = "name";
        public const string Language_CoreAr = "ar";
        public const string Language_CoreFr = "fr";
        public const string Fail = "Fail";
        public const string SorryUpdateDBBackupFailed = "SorryUpdateDBBackupFailed";
        public const double QiblaLat = 21.4225;
        public const double QiblaLon = 39.8262;

        // ---- separators and symbols ----
        public const string Separator = " | ";
        public const string Space = " ";
        public const string SurahNameSeparator = " - ";
        public const string HyphenArabic = " - ";
        public const string delimiter = ".";
        public const string _concat_ = " ";
        public const string ON = "ON";
        public const string Symbol_Dot = ".";
        public const string Symbol_DoubleQuote = "\"";
        public const string Symbol_Hyphen = "-";
        public const string WS = " ";
        public const string WW = ". ";
        public const string WWQ = " ";
        public const string QQ = " - ";
        public const string Pv = "/audio/";
        public const string valueOnString = "On";
        public const string SettingsSwitchOn = "On";
        public const string SettingsSwitchOff = "Off";
        public const string dragEnd = "DragEnd";
        public const string radialOpened = "RadialOpened";
        public const string SAMSUNG = "samsung";
        public const string PHUAWEI = "huawei";

        // ---- settings keys ----
        public const string SettingsNotificationsIsAllow = "SettingsNotificationsIsAllow";
        public const string SettingsReminderDaysSelected = "SettingsReminderDaysSelected";
        public const bool KeyDefaultEnableFont7 = false;
        public const bool KeyDefaultEnableNaskhB = false;
        public const bool KeyDefaultEnableFontKufi = false;
        public const bool KeyDefaultEnableAmiriQuran = false;
        public const bool KeyDefaultEnableAmiriQuranColored = false;
        public const bool KeyDefaultEnableHira = false;
        public const bool KeyDefaultEnableSystem = false;
        // "date,versionCode|...": the app versions the gates hold until a date (none by default: a past date, no version)
        public const string VersionBlockDefault = "2000-01-01,0";
        public const string VersionGateDefault = "2000-01-01,0";
        public const string VersionGateAltDefault = "2000-01-01,0";
        public const string FilterEn = "";
        public const string FilterStatic = "";
        public const string Order = "0";
        public const string StatusType = "";
        public const string strHelpDefault = "";
        public const string ADDITIONALTOPICNAMES = "all,prayer";
        public const string DELETEDTOPICNAMES = "";
        public const string IgnoredNotificationKeys = "";
        public const string IgnoredNotificationList = "";
        public const string BlockedTagsList = "script,iframe,object,embed";
        public const string BlockedTextList = "";
        public static string RestrictedScreen = string.Empty;
        public static string RestrictedType = string.Empty;
        public static string RestrictedTypeVal = string.Empty;
        public static string RestrictedSubType = string.Empty;
        public static string RestrictedSubTypeVal = string.Empty;

        // ---- paths and links (the app's server is named by a setting; these are the defaults) ----
        public const string ExternalFolderName = "NorraTroPeace";
        public const string AudioPathInAssets = "Audio";
        public const string AzkaarPathInAssets = "Azkaar";
        public static string AppLinkMarket = "market://details?id=com.norratro.peace";
        public static string AppLinkMarketWeb = "https://play.google.com/store/apps/details?id=com.norratro.peace";
        public const string PlayStoreLink = "https://play.google.com/store/apps/details?id=com.norratro.peace";
        public const string ShareUrl = PlayStoreLink;
        public const string QblaImg = "qibla_help";
        public const string QblaImgAr = "qibla_help_ar";
        public const string QBLAHelpImg = "qibla_help";
        public const string QBLAHelpImgAr = "qibla_help_ar";
        public const string SyncfusionLicenseKey = "";

        // ---- messages (texts followed by the user agent; the web pages' addresses are in Defaults.Server.cs) ----
        public const string PrayerMessage = "It is time for prayer";
        public const string PrayerMessageAr = "حان وقت الصلاة";
        public const string WarningMessage = "Audio is playing: tap to open the app.";   // the player notification's text (GetNotificationMsg)
        public const string WarningMessageAr = "الصوت قيد التشغيل: اضغط لفتح التطبيق.";
        public const string MessageSendText = " ";
        public const string QC = "https://play.google.com/store/apps/details?id=com.norratro.peace";

        // ---- choices: translators (key, language, name) ----
        private static readonly List<Tuple<string, string, string>> translators = new List<Tuple<string, string, string>>
        {
            Tuple.Create("en_sahih", Languages.En, "Saheeh International"),
            Tuple.Create("ur_jalandhry", Languages.Ur, "Fateh Muhammad Jalandhry"),
            Tuple.Create("fr_hamidullah", Languages.Fr, "Muhammad Hamidullah"),
            Tuple.Create("id_indonesian", Languages.Id, "Kementerian Agama"),
            Tuple.Create("ar_muyassar", Languages.Ar, "التفسير الميسر"),
        };

        // The translators (key, language, name); with includeAll all of them, else those of the current language.
        public static List<Tuple<string, string, string>> A(bool includeAll)
        {
            var all = Translators();
            return includeAll ? all : all.Where(t => t.Item2 == CurrentAppLangPrimary).ToList();
        }

        // the shipped translators, then those the server added to the translation database (DbMaintenance.SyncTranslators)
        private static List<Tuple<string, string, string>> Translators()
        {
            var all = translators.ToList();
            try
            {
                foreach (var t in global::Data.TranslationDatabase.GetInstance().GetAllTranslators())
                    if (t.IsActive == 1 && !all.Any(x => x.Item3 == t.TranslatorEn))
                        all.Add(Tuple.Create(t.TranslatorKey, t.Language, t.TranslatorEn));
            }
            catch { }
            return all;
        }

        // Is the translator's language written right to left.
        public static bool C(string translatorKey)
        {
            var t = Translators().FirstOrDefault(x => x.Item1 == translatorKey);
            return t != null && (t.Item2 == Languages.Ar || t.Item2 == Languages.Ur);
        }

        // The translator's name for its key (the picker shows names).
        public static string E(string translatorKey)
        {
            return GetRecitationName(translatorKey);
        }

        public static string GetRecitationName(string translatorKey)
        {
            return Translators().FirstOrDefault(x => x.Item1 == translatorKey)?.Item3 ?? string.Empty;
        }

        public static string GetRecitersCode(string translatorName)
        {
            return Translators().FirstOrDefault(x => x.Item3 == translatorName)?.Item1 ?? string.Empty;
        }

        // The name of a language code as the search language choices show it.
        public static string GetLanguageText(string languageCode)
        {
            // a translator's key (the Settings translator pickers save them as the reader's languages) names its language
            languageCode = Translators().FirstOrDefault(x => x.Item1 == languageCode)?.Item2 ?? languageCode;
            switch (languageCode)
            {
                case Languages.Ar: return "العربية";
                case Languages.En: return "English";
                case Languages.Ur: return "اردو";
                case Languages.Fr: return "Français";
                case Languages.Id: return "Bahasa Indonesia";
                case Languages.Bd: return "বাংলা";
                case Languages.Ru: return "Русский";
                case Languages.Tr: return "Türkçe";
                case Languages.Tm: return "Türkmen";
                default: return languageCode ?? string.Empty;
            }
        }

        // The column that orders search results of a translation table ("" for none).
        public static string GetOrderBy(string searchTextLanguage)
        {
            return string.IsNullOrEmpty(searchTextLanguage) ? string.Empty : "AyatIdId";
        }

        // The label of a search language, English when the code is unknown.
        public static string ResourceLanguageOrDefault(string searchTextLanguage)
        {
            string text = GetLanguageText(searchTextLanguage);
            return string.IsNullOrEmpty(text) ? GetLanguageText(Languages.En) : text;
        }

        // Label styles by the label's ClassId ("ar", "ur": right to left and larger; others as is).
        public static FlowDirection? GetFlowDirection(string classId)
        {
            return FlowDirectionStylesLabel(classId);
        }

        public static FlowDirection? FlowDirectionStylesLabel(string classId)
        {
            if (string.IsNullOrEmpty(classId))
                return null;
            return IsRtlClass(classId) ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        public static TextAlignment GetTextAlignment(string classId)
        {
            return HorizontalTextAlignmentStylesLabel(classId);
        }

        public static TextAlignment HorizontalTextAlignmentStylesLabel(string classId)
        {
            return IsRtlClass(classId) ? TextAlignment.End : TextAlignment.Start;
        }

        public static double FontSizeStylesLabel(string classId)
        {
            return IsRtlClass(classId) ? 4 : 0;
        }

        public static TextType TextTypeStylesLabel(string classId)
        {
            return classId != null && classId.EndsWith("html", StringComparison.OrdinalIgnoreCase) ? TextType.Html : TextType.Text;
        }

        private static bool IsRtlClass(string classId)
        {
            return classId != null && (classId.StartsWith(Languages.Ar, StringComparison.OrdinalIgnoreCase) || classId.StartsWith(Languages.Ur, StringComparison.OrdinalIgnoreCase));
        }

        // Word by word text and the word dictionary come as HTML spans and tables.
        public static bool GetWordByWordAndWordDictionary(string element)
        {
            return element != null && (element.IndexOf("WordByWord", StringComparison.OrdinalIgnoreCase) >= 0 || element.IndexOf("Dictionary", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        // Reads again the language-dependent defaults after the app's language changed (resetLanguage: the texts too).
        public static void ReloadResources(bool resetLanguage)
        {
            IsUrdu = CurrentAppLangPrimary == Languages.Ur;
            if (resetLanguage)
                TranslateResourceManager.Instance.SetCulture(CurrentAppLangPrimary);
        }

        public static string GetResetMessage()
        {
            return CurrentAppLangPrimary == Languages.Ar ? "سيُحفظ وقت إعادة الضبط هذه ويظهر تحت الزر." : "The time of this reset is saved and shown under the button.";
        }

        // the Settings label under the Reset button: the time it saved (UTC)
        public static string GetResetDateText(string date)
        {
            return string.IsNullOrEmpty(date) ? string.Empty : (CurrentAppLangPrimary == Languages.Ar ? "آخر إعادة ضبط: " : "Last reset: ") + date + " (UTC)";
        }

        // Texts of the settings page's save notice.
        public static string a()
        {
            return CurrentAppLangPrimary == Languages.Ar ? "جارٍ الحفظ..." : "Saving...";
        }

        public static string b()
        {
            return CurrentAppLangPrimary == Languages.Ar ? "تم حفظ الإعدادات." : "Your settings are saved.";
        }
    }
}
