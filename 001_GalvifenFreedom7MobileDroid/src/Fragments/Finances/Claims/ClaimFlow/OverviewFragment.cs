/*
 * Shows a generic overview step on BaseFragment bound to OverviewViewModel, with no document
 * picking. MainClaimFlowViewModel hosts it in content_frame, adds it to the back stack and does
 * not cache it.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Generic overview step; uses the overview layout shared by the other overview screens.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.OverviewFragment")]
    public class OverviewFragment : BaseFragment<OverviewViewModel>
    {
        /// <summary>
        /// MtdOverviewFragment and REOverviewFragment use the same fragment_rta_overview layout, so
        /// each of the three overview view models must offer the properties that layout binds.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_rta_overview;
    }
}
