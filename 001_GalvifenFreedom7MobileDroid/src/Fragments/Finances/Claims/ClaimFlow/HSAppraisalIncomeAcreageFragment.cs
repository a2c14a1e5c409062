/*
 * Shows HSAppraisalIncomeAcreageViewModel in a DocumentPickerFragment under
 * MainClaimFlowViewModel's activity, added to the back stack. It is placed in nav_claims_flow, not
 * the content_frame that the HP steps use.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Home sale income/acreage appraisal step, on the HP date-and-amount layout.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.nav_claims_flow, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HSAppraisalIncomeAcreageFragment")]
    public class HSAppraisalIncomeAcreageFragment : DocumentPickerFragment<HSAppraisalIncomeAcreageViewModel>
    {
        /// <summary>
        /// Several HS fragments here return the same layout id, so they all render one shared form.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_h_p_cleaning_at_destination;
    }
}
