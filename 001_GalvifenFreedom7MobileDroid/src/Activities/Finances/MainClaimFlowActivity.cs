using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Activities.Common;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.Finances
{
    /// <summary>
    /// Hosts the claim flow: every step presented for MainClaimFlowViewModel is shown in the
    /// navigation layout's nav_claims_flow container.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MainClaimFlowActivity : BaseNavigationActivity<MainClaimFlowViewModel>
    {
        /// <summary>
        /// The top step gets back first (it goes one page back); if it does not handle it, the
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
