/*
 * Shows the move-details section of the move profile by inflating its bound layout; the generic
 * base types ViewModel as MoveProfileMoveDetailsViewModel, which the layout's bindings resolve
 * against.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.MoveProfileMoveDetailsFragment")]
    public class MoveProfileMoveDetailsFragment : MvxFragment<MoveProfileMoveDetailsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_move_profile_move_details, null);
        }
    }
}
