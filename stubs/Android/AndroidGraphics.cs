// Stand-in for Android.Graphics and Android.Graphics.Drawables of Mono.Android: colours, typefaces, colour filters
// and drawables holding what is set on them (nothing is drawn).
using System;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(byte r, byte g, byte b, byte a = 255) { argb = (a << 24) | (r << 16) | (g << 8) | b; }
        public Color(int r, int g, int b, int a = 255) : this((byte)r, (byte)g, (byte)b, (byte)a) { }

        public byte A => (byte)((argb >> 24) & 0xff);
        public byte R => (byte)((argb >> 16) & 0xff);
        public byte G => (byte)((argb >> 8) & 0xff);
        public byte B => (byte)(argb & 0xff);
        public int ToArgb() => argb;

        public static Color Argb(int a, int r, int g, int b) => new Color(r, g, b, a);
        public static Color ParseColor(string hex)
        {
            var h = hex.TrimStart('#');
            var v = Convert.ToUInt32(h, 16);
            if (h.Length == 6) v |= 0xff000000;
            return new Color(unchecked((int)v));
        }

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xff000000));
        public static Color White => new Color(unchecked((int)0xffffffff));
        public static Color Gray => new Color(unchecked((int)0xff888888));

        public static implicit operator int(Color c) => c.argb;
        public bool Equals(Color other) => argb == other.argb;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => argb;
        public static bool operator ==(Color a, Color b) => a.argb == b.argb;
        public static bool operator !=(Color a, Color b) => a.argb != b.argb;
        public override string ToString() => "#" + ((uint)argb).ToString("X8");
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public class Typeface : Java.Lang.Object
    {
        public static readonly Typeface Default = new Typeface();
        public static readonly Typeface DefaultBold = new Typeface();
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode { Clear = 0, Src = 1, SrcAtop = 9, Multiply = 13, Screen = 15, SrcIn = 5 }
    }

    public enum BlendMode { Clear = 0, Src = 1, SrcAtop = 9, Modulate = 14, Multiply = 24, Screen = 15 }

    public class ColorFilter : Java.Lang.Object { }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
        public Color Color { get; }
        public PorterDuff.Mode Mode { get; }
    }

    public class BlendModeColorFilter : ColorFilter
    {
        public BlendModeColorFilter(Color color, BlendMode mode) { Color = color; Mode = mode; }
        public Color Color { get; }
        public BlendMode Mode { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public ColorFilter ColorFilter { get; private set; }
        public int ResourceId { get; internal set; }
        public void SetColorFilter(ColorFilter filter) => ColorFilter = filter;
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; }
    }
}
