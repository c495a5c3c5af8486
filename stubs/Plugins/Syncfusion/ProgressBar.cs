// Stand-in for Syncfusion.XForms.ProgressBar: progress bars are plain views holding their progress (0-100); the device shows it.
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Syncfusion.XForms.ProgressBar
{
    public abstract class ProgressBarBase : View, IScreenText
    {
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(ProgressBarBase), 0d);
        public static readonly BindableProperty TrackColorProperty = BindableProperty.Create(nameof(TrackColor), typeof(Color), typeof(ProgressBarBase), Color.Default);
        public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(ProgressBarBase), Color.Default);

        public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }
        public Color TrackColor { get => (Color)GetValue(TrackColorProperty); set => SetValue(TrackColorProperty, value); }
        public Color ProgressColor { get => (Color)GetValue(ProgressColorProperty); set => SetValue(ProgressColorProperty, value); }

        string IScreenText.ScreenText => Progress.ToString("0.##", CultureInfo.InvariantCulture) + "%";
    }

    public class SfCircularProgressBar : ProgressBarBase
    {
        public static readonly BindableProperty IndicatorOuterRadiusProperty = BindableProperty.Create(nameof(IndicatorOuterRadius), typeof(double), typeof(SfCircularProgressBar), 1d);
        public double IndicatorOuterRadius { get => (double)GetValue(IndicatorOuterRadiusProperty); set => SetValue(IndicatorOuterRadiusProperty, value); }
    }
}
