/*
 * Builds the navigation drawer for the registration activity. It inflates a NavigationView with a
 * registration header and registers this fragment as the item listener. It fills the menu through
 * AddMenuItems, driven by the RegistrationNavigationMenu enum. A selected item id is cast back to
 * that enum to run the privacy-policy or need-help command. A language change rebuilds the items.
 */
using System;
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Activities.Login;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Enum;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Menu
{
    /// <summary>
    /// Placed in nav_frame instead of content_frame. The false keeps the menu off the back stack,
    /// so Back does not remove it.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainRegistrationViewModel), Resource.Id.nav_frame, false)]
    public class RegistrationMenuFragment : BaseMenuFragment<RegistrationMenuViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            // Inflated with a null parent, and this menu view, not the base view, is what
            // OnCreateView returns.
            View menuView = this.BindingInflate(Resource.Layout.navigation_menu, null);
            _navigationView = menuView.FindViewById<Google.Android.Material.Navigation.NavigationView>(Resource.Id.nav_view);

            View headerView =
                this.BindingInflate(Resource.Layout.registration_menu_header, null);
            // The header is added before items are built and before the listener is registered, so
            // the drawer is complete before any selection can reach Navigate.
            _navigationView.AddHeaderView(headerView);
            _navigationView.SetNavigationItemSelectedListener(this);
            AddMenuItems();
            return menuView;
        }

        protected override void Navigate(int itemId)
        {
            ((MainRegistrationActivity) Activity).DrawerLayout.CloseDrawers();
            // Item ids are read as RegistrationNavigationMenu values. An id matching neither case
            // only closes the drawer.
            switch ((RegistrationNavigationMenu) itemId)
            {
                case RegistrationNavigationMenu.PrivacyPolicy:
                    ViewModel.ShowPrivacyPolicyCommand.Execute();
                    break;
                case RegistrationNavigationMenu.NeedHelp:
                    ViewModel.ShowNeedHelpCommand.Execute();
                    break;
            }
        }

        /// <summary>
        /// Gives the base class the enum whose values Navigate expects as item ids.
        /// </summary>
        protected override Type EnumType => typeof(RegistrationNavigationMenu);

        public void OnLanguageChanged()
        {
            // Group 0 is cleared and AddMenuItems rebuilds the items. Repeated calls avoid
            // duplicates only while the rebuilt items belong to group 0.
            _navigationView.Menu.RemoveGroup(0);
            AddMenuItems();
        }
    }
}
