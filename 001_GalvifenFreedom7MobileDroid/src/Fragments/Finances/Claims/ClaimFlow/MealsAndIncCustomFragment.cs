/*
 * Shows MealsAndIncCustomViewModel in a BaseFragment, without document picking, inside
 * content_frame of MainClaimFlowViewModel's activity. It is added to the back stack and not
 * cached, and the pop flag is spelled with its full namespace.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Custom meals and incidentals step of the travel claims: the quick fill and each travel day's meals.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.MealsAndIncCustomFragment")]
    public class MealsAndIncCustomFragment : BaseFragment<MealsAndIncCustomViewModel>
    {
        /// <summary>
        /// Returns fragment_meals_and_inc_custom, a layout named for meals, unlike the
        /// fragment_privatelodging layout that MealsAndIncFragment returns.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_meals_and_inc_custom;
    }
}
