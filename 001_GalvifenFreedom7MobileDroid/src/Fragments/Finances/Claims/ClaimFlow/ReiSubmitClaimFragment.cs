using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Submit step of the real estate incentive claim, on the shared submit layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ReiSubmitClaimFragment")]
    public class ReiSubmitClaimFragment : ClaimSubmitFragment<ReiSubmitClaimViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_submit_claim;
    }
}
