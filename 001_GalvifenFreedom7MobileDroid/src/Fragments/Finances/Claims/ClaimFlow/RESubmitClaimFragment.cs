/*
 * Hosts the resubmit step of the claim flow inside MainClaimFlowViewModel's navigation host,
 * pushed on the back stack; everything besides the layout comes from ClaimSubmitFragment bound to
 * RESubmitClaimViewModel.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.navigationHost, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.RESubmitClaimFragment")]
    public class RESubmitClaimFragment : ClaimSubmitFragment<RESubmitClaimViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_re_submit_claim;
    }
}
