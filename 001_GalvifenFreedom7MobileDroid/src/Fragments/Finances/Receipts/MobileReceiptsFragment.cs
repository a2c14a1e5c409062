/*
 * Shows the mobile receipts screen in the main activity's content frame and leaves all behaviour
 * to the base fragment, the fragment_mobilereceipts layout and MobileReceiptsViewModel. The false
 * flag keeps this screen off the back stack.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Receipts
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, false)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.MobileReceiptsFragment")]
    public class MobileReceiptsFragment : BaseFragment<MobileReceiptsViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_mobilereceipts;       
    }
}
