/*
 * Shows InspectionsCategoryViewModel in a BaseFragment, not a DocumentPickerFragment, inside
 * content_frame of MainClaimFlowViewModel's activity. The fragment is added to the back stack and
 * not cached.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>Inspection selection step of the home purchase and home sale flows; it shares the claim category layout.</summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.InspectionsCategoryFragment")]
    public class InspectionsCategoryFragment : BaseFragment<InspectionsCategoryViewModel>
    {
        /// <summary>
        /// fragment_claim_category is also the layout of the legal and tax and the mortgage and
        /// financing selection fragments, so the three category screens share one form and differ
        /// only by view model.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_claim_category;
    }
}
