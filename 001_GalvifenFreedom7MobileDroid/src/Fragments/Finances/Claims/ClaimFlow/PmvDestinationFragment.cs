/*
 * Shows the personal motor vehicle to-destination expense step for PmvToDestExpenseViewModel.
 * Document attachment and upload come from DocumentPickerFragment. The using alias shadows the
 * generic name, so the class header refers to the closed base type.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;

using MvvmCross.Platforms.Android.Presenters.Attributes;

using DocumentPickerFragment = Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow.DocumentPickerFragment<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv.PmvToDestExpenseViewModel>;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Placed in content_frame of the MainClaimFlowViewModel host, pushed onto the back stack and
    /// not cached.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.PmvDestinationFragment")]
    public class PmvDestinationFragment : DocumentPickerFragment
    {
        /// <summary>
        /// A parameterless constructor that adds nothing beyond the base constructor.
        /// </summary>
        public PmvDestinationFragment() : base()
        {
        }

        /// <summary>
        /// The fragment_pmvdestination layout reaches BaseFragment through FragmentId.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_pmvdestination;
    }
}
