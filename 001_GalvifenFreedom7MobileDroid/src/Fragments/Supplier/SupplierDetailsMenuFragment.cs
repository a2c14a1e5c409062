using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SupplierDetailsMenu;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Supplier
{
    /// <summary>
    /// The menu of a supplier's details (its contact rows and the remove action), opened from the
    /// details screen; hosted like the other supplier screens.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.SupplierDetailsMenuFragment")]
    public class SupplierDetailsMenuFragment : BaseFragment<SupplierDetailsMenuViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_supplier_details_menu;
    }
}
