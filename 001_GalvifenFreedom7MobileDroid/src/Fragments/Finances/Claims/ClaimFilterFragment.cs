/*
 * Presents the claim filter form with a filter menu. The menu's submit item runs SubmitCommand and
 * its reset item runs ResetFilterCommand on the view model, and other items go to the base
 * fragment.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.navigation_home, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimFilterFragment")]
    public class ClaimFilterFragment : BaseFragment<ClaimFilterViewModel>
    {
        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Setting this before the view is created makes Android call this fragment's
            // OnCreateOptionsMenu, which adds the filter menu.
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;

            var ignored = base.OnCreateView(inflater, container, savedInstanceState);

            // Apply activates the set; no bindings are declared on it here.
            var set = this.SetBinding<ClaimFilterFragment, ClaimFilterViewModel>();
            set.Apply();

            return ignored;
        }

        protected override int FragmentId => Resource.Layout.view_fragment_claim_filter;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_filter, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(global::Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.navigation_submit:
                    // Both commands receive the view model as their parameter. Returning true
                    // stops the item from reaching the base handler.
                    ViewModel.SubmitCommand.Execute(ViewModel);
                    return true;
                case Resource.Id.navigation_reset_filter:
                    ViewModel.ResetFilterCommand.Execute(ViewModel);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
