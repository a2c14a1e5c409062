/*
 * Shows the supplier list in a recycler with a vertical linear layout manager, using the layout's
 * bindings and the view model's title. There is no options menu.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Supplier
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.SupplierListFragment")]
    public class SupplierListFragment : BaseFragment<SupplierListViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;

            var result = base.OnCreateView(inflater, container, savedInstanceState);
            var bindingSet = this.SetBinding<SupplierListFragment, SupplierListViewModel>();
            bindingSet.Apply();

            var recycler = result.FindViewById<MvxRecyclerView>(Resource.Id.rvSuppliers);

            // A layout without the recycler id skips the setup below, and the view is still
            // returned.
            if (recycler != null)
            {
                recycler.HasFixedSize = true;
                var layoutManager = new LinearLayoutManager(base.Activity);
                recycler.SetLayoutManager(layoutManager);
            }



            return result;
        }

        protected override int FragmentId => Resource.Layout.fragment_supplier_list;
    }
}
