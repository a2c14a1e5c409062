using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Enum;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Google.Android.Material.Navigation;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;
using System.Runtime.CompilerServices;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Menu
{
    /// <summary>
    /// Presented into content_frame of the MainDroidViewModel host without being added to the back
    /// stack, unlike the login menu.
    /// </summary>
    [Register("galvifen.freedom7.mobile.droid.fragments.menu.MenuFragment")]
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, false)]

    public class MenuFragment : BaseMenuFragment<MenuViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var myView = this.BindingInflate(Resource.Layout.fragment_menu, null);

            // Closing the drawer after the floating action button is handled depends on this
            // subscription, which is removed in OnDestroyView.
            ViewModel.FabClickDone += ViewModel_FabClickDone;
            _navigationView = myView.FindViewById<NavigationView>(Resource.Id.navigation_view);

            // Header and footer must be added before SetAdapter, as older Android list views
            // require.
            View header = this.BindingInflate(Resource.Layout.fragment_menu_header, null);
            View footer = this.BindingInflate(Resource.Layout.left_side_footer, null);

            // The list from the layout carries the item and group template ids and the items
            // source, which are copied onto the custom adapter below.
            MvxExpandableListView menuLV = myView.FindViewById<MvxExpandableListView>(Resource.Id.menu);
            menuLV.AddHeaderView(header);
            menuLV.AddFooterView(footer);


            var adapter = new MenuAdapter(Context, (IMvxAndroidBindingContext)BindingContext)
            {
                ItemTemplateId = menuLV.ItemTemplateId,
                GroupTemplateId = menuLV.GroupTemplateId
            };
            // Copies the items source the list holds at this point, so the custom adapter shows
            // the same groups as the XML-defined list.
            adapter.ItemsSource = menuLV.ItemsSource;
            menuLV.SetAdapter(adapter);

            try
            {
                // GetPackageInfo can throw if the package is not found; any exception is only
                // written to the console and AppVersion is left unchanged.
                var pi = Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0);
                // Example: in 2024 with version name 3.1 the text reads "© 2024 GALVIFEN. Version
                // 3.1".
                ViewModel.AppVersion = string.Format("© {0} GALVIFEN. Version {1}", DateTime.Today.Year, pi.VersionName);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception: " + ex);
            }

            return myView;
        }
        /// <summary>
        /// Requires MainActivity as the host, or the cast throws InvalidCastException.
        /// </summary>
        private void ViewModel_FabClickDone(object sender, EventArgs e)
        {
            ((MainActivity)Activity).DrawerLayout.CloseDrawers();
        }

        public override void OnDestroyView()
        {
            ViewModel.FabClickDone -= ViewModel_FabClickDone;
            base.OnDestroyView();
        }

        /// <summary>
        /// NavigationMenu is the enum whose values Navigate matches.
        /// </summary>
        protected override System.Type EnumType => typeof(NavigationMenu);

        /// <summary>
        /// The drawer is closed before the switch, so it shuts whichever item is picked; an id that
        /// matches no case only closes it.
        /// </summary>
        protected override void Navigate(int itemId)
        {
            ((MainActivity)Activity).DrawerLayout.CloseDrawers();
            switch (itemId)
            {
                case (int)NavigationMenu.Dashboard:
                    ViewModel.ShowDashboardCommand.Execute();
                    break;
                case (int)NavigationMenu.Notifications:
                    ViewModel.ShowNotificationsCommand.Execute();
                    break;
                case (int)NavigationMenu.Correspondence:
                    ViewModel.ShowCorrespondenceCommand.Execute();
                    break;
                case (int)NavigationMenu.PlanningSessions:
                    ViewModel.ShowPlanningSessionsCommand.Execute();
                    break;
                case (int)NavigationMenu.Recordings:
                    ViewModel.ShowRecordingsCommand.Execute();
                    break;
                case (int)NavigationMenu.Tasks:
                    ViewModel.ShowTasksCommand.Execute();
                    break;
                case (int)NavigationMenu.Documents:
                    ViewModel.ShowDocumentsCommand.Execute();
                    break;
                case (int)NavigationMenu.MyRelocationPolicy:
                    break;
            }
        }
    }
}
