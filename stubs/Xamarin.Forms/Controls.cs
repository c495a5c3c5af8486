// Stand-in for Xamarin.Forms' controls (Label, Button, Entry, Switch, Picker, WebView, ...): they hold their values; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    internal static class FontElement
    {
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(FontElement), 14.0);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(FontElement), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create("FontAttributes", typeof(FontAttributes), typeof(FontElement), FontAttributes.None);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(FontElement), Color.Default);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(FontElement), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create("VerticalTextAlignment", typeof(TextAlignment), typeof(FontElement), TextAlignment.Center);
        public static readonly BindableProperty CharacterSpacingProperty = BindableProperty.Create("CharacterSpacing", typeof(double), typeof(FontElement), 0.0);
        public static readonly BindableProperty TextTransformProperty = BindableProperty.Create("TextTransform", typeof(TextTransform), typeof(FontElement), TextTransform.Default);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(FontElement), default(Thickness));
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(int), typeof(FontElement), -1);
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(FontElement), null);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(FontElement), null,
            propertyChanged: (b, o, n) => CommandChanged((VisualElement)b, (ICommand)o, (ICommand)n));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(FontElement), null,
            propertyChanged: (b, o, n) => { if (b.GetValue(CommandProperty) is ICommand c) ((VisualElement)b).IsEnabledCore = c.CanExecute(n); });
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(FontElement), null);
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create("PlaceholderColor", typeof(Color), typeof(FontElement), Color.Default);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(FontElement), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create("BorderWidth", typeof(double), typeof(FontElement), -1.0);

        static void CommandChanged(VisualElement e, ICommand o, ICommand n)
        {
            if (n != null) { n.CanExecuteChanged += (s, a) => e.IsEnabledCore = n.CanExecute(e.GetValue(CommandParameterProperty)); e.IsEnabledCore = n.CanExecute(e.GetValue(CommandParameterProperty)); }
        }
    }

    public partial class VisualElement
    {
        internal bool IsEnabledCore { set => SetValueCore(IsEnabledProperty, value, false); }
    }

    [ContentProperty("Text")]
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(Label), null,
            propertyChanged: (b, o, n) => { if (n != null) ((Label)b).SetValueCore(FormattedTextProperty, null, false); });
        public static readonly BindableProperty FormattedTextProperty = BindableProperty.Create("FormattedText", typeof(FormattedString), typeof(Label), null,
            propertyChanged: (b, o, n) => ((Label)b).FormattedChanged((FormattedString)o, (FormattedString)n));
        public static readonly BindableProperty FontSizeProperty = FontElement.FontSizeProperty;
        public static readonly BindableProperty FontFamilyProperty = FontElement.FontFamilyProperty;
        public static readonly BindableProperty FontAttributesProperty = FontElement.FontAttributesProperty;
        public static readonly BindableProperty TextColorProperty = FontElement.TextColorProperty;
        public static readonly BindableProperty HorizontalTextAlignmentProperty = FontElement.HorizontalTextAlignmentProperty;
        public static readonly BindableProperty VerticalTextAlignmentProperty = FontElement.VerticalTextAlignmentProperty;
        public static readonly BindableProperty CharacterSpacingProperty = FontElement.CharacterSpacingProperty;
        public static readonly BindableProperty TextTransformProperty = FontElement.TextTransformProperty;
        public static readonly BindableProperty PaddingProperty = FontElement.PaddingProperty;
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create("LineBreakMode", typeof(LineBreakMode), typeof(Label), LineBreakMode.WordWrap);
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create("MaxLines", typeof(int), typeof(Label), -1);
        public static readonly BindableProperty LineHeightProperty = BindableProperty.Create("LineHeight", typeof(double), typeof(Label), -1.0);
        public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create("TextDecorations", typeof(TextDecorations), typeof(Label), TextDecorations.None);
        public static readonly BindableProperty TextTypeProperty = BindableProperty.Create("TextType", typeof(TextType), typeof(Label), TextType.Text);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public FormattedString FormattedText { get => (FormattedString)GetValue(FormattedTextProperty); set => SetValue(FormattedTextProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        [Obsolete] public TextAlignment XAlign { get => HorizontalTextAlignment; set => HorizontalTextAlignment = value; }
        [Obsolete] public TextAlignment YAlign { get => VerticalTextAlignment; set => VerticalTextAlignment = value; }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
        public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
        public double LineHeight { get => (double)GetValue(LineHeightProperty); set => SetValue(LineHeightProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public TextType TextType { get => (TextType)GetValue(TextTypeProperty); set => SetValue(TextTypeProperty, value); }
        [Obsolete] public Font Font { get => Font.SystemFontOfSize(FontSize, FontAttributes); set { FontSize = value.FontSize; FontAttributes = value.FontAttributes; } }

        void FormattedChanged(FormattedString o, FormattedString n)
        {
            if (o != null) { RemoveLogicalChild(o); o.PropertyChanged -= FormattedTextChanged; }
            if (n != null)
            {
                AddLogicalChild(n);
                n.PropertyChanged += FormattedTextChanged;
                if (Text != null) SetValueCore(TextProperty, null, false);
            }
        }

        void FormattedTextChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => OnPropertyChanged(nameof(FormattedText));

        // the text shown: Text, else the spans' texts
        public string DisplayedText => FormattedText != null ? FormattedText.ToString() : Text;
    }

    public struct Font
    {
        public string FontFamily { get; private set; }
        public double FontSize { get; private set; }
        public FontAttributes FontAttributes { get; private set; }
        public NamedSize NamedSize { get; private set; }
        public static Font Default => default;
        public static Font SystemFontOfSize(double size, FontAttributes attributes = FontAttributes.None) => new Font { FontSize = size, FontAttributes = attributes };
        public static Font SystemFontOfSize(NamedSize size, FontAttributes attributes = FontAttributes.None) => new Font { NamedSize = size, FontSize = Device.GetNamedSize(size, typeof(Label)), FontAttributes = attributes };
        public static Font OfSize(string name, double size) => new Font { FontFamily = name, FontSize = size };
        public Font WithAttributes(FontAttributes fontAttributes) { var f = this; f.FontAttributes = fontAttributes; return f; }
        public Font WithSize(double size) { var f = this; f.FontSize = size; return f; }
    }

    public class FormattedString : Element
    {
        readonly ObservableCollection<Span> _spans = new ObservableCollection<Span>();
        public FormattedString()
        {
            _spans.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (Span sp in e.OldItems) { RemoveLogicalChild(sp); sp.PropertyChanged -= SpanChanged; }
                if (e.NewItems != null) foreach (Span sp in e.NewItems) { AddLogicalChild(sp); sp.PropertyChanged += SpanChanged; }
                OnPropertyChanged(nameof(Spans));
            };
        }
        void SpanChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => OnPropertyChanged(nameof(Spans));
        public IList<Span> Spans => _spans;
        public override string ToString() => string.Concat(_spans.Select(s => s.Text));
        public static explicit operator string(FormattedString formatted) => formatted.ToString();
        public static implicit operator FormattedString(string text) => new FormattedString { Spans = { new Span { Text = text } } };
    }

    [ContentProperty("Text")]
    public class Span : GestureElement
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(Span), "");
        public static readonly BindableProperty FontSizeProperty = FontElement.FontSizeProperty;
        public static readonly BindableProperty FontFamilyProperty = FontElement.FontFamilyProperty;
        public static readonly BindableProperty FontAttributesProperty = FontElement.FontAttributesProperty;
        public static readonly BindableProperty TextColorProperty = FontElement.TextColorProperty;
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create("BackgroundColor", typeof(Color), typeof(Span), Color.Default);
        public static readonly BindableProperty CharacterSpacingProperty = FontElement.CharacterSpacingProperty;
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public static readonly BindableProperty LineHeightProperty = BindableProperty.Create("LineHeight", typeof(double), typeof(Span), -1.0);
        public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create("TextDecorations", typeof(TextDecorations), typeof(Span), TextDecorations.None);
        public static readonly BindableProperty StyleProperty = BindableProperty.Create("Style", typeof(Style), typeof(Span), null, propertyChanged: (b, o, n) => ((Style)n)?.Apply(b));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [Obsolete] public Color ForegroundColor { get => TextColor; set => TextColor = value; }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double LineHeight { get => (double)GetValue(LineHeightProperty); set => SetValue(LineHeightProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
    }

    public class GestureElement : Element
    {
        readonly ObservableCollection<IGestureRecognizer> _gestures = new ObservableCollection<IGestureRecognizer>();
        public IList<IGestureRecognizer> GestureRecognizers => _gestures;
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(Button), null);
        public static readonly BindableProperty CommandProperty = FontElement.CommandProperty;
        public static readonly BindableProperty CommandParameterProperty = FontElement.CommandParameterProperty;
        public static readonly BindableProperty FontSizeProperty = FontElement.FontSizeProperty;
        public static readonly BindableProperty FontFamilyProperty = FontElement.FontFamilyProperty;
        public static readonly BindableProperty FontAttributesProperty = FontElement.FontAttributesProperty;
        public static readonly BindableProperty TextColorProperty = FontElement.TextColorProperty;
        public static readonly BindableProperty CharacterSpacingProperty = FontElement.CharacterSpacingProperty;
        public static readonly BindableProperty TextTransformProperty = FontElement.TextTransformProperty;
        public static readonly BindableProperty PaddingProperty = FontElement.PaddingProperty;
        public static readonly BindableProperty CornerRadiusProperty = FontElement.CornerRadiusProperty;
        public static readonly BindableProperty BorderColorProperty = FontElement.BorderColorProperty;
        public static readonly BindableProperty BorderWidthProperty = FontElement.BorderWidthProperty;
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("ImageSource", typeof(ImageSource), typeof(Button), null);
        public static readonly BindableProperty ContentLayoutProperty = BindableProperty.Create("ContentLayout", typeof(object), typeof(Button), null);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        [Obsolete] public ImageSource Image { get => ImageSource; set => ImageSource = value; }
        public object ContentLayout { get => GetValue(ContentLayoutProperty); set => SetValue(ContentLayoutProperty, value); }

        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        public void SendClicked()
        {
            if (!IsEnabled) return;
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
        public void SendPressed() => Pressed?.Invoke(this, EventArgs.Empty);
        public void SendReleased() => Released?.Invoke(this, EventArgs.Empty);
        internal bool DoesNothing => Clicked == null && Command == null && Pressed == null && Released == null;
    }

    public class ImageButton : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(ImageButton), null);
        public static readonly BindableProperty CommandProperty = FontElement.CommandProperty;
        public static readonly BindableProperty CommandParameterProperty = FontElement.CommandParameterProperty;
        public static readonly BindableProperty CornerRadiusProperty = FontElement.CornerRadiusProperty;
        public static readonly BindableProperty BorderColorProperty = FontElement.BorderColorProperty;
        public static readonly BindableProperty BorderWidthProperty = FontElement.BorderWidthProperty;
        public static readonly BindableProperty PaddingProperty = FontElement.PaddingProperty;
        public static readonly BindableProperty AspectProperty = BindableProperty.Create("Aspect", typeof(Aspect), typeof(ImageButton), Aspect.AspectFit);
        public static readonly BindableProperty IsOpaqueProperty = BindableProperty.Create("IsOpaque", typeof(bool), typeof(ImageButton), false);

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public bool IsOpaque { get => (bool)GetValue(IsOpaqueProperty); set => SetValue(IsOpaqueProperty, value); }
        public bool IsLoading => false;
        public bool IsPressed { get; private set; }

        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        public void SendClicked()
        {
            if (!IsEnabled) return;
            var cmd = Command;
            if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
        public void SendPressed() { IsPressed = true; Pressed?.Invoke(this, EventArgs.Empty); }
        public void SendReleased() { IsPressed = false; Released?.Invoke(this, EventArgs.Empty); }
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(Image), null);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create("Aspect", typeof(Aspect), typeof(Image), Aspect.AspectFit);
        public static readonly BindableProperty IsOpaqueProperty = BindableProperty.Create("IsOpaque", typeof(bool), typeof(Image), false);
        public static readonly BindableProperty IsAnimationPlayingProperty = BindableProperty.Create("IsAnimationPlaying", typeof(bool), typeof(Image), false);
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public bool IsOpaque { get => (bool)GetValue(IsOpaqueProperty); set => SetValue(IsOpaqueProperty, value); }
        public bool IsAnimationPlaying { get => (bool)GetValue(IsAnimationPlayingProperty); set => SetValue(IsAnimationPlayingProperty, value); }
        public bool IsLoading => false;
    }

    public abstract class ImageSource : Element
    {
        public virtual bool IsEmpty => false;
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };
        public static ImageSource FromUri(Uri uri) => new UriImageSource { Uri = uri };
        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = t => Task.FromResult(stream()) };
        public static ImageSource FromStream(Func<CancellationToken, Task<Stream>> stream) => new StreamImageSource { Stream = stream };
        public static ImageSource FromResource(string resource, Type resolvingType) => new StreamImageSource { ResourceName = resource, Stream = t => Task.FromResult(resolvingType?.Assembly.GetManifestResourceStream(resource)) };
        public static ImageSource FromResource(string resource, System.Reflection.Assembly sourceAssembly = null)
            => new StreamImageSource { ResourceName = resource, Stream = t => Task.FromResult((sourceAssembly ?? System.Reflection.Assembly.GetCallingAssembly()).GetManifestResourceStream(resource)) };
        internal static ImageSource FromString(string s)
            => Uri.TryCreate(s, UriKind.Absolute, out var uri) && uri.Scheme != "file" ? FromUri(uri) : FromFile(s);
        public static implicit operator ImageSource(string source) => source == null ? null : FromString(source);
        public static implicit operator ImageSource(Uri uri) => uri == null ? null : FromUri(uri);
        public virtual Task<bool> Cancel() => Task.FromResult(false);
    }

    public sealed class FileImageSource : ImageSource
    {
        public static readonly BindableProperty FileProperty = BindableProperty.Create("File", typeof(string), typeof(FileImageSource), null);
        public string File { get => (string)GetValue(FileProperty); set => SetValue(FileProperty, value); }
        public override bool IsEmpty => string.IsNullOrEmpty(File);
        public static implicit operator FileImageSource(string file) => (FileImageSource)FromFile(file);
        public static implicit operator string(FileImageSource file) => file?.File;
        public override string ToString() => File;
    }

    public sealed class UriImageSource : ImageSource
    {
        public static readonly BindableProperty UriProperty = BindableProperty.Create("Uri", typeof(Uri), typeof(UriImageSource), null);
        public Uri Uri { get => (Uri)GetValue(UriProperty); set => SetValue(UriProperty, value); }
        public bool CachingEnabled { get; set; } = true;
        public TimeSpan CacheValidity { get; set; } = TimeSpan.FromDays(1);
        public override bool IsEmpty => Uri == null;
        public override string ToString() => Uri?.ToString();
    }

    public class StreamImageSource : ImageSource
    {
        public Func<CancellationToken, Task<Stream>> Stream { get; set; }
        internal string ResourceName;
        public override bool IsEmpty => Stream == null;
        public override string ToString() => ResourceName ?? "stream";
    }

    public class FontImageSource : ImageSource
    {
        public static readonly BindableProperty GlyphProperty = BindableProperty.Create("Glyph", typeof(string), typeof(FontImageSource), null);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create("Color", typeof(Color), typeof(FontImageSource), Color.Default);
        public static readonly BindableProperty SizeProperty = BindableProperty.Create("Size", typeof(double), typeof(FontImageSource), 30.0);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(FontImageSource), null);
        public string Glyph { get => (string)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public double Size { get => (double)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public override bool IsEmpty => string.IsNullOrEmpty(Glyph);
        public override string ToString() => Glyph;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    public class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(InputView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((InputView)b).OnTextChanged((string)o, (string)n));
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create("Keyboard", typeof(Keyboard), typeof(InputView), Keyboard.Default);
        public static readonly BindableProperty IsSpellCheckEnabledProperty = BindableProperty.Create("IsSpellCheckEnabled", typeof(bool), typeof(InputView), true);
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int), typeof(InputView), int.MaxValue);
        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create("IsReadOnly", typeof(bool), typeof(InputView), false);
        public static readonly BindableProperty PlaceholderProperty = FontElement.PlaceholderProperty;
        public static readonly BindableProperty PlaceholderColorProperty = FontElement.PlaceholderColorProperty;
        public static readonly BindableProperty TextColorProperty = FontElement.TextColorProperty;
        public static readonly BindableProperty FontSizeProperty = FontElement.FontSizeProperty;
        public static readonly BindableProperty FontFamilyProperty = FontElement.FontFamilyProperty;
        public static readonly BindableProperty FontAttributesProperty = FontElement.FontAttributesProperty;
        public static readonly BindableProperty CharacterSpacingProperty = FontElement.CharacterSpacingProperty;
        public static readonly BindableProperty TextTransformProperty = FontElement.TextTransformProperty;

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public bool IsSpellCheckEnabled { get => (bool)GetValue(IsSpellCheckEnabledProperty); set => SetValue(IsSpellCheckEnabledProperty, value); }
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler Completed;
        protected virtual void OnTextChanged(string oldValue, string newValue) => TextChanged?.Invoke(this, new TextChangedEventArgs(oldValue, newValue));
        public void SendCompleted() => Completed?.Invoke(this, EventArgs.Empty);
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create("IsPassword", typeof(bool), typeof(Entry), false);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = FontElement.HorizontalTextAlignmentProperty;
        public static readonly BindableProperty VerticalTextAlignmentProperty = FontElement.VerticalTextAlignmentProperty;
        public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create("ReturnCommand", typeof(ICommand), typeof(Entry), null);
        public static readonly BindableProperty CursorPositionProperty = BindableProperty.Create("CursorPosition", typeof(int), typeof(Entry), 0);
        public static readonly BindableProperty SelectionLengthProperty = BindableProperty.Create("SelectionLength", typeof(int), typeof(Entry), 0);
        public static readonly BindableProperty IsTextPredictionEnabledProperty = BindableProperty.Create("IsTextPredictionEnabled", typeof(bool), typeof(Entry), true);
        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public ICommand ReturnCommand { get => (ICommand)GetValue(ReturnCommandProperty); set => SetValue(ReturnCommandProperty, value); }
        public int CursorPosition { get => (int)GetValue(CursorPositionProperty); set => SetValue(CursorPositionProperty, value); }
        public int SelectionLength { get => (int)GetValue(SelectionLengthProperty); set => SetValue(SelectionLengthProperty, value); }
        public bool IsTextPredictionEnabled { get => (bool)GetValue(IsTextPredictionEnabledProperty); set => SetValue(IsTextPredictionEnabledProperty, value); }
    }

    public class Editor : InputView
    {
        public static readonly BindableProperty AutoSizeProperty = BindableProperty.Create("AutoSize", typeof(EditorAutoSizeOption), typeof(Editor), EditorAutoSizeOption.Disabled);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = FontElement.HorizontalTextAlignmentProperty;
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create("VerticalTextAlignment", typeof(TextAlignment), typeof(Editor), TextAlignment.Start);
        public static readonly BindableProperty IsTextPredictionEnabledProperty = BindableProperty.Create("IsTextPredictionEnabled", typeof(bool), typeof(Editor), true);
        public EditorAutoSizeOption AutoSize { get => (EditorAutoSizeOption)GetValue(AutoSizeProperty); set => SetValue(AutoSizeProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public bool IsTextPredictionEnabled { get => (bool)GetValue(IsTextPredictionEnabledProperty); set => SetValue(IsTextPredictionEnabledProperty, value); }
    }

    public class SearchBar : InputView
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create("SearchCommand", typeof(ICommand), typeof(SearchBar), null);
        public static readonly BindableProperty SearchCommandParameterProperty = BindableProperty.Create("SearchCommandParameter", typeof(object), typeof(SearchBar), null);
        public static readonly BindableProperty CancelButtonColorProperty = BindableProperty.Create("CancelButtonColor", typeof(Color), typeof(SearchBar), Color.Default);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = FontElement.HorizontalTextAlignmentProperty;
        public static readonly BindableProperty VerticalTextAlignmentProperty = FontElement.VerticalTextAlignmentProperty;
        public ICommand SearchCommand { get => (ICommand)GetValue(SearchCommandProperty); set => SetValue(SearchCommandProperty, value); }
        public object SearchCommandParameter { get => GetValue(SearchCommandParameterProperty); set => SetValue(SearchCommandParameterProperty, value); }
        public Color CancelButtonColor { get => (Color)GetValue(CancelButtonColorProperty); set => SetValue(CancelButtonColorProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public event EventHandler SearchButtonPressed;
        public void OnSearchButtonPressed()
        {
            var cmd = SearchCommand;
            var p = SearchCommandParameter ?? Text;
            if (cmd != null && cmd.CanExecute(p)) cmd.Execute(p);
            SearchButtonPressed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value) { Value = value; }
        public bool Value { get; }
    }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create("IsToggled", typeof(bool), typeof(Switch), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new ToggledEventArgs((bool)n)));
        public static readonly BindableProperty OnColorProperty = BindableProperty.Create("OnColor", typeof(Color), typeof(Switch), Color.Default);
        public static readonly BindableProperty ThumbColorProperty = BindableProperty.Create("ThumbColor", typeof(Color), typeof(Switch), Color.Default);
        public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }
        public Color OnColor { get => (Color)GetValue(OnColorProperty); set => SetValue(OnColorProperty, value); }
        public Color ThumbColor { get => (Color)GetValue(ThumbColorProperty); set => SetValue(ThumbColorProperty, value); }
        public event EventHandler<ToggledEventArgs> Toggled;
    }



    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(double oldValue, double newValue) { OldValue = oldValue; NewValue = newValue; }
        public double OldValue { get; }
        public double NewValue { get; }
    }

    public class Slider : View
    {
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create("Minimum", typeof(double), typeof(Slider), 0.0,
            propertyChanged: (b, o, n) => { var s = (Slider)b; if (s.Value < (double)n) s.Value = (double)n; });
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create("Maximum", typeof(double), typeof(Slider), 1.0,
            propertyChanged: (b, o, n) => { var s = (Slider)b; if (s.Value > (double)n) s.Value = (double)n; });
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(double), typeof(Slider), 0.0, BindingMode.TwoWay,
            coerceValue: (b, v) => { var s = (Slider)b; return Math.Min(Math.Max((double)v, s.Minimum), s.Maximum); },
            propertyChanged: (b, o, n) => ((Slider)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs((double)o, (double)n)));
        public static readonly BindableProperty ThumbColorProperty = BindableProperty.Create("ThumbColor", typeof(Color), typeof(Slider), Color.Default);
        public static readonly BindableProperty MinimumTrackColorProperty = BindableProperty.Create("MinimumTrackColor", typeof(Color), typeof(Slider), Color.Default);
        public static readonly BindableProperty MaximumTrackColorProperty = BindableProperty.Create("MaximumTrackColor", typeof(Color), typeof(Slider), Color.Default);
        public static readonly BindableProperty ThumbImageSourceProperty = BindableProperty.Create("ThumbImageSource", typeof(ImageSource), typeof(Slider), null);
        public Slider() { }
        public Slider(double min, double max, double val) { Maximum = max; Minimum = min; Value = val; }
        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public Color ThumbColor { get => (Color)GetValue(ThumbColorProperty); set => SetValue(ThumbColorProperty, value); }
        public Color MinimumTrackColor { get => (Color)GetValue(MinimumTrackColorProperty); set => SetValue(MinimumTrackColorProperty, value); }
        public Color MaximumTrackColor { get => (Color)GetValue(MaximumTrackColorProperty); set => SetValue(MaximumTrackColorProperty, value); }
        public ImageSource ThumbImageSource { get => (ImageSource)GetValue(ThumbImageSourceProperty); set => SetValue(ThumbImageSourceProperty, value); }
        public event EventHandler<ValueChangedEventArgs> ValueChanged;
        public event EventHandler DragStarted;
        public event EventHandler DragCompleted;
        public void SendDragStarted() => DragStarted?.Invoke(this, EventArgs.Empty);
        public void SendDragCompleted() => DragCompleted?.Invoke(this, EventArgs.Empty);
    }

    public class Stepper : View
    {
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create("Minimum", typeof(double), typeof(Stepper), 0.0);
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create("Maximum", typeof(double), typeof(Stepper), 100.0);
        public static readonly BindableProperty IncrementProperty = BindableProperty.Create("Increment", typeof(double), typeof(Stepper), 1.0);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(double), typeof(Stepper), 0.0, BindingMode.TwoWay,
            coerceValue: (b, v) => { var s = (Stepper)b; return Math.Min(Math.Max((double)v, s.Minimum), s.Maximum); },
            propertyChanged: (b, o, n) => ((Stepper)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs((double)o, (double)n)));
        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double Increment { get => (double)GetValue(IncrementProperty); set => SetValue(IncrementProperty, value); }
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public event EventHandler<ValueChangedEventArgs> ValueChanged;
    }

    public class Picker : View
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(Picker), null);
        public static readonly BindableProperty TitleColorProperty = BindableProperty.Create("TitleColor", typeof(Color), typeof(Picker), Color.Default);
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create("SelectedIndex", typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).IndexChanged());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(object), typeof(Picker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).ItemChanged(n));
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IList), typeof(Picker), null,
            propertyChanged: (b, o, n) => ((Picker)b).SourceChanged((IList)o, (IList)n));
        public static readonly BindableProperty TextColorProperty = FontElement.TextColorProperty;
        public static readonly BindableProperty FontSizeProperty = FontElement.FontSizeProperty;
        public static readonly BindableProperty FontFamilyProperty = FontElement.FontFamilyProperty;
        public static readonly BindableProperty FontAttributesProperty = FontElement.FontAttributesProperty;
        public static readonly BindableProperty HorizontalTextAlignmentProperty = FontElement.HorizontalTextAlignmentProperty;
        public static readonly BindableProperty VerticalTextAlignmentProperty = FontElement.VerticalTextAlignmentProperty;
        public static readonly BindableProperty CharacterSpacingProperty = FontElement.CharacterSpacingProperty;

        readonly ObservableCollection<string> _items = new ObservableCollection<string>();
        BindingBase _display;

        public Picker()
        {
            _items.CollectionChanged += (s, e) => { if (ItemsSource == null) ClampIndex(); };
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Color TitleColor { get => (Color)GetValue(TitleColorProperty); set => SetValue(TitleColorProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public IList<string> Items => _items;
        public BindingBase ItemDisplayBinding { get => _display; set { _display = value; SourceChanged(null, ItemsSource); } }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public event EventHandler SelectedIndexChanged;

        void SourceChanged(IList o, IList n)
        {
            if (o is INotifyCollectionChanged oc) oc.CollectionChanged -= SourceCollectionChanged;
            if (n is INotifyCollectionChanged nc) nc.CollectionChanged += SourceCollectionChanged;
            RebuildItems();
        }

        void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => RebuildItems();

        void RebuildItems()
        {
            var src = ItemsSource;
            if (src == null) return;
            _items.Clear();
            foreach (var item in src) _items.Add(DisplayOf(item));
            ClampIndex();
        }

        internal string DisplayOf(object item)
        {
            if (_display is Binding b && item != null && BindingExpression.TryGet(item, b.Path, out var v)) return v?.ToString();
            return item?.ToString();
        }

        void ClampIndex()
        {
            int count = ItemsSource?.Count ?? _items.Count;
            if (SelectedIndex >= count) SelectedIndex = count - 1;
            else if (ItemsSource != null && SelectedIndex >= 0) SetValueCore(SelectedItemProperty, ItemsSource[SelectedIndex], false);
        }

        void IndexChanged()
        {
            int i = SelectedIndex;
            object item = null;
            if (ItemsSource != null) { if (i >= 0 && i < ItemsSource.Count) item = ItemsSource[i]; }
            else if (i >= 0 && i < _items.Count) item = _items[i];
            SetValueCore(SelectedItemProperty, item, false);
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        void ItemChanged(object item)
        {
            int i = ItemsSource != null ? ItemsSource.IndexOf(item) : _items.IndexOf(item as string);
            if (i != SelectedIndex) SelectedIndex = i;
        }
    }




    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create("IsRunning", typeof(bool), typeof(ActivityIndicator), false);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create("Color", typeof(Color), typeof(ActivityIndicator), Color.Default);
        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    }

    public class ProgressBar : View
    {
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create("Progress", typeof(double), typeof(ProgressBar), 0.0,
            coerceValue: (b, v) => Math.Min(Math.Max((double)v, 0), 1));
        public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create("ProgressColor", typeof(Color), typeof(ProgressBar), Color.Default);
        public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }
        public Color ProgressColor { get => (Color)GetValue(ProgressColorProperty); set => SetValue(ProgressColorProperty, value); }
        public Task<bool> ProgressTo(double value, uint length, Easing easing) { Progress = value; return Task.FromResult(true); }
    }


    public class RefreshView : ContentView
    {
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create("IsRefreshing", typeof(bool), typeof(RefreshView), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => { if ((bool)n) ((RefreshView)b).SendRefreshing(); });
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(RefreshView), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(RefreshView), null);
        public static readonly BindableProperty RefreshColorProperty = BindableProperty.Create("RefreshColor", typeof(Color), typeof(RefreshView), Color.Default);
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Color RefreshColor { get => (Color)GetValue(RefreshColorProperty); set => SetValue(RefreshColorProperty, value); }
        public event EventHandler Refreshing;
        void SendRefreshing()
        {
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
            Refreshing?.Invoke(this, EventArgs.Empty);
        }
    }

    // ---- WebView ----
    public enum WebNavigationEvent { Back = 1, Forward, NewPage, Refresh }
    public enum WebNavigationResult { Success = 1, Cancel, Timeout, Failure }

    public class WebNavigationEventArgs : EventArgs
    {
        protected WebNavigationEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url) { NavigationEvent = navigationEvent; Source = source; Url = url; }
        public WebNavigationEvent NavigationEvent { get; }
        public WebViewSource Source { get; }
        public string Url { get; }
    }

    public class WebNavigatingEventArgs : WebNavigationEventArgs
    {
        public WebNavigatingEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url) : base(navigationEvent, source, url) { }
        public bool Cancel { get; set; }
    }

    public class WebNavigatedEventArgs : WebNavigationEventArgs
    {
        public WebNavigatedEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url, WebNavigationResult result) : base(navigationEvent, source, url) { Result = result; }
        public WebNavigationResult Result { get; }
    }

    public abstract class WebViewSource : BindableObject
    {
        public static implicit operator WebViewSource(Uri url) => new UrlWebViewSource { Url = url?.AbsoluteUri };
        public static implicit operator WebViewSource(string url) => new UrlWebViewSource { Url = url };
    }

    public class UrlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty UrlProperty = BindableProperty.Create("Url", typeof(string), typeof(UrlWebViewSource), null);
        public string Url { get => (string)GetValue(UrlProperty); set => SetValue(UrlProperty, value); }
        public override string ToString() => Url;
    }


    public class WebView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(WebViewSource), typeof(WebView), null,
            propertyChanged: (b, o, n) => ((WebView)b).Navigate((WebViewSource)n, WebNavigationEvent.NewPage));
        public static readonly BindableProperty CanGoBackProperty = BindableProperty.Create("CanGoBack", typeof(bool), typeof(WebView), false);
        public static readonly BindableProperty CanGoForwardProperty = BindableProperty.Create("CanGoForward", typeof(bool), typeof(WebView), false);
        readonly List<WebViewSource> _history = new List<WebViewSource>();

        public WebViewSource Source { get => (WebViewSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public bool CanGoBack => (bool)GetValue(CanGoBackProperty);
        public bool CanGoForward => (bool)GetValue(CanGoForwardProperty);
        public event EventHandler<WebNavigatingEventArgs> Navigating;
        public event EventHandler<WebNavigatedEventArgs> Navigated;

        // the device has no browser: navigation is reported as done
        void Navigate(WebViewSource source, WebNavigationEvent kind)
        {
            if (source == null) return;
            var url = (source as UrlWebViewSource)?.Url;
            var args = new WebNavigatingEventArgs(kind, source, url);
            Navigating?.Invoke(this, args);
            if (args.Cancel) { Navigated?.Invoke(this, new WebNavigatedEventArgs(kind, source, url, WebNavigationResult.Cancel)); return; }
            if (kind == WebNavigationEvent.NewPage) _history.Add(source);
            SetValueCore(CanGoBackProperty, _history.Count > 1, false);
            PageTitle = LoadTitle(url);
            Navigated?.Invoke(this, new WebNavigatedEventArgs(kind, source, url, WebNavigationResult.Success));
        }

        // the <title> of the page at an http(s) address, fetched as a browser would (the device shows it), else null
        internal string PageTitle;
        static string LoadTitle(string url)
        {
            if (url == null || !(url.StartsWith("http://") || url.StartsWith("https://"))) return null;
            try
            {
                using (var client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    var html = client.GetStringAsync(url).GetAwaiter().GetResult();
                    var m = System.Text.RegularExpressions.Regex.Match(html, "<title[^>]*>(.*?)</title>", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    return m.Success ? System.Net.WebUtility.HtmlDecode(m.Groups[1].Value.Trim()) : null;
                }
            }
            catch (Exception) { return null; }
        }

        public void GoBack()
        {
            if (_history.Count < 2) return;
            _history.RemoveAt(_history.Count - 1);
            Navigate(_history[_history.Count - 1], WebNavigationEvent.Back);
        }
        public void GoForward() { }
        public void Reload() => Navigate(Source, WebNavigationEvent.Refresh);
        public void Eval(string script) { }
        public IPlatformElementConfiguration<T, WebView> On<T>() where T : IConfigPlatform => new PlatformConfig<T, WebView>(this);
        public Task<string> EvaluateJavaScriptAsync(string script) => Task.FromResult<string>(null);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}
