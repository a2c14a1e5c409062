/*
 * Shows a supplier's details in the main activity's content_frame and on the back stack, with its
 * Java class name fixed by Register. OnCreateView copies the title before the base call, inflates,
 * then applies the binding set, the same order HelpFragment and KnowledgeCenterFragment use.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Supplier
{
    /// <summary>
    /// A supplier's details, opened from the supplier selection; hosted like the other supplier
    /// screens.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.SupplierDetailsFragment")]
    public class SupplierDetailsFragment : BaseFragment<SupplierDetailsViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_supplier_details;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A one-time copy: later changes to ViewModel.Title do not reach the activity title
            // through this line.
            Activity.Title = ViewModel.Title;
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            this.SetBinding<SupplierDetailsFragment, SupplierDetailsViewModel>().Apply();
            return view;
        }
    }
}
