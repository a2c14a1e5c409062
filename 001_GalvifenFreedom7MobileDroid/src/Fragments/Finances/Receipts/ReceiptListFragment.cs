/*
 * Lists the user's receipts and lets them upload images or PDFs picked through the system document
 * picker. OnCreateView prepares PNG placeholder icons, the recycler view, the refresh gesture and
 * the bindings, and OnResume and OnPause attach and detach the receipt-change and upload-button
 * handlers. Tapping upload opens a popup menu; the chosen item sets the upload type and launches
 * the picker. OnActivityResult hands the returned Intent to UploadFiles, which reads every picked
 * file through AddFile and passes the whole batch to the view model. Each time the Receipts
 * property changes, receipts without image bytes get the matching placeholder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Enum;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Google.Android.Material.AppBar;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Receipts
{
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.ReceiptListFragment")]
    public class ReceiptListFragment : BaseFragment<ReceiptListViewModel>
    {
        /// <summary>
        /// Disposed and cleared in OnDestroyView.
        /// </summary>
        private IDisposable _itemSelectedToken;

        private ImageButton _uploadBtn;

        private decimal maxSize = 52428800;

        /// <summary>
        /// Set by the popup menu before the picker opens and read in UploadFiles when the result
        /// returns, so the user's choice survives the round trip to the picker activity.
        /// </summary>
        private ReceiptUploadType _type;

        /// <summary>
        /// Request code sent with the picker intent; OnActivityResult ignores results that carry
        /// any other code.
        /// </summary>
        private const int save_request_code = 7;

        /// <summary>
        /// PNG bytes of the placeholder icons, built in OnCreateView and assigned in
        /// ViewModel_PropertyChanged to receipts that have no image.
        /// </summary>
        private byte[] pdfIconBytes;

        private byte[] pictureIconBytes;

        /// <summary>
        /// Localized titles written over the first and second items of the upload popup menu.
        /// </summary>
        public string SingleReceipt => TextSource.GetText("SINGLEPAGE_RECEIPT");
        public string MultipleReceipt => TextSource.GetText("MULTIPLEPAGE_RECEIPT");

        protected override int FragmentId => Resource.Layout.fragment_receipt_list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Both icons are 96 by 160 density-independent pixels, so at a density of 2.0 they
            // become 192 by 320 pixel bitmaps.
            float density = view.Resources.DisplayMetrics.Density;

            Bitmap pdfIcon = Helpers.Utility.ResourcesHelper.GetBitmapFromVectorDrawable(Activity, Resource.Drawable.ic_group_31, (int)(96 * density), (int)(160 * density));
            Bitmap imageIcon = Helpers.Utility.ResourcesHelper.GetBitmapFromVectorDrawable(Activity, Resource.Drawable.ic_picture_default, (int)(96 * density), (int)(160 * density));

            // To byte array.
            MemoryStream pdfIconstream = new MemoryStream();
            // PNG is lossless, so a quality argument of 0 does not degrade the icon.
            pdfIcon.Compress(Bitmap.CompressFormat.Png, 0, pdfIconstream);
            pdfIconBytes = pdfIconstream.ToArray();
            // A fresh stream is used for the second icon so its bytes are not appended to the
            // first icon's bytes.
            pdfIconstream = new MemoryStream();
            imageIcon.Compress(Bitmap.CompressFormat.Png, 0, pdfIconstream);
            pictureIconBytes = pdfIconstream.ToArray();

            Activity.Title = ViewModel.Title;

            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerReceipts);
            if (recyclerView != null)
            {
                recyclerView.HasFixedSize = true;
                var layoutManager = new LinearLayoutManager(Activity);
                recyclerView.SetLayoutManager(layoutManager);
            }

            var swipeToRefresh = view.FindViewById<MvvmCross.DroidX.MvxSwipeRefreshLayout>(Resource.Id.xamarinSwipeRefreshLayoutReceipts);

            var appBarLayout = Activity.FindViewById<AppBarLayout>(Resource.Id.appBar);

            if (appBarLayout != null)
            {
                // Refresh is allowed only while the app bar's vertical offset is 0, which means
                // fully expanded; any negative offset during collapse disables it.
                appBarLayout.OffsetChanged += (sender, args) =>
                {
                    swipeToRefresh.Enabled = (args.VerticalOffset == 0);
                };
            }

            // The click handler is attached in OnResume, not here.
            _uploadBtn = view.FindViewById<ImageButton>(Resource.Id.uploadBtn);

            var bindableProgress = new BindableProgress(Activity);
            var set = this.CreateBindingSet<ReceiptListFragment, ReceiptListViewModel>();
            // The progress indicator is visible exactly while the view model's IsUploading is
            // true.
            set.Bind(bindableProgress).For(p => p.Visible).To(vm => vm.IsUploading);

            set.Apply();
            SetBindings();
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Subscribing here and unsubscribing in OnPause keeps exactly one of each handler
            // while the screen is visible, so repeated resume cycles add no duplicates.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            _uploadBtn.Click += UploadBtn_Click;
        }

        public override void OnPause()
        {
            base.OnPause();

            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            _uploadBtn.Click -= UploadBtn_Click;
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This runs only when the Receipts property itself is raised, not for changes inside
            // the collection, and receipts that already hold bytes keep them.
            if(e.PropertyName == "Receipts")
            {
                foreach(var rec in ViewModel.Receipts)
                {
                    if(rec.Image == null || rec.Image.Length == 0)
                    {
                        // Files judged to be images by their name get the picture placeholder;
                        // every other file, including PDFs, gets the PDF placeholder.
                        if (ViewModels.Utility.FileType.IsImage(rec.FileName))
                        {
                            rec.Image = pictureIconBytes;
                        }
                        else
                        {
                            rec.Image = pdfIconBytes;
                        }
                    }
                }
            }
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (requestCode == save_request_code)
            {
                switch (resultCode)
                {
                    // In Android, 0 is Result.Canceled and 1 is Result.FirstUser, and both end
                    // without action. Result.Ok, which is -1, uploads the selection, and any other
                    // code throws.
                    case 0:
                        break;
                    case 1:
                        break;
                    case (int)Result.Ok:
                        // Show gallery or file picker result handling
                        Microsoft.AppCenter.Analytics.Analytics.TrackEvent("SelectAction: ReceiptUpload");
                        UploadFiles(data);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(resultCode));
                }
            }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // The null check and the reset make a second call do nothing.
            if (_itemSelectedToken != null)
            {
                _itemSelectedToken.Dispose();
                _itemSelectedToken = null;
            }
        }

        private void SetBindings()
        {
            _bindableProgress = new BindableProgress(Activity);

            var set = this.CreateBindingSet<IMvxBindingContextOwner, ReceiptListViewModel>();

            set.Bind(this).For(p => p.ServiceError).To(vm => vm.ServiceError);

            set.Apply();
        }
        private void UploadBtn_Click(object sender, EventArgs e)
        {
            // A new popup, with its own click subscription, is built on each tap.
            PopupMenu uploadMenu = new PopupMenu(Activity, _uploadBtn, GravityFlags.Right);
            uploadMenu.Inflate(Resource.Menu.menu_upload);
            uploadMenu.Menu.GetItem(0).SetTitle(SingleReceipt);
            uploadMenu.Menu.GetItem(1).SetTitle(MultipleReceipt);
            uploadMenu.MenuItemClick += UploadMenu_MenuItemClick;
            uploadMenu.Show();
        }

        private void UploadMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            switch (e.Item.ItemId)
            {
                // The camera item selects Multiple and the document item selects Single; both open
                // the same picker.
                case Resource.Id.action_camera:
                    _type = ReceiptUploadType.Multiple;
                    ShowFilePicker();
                    break;
                case Resource.Id.action_document:
                    _type = ReceiptUploadType.Single;
                    ShowFilePicker();
                    break;
                default:
                    break;
            }
        }

        private Services.DTO.Finances.Receipts.ReceiptPageModel AddFile(Android.Net.Uri uri)
        {
            // The ContentResolver will find the document at the given Uri
            // and return a DocumentFile representation of it.
            // https://stackoverflow.com/a/46028543
            var docFile = AndroidX.DocumentFile.Provider.DocumentFile.FromSingleUri(Activity, uri);

            // Only images and PDF files are accepted.
            if(docFile.Type != "image/jpeg" && docFile.Type != "image/jpg"
                && docFile.Type != "image/png" && docFile.Type != "image/x-ms-bmp"
                && docFile.Type != "image/bmp" && docFile.Type != "image/gif" && docFile.Type != "application/pdf")
            {
                // A null Type fails every comparison and is rejected too. The exception is caught
                // in UploadFiles and shown to the user as a toast.
                throw new System.BadImageFormatException("File format is not valid!");
            }

            // The buffer is sized from the reported length. Read may return fewer bytes than
            // requested, so the loop repeats until the buffer is full or the stream ends; a 10,000
            // byte file might arrive as 4096, 4096 and 1808 bytes. Any unread tail stays zero.
            byte[] fileData = new byte[docFile.Length()];
            using (Stream stream = Activity.ContentResolver.OpenInputStream(docFile.Uri))
            {
                int offset = 0;
                while (offset < fileData.Length)
                {
                    int read = stream.Read(fileData, offset, fileData.Length - offset);
                    if (read <= 0)
                        break;
                    offset += read;
                }
            }

            // Get file name.
            return new Services.DTO.Finances.Receipts.ReceiptPageModel() { FileName = docFile.Name, ContentType = docFile.Type, Size = docFile.Length(), RawData =  fileData };
        }

        private void UploadFiles(Intent data)
        {
            try
            {
                List<Services.DTO.Finances.Receipts.ReceiptPageModel> files = new List<Services.DTO.Finances.Receipts.ReceiptPageModel>();
                // A single pick arrives in Data; a multiple pick leaves Data null and lists the
                // URIs in ClipData.
                if (data.Data != null)
                {
                    var rFile = AddFile(data.Data);
                    files.Add(rFile);

                }
                else
                {
                    ClipData clipData = data.ClipData;
                    Decimal totalSize = 0;
                    // Every file is read before any upload starts, so one rejected file aborts the
                    // whole selection and nothing is uploaded.
                    for (int i = 0; i < clipData.ItemCount; i++)
                    {
                        ClipData.Item item = clipData.GetItemAt(i);
                        Android.Net.Uri fileUri = item.Uri;
                        var rFile = AddFile(fileUri);
                        files.Add(rFile);
                        totalSize += rFile.Size;
                    }
                }

                // Any type other than Single is sent as "multi".
                string type = _type == ReceiptUploadType.Single ? "single" : "multi";

                // The surrounding try and catch only cover reading the files. The upload runs
                // later inside this posted lambda, where only the finally applies.
                Activity.RunOnUiThread(async () =>
                {
                    try
                    {
                        // The refresh flag stays cleared for the duration of the upload and is
                        // restored in finally even if the upload throws.
                        ViewModel.needToRefreshData = false;

                        await ViewModel.UploadFiles(type, files);
                    }
                    finally
                    {
                        ViewModel.needToRefreshData = true;
                    }
                });
            }
            catch(BadImageFormatException ex)
            {
                // The message is shown to the user and the full exception is written to the
                // console.
                Android.Widget.Toast.MakeText(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, ex.Message, ToastLength.Long).Show();
                Console.WriteLine("Bad Image Format Exception: " + ex);
            }
            catch(Exception ex)
            {
                Android.Widget.Toast.MakeText(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, ex.Message, ToastLength.Long).Show();
                Console.WriteLine("Exception: " + ex);
            }
        }

        private void ShowFilePicker()
        {
            // The picker accepts any MIME type and multiple selections; AddFile filters the picked
            // files by type afterwards.
            Intent intent = new Intent(Intent.ActionOpenDocument);
            intent.SetType("*/*");
            intent.PutExtra(Intent.ExtraAllowMultiple, true);
            // The result returns to OnActivityResult with this request code.
            StartActivityForResult(intent, save_request_code);
        }
    }
}
