/*
 * Base MvvmCross activity for screens hosted in the navigation layout with a side drawer. OnCreate
 * logs the same App Center page-view event as other pages, inflates Resource.Layout.navigation and
 * keeps its drawerLayout in DrawerLayout, which back handling and the lock helpers rely on. Back
 * presses close an open drawer first and only otherwise leave the screen; the toolbar Home item
 * routes to the same back logic. HideSoftKeyboard dismisses the keyboard for whichever view has
 * focus.
 */
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using Galvifen.Freedom7.Mobile.Droid.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.Common
{
    /// <summary>
    /// Base Navigation Activity 
    /// </summary>
    public class BaseNavigationActivity<TViewModel> : MvxActivity<TViewModel> where TViewModel : class, IMvxViewModel
    {
        #region COMPONENTS
        /// <summary>
        /// Drawer layout
        /// </summary>
        public DrawerLayout DrawerLayout;
        #endregion

        #region FORMS METHODS
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Track Page Analytics
            var analyticsId = GetType().Name.Replace(PageCustomAttribute.CLASS_SUFFIX, string.Empty).SplitPascalCase();
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("PageView: " + analyticsId);

            // Set Content
            SetContentView(Resource.Layout.navigation);

            // Set Components
            DrawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
        }
        #endregion

        #region EVENTS
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    break;
            }

            // Home is handled above but the base result is still returned.
            return base.OnOptionsItemSelected(item);
        }
        #endregion

        #region METHODS
        private void ShowBackButton()
        {
            // Locked closed means the drawer cannot be swiped open.
            DrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
        }
        private void ShowHamburguerMenu()
        {
            // Unlocked lets the user open the drawer by swiping again.
            DrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeUnlocked);
        }
        public override void OnBackPressed()
        {
            // Checks only the start-edge drawer; the null check covers a layout without
            // drawerLayout.
            if (DrawerLayout != null && DrawerLayout.IsDrawerOpen(GravityCompat.Start))
            {
                DrawerLayout.CloseDrawers();
                // Returning skips base.OnBackPressed, so the screen stays open after the drawer
                // closes.
                return;
            }

            base.OnBackPressed();
        }
        public void HideSoftKeyboard()
        {
            if (CurrentFocus == null)
            {
                // Without a focused view there is no window token to pass to the input manager.
                return;
            }
            InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
            imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
            // Focus is cleared after hiding, so the field no longer holds focus.
            CurrentFocus.ClearFocus();
        }
        public override bool OnPrepareOptionsMenu(Android.Views.IMenu menu)
        {
            return base.OnPrepareOptionsMenu(menu);
        }
        #endregion
    }
}
