/*
 * Hosts the portrait login screen. Before the base setup runs, it switches the UI locale to
 * English unless the device is already French or English. It then registers the activity with the
 * CrossCurrentActivity plugin, starts App Center crash and analytics reporting, and asks the view
 * model to show its content. On every resume it compares the installed package version with a
 * version string fetched from a server; when the server's is higher, it shows a dialog that cannot
 * be dismissed and whose only button opens the store listing. A back press goes first to a
 * fragment that implements IBackPressedListener.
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
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Localization;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.Login
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MainLoginActivity : BaseNavigationActivity<MainLoginViewModel>
    {
        /// <summary>
        /// Built anew on each read with null arguments; CheckVersion uses it to look up the update
        /// dialog texts by key.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Called ahead of base.OnCreate, so the resource configuration is already updated when
            // the base setup runs.
            SetLanguage();

            base.OnCreate(savedInstanceState);

            // Registers this activity and its saved state with the CrossCurrentActivity plugin, so
            // plugin code can reach the current activity.
            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            SetupMSAppCenter();

            ViewModel.Show();
        }

        private void SetupMSAppCenter()
        {
            // Enables the Analytics and Crashes services; every TrackEvent call in this class
            // reports through them.
            AppCenter.Start(
                "<appcenter-app-secret>",
                typeof(Analytics),
                typeof(Crashes));

            AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Debug;

            // Awaits the async crash queries off the UI thread so the last-session crash is reported
            // without holding up the view model.
            System.Threading.Tasks.Task.Run(async () =>
            {
            if (await Crashes.HasCrashedInLastSessionAsync() == true)
            {
                var report = await Crashes.GetLastSessionCrashReportAsync();

                // A missing report is still recorded, as a plain event with no properties.
                if (report == null)
                {
                    Analytics.TrackEvent("AppCrashedInLastLaunch: Crash Report Exception is Null");
                    return;
                }

                // Puts the report id, both stack traces and the crashing thread name into the
                // event properties.
                var dict = new Dictionary<string, string>();
                dict.Add("CrashId", report.Id);
                dict.Add("StackTrace", report.StackTrace);
                dict.Add("DroidStackTrace", report.AndroidDetails.StackTrace);
                dict.Add("ThreadName", report.AndroidDetails.ThreadName);

                Analytics.TrackEvent($"AppCrashedInLastLaunch: " + report.ToString(), dict);
            }
            });
        }

        private void SetLanguage()
        {
            var config = Resources.Configuration;
            var locale = config.Locale;

            // Returns early only when the current locale compares equal via == to Locale.French or
            // Locale.English; a regional locale such as fr_CA differs from both and is replaced by
            // English.
            if (Java.Util.Locale.French == locale || Java.Util.Locale.English == locale) return;

            // Updates both the resource configuration and the default locale, so resource lookups
            // and default-locale formatting both use English.
            locale = Java.Util.Locale.English;
            config.Locale = locale;
            Resources.UpdateConfiguration(config, Resources.DisplayMetrics);
            Java.Util.Locale.Default = locale;
        }

        public override void OnBackPressed()
        {
            var fragmentManager = SupportFragmentManager;
            var fragmentList = fragmentManager.Fragments;
            if (fragmentList != null)
            {
                IBackPressedListener backListener = null;
                // Only the first fragment in the list that implements IBackPressedListener gets
                // the press; the loop stops there.
                foreach (var fragmentInList in fragmentList)
                {
                    backListener = fragmentInList as IBackPressedListener;
                    if (backListener != null)
                        break;
                }

                if (backListener != null)
                {
                    backListener.OnBackPressed();
                    // The listener decides, through BackPressHandled, whether the activity still
                    // runs its default back behaviour.
                    if (backListener.BackPressHandled)
                        return;
                }
            }
            base.OnBackPressed();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Runs on every resume, so the version check, and the dialog if one is needed, repeat
            // each time the activity returns to the foreground.
            CheckVersion();
        }
        /// <summary>
        /// Because the method is async void, OnResume returns before the request completes and
        /// nothing awaits the outcome.
        /// </summary>
        public async void CheckVersion()
        {
            string GooglePlayAppUrl;
            Version currentVersion;
            string rawResponse = string.Empty;

            try
            {
                // Reads the installed versionName; if it cannot be parsed or the lookup throws, a
                // fixed fallback version is used so the comparison can still run.
                var packageInfo = PackageManager.GetPackageInfo(PackageName, 0);
                var versionname = packageInfo.VersionName;

                if (!Version.TryParse(versionname, out currentVersion))
                {
                    Analytics.TrackEvent("OldVersionParse: CrashAvoided");
                    currentVersion = new Version(1, 3, 35); // Assuming version 1.3.35 is the current live version.
                }
            }
            catch (PackageManager.NameNotFoundException nameNotFoundException)
            {
                Analytics.TrackEvent("NameNotFoundException: CrashAvoided- " + nameNotFoundException.Message);
                currentVersion = new Version(1, 3, 35); // Assuming version 1.3.35 is the current live version.
            }
            catch (Exception ex) // Added to test any exception
            {
                Analytics.TrackEvent("OldVersionException: CrashAvoided- " + ex.Message);
                // Any other exception falls back to 4.13.17 instead of the 1.3.35 used above.
                currentVersion = new Version(4, 13, 17);
            }


            string newVersionAsString = String.Empty;

            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    // The body is a JSON string literal, so deserializing it to String strips the
                    // quotes, e.g. "\"2.0.1\"" becomes 2.0.1.
                    using (var httpResponse = await httpClient.GetAsync(UrlConstants.ServerAddress("https://version-service.example/Freedom7API/api/common/curMobVer")))
                    {
                        // A non-OK status or a caught exception leaves newVersionAsString empty,
                        // which suppresses the dialog below.
                        if (httpResponse.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            rawResponse = await httpResponse.Content.ReadAsStringAsync();
                            newVersionAsString = JsonConvert.DeserializeObject<String>(rawResponse);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // To prevent exceptions caused by httpclient
                    Console.WriteLine("Exception: " + ex);
                }
            }
            Version newVersion;
            try
            {
                // An empty string fails to parse and gets the fallback version, but the
                // IsNullOrWhiteSpace test below still blocks the prompt.
                if (!Version.TryParse(newVersionAsString, out newVersion))
                {
                    Analytics.TrackEvent("NewVersionParse: CrashAvoided");
                    newVersion = new Version(1, 3, 35); // Assuming version 1.3.35 is the current live version.
                }
            }
            catch (Exception ex) // Added to test any exception
            {
                Analytics.TrackEvent("NewVersionException: CrashAvoided- " + ex.Message);
                newVersion = new Version(1, 3, 35); // Assuming version 1.3.35 is the current live version.
            }

            // Version compares component by component: an installed 1.3.35 against a server
            // "1.4.0" shows the dialog, equal versions show nothing, and 1.10.0 counts as higher
            // than 1.9.0.
            if (currentVersion != null && !String.IsNullOrWhiteSpace(newVersionAsString) && (newVersion > currentVersion))
            {
                var title = TextSource.GetText("APP_UPDATE_REQUIRED");
                var message = TextSource.GetText("APP_UPDATE_MESSAGE");
                var updateNow = TextSource.GetText("APP_UPDATE_NOW");

                GooglePlayAppUrl = "market://details?id=com.galvifen.Freedom7&hl=en";

                // The awaits above may finish after the activity has started closing; no dialog is
                // built in that case.
                if (IsFinishing) return;

                var alert = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                alert.SetTitle(title);


                alert.SetMessage(message);
                alert.SetPositiveButton(updateNow, (sender, e) =>
                {
                    StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(GooglePlayAppUrl)));
                });

                // With no cancel and no other button, the user can only leave through the update
                // action; returning from the store resumes this activity and runs the check again.
                alert.SetCancelable(false);
                alert.Show();
            }
        }
    }
}
