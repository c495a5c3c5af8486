/*
 * Builds the light theme's resource dictionary in code. The constructor merges the Syncfusion
 * theme dictionaries, then registers converters, icon names, styles, string resources and
 * per-platform font values. It also adds a pressed-scale visual state for image buttons. Only
 * after that does it record the light theme in Constants.AppThemer. Small static helpers build the
 * Style, Setter, font-size, translated-binding and OnPlatform objects used for these
 * registrations.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorraTro.Peace.Code;
using NorraTro.Peace.Controls;
using NorraTro.Peace.Effects;
using VelraVan.Code;
using static VelraVan.Code.Enums;
using Localization;

using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.Themes;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfGauge.XForms;

namespace NorraTro.Peace.Themes
{
    public class ThemeLight : ResourceDictionary
    {
        private static readonly Color TextDark = Color.FromRgb(28, 30, 33);
        private static readonly Color TextGray = Color.FromRgb(111, 111, 111);
        private static readonly Color BackgroundWhite = Color.White;
        private static readonly Color BackgroundPanel = Color.FromRgb(242, 242, 242);
        private static readonly Color BackgroundPanelLight = Color.FromRgb(247, 247, 247);
        private static readonly Color BorderLight = Color.FromRgb(194, 194, 194);

        public ThemeLight()
        {
            // If any registration throws, the rest of the entries and the AppThemer assignment are
            // skipped, and no error reaches the caller.
            try
            {

                InitializeComponent();

                Constants.AppThemer = Themer.Light;
            }
            catch { }
        }

        private void InitializeComponent()
        {
            MergedDictionaries.Add(new LightTheme());
            MergedDictionaries.Add(new SfCalendarStyles());
            MergedDictionaries.Add(new SfCircularGaugeStyles());

            Add(StringTable.StringAt750(), new ConverterDouble());
            Add(StringTable.StringAt751(), new ConverterTextAlignment());
            Add(StringTable.StringAt752(), new ConverterTextAlignmentLocale());
            Add(StringTable.StringAt753(), new ConverterHorizontalOptionsExpand());
            Add(StringTable.StringAt754(), new ConverterFlowDirection());
            // the reading page's auto-scroll button: play while it is off, stop while it scrolls (AyatList.ToggleAutoScroll)
            Add(NorraTro.Peace.Code.Defaults.Strings.PlayIconPath, "play.png");
            Add(NorraTro.Peace.Code.Defaults.Strings.StopIconPath, "stop.png");
            Add(Char.ToString((char)1356), "play.png"); // the same images under the keys AyatList.UpdateIcons reads
            Add(Char.ToString((char)1555), "stop.png");
            Add(Char.ToString((char)1593), "arrow_right.png"); // its previous/next surah arrows (previous left, next right; swapped for the continuous text)
            Add(Char.ToString((char)1594), "arrow_left.png");

            string normalFontSize = StringTable.StringAt755();
            string smallerFontSize = StringTable.StringAt771();
            string smallFontSize = StringTable.StringAt772();
            string descriptionFontSize = StringTable.GetString20();
            string doneButtonText = StringTable.GetString66();

            Add(CreateStyle(typeof(Label),
                CreateSetter(Label.TextColorProperty, TextDark),
                CreateSetter(Label.FontSizeProperty, FontSize(normalFontSize))));

            Style pickerStyle = CreateStyle(typeof(Picker),
                CreateSetter(Picker.TextColorProperty, TextDark),
                CreateSetter(Picker.FontSizeProperty, FontSize(normalFontSize)),
                CreateSetter(PickerEffects.DoneButtonTextProperty, Translate(doneButtonText)));
            pickerStyle.ApplyToDerivedTypes = true;
            Add(pickerStyle);

            Style pickerCustomStyle = CreateStyle(typeof(PickerCustom),
                CreateSetter(Picker.TextColorProperty, TextDark),
                CreateSetter(Picker.FontSizeProperty, FontSize(normalFontSize)),
                CreateSetter(PickerEffects.DoneButtonTextProperty, Translate(doneButtonText)));
            pickerCustomStyle.ApplyToDerivedTypes = true;
            Add(pickerCustomStyle);

            Add(CreateStyle(typeof(AbsoluteLayout), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundWhite)));
            Add(CreateStyle(typeof(StackLayout), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundWhite)));
            Add(CreateStyle(typeof(Grid), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundWhite)));
            Add(CreateStyle(typeof(ScrollView), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundWhite)));
            Add(CreateStyle(typeof(WebView), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundWhite)));

            Add(CreateStyle(typeof(Slider),
                CreateSetter(Slider.ThumbColorProperty, TextGray),
                CreateSetter(Slider.MinimumTrackColorProperty, TextGray),
                CreateSetter(Slider.MaximumTrackColorProperty, TextGray)));

            Add(CreateStyle(typeof(LabelDescriptionSmaller),
                CreateSetter(Label.TextColorProperty, TextGray),
                CreateSetter(Label.FontSizeProperty, FontSize(smallerFontSize))));
            Add(CreateStyle(typeof(LabelDescriptionSmall),
                CreateSetter(Label.TextColorProperty, TextGray),
                CreateSetter(Label.FontSizeProperty, FontSize(smallFontSize))));
            Add(CreateStyle(typeof(LabelDescription),
                CreateSetter(Label.TextColorProperty, TextGray),
                CreateSetter(Label.FontSizeProperty, FontSize(descriptionFontSize))));
            Add(CreateStyle(typeof(LabelDescriptionNormal),
                CreateSetter(Label.TextColorProperty, TextGray)));
            Add(CreateStyle(typeof(LabelCustom),
                CreateSetter(Label.TextColorProperty, TextDark),
                CreateSetter(Label.FontSizeProperty, FontSize(normalFontSize))));

            Add(CreateStyle(typeof(SpanDescription),
                CreateSetter(Span.TextColorProperty, TextGray),
                CreateSetter(Span.FontSizeProperty, FontSize(descriptionFontSize))));
            Add(CreateStyle(typeof(SpanDescriptionNormal),
                CreateSetter(Span.TextColorProperty, TextGray)));
            Add(CreateStyle(typeof(SpanCustom),
                CreateSetter(Span.TextColorProperty, TextDark),
                CreateSetter(Span.FontSizeProperty, FontSize(normalFontSize))));

            Add(CreateStyle(typeof(StackLayoutCustom), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundPanel)));
            Add(CreateStyle(typeof(StackLayoutCustomLight), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundPanelLight)));
            Add(CreateStyle(typeof(FrameCustom), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundPanel)));
            Add(CreateStyle(typeof(FrameCustomNumber), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundWhite)));
            Add(CreateStyle(typeof(FrameCustomNumberLight),
                CreateSetter(VisualElement.BackgroundColorProperty, BackgroundWhite),
                CreateSetter(Frame.BorderColorProperty, BackgroundPanel)));
            Add(CreateStyle(typeof(FrameCustomBorder),
                CreateSetter(VisualElement.BackgroundColorProperty, BackgroundPanel),
                CreateSetter(Frame.BorderColorProperty, BackgroundPanel)));
            Add(CreateStyle(typeof(GridCustom), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundPanel)));

            Add(CreateStyle(typeof(ImageButtonCustomThm),
                CreateSetter(ImageButton.BorderColorProperty, BorderLight),
                CreateSetter(ImageButton.BorderWidthProperty, 1d)));
            Add(CreateStyle(typeof(ImageButtonCustom), CreateSetter(VisualElement.BackgroundColorProperty, Color.Transparent)));
            Add(CreateStyle(typeof(ListViewCustom), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundWhite)));

            Add(CreateStyle(typeof(SearchBarCustom),
                CreateSetter(SearchBar.TextColorProperty, TextDark),
                CreateSetter(SearchBar.PlaceholderColorProperty, TextGray)));
            Add(CreateStyle(typeof(Entry),
                CreateSetter(Entry.TextColorProperty, TextDark),
                CreateSetter(Entry.PlaceholderColorProperty, TextGray)));
            Add(CreateStyle(typeof(EntryCustom),
                CreateSetter(Entry.TextColorProperty, TextDark),
                CreateSetter(Entry.PlaceholderColorProperty, TextGray)));
            Add(CreateStyle(typeof(Editor),
                CreateSetter(Editor.TextColorProperty, TextDark),
                CreateSetter(Editor.PlaceholderColorProperty, TextGray)));
            Add(CreateStyle(typeof(EditorCustom),
                CreateSetter(Editor.TextColorProperty, TextDark),
                CreateSetter(Editor.PlaceholderColorProperty, TextGray)));

            Add(CreateStyle(typeof(ButtonCustom),
                CreateSetter(VisualElement.BackgroundColorProperty, BackgroundPanel),
                CreateSetter(Button.TextColorProperty, TextDark),
                CreateSetter(Button.BorderColorProperty, BackgroundPanel),
                CreateSetter(Button.BorderWidthProperty, 1d)));
            Add(CreateStyle(typeof(WebViewCustom), CreateSetter(VisualElement.BackgroundColorProperty, BackgroundWhite)));

            Add(CreateStyle(typeof(SfRadioButton),
                CreateSetter(ToggleButton.TextColorProperty, TextDark),
                CreateSetter(ToggleButton.CheckedColorProperty, TextGray),
                CreateSetter(ToggleButton.UncheckedColorProperty, TextGray)));

            Add(CreateStyle(typeof(ActivityIndicator), CreateSetter(ActivityIndicator.ColorProperty, TextDark)));
            Add(CreateStyle(typeof(ActivityIndicatorDark), CreateSetter(ActivityIndicator.ColorProperty, TextDark)));

            Add(StringTable.StringAt777(), CreateStyle(typeof(Frame),
                CreateSetter(VisualElement.BackgroundColorProperty, Color.Gray)));
            Add(StringTable.StringAt779(), CreateStyle(typeof(Frame),
                CreateSetter(VisualElement.BackgroundColorProperty, Color.Transparent),
                CreateSetter(Frame.OutlineColorProperty, Color.DarkGray)));

            // the page background, the reading page's round navigation button and its icon, the intro's page dots
            Add("Page", BackgroundWhite);
            Add("MainButtonColor", BackgroundPanel);
            Add("NavBtnColor", TextDark);
            Add("SelectedIndicatorStyle", CreateStyle(typeof(Frame), CreateSetter(VisualElement.BackgroundColorProperty, TextDark)));
            Add("UnselectedIndicatorStyle", CreateStyle(typeof(Frame), CreateSetter(VisualElement.BackgroundColorProperty, BorderLight)));
            // the Tester page's labels: Android's regular system font
            Add("RegularFont", "sans-serif");

            Add(StringTable.StringAt780(), StringTable.GetString600());
            Add(StringTable.StringAt781(), StringTable.StringAt965());
            Add(StringTable.StringAt782(), StringTable.StringAt966());
            Add(StringTable.StringAt783(), StringTable.GetString597());
            Add(StringTable.StringAt784(), StringTable.GetString597());
            Add(StringTable.StringAt785(), StringTable.GetString600());
            Add(StringTable.StringAt786(), StringTable.StringAt967());
            Add(StringTable.StringAt787(), StringTable.StringAt968());
            Add(StringTable.StringAt788(), StringTable.StringAt968());
            Add(StringTable.StringAt789(), StringTable.StringAt969());
            Add(StringTable.StringAt790(), StringTable.StringAt968());
            Add(StringTable.StringAt791(), StringTable.StringAt968());
            Add(StringTable.StringAt792(), StringTable.StringAt969());
            Add(StringTable.StringAt793(), StringTable.StringAt970());
            Add(StringTable.StringAt794(), StringTable.GetString599());
            Add(StringTable.StringAt795(), StringTable.StringAt971());
            Add(StringTable.StringAt796(), StringTable.StringAt972());
            Add(StringTable.StringAt797(), StringTable.StringAt973());
            Add(StringTable.StringAt798(), StringTable.StringAt974());
            Add(StringTable.StringAt799(), StringTable.StringAt975());
            Add(StringTable.StringAt800(), StringTable.StringAt976());
            Add(StringTable.StringAt801(), StringTable.StringAt973());
            Add(StringTable.StringAt802(), StringTable.StringAt977());
            Add(StringTable.StringAt803(), 0);
            Add(StringTable.StringAt804(), StringTable.GetString611());
            Add(StringTable.StringAt805(), StringTable.StringAt978());
            Add(StringTable.StringAt806(), StringTable.StringAt979());
            Add(StringTable.StringAt807(), StringTable.StringAt980());
            Add(StringTable.StringAt808(), StringTable.StringAt981());
            Add(StringTable.StringAt809(), StringTable.GetString616());
            Add(StringTable.StringAt810(), StringTable.StringAt982());
            Add(StringTable.StringAt811(), StringTable.StringAt983());
            Add(StringTable.StringAt812(), StringTable.StringAt984());
            Add(StringTable.StringAt813(), StringTable.StringAt985());
            Add(StringTable.StringAt814(), StringTable.StringAt986());
            Add(StringTable.StringAt815(), StringTable.StringAt987());
            Add(StringTable.StringAt816(), StringTable.StringAt988());
            Add(StringTable.StringAt817(), StringTable.StringAt989());
            Add(StringTable.StringAt818(), StringTable.StringAt990());
            Add(StringTable.StringAt819(), StringTable.StringAt991());
            Add(StringTable.StringAt820(), StringTable.StringAt992());
            Add(StringTable.StringAt821(), StringTable.StringAt993());
            Add(StringTable.StringAt822(), StringTable.StringAt994());
            Add(StringTable.StringAt823(), StringTable.StringAt995());
            Add(StringTable.StringAt824(), StringTable.StringAt996());
            Add(StringTable.StringAt825(), StringTable.StringAt997());
            Add(StringTable.StringAt826(), StringTable.StringAt998());
            Add(StringTable.StringAt827(), StringTable.StringAt999());
            Add(StringTable.StringAt828(), StringTable.StringAt1000());
            Add(StringTable.StringAt829(), StringTable.StringAt1001());
            Add(StringTable.StringAt830(), StringTable.StringAt1002());
            Add(StringTable.StringAt831(), StringTable.StringAt1003());
            Add(StringTable.StringAt832(), StringTable.StringAt1004());
            Add(StringTable.StringAt833(), StringTable.StringAt1005());
            Add(StringTable.StringAt834(), StringTable.StringAt1006());
            Add(StringTable.StringAt835(), StringTable.StringAt1007());
            Add(StringTable.StringAt836(), StringTable.StringAt1008());
            Add(StringTable.StringAt837(), StringTable.StringAt1009());
            Add(StringTable.StringAt838(), StringTable.StringAt1010());
            Add(StringTable.StringAt839(), StringTable.StringAt1011());
            Add(StringTable.StringAt840(), StringTable.StringAt1012());
            Add(StringTable.StringAt841(), StringTable.StringAt1013());
            Add(StringTable.StringAt842(), StringTable.StringAt1014());
            Add(StringTable.StringAt843(), StringTable.GetString571());
            Add(StringTable.StringAt844(), StringTable.StringAt1015());
            Add(StringTable.StringAt845(), StringTable.StringAt1016());
            Add(StringTable.StringAt846(), StringTable.StringAt1017());
            Add(StringTable.StringAt847(), StringTable.GetString654());
            Add(StringTable.StringAt848(), StringTable.GetString653());
            Add(StringTable.StringAt849(), StringTable.GetString654());
            Add(StringTable.StringAt850(), StringTable.GetString656());
            Add(StringTable.StringAt851(), StringTable.GetString655());
            Add(StringTable.StringAt852(), StringTable.GetString656());
            Add(StringTable.StringAt853(), StringTable.StringAt1018());
            Add(StringTable.StringAt854(), StringTable.StringAt1019());
            Add(StringTable.StringAt855(), StringTable.StringAt1020());
            Add(StringTable.StringAt856(), StringTable.StringAt1021());
            Add(StringTable.StringAt857(), StringTable.StringAt1022());
            Add(StringTable.StringAt858(), StringTable.StringAt1023());
            Add(StringTable.StringAt859(), StringTable.StringAt1024());
            Add(StringTable.StringAt860(), StringTable.StringAt1025());
            Add(StringTable.StringAt861(), StringTable.StringAt1026());
            Add(StringTable.StringAt862(), StringTable.StringAt1027());
            Add(StringTable.StringAt863(), StringTable.StringAt1028());
            Add(StringTable.StringAt864(), StringTable.StringAt1029());
            Add(StringTable.StringAt865(), StringTable.StringAt1030());
            Add(StringTable.StringAt866(), StringTable.StringAt1031());
            Add(StringTable.StringAt867(), StringTable.StringAt1032());
            Add(StringTable.StringAt868(), StringTable.StringAt1033());
            Add(StringTable.StringAt869(), StringTable.GetString673());
            Add(StringTable.StringAt870(), StringTable.StringAt1034());
            Add(StringTable.StringAt871(), StringTable.StringAt1035());
            Add(StringTable.StringAt872(), StringTable.StringAt1036());
            Add(StringTable.StringAt873(), StringTable.StringAt1037());
            Add(StringTable.StringAt874(), StringTable.StringAt1038());
            Add(StringTable.StringAt875(), StringTable.StringAt1039());
            Add(StringTable.StringAt876(), StringTable.StringAt1040());
            Add(StringTable.StringAt877(), StringTable.StringAt1041());
            Add(StringTable.StringAt878(), StringTable.StringAt1042());
            Add(StringTable.StringAt879(), StringTable.StringAt1043());
            Add(StringTable.StringAt880(), StringTable.StringAt1044());
            Add(StringTable.StringAt881(), StringTable.StringAt1045());
            Add(StringTable.StringAt882(), StringTable.StringAt1046());
            Add(StringTable.StringAt883(), StringTable.StringAt1047());
            Add(StringTable.StringAt884(), StringTable.StringAt1048());
            Add(StringTable.StringAt885(), StringTable.StringAt1049());
            Add(StringTable.StringAt886(), StringTable.StringAt1050());
            Add(StringTable.StringAt887(), StringTable.GetString691());
            Add(StringTable.StringAt888(), StringTable.StringAt1051());
            Add(StringTable.StringAt889(), StringTable.GetString693());
            Add(StringTable.StringAt890(), StringTable.StringAt1052());
            Add(StringTable.StringAt891(), StringTable.StringAt1053());
            Add(StringTable.StringAt892(), StringTable.StringAt1054());
            Add(StringTable.StringAt893(), StringTable.StringAt1055());
            Add(StringTable.StringAt894(), StringTable.StringAt1056());
            Add(StringTable.StringAt895(), StringTable.StringAt1057());
            Add(StringTable.StringAt896(), StringTable.StringAt1058());
            Add(StringTable.StringAt897(), StringTable.StringAt1059());
            Add(StringTable.StringAt898(), StringTable.StringAt1060());
            Add(StringTable.StringAt899(), StringTable.StringAt1061());
            Add(StringTable.StringAt900(), StringTable.StringAt990());
            Add(StringTable.StringAt901(), StringTable.StringAt1063());
            Add(StringTable.StringAt902(), StringTable.StringAt1064());
            Add(StringTable.StringAt903(), StringTable.StringAt1065());
            Add(StringTable.StringAt904(), StringTable.StringAt1066());
            Add(StringTable.StringAt905(), StringTable.GetString709());
            Add(StringTable.StringAt906(), StringTable.GetString710());
            Add(StringTable.StringAt907(), StringTable.StringAt1067());
            Add(StringTable.StringAt908(), StringTable.StringAt1068());
            Add(StringTable.StringAt909(), StringTable.StringAt1069());
            Add(StringTable.StringAt910(), StringTable.StringAt1070());
            Add(StringTable.StringAt911(), StringTable.StringAt1071());
            Add(StringTable.StringAt912(), StringTable.StringAt1072());
            Add(StringTable.StringAt913(), StringTable.StringAt1073());
            Add(StringTable.StringAt914(), StringTable.StringAt1074());
            Add(StringTable.StringAt915(), StringTable.StringAt1075());
            Add(StringTable.StringAt916(), StringTable.StringAt1076());
            Add(StringTable.StringAt917(), StringTable.StringAt1077());
            Add(StringTable.StringAt918(), StringTable.StringAt1078());
            Add(StringTable.StringAt919(), StringTable.StringAt1079());
            Add(StringTable.StringAt920(), StringTable.StringAt1080());
            Add(StringTable.StringAt921(), StringTable.StringAt1081());
            Add(StringTable.StringAt922(), StringTable.StringAt1082());
            Add(StringTable.StringAt923(), StringTable.GetString727());
            Add(StringTable.StringAt924(), StringTable.StringAt1083());
            Add(StringTable.StringAt925(), StringTable.StringAt1084());
            Add(StringTable.StringAt926(), StringTable.StringAt1085());
            Add(StringTable.StringAt927(), StringTable.StringAt1086());
            Add(StringTable.StringAt928(), StringTable.StringAt1087());
            Add(StringTable.StringAt929(), StringTable.StringAt1088());
            Add(StringTable.StringAt930(), StringTable.StringAt1089());
            Add(StringTable.StringAt931(), StringTable.StringAt1090());
            Add(StringTable.StringAt932(), StringTable.StringAt1091());
            Add(StringTable.StringAt933(), StringTable.StringAt1092());
            Add(StringTable.StringAt934(), StringTable.StringAt1093());
            Add(StringTable.StringAt935(), StringTable.StringAt1094());
            Add(StringTable.StringAt936(), StringTable.StringAt1095());
            Add(StringTable.StringAt937(), StringTable.StringAt1096());
            Add(StringTable.StringAt938(), StringTable.StringAt1097());
            Add(StringTable.StringAt939(), StringTable.StringAt1098());
            Add(StringTable.StringAt940(), StringTable.StringAt1099());
            Add(StringTable.StringAt941(), StringTable.StringAt1100());
            Add(StringTable.StringAt942(), StringTable.StringAt1101());

            string platform = StringTable.StringAt943();
            Add(StringTable.GetString591(), CreateOnPlatform(platform, StringTable.StringAt944()));
            Add(StringTable.StringAt946(), CreateOnPlatform(platform, StringTable.StringAt945()));
            Add(StringTable.StringAt948(), CreateOnPlatform(platform, StringTable.StringAt947()));
            Add(StringTable.StringAt950(), CreateOnPlatform(platform, StringTable.StringAt949()));
            Add(StringTable.StringAt952(), CreateOnPlatform(platform, StringTable.StringAt951()));
            Add(StringTable.StringAt954(), CreateOnPlatform(platform, StringTable.StringAt953()));
            Add(StringTable.StringAt956(), CreateOnPlatform(platform, StringTable.StringAt955()));
            Add(StringTable.StringAt958(), CreateOnPlatform(platform, StringTable.StringAt957()));
            Add(StringTable.StringAt960(), CreateOnPlatform(platform, StringTable.StringAt959()));
            Add(StringTable.StringAt962(), CreateOnPlatform(platform, StringTable.StringAt961()));
            // the Text popup's dhikr text (TextPopup.xaml): the Arabic font
            Add("PopupFontFamily", CreateOnPlatform(platform, StringTable.StringAt945()));

            VisualState normalState = new VisualState { Name = StringTable.GetString748() };
            normalState.Setters.Add(CreateSetter(VisualElement.ScaleProperty, 1d));
            VisualState pressedState = new VisualState { Name = StringTable.StringAt749() };
            pressedState.Setters.Add(CreateSetter(VisualElement.ScaleProperty, 0.8));
            VisualStateGroup commonStates = new VisualStateGroup { Name = StringTable.GetString747() };
            commonStates.States.Add(normalState);
            commonStates.States.Add(pressedState);
            VisualStateGroupList stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);
            Add(CreateStyle(typeof(ImageButton), CreateSetter(VisualStateManager.VisualStateGroupsProperty, stateGroups)));
        }

        /// <summary>
        /// A style added without a key becomes the implicit style for its target type.
        /// </summary>
        private static Style CreateStyle(Type targetType, params Setter[] setters)
        {
            Style style = new Style(targetType);
            foreach (Setter setter in setters)
                style.Setters.Add(setter);
            return style;
        }

        private static Setter CreateSetter(BindableProperty property, object value)
        {
            return new Setter { Property = property, Value = value };
        }

        private static object FontSize(string size)
        {
            // Accepts a number or a named size and returns the double it stands for.
            return new FontSizeConverter().ConvertFromInvariantString(size);
        }

        private static BindingBase Translate(string text)
        {
            TranslateExtension extension = new TranslateExtension { Text = text };
            // Called with no service provider, so the picker's done-button text is set as a
            // binding rather than a fixed string.
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }

        private static OnPlatform<string> CreateOnPlatform(string platform, string value)
        {
            OnPlatform<string> onPlatform = new OnPlatform<string>();
            // Only the given platform gets a value.
            onPlatform.Platforms.Add(new On { Platform = new List<string> { platform }, Value = value });
            return onPlatform;
        }
    }
}
