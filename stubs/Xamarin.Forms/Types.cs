// Stand-in for Xamarin.Forms' value types, enums and converters (Color, Thickness, GridLength, LayoutOptions, ...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    public struct Color : IEquatable<Color>
    {
        readonly bool _set;
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public Color(double r, double g, double b, double a) { R = Clamp(r); G = Clamp(g); B = Clamp(b); A = Clamp(a); _set = true; }
        public Color(double r, double g, double b) : this(r, g, b, 1) { }
        public Color(double value) : this(value, value, value, 1) { }
        static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

        public static Color Default => default;
        public bool IsDefault => !_set;

        public double Luminosity { get { double max = Math.Max(R, Math.Max(G, B)), min = Math.Min(R, Math.Min(G, B)); return (max + min) / 2; } }
        public double Hue
        {
            get
            {
                double max = Math.Max(R, Math.Max(G, B)), min = Math.Min(R, Math.Min(G, B)), d = max - min;
                if (d == 0) return 0;
                double h = max == R ? (G - B) / d + (G < B ? 6 : 0) : max == G ? (B - R) / d + 2 : (R - G) / d + 4;
                return h / 6;
            }
        }
        public double Saturation
        {
            get
            {
                double max = Math.Max(R, Math.Max(G, B)), min = Math.Min(R, Math.Min(G, B)), l = (max + min) / 2;
                if (max == min) return 0;
                return l > 0.5 ? (max - min) / (2 - max - min) : (max - min) / (max + min);
            }
        }

        public Color MultiplyAlpha(double alpha) => new Color(R, G, B, A * alpha);
        public Color WithAlpha(double alpha) => new Color(R, G, B, alpha);
        public Color AddLuminosity(double delta) => FromHsla(Hue, Saturation, Luminosity + delta, A);
        public Color WithLuminosity(double l) => FromHsla(Hue, Saturation, l, A);
        public Color WithHue(double h) => FromHsla(h, Saturation, Luminosity, A);
        public Color WithSaturation(double s) => FromHsla(Hue, s, Luminosity, A);

        public static Color FromRgb(double r, double g, double b) => new Color(r, g, b);
        public static Color FromRgb(int r, int g, int b) => new Color(r / 255.0, g / 255.0, b / 255.0);
        public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
        public static Color FromUint(uint argb) => FromRgba((int)(argb >> 16 & 0xff), (int)(argb >> 8 & 0xff), (int)(argb & 0xff), (int)(argb >> 24 & 0xff));

        public static Color FromHsla(double h, double s, double l, double a = 1)
        {
            h = Clamp(h); s = Clamp(s); l = Clamp(l);
            if (s == 0) return new Color(l, l, l, a);
            double q = l < 0.5 ? l * (1 + s) : l + s - l * s, p = 2 * l - q;
            return new Color(Hue2(p, q, h + 1 / 3.0), Hue2(p, q, h), Hue2(p, q, h - 1 / 3.0), a);
        }
        static double Hue2(double p, double q, double t)
        {
            if (t < 0) t += 1; if (t > 1) t -= 1;
            if (t < 1 / 6.0) return p + (q - p) * 6 * t;
            if (t < 0.5) return q;
            if (t < 2 / 3.0) return p + (q - p) * (2 / 3.0 - t) * 6;
            return p;
        }

        // #rgb, #argb, #rrggbb, #aarrggbb
        public static Color FromHex(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex)) return Default;
            hex = hex.Trim().TrimStart('#');
            int V(int i, int n) => int.Parse(n == 1 ? new string(hex[i], 2) : hex.Substring(i, 2), NumberStyles.HexNumber);
            switch (hex.Length)
            {
                case 3: return FromRgb(V(0, 1), V(1, 1), V(2, 1));
                case 4: return FromRgba(V(1, 1), V(2, 1), V(3, 1), V(0, 1));
                case 6: return FromRgb(V(0, 2), V(2, 2), V(4, 2));
                case 8: return FromRgba(V(2, 2), V(4, 2), V(6, 2), V(0, 2));
                default: return Default;
            }
        }

        public string ToHex() => "#" + ((int)Math.Round(A * 255)).ToString("X2") + ((int)Math.Round(R * 255)).ToString("X2")
            + ((int)Math.Round(G * 255)).ToString("X2") + ((int)Math.Round(B * 255)).ToString("X2");

        public static Color Parse(string value)
        {
            value = value?.Trim();
            if (string.IsNullOrEmpty(value)) return Default;
            if (value.StartsWith("#")) return FromHex(value);
            if (value.StartsWith("Color.")) value = value.Substring(6);
            if (string.Equals(value, "Default", StringComparison.OrdinalIgnoreCase)) return Default;
            if (string.Equals(value, "Transparent", StringComparison.OrdinalIgnoreCase)) return Transparent;
            var f = typeof(Color).GetProperty(value, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f != null && f.PropertyType == typeof(Color)) return (Color)f.GetValue(null);
            var known = System.Drawing.Color.FromName(value);
            if (known.IsKnownColor) return FromRgba(known.R, known.G, known.B, known.A);
            throw new FormatException("Cannot convert \"" + value + "\" into Color");
        }

        public static implicit operator System.Drawing.Color(Color c) => System.Drawing.Color.FromArgb((int)(c.A * 255), (int)(c.R * 255), (int)(c.G * 255), (int)(c.B * 255));
        public static implicit operator Color(System.Drawing.Color c) => FromRgba(c.R, c.G, c.B, c.A);

        public bool Equals(Color o) => _set == o._set && R == o.R && G == o.G && B == o.B && A == o.A;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => (R, G, B, A, _set).GetHashCode();
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override string ToString() => IsDefault ? "Default" : ToHex();

        public static Color Transparent => FromRgba(255, 255, 255, 0);
        public static Color Accent => FromRgb(0x33, 0x99, 0xFF);
        public static Color Black => FromRgb(0, 0, 0);
        public static Color White => FromRgb(255, 255, 255);
        public static Color Red => FromRgb(255, 0, 0);
        public static Color Green => FromRgb(0, 128, 0);
        public static Color Blue => FromRgb(0, 0, 255);
        public static Color Gray => FromRgb(128, 128, 128);
        public static Color DarkGray => FromRgb(169, 169, 169);
        public static Color LightGray => FromRgb(211, 211, 211);
        public static Color Pink => FromRgb(255, 192, 203);
        public static Color Yellow => FromRgb(255, 255, 0);
        public static Color Orange => FromRgb(255, 165, 0);
        public static Color Silver => FromRgb(192, 192, 192);
    }

    public class ColorTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => Color.Parse(value);
    }

    public struct Thickness : IEquatable<Thickness>
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double HorizontalThickness => Left + Right;
        public double VerticalThickness => Top + Bottom;
        public bool IsEmpty => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;
        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
        public static Thickness Parse(string s)
        {
            var p = s.Split(',');
            double D(int i) => double.Parse(p[i].Trim(), CultureInfo.InvariantCulture);
            switch (p.Length)
            {
                case 1: return new Thickness(D(0));
                case 2: return new Thickness(D(0), D(1));
                case 4: return new Thickness(D(0), D(1), D(2), D(3));
                default: throw new FormatException("Cannot convert \"" + s + "\" into Thickness");
            }
        }
        public bool Equals(Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
        public override bool Equals(object obj) => obj is Thickness t && Equals(t);
        public override int GetHashCode() => (Left, Top, Right, Bottom).GetHashCode();
        public static bool operator ==(Thickness a, Thickness b) => a.Equals(b);
        public static bool operator !=(Thickness a, Thickness b) => !a.Equals(b);
    }

    public class ThicknessTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => Thickness.Parse(value);
    }

    public struct CornerRadius
    {
        public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
        public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight) { TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight; }
        public double TopLeft { get; }
        public double TopRight { get; }
        public double BottomLeft { get; }
        public double BottomRight { get; }
        public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public bool IsAbsolute => GridUnitType == GridUnitType.Absolute;
        public bool IsAuto => GridUnitType == GridUnitType.Auto;
        public bool IsStar => GridUnitType == GridUnitType.Star;
        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
        public static GridLength Parse(string s)
        {
            s = s.Trim();
            if (string.Equals(s, "auto", StringComparison.OrdinalIgnoreCase)) return Auto;
            if (s == "*") return Star;
            if (s.EndsWith("*")) return new GridLength(double.Parse(s.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
            return new GridLength(double.Parse(s, CultureInfo.InvariantCulture));
        }
        public override string ToString() => IsAuto ? "Auto" : IsStar ? Value + "*" : Value.ToString(CultureInfo.InvariantCulture);
    }

    public class GridLengthTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => GridLength.Parse(value);
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
        public static LayoutOptions Parse(string s)
        {
            var f = typeof(LayoutOptions).GetField(s.Trim().Replace("LayoutOptions.", ""), BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (f == null) throw new FormatException("Cannot convert \"" + s + "\" into LayoutOptions");
            return (LayoutOptions)f.GetValue(null);
        }
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public static Point Zero => new Point();
        public double Distance(Point other) => Math.Sqrt(Math.Pow(X - other.X, 2) + Math.Pow(Y - other.Y, 2));
    }

    public struct Size
    {
        public Size(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
        public static readonly Size Zero = new Size();
    }

    public struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public Rectangle(Point loc, Size sz) : this(loc.X, loc.Y, sz.Width, sz.Height) { }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double Left => X;
        public double Top => Y;
        public double Right => X + Width;
        public double Bottom => Y + Height;
        public Point Location => new Point(X, Y);
        public Size Size => new Size(Width, Height);
        public static Rectangle Zero => new Rectangle();
        public bool Contains(Point p) => p.X >= X && p.X <= Right && p.Y >= Y && p.Y <= Bottom;
        public static Rectangle Parse(string s)
        {
            var p = s.Split(',');
            double D(int i) => p[i].Trim() == "AutoSize" ? -1 : double.Parse(p[i].Trim(), CultureInfo.InvariantCulture);
            return p.Length == 2 ? new Rectangle(D(0), D(1), -1, -1) : new Rectangle(D(0), D(1), D(2), D(3));
        }
    }

    public struct SizeRequest
    {
        public SizeRequest(Size request, Size minimum) { Request = request; Minimum = minimum; }
        public SizeRequest(Size request) : this(request, request) { }
        public Size Request { get; set; }
        public Size Minimum { get; set; }
    }

    [Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    [Flags] public enum TextDecorations { None = 0, Underline = 1, Strikethrough = 2 }
    public enum TextAlignment { Start, Center, End }
    public enum TextTransform { None, Default, Lowercase, Uppercase }
    public enum TextType { Text, Html }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum FlowDirection { MatchParent, LeftToRight, RightToLeft }
    public enum StackOrientation { Vertical, Horizontal }
    public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }
    public enum ScrollToPosition { MakeVisible, Start, Center, End }
    public enum ScrollBarVisibility { Default, Always, Never }
    public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum SeparatorVisibility { Default, None }
    public enum ListViewCachingStrategy { RetainElement, RecycleElement, RecycleElementAndDataTemplate }
    public enum ListViewSelectionMode { None, Single }
    public enum SelectionMode { None, Single, Multiple }
    public enum ToolbarItemOrder { Default, Primary, Secondary }
    public enum EditorAutoSizeOption { Disabled, TextChanges }
    public enum OSAppTheme { Unspecified, Light, Dark }
    [Flags] public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = -1 }
    public enum FlexAlignSelf { Auto, Stretch, Center, Start, End }
    public enum FlexDirection { Row, RowReverse, Column, ColumnReverse }
    public enum FlexWrap { NoWrap, Wrap, Reverse }
    public enum FlexJustify { Start = 1, Center, End, SpaceBetween, SpaceAround, SpaceEvenly }
    public enum FlexAlignItems { Stretch, Center, Start, End }
    public enum FlexAlignContent { Stretch, Center, Start, End, SpaceBetween, SpaceAround, SpaceEvenly }

    public class Keyboard
    {
        readonly string _name;
        Keyboard(string name) { _name = name; }
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Plain { get; } = new Keyboard("Plain");
        public static Keyboard Chat { get; } = new Keyboard("Chat");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Numeric { get; } = new Keyboard("Numeric");
        public static Keyboard Telephone { get; } = new Keyboard("Telephone");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public static Keyboard Url { get; } = new Keyboard("Url");
        public static Keyboard Parse(string s) => (Keyboard)typeof(Keyboard).GetProperty(s.Trim().Replace("Keyboard.", ""), BindingFlags.Public | BindingFlags.Static).GetValue(null);
        public override string ToString() => _name;
    }

    public class FontSizeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
            if (Enum.TryParse<NamedSize>(value.Trim().Replace("NamedSize.", ""), true, out var ns)) return Device.GetNamedSize(ns, typeof(Label));
            throw new FormatException("Cannot convert \"" + value + "\" into font size");
        }
    }

    public class FlowDirectionConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => Enum.Parse(typeof(FlowDirection), value.Trim().Replace("FlowDirection.", ""), true);
    }

    public class TextAlignmentConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var v = value.Trim().Replace("TextAlignment.", "");
            if (v.Equals("Left", StringComparison.OrdinalIgnoreCase)) return TextAlignment.Start;
            if (v.Equals("Right", StringComparison.OrdinalIgnoreCase)) return TextAlignment.End;
            return Enum.Parse(typeof(TextAlignment), v, true);
        }
    }

    public class BoundsTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => Rectangle.Parse(value);
    }

    public abstract class TypeConverter
    {
        public virtual bool CanConvertFrom(Type sourceType) => sourceType == typeof(string);
        public virtual object ConvertFromInvariantString(string value) => value;
    }

    public class FlexAlignSelfTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => TypeConversion.FromString(value, typeof(FlexAlignSelf));
    }

    public class FontAttributesConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => TypeConversion.FromString(value, typeof(FontAttributes));
    }

    public class TextDecorationConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => TypeConversion.FromString(value, typeof(TextDecorations));
    }

    public class PointTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var p = value.Split(',');
            return new Point(double.Parse(p[0], CultureInfo.InvariantCulture), double.Parse(p[1], CultureInfo.InvariantCulture));
        }
    }

    // Converts values assigned to bindable properties or set from XAML text.
    internal static class TypeConversion
    {
        static readonly HashSet<string> _warned = new HashSet<string>();

        // a problem the platform would only log: written once to the error stream
        public static void WarnOnce(string message)
        {
            lock (_warned) if (!_warned.Add(message)) return;
            Console.Error.WriteLine(message);
        }

        public static object To(object value, Type type)
        {
            if (value == null || type == null || type == typeof(object) || type.IsInstanceOfType(value)) return value;
            var under = Nullable.GetUnderlyingType(type);
            if (under != null) type = under;
            if (type.IsInstanceOfType(value)) return value;
            if (value is string s) return FromString(s, type);
            if (type == typeof(string)) return System.Convert.ToString(value, CultureInfo.CurrentCulture);
            if (type.IsEnum)
            {
                if (value is IConvertible) return Enum.ToObject(type, value);
            }
            if (type == typeof(ImageSource) && value is Uri uri) return ImageSource.FromUri(uri);
            if (type == typeof(Thickness) && value is IConvertible) return new Thickness(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
            if (type == typeof(GridLength) && value is IConvertible) return new GridLength(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
            if (type == typeof(CornerRadius) && value is IConvertible) return new CornerRadius(System.Convert.ToDouble(value, CultureInfo.InvariantCulture));
            var op = FindImplicit(value.GetType(), type);
            if (op != null) return op.Invoke(null, new[] { value });
            if (type.IsPrimitive || type == typeof(decimal))
            {
                try { return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture); } catch { }
            }
            return value;
        }

        static MethodInfo FindImplicit(Type from, Type to)
        {
            foreach (var t in new[] { to, from })
                foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    if (m.Name == "op_Implicit" && m.ReturnType == to && m.GetParameters()[0].ParameterType.IsAssignableFrom(from)) return m;
            return null;
        }

        public static object FromString(string s, Type type)
        {
            var under = Nullable.GetUnderlyingType(type);
            if (under != null) { if (s == "") return null; type = under; }
            if (type == typeof(string) || type == typeof(object)) return s;
            if (type.IsEnum)
            {
                var v = s.Trim();
                if (v.StartsWith(type.Name + ".")) v = v.Substring(type.Name.Length + 1);
                if (type == typeof(TextAlignment)) return new TextAlignmentConverter().ConvertFromInvariantString(v);
                return Enum.Parse(type, v.Replace("|", ","), true);
            }
            if (type == typeof(double))
            {
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
                return new FontSizeConverter().ConvertFromInvariantString(s);
            }
            if (type == typeof(bool)) return bool.Parse(s.Trim());
            if (type == typeof(Color)) return Color.Parse(s);
            if (type == typeof(Thickness)) return Thickness.Parse(s);
            if (type == typeof(GridLength)) return GridLength.Parse(s);
            if (type == typeof(LayoutOptions)) return LayoutOptions.Parse(s);
            if (type == typeof(Rectangle)) return Rectangle.Parse(s);
            if (type == typeof(Keyboard)) return Keyboard.Parse(s);
            if (type == typeof(ImageSource)) return ImageSource.FromString(s);
            if (type == typeof(Type)) return Xaml.XamlLoader.ResolveTypeName(s, null);
            if (type == typeof(Uri)) return new Uri(s, UriKind.RelativeOrAbsolute);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(CornerRadius))
            {
                var p = s.Split(',');
                double D(int i) => double.Parse(p[i], CultureInfo.InvariantCulture);
                return p.Length == 4 ? new CornerRadius(D(0), D(1), D(2), D(3)) : new CornerRadius(D(0));
            }
            if (type == typeof(FormattedString)) return (FormattedString)s;
            if (type.IsAssignableFrom(typeof(List<string>))) return s.Split(',').Select(x => x.Trim()).ToList();
            if (type == typeof(Brush) || type == typeof(SolidColorBrush)) return new SolidColorBrush(Color.Parse(s));
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            return s;
        }
    }
}
