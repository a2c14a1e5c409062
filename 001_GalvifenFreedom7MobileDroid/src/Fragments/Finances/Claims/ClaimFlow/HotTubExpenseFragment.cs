/*
 * Presents HotTubExpenseViewModel as a DocumentPickerFragment in content_frame under
 * MainClaimFlowViewModel's activity, pushed on the back stack with caching off. The pop flag is
 * written with its full MvvmCross namespace, even though the using directive already imports it.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.UtilitiesExpenses;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Utilities claim expense step; shares the document picker layout of the other single-expense screens.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HotTubExpenseFragment")]
    public class HotTubExpenseFragment : DocumentPickerFragment<HotTubExpenseViewModel>
    {
        /// <summary>
        /// The shared document picker layout id, the same one the hydro and internet expense
        /// fragments return.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_claim_document_picker;
    }
}
