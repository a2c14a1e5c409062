/*
 * Places the shipping overview in the claim flow host's content_frame and on the back stack, built
 * on BaseFragment directly rather than on a claim-specific base. Register fixes the Java name
 * Android sees, and isCacheableFragment false keeps the presenter from reusing an earlier
 * instance.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Second vehicle claim overview (shipping costs); reuses the shared overview layout.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.VehicleShippingOverviewFragment")]
    public class VehicleShippingOverviewFragment : BaseFragment<VehicleShippingOverviewViewModel>
    {
        /// <summary>
        /// Same layout as VehicleDocsOverviewFragment; the view model type alone tells the two
        /// overviews apart.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_rta_overview;
    }
}
