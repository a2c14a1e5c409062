// Replacement for Xamarin.Essentials SecureStorage: keeps the values in the Acr.Settings store, under keys
// prefixed "SecureStorage." so they stay apart from the app's own settings of the same name.
using System.Threading.Tasks;
using Acr.Settings;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private const string KeyPrefix = "SecureStorage.";

        /// <summary>
        /// Null when nothing is stored under the key.
        /// </summary>
        public static Task<string> GetAsync(string key)
            => Task.FromResult(CrossSettings.Current.Get<string>(KeyPrefix + key, null));

        public static Task SetAsync(string key, string value)
        {
            CrossSettings.Current.Set(KeyPrefix + key, value);
            return Task.CompletedTask;
        }
    }
}
