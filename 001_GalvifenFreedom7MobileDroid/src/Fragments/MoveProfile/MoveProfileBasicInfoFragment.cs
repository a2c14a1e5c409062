/*
 * Inflates the MoveProfileBasicInfoFilledFragment layout through MvvmCross so its bindings attach
 * to this fragment's binding context, and returns that view in place of the base result. No view
 * model type is declared here.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.MoveProfileBasicInfoFragment")]
    public class MoveProfileBasicInfoFragment : MvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.MoveProfileBasicInfoFilledFragment, null);
        }
    }
}
