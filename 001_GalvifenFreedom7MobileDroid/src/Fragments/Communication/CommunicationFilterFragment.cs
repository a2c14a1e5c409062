/*
 * Base for the communication filter screens: each subclass supplies a title and two commands, and
 * this class puts the title on the activity, shows the filter menu, and runs the submit or reset
 * command when its item is tapped, passing the view model as the command parameter. Subclasses may
 * also override FragmentId; those that do not get the shared fragment_communication_filter layout.
 */
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Communication
{
    /// <summary>
    /// The filter a communication list's filter button opens, with submit and reset in its menu.
    /// </summary>
    public abstract class CommunicationFilterFragment<TViewModel> : BaseFragment<TViewModel> where TViewModel : BaseViewModel
    {
        protected override int FragmentId => Resource.Layout.fragment_communication_filter;

        protected abstract string Title { get; }

        protected abstract IMvxCommand SubmitCommand { get; }

        protected abstract IMvxCommand ResetFilterCommand { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = Title;
            // Without this flag Android never calls OnCreateOptionsMenu, so the submit and reset
            // items would not appear.
            HasOptionsMenu = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            this.SetBinding<CommunicationFilterFragment<TViewModel>, TViewModel>().Apply();
            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_filter, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.navigation_submit:
                    // Returning true tells Android the tap is handled; item ids not matched here
                    // fall through to the base.
                    SubmitCommand.Execute(ViewModel);
                    return true;
                case Resource.Id.navigation_reset_filter:
                    ResetFilterCommand.Execute(ViewModel);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
