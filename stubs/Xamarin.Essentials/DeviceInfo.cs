// Stand-in for Xamarin.Essentials DeviceInfo: the app runs on the Android host stand-in, so the platform is Android.
namespace Xamarin.Essentials
{
    public enum DevicePlatform
    {
        Android,
        iOS
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }
}
