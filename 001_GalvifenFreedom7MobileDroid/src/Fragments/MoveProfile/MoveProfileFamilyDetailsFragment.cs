/*
 * Shows the read-only family details page as one tab of the move profile details screen. Its view
 * model is the family details child view model that the details screen passes in through
 * MvxViewModelInstanceRequest. Its layout is inflated with MvvmCross binding, so the controls bind
 * to that view model.
 */
using Android.Views;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Google.Android.Material.Tabs;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using AndroidX.ViewPager.Widget;
using MvvmCross;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.MoveProfileFamilyDetailsFragment")]
    public class MoveProfileFamilyDetailsFragment : MvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Inflated without a parent, so the view is not attached here; the pager adapter
            // attaches the returned view.
            return this.BindingInflate(Resource.Layout.fragment_move_profile_family_details, null);
        }
    }
}
