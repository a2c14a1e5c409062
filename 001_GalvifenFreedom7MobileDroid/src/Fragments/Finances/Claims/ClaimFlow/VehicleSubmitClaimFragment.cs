/*
 * Puts the vehicle claim's submit step in the claim flow host's content_frame and on the back
 * stack. All behaviour is inherited from ClaimSubmitFragment; this class supplies the view model
 * type, the Java name from Register and the layout.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Submit step of the vehicle claim; submit dialogs come from ClaimSubmitFragment.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.VehicleSubmitClaimFragment")]
    public class VehicleSubmitClaimFragment : ClaimSubmitFragment<VehicleSubmitClaimViewModel>
    {
        /// <summary>
        /// The submit layout handed to the inherited fragment code for this step.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_submit_claim;
    }
}
