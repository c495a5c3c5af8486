using System;
using Xamarin.Forms;

namespace NorraTro.Peace.Controls
{
    /// <summary>
    /// A ListView whose scrolling the Android renderer (ListViewRendererExtended) carries out and reports:
    /// the page calls the ...Lvc methods, the renderer subscribes to the On...Lvc events and fills the position values.
    /// </summary>
    public class ListViewCustom : ListView
    {
        public ListViewCustom() { }

        public ListViewCustom(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy) { }

        public bool EnableLongClickLvc { get; set; }
        public bool EnableRippleOnTap { get; set; } = true;
        public bool EnableScrollFocusEntryCheck { get; set; }

        public int LongClickedPositionLvc { get; set; } = -1;
        public int PreviousFirstVisibleItemLvc { get; set; } = -1;
        public int FirstVisibleItemLvc { get; set; } = -1;
        public int VisibleItemCountLvc { get; set; }
        public int TotalItemCountLvc { get; set; }
        public int ScrollYLvc { get; set; }
        public (int, int) ScrollToPositionExactValueLvc { get; set; }

        // raised for the page
        public event EventHandler LongClickedLvc;
        public event EventHandler ScrolledLvc;

        // handled by the renderer
        public event Action<int> OnScrollToLvc;
        public event EventHandler OnScrollToTopLvc;
        public event EventHandler OnScrollToTopDirectLvc;
        public event Action<int> OnScrollToPositionLvc;
        public event EventHandler OnEnableNestedListViewScrollLvc;
        public event Func<bool> OnCanScrollLvc;
        public event Action<int, int> OnScrollToPositionExactLvc;

        public void OnLongClickedLvc() => LongClickedLvc?.Invoke(this, EventArgs.Empty);

        public void OnScrolledLvc() => ScrolledLvc?.Invoke(this, EventArgs.Empty);

        public void ScrollToLvc(int index) => OnScrollToLvc?.Invoke(index);

        public void ScrollToTopLvc() => OnScrollToTopLvc?.Invoke(this, EventArgs.Empty);

        public void ScrollToTopDirectLvc() => OnScrollToTopDirectLvc?.Invoke(this, EventArgs.Empty);

        public void ScrollToPositionLvc(int pixels) => OnScrollToPositionLvc?.Invoke(pixels);

        public void ScrollToPositionExactLvc(int index, int top) => OnScrollToPositionExactLvc?.Invoke(index, top);

        public void EnableNestedListViewScroll() => OnEnableNestedListViewScrollLvc?.Invoke(this, EventArgs.Empty);

        /// <summary>Whether the list can still scroll down (asked of the renderer; no renderer: it cannot).</summary>
        public bool CanScrollLvc() => OnCanScrollLvc?.Invoke() ?? false;
    }

    // Themed variants: the theme dictionaries (ThemeDark.xaml, ThemeLight) style them by type.
    public class FrameCustom : Frame { }
    public class FrameCustomBorder : Frame { }
    public class FrameCustomNumber : Frame { }
    public class FrameCustomNumberLight : Frame { }
    public class GridCustom : Grid { }
    public class FlexLayoutCustom : FlexLayout { }

    public class EntryCustom : Entry { }

    /// <summary>An Editor whose Android renderer (EditorRendererExtended) centres it, selects its text or keeps the keyboard hidden.</summary>
    public class EditorCustom : Editor
    {
        public bool CenterAlign { get; set; }
        public bool SelectAllText { get; set; }
        public bool HideKeyboard { get; set; }
    }

