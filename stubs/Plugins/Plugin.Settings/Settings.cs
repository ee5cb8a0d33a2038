// Stand-in for Plugin.Settings: CrossSettings.Current, a key/value store kept in a JSON file so values outlive the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        long GetValueOrDefault(string key, long defaultValue);
        float GetValueOrDefault(string key, float defaultValue);
        double GetValueOrDefault(string key, double defaultValue);
        decimal GetValueOrDefault(string key, decimal defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        Guid GetValueOrDefault(string key, Guid defaultValue);

        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, long value);
        bool AddOrUpdateValue(string key, float value);
        bool AddOrUpdateValue(string key, double value);
        bool AddOrUpdateValue(string key, decimal value);
        bool AddOrUpdateValue(string key, DateTime value);
        bool AddOrUpdateValue(string key, Guid value);

        void Remove(string key);
        bool Contains(string key);
        void Clear();
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>
        /// Plugin.Settings keeps values in each platform's own preferences store, such as
        /// SharedPreferences on Android and NSUserDefaults on iOS; this stub keeps them as text in
        /// one JSON file instead.
        /// </summary>
        public static ISettings Current { get; } = new JsonFileSettings();
    }

    /// <summary>
    /// Values are kept as invariant-culture text in one JSON object {"key": "value"}. The file is the one named by the
    /// environment variable BRARODEX_SETTINGS_FILE, else LocalApplicationData/BraroDex/settings.json (the temp folder when
    /// there is no such folder). It is read on first use (and again if the variable later names another file) and
    /// rewritten whole after each change. All members lock, so any thread may call them.
    /// </summary>
    internal sealed class JsonFileSettings : ISettings
    {
        public const string FileVariable = "BRARODEX_SETTINGS_FILE";

        readonly object gate = new object();
        Dictionary<string, string> values;
        string loadedPath;

        static string ResolvePath()
        {
            var configured = Environment.GetEnvironmentVariable(FileVariable);
            if (!string.IsNullOrWhiteSpace(configured)) return Path.GetFullPath(configured);
            var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
            return Path.Combine(root, "BraroDex", "settings.json");
        }

        /// <summary>The values of the current file; call under the lock.</summary>
        Dictionary<string, string> Values()
        {
            var path = ResolvePath();
            if (values != null && path == loadedPath) return values;
            values = new Dictionary<string, string>(StringComparer.Ordinal);
            loadedPath = path;
            try
            {
                if (File.Exists(path))
                {
                    var stored = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
                    if (stored != null) foreach (var pair in stored) values[pair.Key] = pair.Value;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is JsonException || ex is UnauthorizedAccessException)
            {
                System.Diagnostics.Trace.WriteLine("Plugin.Settings: cannot read " + path + ": " + ex.Message);
            }
            return values;
        }

        /// <summary>Writes the current values; call under the lock.</summary>
        void Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
                var temp = loadedPath + ".tmp";
                File.WriteAllText(temp, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
                File.Move(temp, loadedPath, true);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                System.Diagnostics.Trace.WriteLine("Plugin.Settings: cannot write " + loadedPath + ": " + ex.Message);
            }
        }

        T Get<T>(string key, T defaultValue, Func<string, (bool, T)> parse)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            string text;
            lock (gate)
            {
                if (!Values().TryGetValue(key, out text)) return defaultValue;
            }
            if (text == null) return defaultValue;
            var (ok, value) = parse(text);
            return ok ? value : defaultValue;
        }

        bool Set(string key, string text)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                var all = Values();
                if (all.TryGetValue(key, out var old) && old == text) return false;
                all[key] = text;
                Save();
                return true;
            }
        }

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue, s => (true, s));
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue, s => (bool.TryParse(s, out var v), v));
        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue, s => (int.TryParse(s, NumberStyles.Integer, Inv, out var v), v));
        public long GetValueOrDefault(string key, long defaultValue) => Get(key, defaultValue, s => (long.TryParse(s, NumberStyles.Integer, Inv, out var v), v));
        public float GetValueOrDefault(string key, float defaultValue) => Get(key, defaultValue, s => (float.TryParse(s, NumberStyles.Float, Inv, out var v), v));
        public double GetValueOrDefault(string key, double defaultValue) => Get(key, defaultValue, s => (double.TryParse(s, NumberStyles.Float, Inv, out var v), v));
        public decimal GetValueOrDefault(string key, decimal defaultValue) => Get(key, defaultValue, s => (decimal.TryParse(s, NumberStyles.Number, Inv, out var v), v));
        public DateTime GetValueOrDefault(string key, DateTime defaultValue) => Get(key, defaultValue, s => (DateTime.TryParse(s, Inv, DateTimeStyles.RoundtripKind, out var v), v));
        public Guid GetValueOrDefault(string key, Guid defaultValue) => Get(key, defaultValue, s => (Guid.TryParse(s, out var v), v));

        public bool AddOrUpdateValue(string key, string value) => Set(key, value);
        public bool AddOrUpdateValue(string key, bool value) => Set(key, value.ToString(Inv));
        public bool AddOrUpdateValue(string key, int value) => Set(key, value.ToString(Inv));
        public bool AddOrUpdateValue(string key, long value) => Set(key, value.ToString(Inv));
        public bool AddOrUpdateValue(string key, float value) => Set(key, value.ToString("R", Inv));
        public bool AddOrUpdateValue(string key, double value) => Set(key, value.ToString("R", Inv));
        public bool AddOrUpdateValue(string key, decimal value) => Set(key, value.ToString(Inv));
        public bool AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToString("o", Inv));
        public bool AddOrUpdateValue(string key, Guid value) => Set(key, value.ToString());

        public void Remove(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                if (Values().Remove(key)) Save();
            }
        }

        public bool Contains(string key)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate) return Values().ContainsKey(key);
        }

        public void Clear()
        {
            lock (gate)
            {
                Values().Clear();
                Save();
            }
        }
    }
}
