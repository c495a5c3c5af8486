// Stand-in for Syncfusion.SfGauge.XForms: a circular gauge is a plain view holding its headers and scales, a scale holds its
// pointers; each is an element of the tree (bindings and names reach them) keeping its values as bindable properties.
// Nothing is drawn: the device shows the headers' texts, a scale's labels and each pointer's value.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Syncfusion.SfGauge.XForms
{
    public class SfCircularGauge : View
    {
        public SfCircularGauge()
        {
            Headers.CollectionChanged += (s, e) => Own(e);
            Scales.CollectionChanged += (s, e) => Own(e);
        }

        void Own(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null) foreach (Element x in e.OldItems) RemoveLogicalChild(x);
            if (e.NewItems != null) foreach (Element x in e.NewItems) AddLogicalChild(x);
        }

        public ObservableCollection<Header> Headers { get; } = new ObservableCollection<Header>();
        public ObservableCollection<Scale> Scales { get; } = new ObservableCollection<Scale>();
    }

    public class Header : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Header), null);
        public static readonly BindableProperty TextSizeProperty = BindableProperty.Create(nameof(TextSize), typeof(double), typeof(Header), 12d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Header), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Header), FontAttributes.None);
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(Point), typeof(Header), new Point(0.5, 0.5));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public double TextSize { get => (double)GetValue(TextSizeProperty); set => SetValue(TextSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public Point Position { get => (Point)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
    }

    public class LabelCreatedEventArgs : System.EventArgs
    {
        public string LabelContent { get; set; }
    }

    public class Scale : Element, IScreenText
    {
        public static readonly BindableProperty StartValueProperty = BindableProperty.Create(nameof(StartValue), typeof(double), typeof(Scale), 0d);
        public static readonly BindableProperty EndValueProperty = BindableProperty.Create(nameof(EndValue), typeof(double), typeof(Scale), 100d);
        public static readonly BindableProperty IntervalProperty = BindableProperty.Create(nameof(Interval), typeof(double), typeof(Scale), 10d);
        public static readonly BindableProperty StartAngleProperty = BindableProperty.Create(nameof(StartAngle), typeof(double), typeof(Scale), 135d);
        public static readonly BindableProperty SweepAngleProperty = BindableProperty.Create(nameof(SweepAngle), typeof(double), typeof(Scale), 270d);
        public static readonly BindableProperty ShowTicksProperty = BindableProperty.Create(nameof(ShowTicks), typeof(bool), typeof(Scale), true);
        public static readonly BindableProperty ShowLabelsProperty = BindableProperty.Create(nameof(ShowLabels), typeof(bool), typeof(Scale), true);
        public static readonly BindableProperty ShowLastLabelProperty = BindableProperty.Create(nameof(ShowLastLabel), typeof(bool), typeof(Scale), true);
        public static readonly BindableProperty LabelOffsetProperty = BindableProperty.Create(nameof(LabelOffset), typeof(double), typeof(Scale), 0.6);
        public static readonly BindableProperty LabelColorProperty = BindableProperty.Create(nameof(LabelColor), typeof(Color), typeof(Scale), Color.Default);
        public static readonly BindableProperty MinorTicksPerIntervalProperty = BindableProperty.Create(nameof(MinorTicksPerInterval), typeof(int), typeof(Scale), 1);
        public static readonly BindableProperty ScaleStartOffsetProperty = BindableProperty.Create(nameof(ScaleStartOffset), typeof(double), typeof(Scale), 1d);
        public static readonly BindableProperty ScaleEndOffsetProperty = BindableProperty.Create(nameof(ScaleEndOffset), typeof(double), typeof(Scale), 0.9);
        public static readonly BindableProperty RimColorProperty = BindableProperty.Create(nameof(RimColor), typeof(Color), typeof(Scale), Color.Default);
        public static readonly BindableProperty RimThicknessProperty = BindableProperty.Create(nameof(RimThickness), typeof(double), typeof(Scale), 10d);
        public static readonly BindableProperty RadiusFactorProperty = BindableProperty.Create(nameof(RadiusFactor), typeof(double), typeof(Scale), 1d);
        public static readonly BindableProperty MajorTickSettingsProperty = BindableProperty.Create(nameof(MajorTickSettings), typeof(TickSettings), typeof(Scale), null);
        public static readonly BindableProperty MinorTickSettingsProperty = BindableProperty.Create(nameof(MinorTickSettings), typeof(TickSettings), typeof(Scale), null);

        public Scale()
        {
            Pointers.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null) foreach (Element x in e.OldItems) RemoveLogicalChild(x);
                if (e.NewItems != null) foreach (Element x in e.NewItems) AddLogicalChild(x);
            };
        }

        public ObservableCollection<Pointer> Pointers { get; } = new ObservableCollection<Pointer>();
        public event EventHandler<LabelCreatedEventArgs> LabelCreated;

        public double StartValue { get => (double)GetValue(StartValueProperty); set => SetValue(StartValueProperty, value); }
        public double EndValue { get => (double)GetValue(EndValueProperty); set => SetValue(EndValueProperty, value); }
        public double Interval { get => (double)GetValue(IntervalProperty); set => SetValue(IntervalProperty, value); }
        public double StartAngle { get => (double)GetValue(StartAngleProperty); set => SetValue(StartAngleProperty, value); }
        public double SweepAngle { get => (double)GetValue(SweepAngleProperty); set => SetValue(SweepAngleProperty, value); }
        public bool ShowTicks { get => (bool)GetValue(ShowTicksProperty); set => SetValue(ShowTicksProperty, value); }
        public bool ShowLabels { get => (bool)GetValue(ShowLabelsProperty); set => SetValue(ShowLabelsProperty, value); }
        public bool ShowLastLabel { get => (bool)GetValue(ShowLastLabelProperty); set => SetValue(ShowLastLabelProperty, value); }
        public double LabelOffset { get => (double)GetValue(LabelOffsetProperty); set => SetValue(LabelOffsetProperty, value); }
        public Color LabelColor { get => (Color)GetValue(LabelColorProperty); set => SetValue(LabelColorProperty, value); }
        public int MinorTicksPerInterval { get => (int)GetValue(MinorTicksPerIntervalProperty); set => SetValue(MinorTicksPerIntervalProperty, value); }
        public double ScaleStartOffset { get => (double)GetValue(ScaleStartOffsetProperty); set => SetValue(ScaleStartOffsetProperty, value); }
        public double ScaleEndOffset { get => (double)GetValue(ScaleEndOffsetProperty); set => SetValue(ScaleEndOffsetProperty, value); }
        public Color RimColor { get => (Color)GetValue(RimColorProperty); set => SetValue(RimColorProperty, value); }
        public double RimThickness { get => (double)GetValue(RimThicknessProperty); set => SetValue(RimThicknessProperty, value); }
        public double RadiusFactor { get => (double)GetValue(RadiusFactorProperty); set => SetValue(RadiusFactorProperty, value); }
        public TickSettings MajorTickSettings { get => (TickSettings)GetValue(MajorTickSettingsProperty); set => SetValue(MajorTickSettingsProperty, value); }
        public TickSettings MinorTickSettings { get => (TickSettings)GetValue(MinorTickSettingsProperty); set => SetValue(MinorTickSettingsProperty, value); }

        // the labels at each interval from StartValue to EndValue, as LabelCreated handlers made them
        public IReadOnlyList<string> Labels
        {
            get
            {
                var labels = new List<string>();
                if (!ShowLabels || Interval <= 0) return labels;
                for (double v = StartValue; ShowLastLabel ? v <= EndValue : v < EndValue; v += Interval)
                {
                    var args = new LabelCreatedEventArgs { LabelContent = v.ToString(CultureInfo.InvariantCulture) };
                    LabelCreated?.Invoke(this, args);
                    labels.Add(args.LabelContent);
                }
                return labels;
            }
        }

        string IScreenText.ScreenText => ShowLabels ? string.Join(" ", Labels) : null;
    }

    public class TickSettings : Element
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(TickSettings), Color.Default);
        public static readonly BindableProperty StartOffsetProperty = BindableProperty.Create(nameof(StartOffset), typeof(double), typeof(TickSettings), 0d);
        public static readonly BindableProperty EndOffsetProperty = BindableProperty.Create(nameof(EndOffset), typeof(double), typeof(TickSettings), 0d);
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(nameof(Thickness), typeof(double), typeof(TickSettings), 1d);

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public double StartOffset { get => (double)GetValue(StartOffsetProperty); set => SetValue(StartOffsetProperty, value); }
        public double EndOffset { get => (double)GetValue(EndOffsetProperty); set => SetValue(EndOffsetProperty, value); }
        public double Thickness { get => (double)GetValue(ThicknessProperty); set => SetValue(ThicknessProperty, value); }
    }

    public enum PointerType { Bar, Triangle }
    public enum MarkerShape { Rectangle, Circle, Triangle, InvertedTriangle, Diamond, Image }
    public enum RangeCap { None, Start, End, Both }

    public abstract class Pointer : Element, IScreenText
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(Pointer), 0d);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(Pointer), Color.Default);
        public static readonly BindableProperty EnableAnimationProperty = BindableProperty.Create(nameof(EnableAnimation), typeof(bool), typeof(Pointer), true);
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(nameof(Thickness), typeof(double), typeof(Pointer), 5d);
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(double), typeof(Pointer), 1d);

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public bool EnableAnimation { get => (bool)GetValue(EnableAnimationProperty); set => SetValue(EnableAnimationProperty, value); }
        public double Thickness { get => (double)GetValue(ThicknessProperty); set => SetValue(ThicknessProperty, value); }
        public double Offset { get => (double)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }

        string IScreenText.ScreenText => Value.ToString("0.##", CultureInfo.InvariantCulture);
    }

    public class NeedlePointer : Pointer
    {
        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(PointerType), typeof(NeedlePointer), PointerType.Bar);
        public static readonly BindableProperty LengthFactorProperty = BindableProperty.Create(nameof(LengthFactor), typeof(double), typeof(NeedlePointer), 0.8);
        public static readonly BindableProperty KnobRadiusProperty = BindableProperty.Create(nameof(KnobRadius), typeof(double), typeof(NeedlePointer), 10d);
        public static readonly BindableProperty KnobColorProperty = BindableProperty.Create(nameof(KnobColor), typeof(Color), typeof(NeedlePointer), Color.Default);
        public static readonly BindableProperty KnobStrokeWidthProperty = BindableProperty.Create(nameof(KnobStrokeWidth), typeof(double), typeof(NeedlePointer), 0d);
        public static readonly BindableProperty KnobStrokeColorProperty = BindableProperty.Create(nameof(KnobStrokeColor), typeof(Color), typeof(NeedlePointer), Color.Default);

        public PointerType Type { get => (PointerType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
        public double LengthFactor { get => (double)GetValue(LengthFactorProperty); set => SetValue(LengthFactorProperty, value); }
        public double KnobRadius { get => (double)GetValue(KnobRadiusProperty); set => SetValue(KnobRadiusProperty, value); }
        public Color KnobColor { get => (Color)GetValue(KnobColorProperty); set => SetValue(KnobColorProperty, value); }
        public double KnobStrokeWidth { get => (double)GetValue(KnobStrokeWidthProperty); set => SetValue(KnobStrokeWidthProperty, value); }
        public Color KnobStrokeColor { get => (Color)GetValue(KnobStrokeColorProperty); set => SetValue(KnobStrokeColorProperty, value); }
    }

    public class RangePointer : Pointer
    {
        public static readonly BindableProperty RangeCapProperty = BindableProperty.Create(nameof(RangeCap), typeof(RangeCap), typeof(RangePointer), RangeCap.None);
        public RangeCap RangeCap { get => (RangeCap)GetValue(RangeCapProperty); set => SetValue(RangeCapProperty, value); }
    }

    public class MarkerPointer : Pointer
    {
        public static readonly BindableProperty MarkerShapeProperty = BindableProperty.Create(nameof(MarkerShape), typeof(MarkerShape), typeof(MarkerPointer), MarkerShape.InvertedTriangle);
        public static readonly BindableProperty MarkerHeightProperty = BindableProperty.Create(nameof(MarkerHeight), typeof(double), typeof(MarkerPointer), 15d);
        public static readonly BindableProperty MarkerWidthProperty = BindableProperty.Create(nameof(MarkerWidth), typeof(double), typeof(MarkerPointer), 15d);

        public MarkerShape MarkerShape { get => (MarkerShape)GetValue(MarkerShapeProperty); set => SetValue(MarkerShapeProperty, value); }
        public double MarkerHeight { get => (double)GetValue(MarkerHeightProperty); set => SetValue(MarkerHeightProperty, value); }
        public double MarkerWidth { get => (double)GetValue(MarkerWidthProperty); set => SetValue(MarkerWidthProperty, value); }
    }

    // the gauge's theme resources (merged into the app's themes); nothing is drawn, so it holds none
    public class SfCircularGaugeStyles : ResourceDictionary { }
}
