/*
 * Runs the claim details screen: it underlines the advance-total text and reacts to view-model
 * events by opening a receipt picker, a missing-bank-info dialog or a file download. A download
 * request from the view model is stored in fields, then storage permission is checked. If
 * permission is granted, the file is queued with the system DownloadManager; otherwise permission
 * is requested, and OnRequestPermissionsResult either resumes the download or hands off to
 * PermissionsHelper. Bank-info handling is hooked on resume and unhooked on pause, while the
 * download and picker handlers are hooked when the view is created. Back presses close the view
 * model unless it is busy.
 */
using System;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Galvifen.Freedom7.Mobile.Droid.Dialogs;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Java.IO;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using Console = System.Console;


namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
	[MvxFragmentPresentationAttribute(
		 typeof(MainClaimFlowViewModel),
		 Resource.Id.content_frame,
		 true
		 )]
	[Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimDetailsFragment")]
	public class ClaimDetailsFragment : BaseFragment<ClaimDetailsViewModel>, View.IOnClickListener
    {
        /// <summary>
        /// Request code passed to RequestPermissions; OnRequestPermissionsResult acts only on
        /// results carrying this value and sends any other code to the base class.
        /// </summary>
        private static readonly int REQUEST_STORAGES = 1;
        /// <summary>
        /// Read first, then write: the result handler depends on this order and count, requiring
        /// exactly two entries and checking grantResults[0] and grantResults[1].
        /// </summary>
        private static string[] PERMISSIONS_STORAGES =
            {Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage};
        /// <summary>
        /// Latest download request from the view model, kept so StartDownloadReport can run again
        /// after the asynchronous permission callback; while it is null, StartDownloadReport does
        /// nothing.
        /// </summary>
        private DownloadFile _downloadFile;
        /// <summary>
        /// Copied from the same request; only the permission-refused path reads these, passing them
        /// to PermissionsHelper.
        /// </summary>
        private string _fileName;
        private string _fileUrl;

        public ClaimDetailsFragment()
		{
		}

		protected override int FragmentId => Resource.Layout.fragment_claim_details;

		public override void OnResume()
		{
			base.OnResume();
			// Removing before adding leaves a single subscription even if OnResume runs more than
			// once without a matching OnPause.
			ViewModel.OnBankInfoNeeded -= ViewModel_BankInfoNeeded;
			ViewModel.OnBankInfoNeeded += ViewModel_BankInfoNeeded;
		}

		public override void OnPause()
		{
			base.OnPause();
			if (ViewModel != null)
			{
				ViewModel.OnBankInfoNeeded -= ViewModel_BankInfoNeeded;
			}
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			var textView = view.FindViewById<TextView>(Resource.Id.txtAdvanceTotal);
			// OR-ing adds the underline flag while keeping whatever paint flags the view already
			// had.
			textView.PaintFlags |= PaintFlags.UnderlineText;

			// Unsubscribing first keeps one handler when the view is created again for the same
			// view model instance.
			ViewModel.StartDownload -= ViewModel_DownloadFile;
			ViewModel.StartDownload += ViewModel_DownloadFile;

			ViewModel.ShowReceiptPicker -= ViewModel_ShowReceiptPicker;
			ViewModel.ShowReceiptPicker += ViewModel_ShowReceiptPicker;

			var backArrow = view.FindViewById<View>(Resource.Id.backArrowIcon);
			backArrow.SetOnClickListener(this);
		}
		

		public void OnClick(View v)
		{
		}

		private void ViewModel_ShowReceiptPicker(object sender, ExpenseDetail e)
		{
			// The dialog gets the expense the view model passed as its data context and is tagged
			// with its class name in the activity's support fragment manager.
			var selectPhotoDialog = new SelectReceiptsDialogFragment()
			{
				DataContext = e
			};
			selectPhotoDialog.Show(this.Activity.SupportFragmentManager, nameof(SelectReceiptsDialogFragment));
		}

		private void ViewModel_DownloadFile(object sender, DownloadFile e)
		{
			// Stored before the permission check because the grant can arrive later in
			// OnRequestPermissionsResult, which needs these values.
			_downloadFile = e;
            _fileName = e.FileName;
            _fileUrl = e.Url;
			VerifyPermissions();
		}

        private void VerifyPermissions()
        {
            // The download starts immediately only when both read and write storage are granted;
            // if either is missing, the request path runs instead.
            if (ContextCompat.CheckSelfPermission(Context, Manifest.Permission.ReadExternalStorage) != Permission.Granted ||
                ContextCompat.CheckSelfPermission(Context, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
            {
                RequestContactsPermissions();
                Console.WriteLine("FAILED: Contacts permissions have not been granted. Requesting them");
            }
            else
            {
                StartDownloadReport();
                Console.WriteLine("FAILED: Contacts permissions have been granted");
            }
        }

        void RequestContactsPermissions()
        {
            // When ShouldShowRequestPermissionRationale is true for either permission checked
            // here, an indefinite snackbar waits for OK, which then requests both storage
            // permissions; otherwise they are requested at once.
            if (ActivityCompat.ShouldShowRequestPermissionRationale(Activity, Manifest.Permission.ReadContacts) || ActivityCompat.ShouldShowRequestPermissionRationale(Activity, Manifest.Permission.WriteContacts))
            {
                Google.Android.Material.Snackbar.Snackbar.Make(View, "Storage Permission is needed",
                        Google.Android.Material.Snackbar.Snackbar.LengthIndefinite)
                    .SetAction("OK", obj => RequestPermissions(PERMISSIONS_STORAGES, REQUEST_STORAGES))
                    .Show();
            }
            else
            {
                RequestPermissions(PERMISSIONS_STORAGES, REQUEST_STORAGES);
                Console.WriteLine("FAILED: permissions have not been granted yet. Request them directly");
            }
        }

        void StartDownloadReport()
        {
            try
            {
                // With no stored request, nothing is queued and no message is shown.
                if (_downloadFile != null)
                {
                    // At this point one granted storage permission is enough; when neither is
                    // granted, the method returns without queuing anything or telling the user.
                    if (ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.ReadExternalStorage) ==
                        Permission.Granted ||
                        ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.WriteExternalStorage) ==
                        Permission.Granted)
                    {
                        var downloadManager = (DownloadManager)Context.GetSystemService(Context.DownloadService);
                        var uri = Android.Net.Uri.Parse(_downloadFile.Url);
                        var request = new DownloadManager.Request(uri);
                        // DownloadManager performs the HTTP request itself, so the stored token
                        // travels with it as a bearer Authorization header.
                        request.AddRequestHeader("Authorization", $"Bearer {_downloadFile.Token}");
                        request.SetDescription("Downloading");
                        request.SetMimeType(_downloadFile.MimeType);
                        request.SetTitle(_downloadFile.FileName);
                        // The notification stays visible during the download and after it
                        // completes; the download may run without charging, on metered networks
                        // and while roaming.
                        request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);
                        request.SetRequiresCharging(false);
                        request.SetAllowedOverMetered(true);
                        request.SetAllowedOverRoaming(true);

                        // Target is the public Downloads directory plus the request's file name,
                        // e.g. FileName receipt.pdf is written to Downloads/receipt.pdf.
                        File path = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
                        File file = new File(path, _downloadFile.FileName);
                        request.SetDestinationUri(Android.Net.Uri.FromFile(file));

                        downloadManager.Enqueue(request);
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                // Any failure while building or queuing the request is shown as a short toast with
                // the exception message instead of propagating.
                Toast.MakeText(Context, e.Message, ToastLength.Short).Show();
            }
        }

        public override async 
            void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Only a result with exactly two entries, both Granted, starts the download; any other
            // outcome for this code goes to PermissionsHelper with the stored file name and URL.
            if (requestCode == REQUEST_STORAGES)
            {
                if (grantResults.Length == 2
                    && grantResults[0] == Permission.Granted
                    && grantResults[1] == Permission.Granted)
                {
                    StartDownloadReport();
                    return;
                }

                Console.WriteLine("PERMISSION DENIED");
                await PermissionsHelper.GetPermissionsAndDownloadFile(_fileName, _fileUrl, Activity, ViewModel.TextSource, ViewModel);
            }
            else
            {
                Console.WriteLine("INCORRECT REQUEST CODE");
                // Other request codes are left to the base implementation.
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        private void ViewModel_BankInfoNeeded(object sender, EventArgs e)
		{
			// Shown each time the view model raises OnBankInfoNeeded; the dialog receives no data
			// from this fragment.
			new MissingBankInfoDialogFragment()
				.Show(this.Activity.SupportFragmentManager, nameof(MissingBankInfoDialogFragment));
		}

		public override async void OnBackPressed()
		{
			// Set before the busy check, so a back press while the view model is busy is consumed
			// without closing anything.
			BackPressHandled = true;
			if (!ViewModel.IsBusy)
			{
				await ViewModel.Close();
			}
		}
	}
}
