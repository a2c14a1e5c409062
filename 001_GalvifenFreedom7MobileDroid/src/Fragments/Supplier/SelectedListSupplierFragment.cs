/*
 * Shows the list of suppliers the user has already selected. The layout's bindings are applied,
 * and the data is refreshed each time the fragment resumes. The menu's add action runs the view
 * model's add-supplier command.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Supplier
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.SelectedListSupplierFragment")]
    public class SelectedListSupplierFragment : BaseFragment<SelectedSuppliersListViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;
            HasOptionsMenu = true;
            var result = base.OnCreateView(inflater, container, savedInstanceState);

            // No explicit bindings are added, so Apply only activates the bindings declared in the
            // layout.
            var bindingSet = this.SetBinding<SelectedListSupplierFragment, SelectedSuppliersListViewModel>();
            bindingSet.Apply();

            return result;
        }

        protected override int FragmentId => Resource.Layout.fragment_selected_supplier_list;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_selected_suppliers, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        /// <summary>
        /// Every item, including ones that are not listed such as the info item, returns true
        /// without calling the base handler, so every tap is consumed here.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {

                case Resource.Id.action_add_supplier:
                    ((ICommand)ViewModel.AddSupplierCommand).Execute(ViewModel);
                    break;
                case Resource.Id.action_info:
                    break;
            }


            return true;
        }
        public override void OnResume()
        {
            // RefreshData is called before the base OnResume, so the list reloads each time the
            // screen comes back into view.
            ViewModel.RefreshData();
            base.OnResume();
        }

        public override void OnStop() => base.OnStop();
    }
}
