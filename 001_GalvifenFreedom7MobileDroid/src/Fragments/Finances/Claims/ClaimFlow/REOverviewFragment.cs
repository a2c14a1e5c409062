/*
 * Shows the rental expenses overview on BaseFragment. Unlike the other steps here, it is placed in
 * the navigationHost container instead of content_frame. It keeps default caching and
 * pop-back-stack settings.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Overview step of the rental expenses claim, in the same container as TPSPFragment.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.navigationHost, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.REOverviewFragment")]
    public class REOverviewFragment : BaseFragment<REOverviewViewModel>
    {
        /// <summary>
        /// This is the overview layout of MtdOverviewFragment and OverviewFragment, so
        /// REOverviewViewModel must match its bindings.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_rta_overview;
    }
}
