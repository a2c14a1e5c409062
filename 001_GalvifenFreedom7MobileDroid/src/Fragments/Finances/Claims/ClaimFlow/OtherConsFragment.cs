/*
 * Hosts the other considerations step of the claim flow by pairing OtherConsViewModel with the
 * fragment_otherconsiderations layout. It has no attachment handling, because it derives from
 * BaseFragment directly.
 */
using Android.Runtime;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherConsiderations;

using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// MvvmCross shows it in content_frame of the MainClaimFlowViewModel host and adds it to the
    /// back stack. Caching is disabled, so each visit gets a new instance.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.OtherConsFragment")]
    public class OtherConsFragment : BaseFragment<OtherConsViewModel>
    {
        /// <summary>
        /// An explicit parameterless constructor, with nothing to set up.
        /// </summary>
        public OtherConsFragment() : base()
        {
        }

        /// <summary>
        /// FragmentId passes this layout to BaseFragment.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_otherconsiderations;
    }
}
