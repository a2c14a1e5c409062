/*
 * Builds the side menu for the login screen. OnCreateView inflates a bound layout, finds the
 * navigation view, adds a header, makes this fragment the item-selected listener and fills the
 * menu through SetUpMenuItems. Navigate closes the login activity's drawer and runs the view-model
 * command for the chosen LoginNavigationMenu id. From its subscription in OnCreateView until
 * OnDestroyView, the view model's LanguageChanged event makes the menu be rebuilt.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Login;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Enum;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Google.Android.Material.Navigation;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Menu
{
    /// <summary>
    /// Side menu shown on the login screen; it is presented into content_frame of the
    /// MainLoginViewModel host, over the screen it is opened from and on the back stack, so back
    /// shows that screen again.
    /// </summary>
    [Register("galvifen.freedom7.mobile.droid.fragments.menu.LoginMenuFragment")]
    [MvxFragmentPresentation(typeof(MainLoginViewModel), Resource.Id.content_frame, true)]
    public class LoginMenuFragment : BaseMenuFragment<LoginMenuViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Inflating with binding ties the layout's bindings to this fragment's view model; the
            // null root means the view is not attached to container here.
            var myView = this.BindingInflate(Resource.Layout.fragment_login_menu, null);

            _navigationView = myView.FindViewById<NavigationView>(Resource.Id.navigation_view);

            View navHeader = this.BindingInflate(Resource.Layout.nav_header, null);
            _navigationView.AddHeaderView(navHeader);

            // Taps on navigation items are delivered to this fragment.
            _navigationView.SetNavigationItemSelectedListener(this);
            SetUpMenuItems();
            // The handler rebuilds the menu so item titles follow the selected language; it is
            // unsubscribed in OnDestroyView.
            ViewModel.LanguageChanged += OnLanguageChanged;
            return myView;
        }

        /// <summary>
        /// Requires MainLoginActivity as the host, or the cast throws InvalidCastException; the
        /// drawer is closed first, so an id with no case only closes it.
        /// </summary>
        protected override void Navigate(int itemId)
        {
            ((MainLoginActivity)Activity).DrawerLayout.CloseDrawers();
            switch (itemId)
            {
                case (int)LoginNavigationMenu.PrivacyPolicy:
                    ViewModel.ShowPrivacyPolicyCommand.Execute();
                    break;
                case (int)LoginNavigationMenu.NeedHelp:
                    ViewModel.ShowNeedHelpCommand.Execute();
                    break;
            }
        }

        public override void OnDestroyView()
        {
            // Unsubscribing keeps a later LanguageChanged from rebuilding the menu of a destroyed
            // view.
            ViewModel.LanguageChanged -= OnLanguageChanged;
            base.OnDestroyView();
        }

        /// <summary>
        /// Supplies LoginNavigationMenu, the enum whose values Navigate matches, as the enum type
        /// the base class works with.
        /// </summary>
        protected override System.Type EnumType => typeof(LoginNavigationMenu);

        private void SetUpMenuItems()
        {
            // Groups 0 and 1 are cleared before AddMenuItems adds the items again, so a rebuild
            // after a language change replaces items instead of duplicating them.
            _navigationView.Menu.RemoveGroup(0);
            _navigationView.Menu.RemoveGroup(1);
            AddMenuItems();
            // Adds an empty-titled item in group 1 with id 0 and order 0; the RemoveGroup(1) call
            // on the next rebuild removes it again.
            _navigationView.Menu.Add(1, 0, 0, "");
        }

        public void OnLanguageChanged()
        {
            SetUpMenuItems();
        }
    }
}
