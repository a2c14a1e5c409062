/*
 * Shows the on-site passenger expense step as a DocumentPickerFragment over
 * PmvpOnSiteExpenseViewModel, which comes from the Pmvp namespace rather than Pmv.
 * MainClaimFlowViewModel hosts it in content_frame, adds it to the back stack and does not cache
 * it.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// On-site expense step for a passenger in a personally owned vehicle; reuses the PMV layout of PmvDestinationFragment.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.PmvpOnSiteExpenseFragment")]
    public class PmvpOnSiteExpenseFragment : DocumentPickerFragment<PmvpOnSiteExpenseViewModel>
    {
        /// <summary>
        /// The step reuses fragment_pmvdestination, so any property the layout binds must exist on
        /// this Pmvp view model as well as on the Pmv ones.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_pmvdestination;
    }
}
