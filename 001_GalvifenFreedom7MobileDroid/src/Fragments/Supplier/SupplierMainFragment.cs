/*
 * Hosts the main supplier screen with the hamburger menu and move-info flags turned on in the base
 * fragment. Its info menu action toggles the move info. The view model's Start runs again on a
 * resume that follows a stop but did not recreate the view.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Supplier
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.SupplierMainFragment")]
    public class SupplierMainFragment : BaseFragment<SupplierMainViewModel>
    {
        private bool _alreadyLoaded;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Setting this to true when the view is created makes the next OnResume skip Start.
            // OnStop clears it, so a later resume without a new view calls Start again.
            _alreadyLoaded = true;
            Activity.Title = ViewModel.Title;

            // These base-fragment flags are set before base.OnCreateView builds the view.
            ShowMoveInfo = true;
            ShowHamburgerMenu = true;
            HasOptionsMenu = true;
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        protected override int FragmentId => Resource.Layout.fragment_supplier_main;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_supplier_main, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_info:
                    // OnMoveInfoChanged belongs to the base fragment. Returning true consumes the
                    // tap.
                    OnMoveInfoChanged();
                    return true;
                default:
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
        public override void OnResume()
        {
            //start only once
            if (!_alreadyLoaded)
                ViewModel.Start();
            base.OnResume();
        }
        public override void OnStop()
        {
            _alreadyLoaded = false;
            base.OnStop();
        }
    }
}
