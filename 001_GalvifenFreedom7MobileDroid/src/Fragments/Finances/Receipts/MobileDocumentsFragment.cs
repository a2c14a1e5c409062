/*
 * Shows the mobile documents list and closes itself when the view model reports a selection or a
 * cancellation.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Android.OS;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Receipts
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, false)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.MobileDocumentsFragment")]
    public class MobileDocumentsFragment : BaseFragment<MobileDocumentsViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_mobiledocuments;

        public override void OnResume()
        {
            base.OnResume();

            // This runs on every resume, and the assignment replaces any earlier callback. The
            // handler ignores its argument and goes back, which pops this screen.
            ViewModel.OnSelectOrCancel = (obj) =>
            {
                Activity.OnBackPressed();
            };
        }
    }
}
