/*
 * Places the Mtd eligibility step in the claim flow: the presentation attribute shows it in the
 * MainClaimFlowViewModel content frame and adds it to the back stack, and Register fixes its Java
 * class name. Its own code only selects fragment_mtd_eligibility; all other behaviour is inherited
 * from DocumentPickerFragment bound to MtdEligibilityViewModel.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Dialogs;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Common;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Google.Android.Material.TextField;
using Java.IO;
using MvvmCross.Base;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using Xamarin.Essentials;
using File = System.IO.File;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    [MvxFragmentPresentationAttribute(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.MtdEligibilityFragment")]
    public class MtdEligibilityFragment : DocumentPickerFragment<MtdEligibilityViewModel>
    {
       

        /// <summary>
        /// A public parameterless constructor is required for Android to recreate the fragment, so
        /// keep it.
        /// </summary>
        public MtdEligibilityFragment()
        {
        }

        protected override int FragmentId => Resource.Layout.fragment_mtd_eligibility;
    }
}
