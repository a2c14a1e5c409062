// Replacement for Acr.Settings: app settings kept as one JSON file (settings.json) in the folder named by
// FREEDOM7_SETTINGS_DIR, else LocalApplicationData/Freedom7; values round-trip through Newtonsoft.Json.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Acr.Settings
{
    public interface ISettings
    {
        T Get<T>(string key, T defaultValue);
        void Set<T>(string key, T value);
        bool Remove(string key);
        event EventHandler<SettingChangeEventArgs> Changed;
    }

    public class SettingChangeEventArgs : EventArgs
    {
        public SettingChangeEventArgs(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    public static class CrossSettings
    {
        public static ISettings Current { get; } = new JsonFileSettings();
    }

    /// <summary>
    /// Reads the file on every call and writes it through on every change, so a changed
    /// FREEDOM7_SETTINGS_DIR takes effect at once. One lock serialises the calls of this process;
    /// each write replaces the file whole, so a reader never sees half a file.
    /// </summary>
    internal class JsonFileSettings : ISettings
    {
        private readonly object _lock = new object();

        /// <summary>
        /// Raised after Set, Remove and Clear (Clear with a null key), outside the lock.
        /// </summary>
        public event EventHandler<SettingChangeEventArgs> Changed;

        public T Get<T>(string key, T defaultValue)
        {
            lock (_lock)
            {
                var token = Load()[key];
                return token == null ? defaultValue : token.ToObject<T>();
            }
        }

        /// <summary>
        /// Setting null removes the key, so the next Get returns its default.
        /// </summary>
        public void Set<T>(string key, T value)
        {
            lock (_lock)
            {
                var values = Load();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = JToken.FromObject(value);
                }
                Save(values);
            }
            Changed?.Invoke(this, new SettingChangeEventArgs(key));
        }

        public bool Remove(string key)
        {
            lock (_lock)
            {
                var values = Load();
                if (!values.Remove(key))
                {
                    return false;
                }
                Save(values);
            }
            Changed?.Invoke(this, new SettingChangeEventArgs(key));
            return true;
        }

        private static string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("FREEDOM7_SETTINGS_DIR");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Freedom7");
                }
                return Path.Combine(folder, "settings.json");
            }
        }

        private static JObject Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
            {
                return new JObject();
            }
            // Dates stay strings here, so a string that looks like a date comes back unchanged.
            using (var reader = new JsonTextReader(new StreamReader(path)) { DateParseHandling = DateParseHandling.None })
            {
                return JObject.Load(reader);
            }
        }

        private static void Save(JObject values)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temp = path + "." + Guid.NewGuid().ToString("N") + ".tmp";
            File.WriteAllText(temp, values.ToString(Formatting.Indented));
            File.Move(temp, path, true);
        }
    }
}
