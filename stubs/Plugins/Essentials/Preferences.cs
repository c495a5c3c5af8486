// Stand-in for Xamarin.Essentials' Preferences and FileSystem: values kept in a JSON file under the app's data folder
// (Xamarin.Forms.Internals.DeviceEnvironment.DataDirectory), files and cache folders under it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object Gate = new object();
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(DeviceEnvironment.DataDirectory, "preferences.json");

        // the device may change the data folder (--data, tests): values are read again from the folder in use
        static Dictionary<string, string> Values
        {
            get
            {
                var path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                    loadedFrom = path;
                }
                return values;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }

        static T Read<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (Gate)
                return key != null && Values.TryGetValue(key, out var s) && s != null ? parse(s) : defaultValue;
        }

        static void Write(string key, string value)
        {
            lock (Gate)
            {
                if (value == null) Values.Remove(key);
                else Values[key] = value;
                Save();
            }
        }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static bool ContainsKey(string key) { lock (Gate) return Values.ContainsKey(key); }
        public static void Remove(string key) { lock (Gate) { if (Values.Remove(key)) Save(); } }
        public static void Clear() { lock (Gate) { Values.Clear(); Save(); } }

        public static string Get(string key, string defaultValue) => Read(key, defaultValue, s => s);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue, bool.Parse);
        public static int Get(string key, int defaultValue) => Read(key, defaultValue, s => int.Parse(s, Inv));
        public static long Get(string key, long defaultValue) => Read(key, defaultValue, s => long.Parse(s, Inv));
        public static double Get(string key, double defaultValue) => Read(key, defaultValue, s => double.Parse(s, Inv));
        public static float Get(string key, float defaultValue) => Read(key, defaultValue, s => float.Parse(s, Inv));
        public static DateTime Get(string key, DateTime defaultValue) => Read(key, defaultValue, s => DateTime.FromBinary(long.Parse(s, Inv)));

        public static void Set(string key, string value) => Write(key, value);
        public static void Set(string key, bool value) => Write(key, value.ToString());
        public static void Set(string key, int value) => Write(key, value.ToString(Inv));
        public static void Set(string key, long value) => Write(key, value.ToString(Inv));
        public static void Set(string key, double value) => Write(key, value.ToString("R", Inv));
        public static void Set(string key, float value) => Write(key, value.ToString("R", Inv));
        public static void Set(string key, DateTime value) => Write(key, value.ToBinary().ToString(Inv));
    }

    public static class FileSystem
    {
        static string Under(string name)
        {
            var dir = Path.Combine(DeviceEnvironment.DataDirectory, name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string AppDataDirectory => Under("files");
        public static string CacheDirectory => Under("cache");

        // the app package's files are the Android assets
        public static Task<Stream> OpenAppPackageFileAsync(string filename)
            => Task.FromResult<Stream>(File.OpenRead(Path.Combine(DeviceEnvironment.AssetsDirectory, filename)));
    }
}
