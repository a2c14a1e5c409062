// Stand-in for Xamarin.Essentials Connectivity: the Internet is always reported as reachable.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
