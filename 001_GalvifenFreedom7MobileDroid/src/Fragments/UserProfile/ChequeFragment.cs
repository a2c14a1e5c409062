/*
 * Shows the cheque screen's bound fields along with a sample cheque image in a PhotoView. The
 * image is decoded from a bundled drawable each time the view is created. The options-menu flag is
 * set, but this fragment adds no menu items of its own.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile;
using ImageViews.Photo;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.UserProfile
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue,
        null, false, null, "", MvxPopBackStack.Inclusive, false)]
    [global::Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.userprofile.ChequeFragment")]
    public class ChequeFragment : BaseFragment<ChequeViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ((Activity)Activity).Title = ViewModel.Title;
            HasOptionsMenu = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<ChequeFragment, ChequeViewModel>();
            set.Apply();

            var photoView = view.FindViewById<PhotoView>(Resource.Id.photoView_cheque);
            // The drawable is decoded at full size with no sampling options, giving a new bitmap
            // for every view creation.
            Bitmap myBitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.cheque_sample);
            photoView.SetImageBitmap(myBitmap);

            return view;
        }

        protected override int FragmentId => Resource.Layout.cheque_fragment;
    }
}
