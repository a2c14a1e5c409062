/*
 * Shows one receipt as a horizontal pager with one page per receipt image, and offers delete and
 * download actions in the toolbar. OnCreateView renders two vector icons to PNG bytes, builds the
 * pager from ViewModel.ReceiptsViewModels and binds a progress indicator to IsLoading. While
 * resumed, it listens to the view model, rebuilding the pager when the receipt list changes and
 * showing a toast when DownloadSuccessfull changes. Downloading fetches each receipt page by its
 * page id under the current move.
 */
#region

using System;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;

#endregion

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Receipts
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.receipts.ReceiptDetailsFragment")]
    public class ReceiptDetailsFragment : BaseFragment<ReceiptDetailsViewModel>
    {
        private ViewPager _viewPager;
        /// <summary>
        /// PNG-encoded bitmaps of the PDF and picture icons, filled in OnCreateView.
        /// </summary>
        private byte[] pdfIconBytes;
        private byte[] pictureIconBytes;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;

            var activity = Activity as Android.App.Activity;
            activity.Title = ViewModel.Title;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            //Using the relative density to compensate for different phone screens
            var density = view.Resources.DisplayMetrics.Density;

            // Icons are rasterised at 96 by 160 density-independent units converted to pixels. On
            // a density 2.0 screen that is 192 by 320 pixels, and the int cast truncates any
            // fraction.
            var pdfIcon = ResourcesHelper.GetBitmapFromVectorDrawable(Activity, Resource.Drawable.red_pdf_icon, (int)(96 * density), (int)(160 * density));
            var pictureIcon = ResourcesHelper.GetBitmapFromVectorDrawable(Activity, Resource.Drawable.picture_icon, (int)(96 * density), (int)(160 * density));

            var pdfIconStream = new MemoryStream();
            // PNG is lossless, so the quality argument 0 is ignored and the full image is written
            // to the stream.
            pdfIcon.Compress(Bitmap.CompressFormat.Png, 0, pdfIconStream);
            pdfIconBytes = pdfIconStream.ToArray();

            var pictureIconStream = new MemoryStream();
            pictureIcon.Compress(Bitmap.CompressFormat.Png, 0, pictureIconStream);
            pictureIconBytes = pictureIconStream.ToArray();


            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewpager);
            // With clipping off and 55 pixels of side padding, the edges of the neighbouring
            // receipt pages stay visible beside the current one, separated by a 25 pixel margin.
            _viewPager.SetClipToPadding(false);
            _viewPager.SetPadding(55, 0, 55, 0);
            _viewPager.PageMargin = 25;

            var fragments = new System.Collections.Generic.List<MvxViewPagerFragmentInfo>();
            // One untitled page per receipt view model, passed as the existing instance so each
            // ReceiptImageFragment works on that view model.
            foreach (var model in ViewModel.ReceiptsViewModels)
            {
                fragments.Add(new MvxViewPagerFragmentInfo("", "", typeof(ReceiptImageFragment), new MvxViewModelInstanceRequest(model)));
            }

            _bindableProgress = new BindableProgress(Activity);

            var bindingSet = this.CreateBindingSet<ReceiptDetailsFragment, ReceiptDetailsViewModel>();
            bindingSet.Bind(_bindableProgress).For(p => p.Visible).To(vm => vm.IsLoading);
            bindingSet.Apply();

            _viewPager.Adapter =
                new MvxCachingFragmentStatePagerAdapter(Activity as Context, ChildFragmentManager, fragments);

            return view;
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Property change events can arrive after the fragment is detached; without this
            // guard, Activity could be null for the toast and the adapter.
            if (!this.IsAdded)
                return;

            if (e.PropertyName == "DownloadSuccessfull")
            {
                Toast.MakeText(Activity, $"{ViewModel.DownloadSuccessfull}", ToastLength.Long).Show();
            }

            // A new receipt list replaces the whole adapter, built the same way as in
            // OnCreateView.
            if (e.PropertyName == "ReceiptsViewModels")
            {
                var fragments = new System.Collections.Generic.List<MvxViewPagerFragmentInfo>();
                foreach (var model in ViewModel.ReceiptsViewModels)
                {
                    fragments.Add(new MvxViewPagerFragmentInfo("", "", typeof(ReceiptImageFragment), new MvxViewModelInstanceRequest(model)));
                }

                _viewPager.Adapter =
                    new MvxCachingFragmentStatePagerAdapter(Activity as Context, ChildFragmentManager, fragments);
            }
        }

        private void DownloadReceipt()
        {
            // Nothing is downloaded when the receipt has no pages list or an empty one.
            if (ViewModel.ReceiptDto.Pages == null || ViewModel.ReceiptDto.Pages.Count() == 0)
                return;

            foreach (var page in ViewModel.ReceiptDto.Pages)
            {
                // Each page is fetched separately, so a three-page receipt starts three downloads,
                // each saved under that page's file name. The view model is passed along to the
                // helper.
                var downloadUrl = UrlConstants.DownloadDocument(AppSettings.CurrentMove.MoveId, page.ReceiptPageId, false);

                FileSystemHelper.DownloadFile(downloadUrl, page.FileName, Context, ViewModel);
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Subscribing here and unsubscribing in OnPause means the handler only runs while the
            // fragment is resumed, and each resume adds exactly one subscription.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public override void OnPause()
        {
            base.OnPause();

            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        protected override int FragmentId => Resource.Layout.fragment_receipt_details;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.delete_receipt_menu, menu);

            // Accepted receipts cannot be deleted from here, so the delete item is removed from
            // the inflated menu.
            if (ViewModel.ReceiptDto.Status == ReceiptStatus.Accepted)
                menu.RemoveItem(Resource.Id.action_delete);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_delete:
                    ViewModel.DeleteReceiptCommand.Execute(ViewModel);
                    return true;
                case Resource.Id.action_download:
                    DownloadReceipt();
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
