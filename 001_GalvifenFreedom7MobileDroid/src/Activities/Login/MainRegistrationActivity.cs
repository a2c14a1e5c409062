/*
 * Hosts the portrait registration screen. After the base setup, it asks the view model to show its
 * content. A back press goes first to the first fragment that implements IBackPressedListener. The
 * default back behaviour runs only when no fragment implements that interface or the listener
 * leaves BackPressHandled false.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.Droid.Activities.Common;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Localization;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using System.Net.Http;


namespace Galvifen.Freedom7.Mobile.Droid.Activities.Login
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MainRegistrationActivity : BaseNavigationActivity<MainRegistrationViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Runs after base.OnCreate, so ViewModel is read only once the base setup has run.
            ViewModel.Show();
        }

        public override void OnBackPressed()
        {
            var fragmentManager = SupportFragmentManager;
            var fragmentList = fragmentManager.Fragments;
            if (fragmentList != null)
            {
                IBackPressedListener backListener = null;
                foreach (var fragmentInList in fragmentList)
                {
                    backListener = fragmentInList as IBackPressedListener;
                    if (backListener != null)
                        break;
                }

                // With no listening fragment, control falls through to the default handling below.
                if (backListener != null)
                {
                    backListener.OnBackPressed();
                    if (backListener.BackPressHandled)
                        return;
                }
            }
            base.OnBackPressed();
        }

    }
}
