// Stand-in for Xamarin.Essentials' device facing parts: geolocation and compass fed by the device (DeviceFeed, the device's
// `location`/`heading` commands), connectivity (always internet), main thread (posts to the device's MainLoop),
// device info and display as plain values, and the exceptions the app catches.
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Essentials
{
    // the device's sensors: what the `location LAT LON` and `heading DEGREES` commands give
    public static class DeviceFeed
    {
        internal static Location Location;
        internal static double? Heading;

        public static void SetLocation(double latitude, double longitude)
            => Location = new Location(latitude, longitude) { Timestamp = new DateTimeOffset(DeviceClock.Now) };

        public static void SetHeading(double degrees)
        {
            Heading = degrees;
            Compass.Raise();
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public override string ToString() => $"Latitude: {Latitude}, Longitude: {Longitude}";
    }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) { DesiredAccuracy = accuracy; Timeout = timeout; }
        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        static Location Copy() => DeviceFeed.Location == null ? null
            : new Location(DeviceFeed.Location.Latitude, DeviceFeed.Location.Longitude) { Timestamp = DeviceFeed.Location.Timestamp };

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(Copy());
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Copy());
    }

    public enum SensorSpeed { Default, UI, Game, Fastest }

    public readonly struct CompassData
    {
        public CompassData(double headingMagneticNorth) { HeadingMagneticNorth = headingMagneticNorth; }
        public double HeadingMagneticNorth { get; }
    }

    public class CompassChangedEventArgs : EventArgs
    {
        public CompassChangedEventArgs(CompassData reading) { Reading = reading; }
        public CompassData Reading { get; }
    }

    public static class Compass
    {
        public static event EventHandler<CompassChangedEventArgs> ReadingChanged;
        public static bool IsMonitoring { get; private set; }

        public static void Start(SensorSpeed sensorSpeed, bool applyLowPassFilter)
        {
            IsMonitoring = true;
            Raise();
        }

        public static void Stop() => IsMonitoring = false;

        internal static void Raise()
        {
            if (IsMonitoring && DeviceFeed.Heading is double h)
                ReadingChanged?.Invoke(null, new CompassChangedEventArgs(new CompassData(h)));
        }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);
    }

    public static class DeviceInfo
    {
        public static string Model => "Device";
        public static string VersionString => "13";
        public static Version Version => new Version(13, 0);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height) { Width = width; Height = height; }
        public double Width { get; }
        public double Height { get; }
    }

    // the screen in pixels
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920);
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException() { }
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException() { }
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }
}
