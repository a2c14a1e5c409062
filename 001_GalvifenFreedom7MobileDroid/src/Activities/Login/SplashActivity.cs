/*
 * Launcher splash screen with its own theme; it leaves startup to the MvvmCross splash base class,
 * and NoHistory keeps it out of the back stack once another activity replaces it. Back presses are
 * ignored while it shows.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.Login
{
    [MvxActivityPresentation]
    [Activity(Theme = "@style/SplashMyTheme.Splash", Icon = "@mipmap/ic_launcher", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : MvxSplashScreenActivity
    {
        /// <summary>
        /// Log tag with an X: prefix, e.g. X:SplashActivity.
        /// </summary>
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public SplashActivity() : base(0) { }

        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
            Log.Debug(TAG, "SplashActivity.OnCreate");
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Each resume starts a new background task for StartupWork, which only writes a debug
            // log line.
            Task startupWork = new Task(() => { 
                StartupWork(); 
            });
            startupWork.Start();
        }

        /// <summary>
        /// Left empty so the back button cannot close the splash screen.
        /// </summary>
        public override void OnBackPressed()
        {
            //Do nothing
        }

        void StartupWork()
        {
            Log.Debug(TAG, "Startup work is finished - starting MainActivity.");
        }
    }
}
