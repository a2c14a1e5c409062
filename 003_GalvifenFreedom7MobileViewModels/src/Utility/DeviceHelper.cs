using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// The platform the app runs on, for the few flows that differ between Android and iOS.
    /// </summary>
    public static class DeviceHelper
    {
        public static bool IsAndroid => DeviceInfo.Platform == DevicePlatform.Android;

        public static bool IsIos => DeviceInfo.Platform == DevicePlatform.iOS;
    }
}
