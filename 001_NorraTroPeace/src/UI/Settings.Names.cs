// The Settings page's controls that its partial files name twice: the code that loads a setting into its control uses one
// name, the handler that saves it another (and the +/- buttons a third). Each setting is one control of Settings.xaml,
// named as the loading code names it; the handlers' names stand for the same control.
using System;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using Xamarin.Forms;
using StringTable = global::Localization.StringTable;

namespace NorraTro.Peace.UI
{
    public partial class Settings
    {
        // Quran font size (UpdateFontPreview / OnFontSizeChanged, IncreaseSliderValue, DecreaseSliderValue)
        private Slider slkSelect => rsvAra;
        private Slider sldrFontSize => rsvAra;
        private Label lblSelect => lblArm;
        private Label lblPreview => lblFontSize1;

        // translation font size (UpdateFontSizeDisplay / OnFontSizeChanged2, IncreaseFontSize, DecreaseFontSize)
        private Slider sldrLyricsVolume => rsvEnglish;
        private Label lblVoluemValue => lblEnglish;
        private Label lblVoluemPreValue => lblEnglish1;
        private Label lblPrevImage => lblFontSize;

        // the two night-mode switches (LoadAllSettings, UpdateReadingText / SwitchHandlers.StartToggleSave, which tells the
        // second, tgb2, by its AutomationId BlurView and sets each from the other)
        private Switch toggleChipButton => tgdIndoPak;
        private Switch toggleChipButtonAlt => tgb2;

        // dark tab icons (LoadAllSettings / OnDarkIconsToggled, ApplyThemeColor)
        private Switch swUseDarkIcons => tgdShowFailed;

        // the theme colour (ApplySliderValues / OnRedChanged, OnGreenChanged, OnBlueChanged, ApplyThemeColor)
        private Slider sliRed => trackWidth;
        private Slider sliGreen => trackHeight;
        private Slider sliBlue => trackRotation;
        private Label lblRed => lblTrackWidth;
        private Label lblGreen => lblTrackHeight;
        private Label lblBlue => lblTrackRotation;

        // the hadith languages (LoadAllSettings / UpdateLanguageToggles)
        private Switch TogAr => tgdShowPage;
        private Switch TogTr => tgbClickToRead;
        private Switch TogOt => tgdViewHeader;

        // the five translators (LoadPickerSettings / OnPickerOne..FiveToggled, OnPickerOne..FiveSelectionChanged, ApplyReadingMode)
        private PickerCustom pckLength => pkrTranslationTrans1LangReciter;
        private PickerCustom pckLength1 => pkrTranslationTrans2LangReciter;
        private PickerCustom pckLength2 => pkrTranslationTrans3LangReciter;
        private PickerCustom pckLength3 => pkrTranslationTrans4LangReciter;
        private PickerCustom pckLength4 => pkrTranslationTrans5LangReciter;
        private ImageButtonCustom pckTargetRecitationPlayStartClicked => picTranslation1Trans1LangReciter;
        private ImageButtonCustom pckTargetRecitationPlayScrollMoving => picTranslation2Trans2LangReciter;
        private ImageButtonCustom pckTargetRecitationPlayEelementClicked => picTranslation3Trans3LangReciter;
        private ImageButtonCustom pckTargetRecitationPlayselectionChanged => picTranslation4Trans4LangReciter;
        private ImageButtonCustom pckTargetRecitationPlayQueueEnded => picTranslation5Trans5LangReciter;
        private Switch swTranslationFirst => tgdPlayStartClicked;
        private Switch swTranslationSecond => tgdPlayScrollMoving;
        private Switch swTranslationThird => tgdPlayEelementClicked;
        private Switch swTranslationFourth => tgdPlayselectionChanged;
        private Switch swTranslationFifth => tgdPlayQueueEnded;

        // the choice lists (LoadAllSettings, ApplyReadingMode, ResetTabIconTitleColor_Clicked / their Initialize...Choices)
        private ChoicesGroup choices => lvChoiceTextFonts;
        private ChoicesGroup choices2 => lvChoiceTabIconTitle;
        private ChoicesGroup ldrTabIconTitleColor => lvChoiceTabIconTitle;
        private ChoicesGroup stackReadingMode => lvChoiceReadingMode;
        private ChoicesGroup scAyatListType => lvChoiceReadingMode;

        // the lists whose bullets follow the theme (RefreshBullets)
        private ChoicesGroup bulletsView1 => lvChoiceTextFonts;
        private ChoicesGroup bulletsView2 => lvChoiceLang;
        private ChoicesGroup bulletsView3 => lvChoiceAutoPlay;
        private ChoicesGroup bulletsView4 => lvChoiceTabIconTitle;
        private ChoicesGroup bulletsView5 => scTimeFormat;
        private ChoicesGroup bulletsView6 => languageChoices;
    }
}
