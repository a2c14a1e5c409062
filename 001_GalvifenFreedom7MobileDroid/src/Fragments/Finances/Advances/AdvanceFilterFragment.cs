/*
 * Filter screen for advances, pushed into the main content frame with a back-stack entry. It sets
 * the activity title and enables the options menu. Home cancels, submit applies and removeFilters
 * resets. Each of these runs a view model command through ICommand, with the view model itself as
 * the parameter.
 */
using Android.Runtime;
using MvvmCross.Binding.BindingContext;
using Android.App;
using Android.Views;
using Android.OS;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using System.Windows.Input;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Google.Android.Material.AppBar;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances
{
    [MvxFragmentPresentation(
        typeof(MainDroidViewModel),
        Resource.Id.content_frame,
        AddToBackStack = true
        )]
    public class AdvanceFilterFragment : BaseFragment<AdvanceFilterViewModel>        
    {

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            Activity.Title = ViewModel.Title;
            // Without this flag the system never calls OnCreateOptionsMenu, and filter_list would
            // not appear.
            HasOptionsMenu = true;

            return view;
        }

        protected override int FragmentId { get { return Resource.Layout.fragment_filter_advance; } }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.filter_list, menu);

        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Home is the action bar's up button. Routing it to CancelCommand hands leaving
                // the screen to the view model rather than the default back handling.
                case Android.Resource.Id.Home:
                    ((ICommand)ViewModel.CancelCommand).Execute(ViewModel);
                    break;
                case Resource.Id.submit:
                    ((ICommand)ViewModel.SubmitCommand).Execute(ViewModel);
                    break;
                case Resource.Id.removeFilters:
                    ((ICommand)ViewModel.ResetFilterCommand).Execute(ViewModel);
                    break;
            }
            // Every id, matched or not, is reported as handled.
            return true;
        }

    }

}
