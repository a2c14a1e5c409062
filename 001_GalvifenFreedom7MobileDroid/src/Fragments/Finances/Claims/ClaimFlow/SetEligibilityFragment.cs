/*
 * Shows the Set eligibility step in the MainClaimFlowViewModel content frame and adds it to the
 * back stack. Unlike the Mtd, Rta and Rtfs eligibility screens, it derives from BaseFragment
 * rather than DocumentPickerFragment, and it uses its own fragment_set_eligibility layout.
 */
using Android.Content;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    [MvxFragmentPresentationAttribute(
         typeof(MainClaimFlowViewModel),
         Resource.Id.content_frame,
         true
         )]
    [Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.SetEligibilityFragment")]
    public class SetEligibilityFragment : BaseFragment<SetEligibilityViewModel>
    {
        public SetEligibilityFragment()
        { }

        protected override int FragmentId => Resource.Layout.fragment_set_eligibility;
    }
}
