/*
 * Base fragment for a navigation drawer whose entries come from an enum. OnCreateView records a
 * page-view event with App Center Analytics and inflates the drawer layout with bindings.
 * AddMenuItems adds one entry for each value of EnumType, using that value's integer as the item
 * id. It takes the title key and icon from MenuItemAttribute and resolves the title through the
 * view model's TextSource. Selecting an entry moves the check mark to it and passes its id to the
 * subclass's Navigate. The subclass must set _navigationView before AddMenuItems runs.
 */
using System;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Extensions;
using Google.Android.Material.Navigation;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Android.Views;
using Microsoft.AppCenter.Analytics;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Attributes;


namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Base
{
    public abstract class BaseMenuFragment<TViewModel> : MvxFragment<TViewModel>, NavigationView.IOnNavigationItemSelectedListener where TViewModel : class, IMvxViewModel
    {
        protected NavigationView _navigationView;
        private IMenuItem _previousMenuItem;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Every "Fragment" in the type name is removed and the rest goes through
            // SplitPascalCase, so "InboxMenuFragment" is passed on as "InboxMenu".
            Analytics.TrackEvent("PageView: " + GetType().Name.Replace("Fragment", string.Empty).SplitPascalCase());

            // The drawer layout is inflated with bindings and no parent, and it is returned in
            // place of the base view.
            return this.BindingInflate(Resource.Layout.layout_drawer_navigation, null);
        }

        public bool OnNavigationItemSelected(IMenuItem item)
        {
            // Reselecting the same item leaves it checked.
            if (item != _previousMenuItem)
            {
                _previousMenuItem?.SetChecked(false);
            }

            item.SetCheckable(true);
            item.SetChecked(true);

            _previousMenuItem = item;

            // The id is the enum's integer value, as set in AddMenuItems.
            Navigate(item.ItemId);

            // Returning true marks the selection as handled, so the item is shown as selected.
            return true;
        }

        protected abstract void Navigate(int itemId);

        /// <summary>
        /// Null unless overridden, and Enum.GetValues throws on null, so any subclass that calls
        /// AddMenuItems must override it.
        /// </summary>
        protected virtual Type EnumType { get; }

        public void AddMenuItems()
        {
            var enumValues = Enum.GetValues(EnumType);

            foreach (var enumValue in enumValues)
            {
                // Each enum value needs a MenuItemAttribute. Text is a key for TextSource, not the
                // text shown.
                var title = (enumValue as Enum).GetAttribute<MenuItemAttribute>().Text;
                var iconId = (enumValue as Enum).GetAttribute<MenuItemAttribute>().Icon;
                // Group 0 and order 0 keep insertion order. ViewModel must be a BaseViewModel for
                // TextSource.
                var popMenuItem = _navigationView.Menu.Add(0, (int)enumValue, 0, ((ViewModel as BaseViewModel).TextSource.GetText(title)));
                popMenuItem.SetIcon(iconId);
            }
        }
    }
}
