/*
 * Hosts the form for saving a planning session, with the layout bound to SessionSaveViewModel. A
 * save item in the options menu runs the view model's save command, and the back button is routed
 * to its back command.
 */
using Android.App;

using Android.OS;
using Android.Views;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

using Resource = Galvifen.Freedom7.Mobile.Droid.Resource;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.PlanningSessions
{
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.userprofile.SessionSaveFragment")]
    public class SessionSaveFragment : BaseFragment<SessionSaveViewModel>, IBackPressedListener
    {
        protected override int FragmentId => Resource.Layout.fragment_session_save;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;
            // Without this flag the save menu item would not be created or delivered to
            // OnOptionsItemSelected.
            HasOptionsMenu = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var bindingSet = this.SetBinding<SessionSaveFragment, SessionSaveViewModel>();
            bindingSet.Apply();

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_save_session, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {

            switch (item.ItemId)
            {
                case Resource.Id.action_save_session:
                    // Returns true so the item is not passed on to the base handler.
                    ViewModel.SaveBtnClickCommandDroid.Execute();
                    return true;
            }

            // Menu items other than save, such as the home button, are left to the base fragment.
            return base.OnOptionsItemSelected(item);
        }
        public override void OnBackPressed()
        {
            // Marking the press as handled before running the command leaves navigation to the
            // view model's back command.
            BackPressHandled = true;
            ViewModel.BackBtnClickCommandDroid.Execute();
        }

    }
}
