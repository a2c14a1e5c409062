using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Communication
{
    /// <summary>
    /// The filter the notification list's filter button opens, with submit and reset in its menu.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.mainContainer, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.communication.NotificationsFilterFragment")]
    public class NotificationsFilterFragment : BaseFragment<NotificationsFilterViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_communication_filter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;
            HasOptionsMenu = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            this.SetBinding<NotificationsFilterFragment, NotificationsFilterViewModel>().Apply();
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
                    ViewModel.SubmitCommand.Execute(ViewModel);
                    return true;
                case Resource.Id.navigation_reset_filter:
                    ViewModel.ResetFilterCommand.Execute(ViewModel);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
