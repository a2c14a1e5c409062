using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>Home inspection (building and structural) step of the home purchase and home sale flows; it shares the wood basement layout.</summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.HPHomeInspectionBuildingStructuralFragment")]
    public class HPHomeInspectionBuildingStructuralFragment : DocumentPickerFragment<HPHomeInspectionBuildingStructuralViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_h_p_wood_basement;
    }
}
