/*
 * Search page that, each time it appears, refills its labels from values read with B.GetSettings,
 * rebuilds the search-text-type choice list and picks the header image. It also offers four
 * handlers that open an ayat by surah/ayah, sajda, page or juz/ruku. OnAppearing calls
 * LoadContent, which runs SetLabelTexts, BuildChoices, SelectDefaultChoice and SetHeaderImage in
 * that order. SetLabelTexts then calls EnableButtons, which tests the same label texts the
 * handlers check. The four handlers share the isBusy flag, so only one request at a time gets
 * through. Every method except the constructor catches its own exceptions, so a failure ends only
 * the rest of that method.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Data;
using Localization;
using NorraTro.Peace.Code;
using A = NorraTro.Peace.Code.Actions;
using D = NorraTro.Peace.Code.Defaults;
using U = NorraTro.Peace.Code.Utilities;
using B = VelraVan.Code.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static VelraVan.Code.Enums;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Models;
using static NorraTro.Peace.Code.Defaults;

namespace NorraTro.Peace.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Search : BasePage
    {
        /// <summary>
        /// Re-entry guard shared by the four request handlers. Each handler returns at once while
        /// it is true and sets it before working. It stays set after OpenAyat is called, and is
        /// cleared on the toast path, the exception path and, for pages, the empty-result path.
        /// </summary>
        bool isBusy;
        internal static bool isSearchActive = false;
        /// <summary>
        /// -1 is a sentinel meaning "not yet captured". LoadContent replaces it with scrollView.Y
        /// on the first appearance only, so later visits keep that first value.
        /// </summary>
        double scrollOffset = -1;
        /// <summary>
        /// Holds the rows from the last page lookup in OnPageRequested; only its first element is
        /// read.
        /// </summary>
        List<Models.Ayat> ayatResults;
        /// <summary>
        /// The initial value is replaced in every LoadContent run by B.GetSettings with
        /// Languages.En as the fallback. It is then passed as the last argument of each A.SAction
        /// call made by the handlers.
        /// </summary>
        string languageSetting = StringTable.GetString3163();

        #region Controls

        AbsoluteLayout rootLayout;
        StackLayoutCustom contentStack;
        ActivityIndicator loadingIndicator;
        ScrollView scrollView;
        StackLayout collapsedPanel;
        StackLayout bodyStack;
        Label surahNumberLabel;
        Label ayahNumberLabel;
        ImageButtonCustom ayahNumberButton;
        Label juzLabel;
        Label ayahNameLabel;
        Label ayatLabel;
        ImageButtonCustom juzNumberButton;
        Label juzRukuLabel;
        Label rukuNumberLabel;
        ImageButtonCustom rukuNumberButton;
        Label sajdaLabel;
        Label pageNumberLabel;
        ImageButtonCustom pageNumberButton;
        Label sajdaNumberLabel;
        ImageButtonCustom sajdaNumberButton;
        Label pageLabel;
        ImageButtonCustom pageButton;
        Image headerImage;
        StackLayout choicesStack;
        ChoicesGroup choicesGroup;
        Entry searchEntry;
        ImageButtonCustom clearButton;
        StackLayout filterStack;
        LabelDescriptionNormal descriptionLabel;
        Switch exactMatchSwitch;
        Switch normalizeSwitch;
        LabelDescriptionNormal summaryLabel;
        ListViewCustom resultsList;

        #endregion Controls

        #region Constructors

        /// <summary>
        /// BindControls must run before anything else, because every later method reads the control
        /// fields directly.
        /// </summary>
        public Search()
        {
            BindControls();
            U.SetPageAutomationId(this, U.GetResourceLng(StringTable.GetString1264(), StringTable.GetString18()));
            U.ApplyTabIconAndTitle(this);
        }

        #endregion Constructors

        #region Overriden Methods and Events

        protected override void OnAppearing()
        {
            try
            {
                // The two LogLevelScreen calls bracket the work. If LoadContent throws past its
                // own catch, the closing call is skipped and the exception goes to WriteLog here
                // instead.
                U.LogLevelScreen(EnmLevels.AppearingIn, Screen.Search);

                base.OnAppearing();
                // Runs on every appearance, not once, so labels, choices and the header image
                // reflect settings changed while the page was hidden.
                LoadContent();

                U.LogLevelScreen(EnmLevels.AppearingOut, Screen.Search);
            }
            catch (Exception ex) { U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString1())); }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Runs before Unfocus, so if FlushScreenSettings throws, the entry keeps focus and
                // the catch logs the error.
                A.FlushScreenSettings(Screen.Search, Screen.Self);

                searchEntry.Unfocus();
            }
            catch (Exception ex) { U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString2733())); }
        }

        #endregion Overriden Methods and Events

        #region Page Specific Implementations

        void LoadContent()
        {
            try
            {
                // Both flags are cleared in one chained assignment, so the indicator is hidden and
                // stopped at the start of each load.
                loadingIndicator.IsVisible = loadingIndicator.IsRunning = false;

                Quran.SAction(Screen.Search, true, ActionSubType.Enter);
                U.ApplyStackLayoutBackground(contentStack);

                if (scrollOffset == -1)
                    scrollOffset = scrollView.Y;

                // Re-read here rather than only at field initialisation, so a language change made
                // elsewhere reaches the next search action.
                languageSetting = B.GetSettings(StringTable.GetString3325(), Languages.En);

                // Label texts are set first because EnableButtons, called at the end of
                // SetLabelTexts, decides from these texts which buttons to enable.
                SetLabelTexts();

                BuildChoices();

                // Runs after BuildChoices, so SetSelected is called on a group already given this
                // visit's choice list.
                SelectDefaultChoice();

                SetHeaderImage();
            }
            catch (Exception ex)
            {
                U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString566()));
            }
        }

        void SetHeaderImage()
        {
            try
            {
                // Chooses between two image resources on the result of U.IsDarkThemeActive(false).
                // Only the resource key differs between the branches.
                if (U.IsDarkThemeActive(false))
                {
                    headerImage.Source = (ImageSource)U.GetResourceLng(StringTable.GetString1650(), StringTable.GetString18());
                }
                else
                {
                    headerImage.Source = (ImageSource)U.GetResourceLng(StringTable.GetString1649(), StringTable.GetString18());
                }
            }
            catch (Exception ex) { U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString5244())); }
        }

        void SelectDefaultChoice()
        {
            try
            {
                // Falls back to ChoiceTitleKey.Arabic when nothing is stored. That is the one
                // entry BuildChoices always adds, so the fallback always names a choice in the
                // list.
                string languageSelected = B.GetSettings(StringTable.GetString5245(), ChoiceTitleKey.Arabic);

                choicesGroup.SetSelected(new Choices(ChoiceCategory.SearchTextType, languageSelected));

                // The group is still filled and given a selection when hidden; only its visibility
                // follows Defaults.IsTranslation.
                choicesGroup.IsVisible = Defaults.IsTranslation;
            }
            catch (Exception ex) { U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString5246())); }
        }

        void BuildChoices()
        {
            try
            {
                // Lower-cased before being passed to U.IsAppVersionListed, while the five language
                // values below are passed as read.
                string currentBaseLanguage = B.GetSettings(StringTable.GetString3978(), String.Empty).ToLower();
                string lang1st = B.GetSettings(StringTable.GetString3463(), String.Empty);
                string lang2nd = B.GetSettings(StringTable.GetString3464(), String.Empty);
                string lang3rd = B.GetSettings(StringTable.GetString3465(), String.Empty);
                string lang11st = B.GetSettings(StringTable.GetString3466(), String.Empty);
                string lang12nd = B.GetSettings(StringTable.GetString3467(), String.Empty);

                // The Arabic entry is always first and is the only one passing true as the seventh
                // argument; every added language passes false there.
                List<Choices> choices = new List<Choices>()
                {
                        new Choices(ChoiceCategory.SearchTextType, ChoiceTitleKey.Arabic, U.GetResourceLng(StringTable.GetString1988(), StringTable.GetString18()), string.Empty, U.GetResourceLng(StringTable.GetString1220(), StringTable.GetString18()), StringTable.GetString18(), true, true, true, default),
                };

                // Each of the five language settings adds one entry only if it is non-empty and
                // U.IsAppVersionListed returns false for it. For example, with only lang1st and
                // lang3rd set and unlisted, the list ends up as Arabic, lang1st, lang3rd. Nothing
                // removes duplicates, so two settings holding the same value add two entries.
                if (lang1st != string.Empty && !U.IsAppVersionListed(lang1st, currentBaseLanguage))
                {
                    choices.Add(new Choices(ChoiceCategory.SearchTextType, lang1st, U.GetResourceLng(StringTable.GetString1988(), StringTable.GetString18()), String.Empty, Defaults.GetLanguageText(lang1st), StringTable.GetString18(), false, true, true, default));
                }
                if (lang2nd != string.Empty && !U.IsAppVersionListed(lang2nd, currentBaseLanguage))
                {
                    choices.Add(new Choices(ChoiceCategory.SearchTextType, lang2nd, U.GetResourceLng(StringTable.GetString1988(), StringTable.GetString18()), String.Empty, Defaults.GetLanguageText(lang2nd), StringTable.GetString18(), false, true, true, default));
                }
                if (lang3rd != string.Empty && !U.IsAppVersionListed(lang3rd, currentBaseLanguage))
                {
                    choices.Add(new Choices(ChoiceCategory.SearchTextType, lang3rd, U.GetResourceLng(StringTable.GetString1988(), StringTable.GetString18()), String.Empty, Defaults.GetLanguageText(lang3rd), StringTable.GetString18(), false, true, true, default));
                }
                if (lang11st != string.Empty && !U.IsAppVersionListed(lang11st, currentBaseLanguage))
                {
                    choices.Add(new Choices(ChoiceCategory.SearchTextType, lang11st, U.GetResourceLng(StringTable.GetString1988(), StringTable.GetString18()), String.Empty, Defaults.GetLanguageText(lang11st), StringTable.GetString18(), false, true, true, default));
                }
                if (lang12nd != string.Empty && !U.IsAppVersionListed(lang12nd, currentBaseLanguage))
                {
                    choices.Add(new Choices(ChoiceCategory.SearchTextType, lang12nd, U.GetResourceLng(StringTable.GetString1988(), StringTable.GetString18()), String.Empty, Defaults.GetLanguageText(lang12nd), StringTable.GetString18(), false, true, true, default));
                }

                // The whole list is handed over in one call, so the group receives this visit's
                // choices together.
                choicesGroup.InitializeLvChoice(choices);
            }
            catch (Exception ex) { U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString5247())); }
        }

        void SetLabelTexts()
        {
            try
            {
                // Each key is read twice, once to test and once to assign. A label whose value is
                // null keeps its earlier text, from XAML or a previous visit, rather than being
                // cleared.
                if (B.GetSettings(StringTable.GetString3005()) != null)
                    surahNumberLabel.Text = B.GetSettings(StringTable.GetString3005());
                if (B.GetSettings(StringTable.GetString3006()) != null)
                    ayahNumberLabel.Text = B.GetSettings(StringTable.GetString3006());
                if (B.GetSettings(StringTable.GetString3009()) != null)
                    juzLabel.Text = B.GetSettings(StringTable.GetString3009());
                if (B.GetSettings(StringTable.GetString3011()) != null)
                    ayahNameLabel.Text = B.GetSettings(StringTable.GetString3011());
                if (B.GetSettings(StringTable.GetString3012()) != null)
                    ayatLabel.Text = B.GetSettings(StringTable.GetString3012());
                if (B.GetSettings(StringTable.GetString3015()) != null)
                    juzRukuLabel.Text = B.GetSettings(StringTable.GetString3015());
                if (B.GetSettings(StringTable.GetString3016()) != null)
                    rukuNumberLabel.Text = B.GetSettings(StringTable.GetString3016());
                if (B.GetSettings(StringTable.GetString3018()) != null)
                    sajdaLabel.Text = B.GetSettings(StringTable.GetString3018());
                if (B.GetSettings(StringTable.GetString3019()) != null)
                    pageNumberLabel.Text = B.GetSettings(StringTable.GetString3019());
                if (B.GetSettings(StringTable.GetString3020()) != null)
                    sajdaNumberLabel.Text = B.GetSettings(StringTable.GetString3020());
                if (B.GetSettings(StringTable.GetString3023()) != null)
                    pageLabel.Text = B.GetSettings(StringTable.GetString3023());

                // Called last so it sees the texts just assigned above.
                EnableButtons();
            }
            catch (Exception ex) { U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString5248())); }
        }

        void EnableButtons()
        {
            try
            {
                // Each button is enabled when its paired label does not contain the resource text
                // for GetString2015. Buttons are only ever set to enabled here, never back to
                // disabled. If a label's Text is null, Contains throws, the catch ends the method,
                // and the remaining buttons are left unchanged.
                if (!ayahNumberLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())))
                {
                    ayahNumberButton.IsEnabled = true;
                }
                if (!ayatLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())))
                {
                    // The juz button is tied to ayatLabel's text, not juzLabel's.
                    juzNumberButton.IsEnabled = true;
                }
                if (!rukuNumberLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())))
                {
                    rukuNumberButton.IsEnabled = true;
                }
                if (!pageNumberLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())))
                {
                    pageNumberButton.IsEnabled = true;
                }
                if (!sajdaNumberLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())))
                {
                    sajdaNumberButton.IsEnabled = true;
                }
                if (!pageLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())))
                {
                    pageButton.IsEnabled = true;
                }
            }
            catch (Exception ex) { U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString5249())); }
        }

        void OnSurahAyatRequested(object sender, EventArgs e)
        {
            // A second tap while a request is in progress is dropped silently, with no toast.
            if (isBusy)
                return;

            isBusy = true;

            try
            {
                // Both the surah and the ayah label must pass the same containment check before
                // any value is parsed; otherwise a toast is shown and the guard is released.
                if (!surahNumberLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())) && !ayahNumberLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())))
                {
                    // Convert.ToInt32 returns 0 for a null string and throws FormatException for
                    // non-numeric text. In that case the catch clears isBusy and nothing opens.
                    int sura = Convert.ToInt32(B.GetSettings(StringTable.GetString3005()));
                    int ayah = Convert.ToInt32(B.GetSettings(StringTable.GetString3006()));
                    int ayatId = Convert.ToInt32(B.GetSettings(StringTable.GetString3007()));
                    A.SAction(Screen.Search, ActionType.Search, sura.ToString(), ActionSubType.SurahAyat, ayah.ToString(), ayatId.ToString(), languageSetting);
                    // The surah number is passed with false and -1, while the page and juz/ruku
                    // handlers pass true. isBusy is left set after this call.
                    OpenAyat(sura, false, -1, ayatId);
                }
                else
                {
                    B.ShowToast(U.GetResourceLng(StringTable.GetString1850(), StringTable.GetString18()), EnmToastLength.Long);
                    isBusy = false;
                }
            }
            catch (Exception ex) { isBusy = false; U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString5250())); }
        }

        void OnSajdaRequested(object sender, EventArgs e)
        {
            if (isBusy)
                return;

            isBusy = true;

            try
            {
                // Only the sajda label is checked; sajdaLabel's text plays no part in the check.
                if (!sajdaNumberLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())))
                {
                    int sajda = Convert.ToInt32(B.GetSettings(StringTable.GetString3021()));
                    int ayatId = Convert.ToInt32(B.GetSettings(StringTable.GetString3022()));
                    // Here ayatId fills the argument position that OnSurahAyatRequested uses for
                    // the ayah number.
                    A.SAction(Screen.Search, ActionType.Search, sajda.ToString(), ActionSubType.Sajda, ayatId.ToString(), languageSetting);
                    OpenAyat(sajda, false, -1, ayatId);
                }
                else
                {
                    B.ShowToast(U.GetResourceLng(StringTable.GetString1849(), StringTable.GetString18()), EnmToastLength.Long);
                    isBusy = false;
                }
            }
            catch (Exception ex) { isBusy = false; U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString5251())); }
        }

        void OnPageRequested(object sender, EventArgs e)
        {
            if (isBusy)
                return;

            isBusy = true;

            try
            {
                if (!pageLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())))
                {
                    // The page number is parsed from the same key whose value SetLabelTexts wrote
                    // into pageLabel. The label check above and this parse therefore read the same
                    // stored value.
                    int page = Convert.ToInt32(B.GetSettings(StringTable.GetString3023()));
                    A.SAction(Screen.Search, ActionType.Search, null, ActionSubType.Page, page.ToString(), languageSetting);

                    // The result goes into the ayatResults field, not a local, so it stays after
                    // the handler returns.
                    ayatResults = QuranDatabase.GetInstance().GetAyatsByJuz(page);
                    if (ayatResults != null && ayatResults.Count > 0)
                    {
                        // Only the first row is used: its JuzId and Id become the two numbers
                        // passed to OpenAyat.
                        int juz = ayatResults[0].JuzId;
                        int ayatId = ayatResults[0].Id;

                        OpenAyat(juz, true, -1, ayatId);
                    }
                    else
                    {
                        // A null or empty result releases the guard with no toast, so the tap has
                        // no visible effect.
                        isBusy = false;
                    }
                }
                else
                {
                    B.ShowToast(U.GetResourceLng(StringTable.GetString1847(), StringTable.GetString18()), EnmToastLength.Long);
                    isBusy = false;
                }
            }
            catch (Exception ex) { isBusy = false; U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString5252())); }
        }

        void OnJuzRukuRequested(object sender, EventArgs e)
        {
            if (isBusy)
                return;

            isBusy = true;

            try
            {
                // Both the juz/ruku label and the ruku label must pass the check before the two
                // values are parsed.
                if (!juzRukuLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())) && !rukuNumberLabel.Text.Contains(U.GetResourceLng(StringTable.GetString2015(), StringTable.GetString18())))
                {
                    int juz = Convert.ToInt32(B.GetSettings(StringTable.GetString3015()));
                    int ruku = Convert.ToInt32(B.GetSettings(StringTable.GetString3016()));
                    A.SAction(Screen.Search, ActionType.Search, juz.ToString(), ActionSubType.JuzRuku, ruku.ToString(), languageSetting);
                    List<Ayat> ayats = QuranDatabase.GetInstance().GetAyatsInRangeAlt(juz, ruku);
                    // If the list is empty or null, indexing the first element throws, and the
                    // catch clears isBusy instead of opening anything.
                    OpenAyat(juz, true, -1, ayats[0].Id);
                }
                else
                {
                    // Shown when either label fails the check. The guard is released right away so
                    // another request can be made.
                    B.ShowToast(U.GetResourceLng(StringTable.GetString1845(), StringTable.GetString18()), EnmToastLength.Long);
                    isBusy = false;
                }
            }
            catch (Exception ex) { isBusy = false; U.WriteLog(ex, B.GetCurrentMethod(StringTable.GetString5253())); }
        }

        #endregion Methods
    }
}
