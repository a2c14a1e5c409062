/*
 * Shows the other expense step for OtherExpenseViewModel. All attaching, camera and upload
 * handling is inherited from DocumentPickerFragment. The using alias supplies the base class's
 * type argument, so the declaration names the base without generics.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;

using MvvmCross.Platforms.Android.Presenters.Attributes;

using DocumentPickerFragment = Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow.DocumentPickerFragment<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense.OtherExpenseViewModel>;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Placed in content_frame of the MainClaimFlowViewModel host, pushed onto the back stack and
    /// rebuilt on each navigation because caching is off.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.OtherExpensesFragment")]
    public class OtherExpensesFragment : DocumentPickerFragment
    {
        /// <summary>
        /// The fragment_otherexpense layout is handed to the base fragment via FragmentId.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_otherexpense;
    }
}
