/*
 * Hosts the TPSPViewModel overview step of the claim flow inside MainClaimFlowViewModel's
 * navigation host, pushed on the back stack; everything beyond the layout comes from
 * DocumentPickerFragment.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.navigationHost, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.TPSPFragment")]
    public class TPSPFragment : DocumentPickerFragment<TPSPViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_tpsp_overview;
    }
}
