using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorraTro.Peace.Code
{
    // The app's texts in the chosen language: the strings that the device loads for the language (IFaces.LoadLocalization),
    // then the AppResources of that culture. Bindings made by TranslateExtension follow a change of language.
    public class TranslateResourceManager : INotifyPropertyChanged
    {
        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, string>> loaded = new ConcurrentDictionary<string, ConcurrentDictionary<string, string>>();

        public static TranslateResourceManager Instance { get; } = new TranslateResourceManager();

        // texts of the permission prompts (Utilities.LoadPermissionTexts)
        public static string Cancel { get; set; } = "Cancel";
        public static string AllowPermission { get; set; } = "Allow";

        public event PropertyChangedEventHandler PropertyChanged;

        public CultureInfo CurrentCulture { get; private set; } = CultureInfo.GetCultureInfo("en");

        public string this[string key] => GetValue(key, string.Empty);

        public void SetCulture(string language)
        {
            if (string.IsNullOrEmpty(language))
                return;
            CurrentCulture = ToCulture(language) ?? CurrentCulture;
            Localization.Resources.AppResources.Culture = CurrentCulture;
            VelraVan.Code.Utilities.SetSettings(Constants.Setting_Language, language == Defaults.Languages.Bd ? language : CurrentCulture.TwoLetterISOLanguageName);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        // The text of key; the second argument is a language code (the text in that language) or the text to give when key has none.
        public string GetValue(string key, string defaultOrLanguage)
        {
            if (string.IsNullOrEmpty(key))
                return defaultOrLanguage ?? string.Empty;
            CultureInfo culture = ToCulture(defaultOrLanguage) ?? CurrentCulture;
            string language = culture.TwoLetterISOLanguageName == "bn" ? Defaults.Languages.Bd : culture.TwoLetterISOLanguageName;
            if (loaded.TryGetValue(language, out var texts) && texts.TryGetValue(key, out string text) && !string.IsNullOrEmpty(text))
                return text;
            try
            {
                text = Localization.Resources.AppResources.ResourceManager.GetString(key, culture);
                if (!string.IsNullOrEmpty(text))
                    return text;
            }
            catch (Exception)
            {
            }
            return string.IsNullOrEmpty(defaultOrLanguage) || ToCulture(defaultOrLanguage) != null ? key : defaultOrLanguage;
        }

        // Loads the texts of language (or of the language in the settings) from the device; returns how many there are.
        public static int LoadLocalization(bool forceLoadFromAssets, bool setCulture, string language = null)
        {
            // the texts of any language may be (re)loaded, as the version check does for each; only the app's language sets the culture
            string chosen = VelraVan.Code.Utilities.GetSettings(Constants.Setting_Language, Defaults.Languages.En);
            if (string.IsNullOrEmpty(language))
                language = chosen;
            int count = 0;
            try
            {
                var texts = DependencyService.Get<IFaces>()?.LoadLocalization(language, forceLoadFromAssets);
                if (texts != null)
                {
                    loaded[language] = texts;
                    count = texts.Count;
                }
            }
            catch (Exception ex)
            {
                Utilities.WriteLog(ex, VelraVan.Code.Utilities.GetCurrentMethod(), language);
            }
            if (setCulture && language == chosen)
                Instance.SetCulture(language);
            return count;
        }

        public static string GetLanguageInfo(string language)
        {
            int count = language != null && loaded.TryGetValue(language, out var texts) ? texts.Count : 0;
            return language + ": " + count + " texts, culture " + Instance.CurrentCulture.Name;
        }

        private static CultureInfo ToCulture(string language)
        {
            if (string.IsNullOrEmpty(language) || language.Length < 2 || language.Length > 5 || !language.All(c => char.IsLetter(c) || c == '-'))
                return null;
            try
            {
                var culture = CultureInfo.GetCultureInfo(language == Defaults.Languages.Bd ? "bn" : language);
                return culture.ThreeLetterISOLanguageName == "ivl" ? null : culture;
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    }

    // {code:Translate Key}: a binding to the text of Key that follows the language.
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }
        public string StringFormat { get; set; }
        public ConverterDouble ConverterDouble { get; set; }
        public ConverterTextAlignment ConverterTextAlignment { get; set; }
        public ConverterTextAlignmentLocale ConverterTextAlignmentLocale { get; set; }
        public ConverterFlowDirection ConverterFlowDirection { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding
            {
                Mode = BindingMode.OneWay,
                Path = "[" + Text + "]",
                Source = TranslateResourceManager.Instance,
                StringFormat = StringFormat,
                Converter = (IValueConverter)ConverterDouble ?? (IValueConverter)ConverterTextAlignment ?? (IValueConverter)ConverterTextAlignmentLocale ?? ConverterFlowDirection
            };
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
