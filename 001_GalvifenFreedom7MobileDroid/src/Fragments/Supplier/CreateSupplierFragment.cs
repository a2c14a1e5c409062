/*
 * Hosts the create-supplier screen as a fragment in the main activity's content frame, added to
 * the back stack. It sets the activity title from the view model, inflates a menu with a save
 * action, and hands a tap on that action to the view model's save command.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Windows.Input;
using static Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.CreateSupplierViewModel;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Supplier
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.CreateSupplierFragment")]
    public class CreateSupplierFragment : BaseFragment<CreateSupplierViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The title is set and the options menu enabled before the base class inflates the
            // layout named by FragmentId.
            Activity.Title = ViewModel.Title;
            HasOptionsMenu = true;
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        protected override int FragmentId => Resource.Layout.fragment_create_supplier;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_supplier, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The view model itself is passed as the command parameter. Returning true marks
                // the tap as handled, so the base handler is not called for this item.
                case Resource.Id.action_save_supplier:
                    ((ICommand)ViewModel.SaveCommand).Execute(ViewModel);
                    return true;
                default:
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
