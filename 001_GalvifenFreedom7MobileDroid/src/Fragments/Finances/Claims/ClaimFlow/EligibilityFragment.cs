/*
 * Shows the eligibility step of the claim flow for EligibilityViewModel. Attaching and uploading
 * documents come entirely from DocumentPickerFragment, whose type argument is fixed by the using
 * alias below. The class itself only declares its layout and two private constants that none of
 * the shown members read.
 */
using System.Net.Http.Headers;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.Core.App;
using AndroidX.Core.Content;

using Galvifen.Freedom7.Mobile.Droid.Dialogs;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Camera;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Document;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;


using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using static Xamarin.Essentials.Permissions;

using DocumentPickerFragment = Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow.DocumentPickerFragment<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.EligibilityViewModel>;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// Placed by MvvmCross in content_frame of the MainClaimFlowViewModel host and added to the
    /// back stack. It is not cached, so each visit creates a fresh fragment and new view-model
    /// event subscriptions.
    /// </summary>
    [MvxFragmentPresentation(
        typeof(MainClaimFlowViewModel),
        Resource.Id.content_frame,
        true,
        isCacheableFragment: false,
        popBackStackImmediateName: "",
        popBackStackImmediateFlag: MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive
        )]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.EligibilityFragment")]
    public class EligibilityFragment : DocumentPickerFragment
    {
        private const int save_request_code = 7;
        private static readonly decimal maxSize = 52428800;

        public EligibilityFragment() : base()
        {
        }

        /// <summary>
        /// BaseFragment takes this layout through the FragmentId override.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_eligibility;
    }
}
