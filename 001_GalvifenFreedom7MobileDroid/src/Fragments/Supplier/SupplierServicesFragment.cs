/*
 * Hosts the supplier services screen with the same flags and menu as the main supplier screen. It
 * applies the layout's bindings, and its info action calls the base fragment's move-info handler.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Supplier
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.SupplierServicesFragment")]
    public class SupplierServicesFragment : BaseFragment<SupplierServicesViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ShowMoveInfo = true;
            ShowHamburgerMenu = true;
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;
            var result = base.OnCreateView(inflater, container, savedInstanceState);

            var bindingSet = this.SetBinding<SupplierServicesFragment, SupplierServicesViewModel>();
            bindingSet.Apply();

            return result;
        }
        protected override int FragmentId => Resource.Layout.fragment_supplier_services;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The menu resource is the same one the main supplier fragment inflates, so both
            // screens offer the same info action.
            inflater.Inflate(Resource.Menu.menu_supplier_main, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The info action is handled here and consumes the tap. Any other item goes to the
                // base handler.
                case Resource.Id.action_info:
                    OnMoveInfoChanged();
                    return true;
                default:
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
