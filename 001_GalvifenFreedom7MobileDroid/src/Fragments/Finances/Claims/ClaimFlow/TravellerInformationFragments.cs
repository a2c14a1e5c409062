using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    // The traveller information screens, added or edited over the claim flow page that asked for
    // them (the travellers page, the medical expense pages): the member, the spouse, a dependant.

    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    public class MemberInformationFragment : BaseFragment<MemberInformationViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_member_information;
    }

    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    public class SpouseInformationFragment : BaseFragment<SpouseInformationViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_spouse_information;
    }

    [MvxFragmentPresentation(typeof(MainClaimFlowViewModel), Resource.Id.content_frame, true)]
    public class DependentInformationFragment : BaseFragment<DependentInformationViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_dependent_information;
    }
}
