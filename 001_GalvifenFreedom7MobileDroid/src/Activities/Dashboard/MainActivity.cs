using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Galvifen.Freedom7.Mobile.Droid.Activities.Common;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard
{
    /// <summary>
    /// The signed-in app: hosts the menu and every screen presented for MainDroidViewModel in the
    /// navigation layout.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MainActivity : BaseNavigationActivity<MainDroidViewModel>
    {
        /// <summary>
        /// The support page's file chooser callback, kept while the picker is open.
        /// </summary>
        public static IValueCallback mUploadMessage;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ViewModel.Show();
        }

        /// <summary>
        /// The top screen that listens for back gets it first; if it does not handle it, the
        /// default back handling runs.
        /// </summary>
        public override void OnBackPressed()
        {
            var backListener = SupportFragmentManager.Fragments.OfType<IBackPressedListener>().LastOrDefault();
            if (backListener != null)
            {
                backListener.OnBackPressed();
                if (backListener.BackPressHandled)
                {
                    return;
                }
            }
            base.OnBackPressed();
        }
    }
}
