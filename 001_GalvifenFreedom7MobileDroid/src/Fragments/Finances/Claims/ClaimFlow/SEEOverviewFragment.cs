/*
 * Declares the SEE claim's overview screen, bound to SEEOverviewViewModel through BaseFragment
 * rather than DocumentPickerFragment, and shown in the claim flow's content_frame.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Only the three positional arguments are set here: the host view model, the container id and
    /// adding to the back stack.
    /// </summary>
    [MvxFragmentPresentationAttribute(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.SEEOverviewFragment")]
    public class SEEOverviewFragment : BaseFragment<SEEOverviewViewModel>
    {
        /// <summary>
        /// It reuses the shared overview layout, so its binding names must match
        /// SEEOverviewViewModel.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_rta_overview;
    }
}
