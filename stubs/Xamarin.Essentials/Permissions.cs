// Stand-in for Xamarin.Essentials Permissions: named by `using static` in 001's EligibilityFragment, which
// calls none of its members, so it holds none.
namespace Xamarin.Essentials
{
    public static class Permissions
    {
    }
}
