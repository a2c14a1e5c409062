/*
 * Shows the Set overview step in the MainClaimFlowViewModel content frame and adds it to the back
 * stack. It reuses fragment_rta_overview, the layout also used by the Dit, Hht, Rta and Rtfs
 * overview screens, so a layout change reaches all of them; binding comes from BaseFragment.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    [MvxFragmentPresentationAttribute(
         typeof(MainClaimFlowViewModel),
         Resource.Id.content_frame,
         true
         )]
    [Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.SetOverviewFragment")]
    public class SetOverviewFragment : BaseFragment<SetOverviewViewModel>
    {
        public SetOverviewFragment()
        {
        }

        protected override int FragmentId => Resource.Layout.fragment_rta_overview;
    }
}
