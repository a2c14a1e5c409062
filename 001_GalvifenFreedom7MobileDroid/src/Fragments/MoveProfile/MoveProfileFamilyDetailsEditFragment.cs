/*
 * Shows the family details edit page as one tab of the move profile edit screen. Its view model is
 * the family details child view model that the edit screen passes in through
 * MvxViewModelInstanceRequest. Its layout is inflated with MvvmCross binding, so the controls bind
 * to that view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.MoveProfileFamilyDetailsEditFragment")]
    public class MoveProfileFamilyDetailsEditFragment : MvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Inflated without a parent, so the view is not attached here; the pager adapter
            // attaches the returned view.
            return this.BindingInflate(Resource.Layout.fragment_move_profile_family_details_edit, null);
        }
    }
}