    /// <summary>A button with an image above its text (AyatList's navigation grid).</summary>
    public class ExtendedButton : Button
    {
        public static readonly BindableProperty ButtonTextProperty =
            BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(ExtendedButton), null,
                propertyChanged: (b, o, n) => ((Button)b).Text = (string)n);

        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(ImageSource), typeof(ExtendedButton), null,
                propertyChanged: (b, o, n) => ((Button)b).ImageSource = (ImageSource)n);

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        public ImageSource Image
        {
            get => (ImageSource)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }
    }

    /// <summary>A read-only editor showing an ayat's text followed by its translation.</summary>
    public class ExtendedEditor : Editor
    {
        public static readonly BindableProperty AyatTextProperty =
            BindableProperty.Create(nameof(AyatText), typeof(string), typeof(ExtendedEditor), null, propertyChanged: Compose);

        public static readonly BindableProperty AyatTranslateProperty =
            BindableProperty.Create(nameof(AyatTranslate), typeof(string), typeof(ExtendedEditor), null, propertyChanged: Compose);

        public string AyatText
        {
            get => (string)GetValue(AyatTextProperty);
            set => SetValue(AyatTextProperty, value);
        }

        public string AyatTranslate
        {
            get => (string)GetValue(AyatTranslateProperty);
            set => SetValue(AyatTranslateProperty, value);
        }

        public double MainTextFontSize { get; set; }
        public double TranslationFontSize { get; set; }
        public string TranslationFontFamily { get; set; }
        public bool CanClick { get; set; }
        public Color ExTextColor { get; set; }
        public Color TranslateColor { get; set; }

        private static void Compose(BindableObject bindable, object oldValue, object newValue)
        {
            var editor = (ExtendedEditor)bindable;
            editor.Text = string.IsNullOrEmpty(editor.AyatTranslate) ? editor.AyatText : editor.AyatText + Environment.NewLine + editor.AyatTranslate;
        }
    }

    /// <summary>
    /// Makes a button repeat: ClickedOrHeldDown is raised on a click, and again every RepeatInterval while it is held down.
    /// </summary>
    public class RepeatButtonBehavior : Behavior<View>
    {
        public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(500);
        public TimeSpan RepeatInterval { get; set; } = TimeSpan.FromMilliseconds(150);

        public event EventHandler ClickedOrHeldDown;

        private View view;
        private int pressId;
        private bool repeated;

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            if (bindable is ImageButton imageButton)
            {
                imageButton.Pressed += OnPressed;
                imageButton.Released += OnReleased;
                imageButton.Clicked += OnClicked;
            }
            else if (bindable is Button button)
            {
                button.Pressed += OnPressed;
                button.Released += OnReleased;
                button.Clicked += OnClicked;
            }
        }

        protected override void OnDetachingFrom(View bindable)
        {
            if (bindable is ImageButton imageButton)
            {
                imageButton.Pressed -= OnPressed;
                imageButton.Released -= OnReleased;
                imageButton.Clicked -= OnClicked;
            }
            else if (bindable is Button button)
            {
                button.Pressed -= OnPressed;
                button.Released -= OnReleased;
                button.Clicked -= OnClicked;
            }
            view = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnPressed(object sender, EventArgs e)
        {
            int id = ++pressId;
            repeated = false;
            Device.StartTimer(Delay, () =>
            {
                if (id != pressId)
                    return false;
                repeated = true;
                ClickedOrHeldDown?.Invoke(view, EventArgs.Empty);
                Device.StartTimer(RepeatInterval, () =>
                {
                    if (id != pressId)
                        return false;
                    ClickedOrHeldDown?.Invoke(view, EventArgs.Empty);
                    return true;
                });
                return false;
            });
        }

        private void OnReleased(object sender, EventArgs e)
        {
            pressId++;
        }

        private void OnClicked(object sender, EventArgs e)
        {
            // a hold already raised it
            if (!repeated)
                ClickedOrHeldDown?.Invoke(view, EventArgs.Empty);
            repeated = false;
        }
    }

    /// <summary>What an audio player shows, handed from the playing player to the others (ApplyPlayerValues).</summary>
    public class AudioPlayerValues
    {
        public int AudioPlaySurahId { get; set; } = -1;
        public string SurahName { get; set; } = string.Empty;
        public string AudioVoice { get; set; }
        public string AyatIdInfo { get; set; }
        public string LblPositionText { get; set; }
        public double SliderPositionMaximum { get; set; } = 1;
        public double SliderPositionValue { get; set; }
        public ImageSource BtnAudioAudioPlayerPlaySource { get; set; }
        public ImageSource BtnAudioAudioPlayerPlayAyatSource { get; set; }
        public ImageSource BtnFavouriteSource { get; set; }
        public bool AcitivtyIndicatorVisibile { get; set; }
    }
}
