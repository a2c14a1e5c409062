/*
 * Gives claim-flow screens a shared way to attach files. When the view model raises
 * AttachFormClicked, an AttachReceiptDialog offers the camera, a system file picker, mobile
 * receipts or documents. Picked files return through OnActivityResult and camera photos through
 * PhotoCallback, and both end in the view model's upload methods. View-model events are subscribed
 * in OnResume and removed in OnPause, so handlers run only while the fragment is resumed. Camera
 * use goes through a runtime permission request. A grant is remembered in a field and acted on at
 * the next OnResume, and repeated denial leads to a dialog that opens the app's settings page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Galvifen.Freedom7.Mobile.Droid.Dialogs;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Camera;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Document;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow
{
    /// <summary>
    /// The constraints let this single base call attach, upload, navigation, message and error
    /// members on any claim-flow view model that implements these interfaces.
    /// </summary>
    public abstract class DocumentPickerFragment<TViewModel> : BaseFragment<TViewModel> 
        where TViewModel : class, IMvxViewModel, IDocumentPickerViewModel, IServerErrorModel, IBaseViewModel, IMvxNotifyPropertyChanged
    {
        /// <summary>
        /// The request code passed to RequestPermissions. OnRequestPermissionsResult ignores
        /// results carrying any other code.
        /// </summary>
        public static readonly int REQUEST_CAMERA_PERMISSION = 1;
        /// <summary>
        /// Set by a granted camera permission result. OnResume opens the camera once and then
        /// clears the flag, so one grant opens the camera exactly once.
        /// </summary>
        private bool _cameraRequestGranted = false;
        /// <summary>
        /// Recomputed on every OnResume as the negation of ShouldShowRequestPermissionRationale for
        /// the camera. A denial only shows the settings dialog when this is already true; otherwise
        /// the denial sets it.
        /// </summary>
        private bool _cameraPermissionDeniedPermanently = false;

        public override void OnResume()
        {
            base.OnResume();

            ViewModel.AttachFormClicked += ViewModel_AttachReceiptClicked;
            ViewModel.ShowMessage += ViewModel_ShowMessage;

            // Restores the claim-flow navigation that OpenCameraFragment hides. If no controller
            // is registered, this step is skipped.
            if (Mvx.IoCProvider.TryResolve(out IClaimFlowController claimFlowController))
            {
                claimFlowController.ShowNavigation = true;
            }

            // This opens the camera deferred from the permission grant.
            if (_cameraRequestGranted)
                OpenCameraFragment();

            _cameraRequestGranted = false;

            _cameraPermissionDeniedPermanently = !ActivityCompat.ShouldShowRequestPermissionRationale(Activity, Android.Manifest.Permission.Camera);
        }

        public override void OnPause()
        {
            base.OnPause();

            // Pairs with the subscriptions in OnResume, so repeated pause/resume cycles never
            // stack duplicate handlers.
            ViewModel.AttachFormClicked -= ViewModel_AttachReceiptClicked;
            ViewModel.ShowMessage -= ViewModel_ShowMessage;
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // The request code matches the one passed by Dialog_ChoosePhotoSelected; any other
            // code is ignored.
            if (requestCode == FileUploadHelper.SaveRequestCode)
            {
                // Only an Ok result uploads anything; a cancelled picker falls through to the
                // empty default.
                switch (resultCode)
                {
                    case (int)Android.App.Result.Ok:
                        // The upload task is started and not awaited, so this override returns
                        // before the upload finishes.
                        _ = UploadFiles(data);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Each click builds a new dialog with its own subscriptions and copies the view model's
        /// ShowDocumentsRepo and ShowReceiptsRepo flags onto it.
        /// </summary>
        private void ViewModel_AttachReceiptClicked(object sender, EventArgs eventArgs)
        {
            var dialog = new AttachReceiptDialog();

            dialog.ShowDocumentsRepo = ViewModel.ShowDocumentsRepo;
            dialog.ShowReceiptRepo = ViewModel.ShowReceiptsRepo;

            dialog.TakePhotoSelected += Dialog_TakePhotoSelected;
            dialog.ChoosePhotoSelected += Dialog_ChoosePhotoSelected;
            dialog.MobileReceiptsSelected += Dialog_MobileReceiptsSelected;
            dialog.DocumentsSelected += Dialog_DocumentsSelected;

            dialog.Show(Context);
        }

        private async void Dialog_DocumentsSelected(object sender, EventArgs e)
        {
            await ViewModel.GoToDocuments();
        }

        private async void Dialog_MobileReceiptsSelected(object sender, EventArgs e)
        {
            await ViewModel.GoToMobileReceipts();
        }

        private void Dialog_ChoosePhotoSelected(object sender, EventArgs e)
        {
            var acceptedFilesTypes = ViewModel.AcceptedFileTypes();

            Intent intent = new Intent(Intent.ActionOpenDocument);
            intent.SetType("*/*");
            intent.PutExtra(Intent.ExtraMimeTypes, acceptedFilesTypes);
            this.StartActivityForResult(intent, FileUploadHelper.SaveRequestCode);
        }

        /// <summary>
        /// Without camera permission the method only requests it and returns. The camera then opens
        /// from OnResume after the grant is recorded.
        /// </summary>
        private void Dialog_TakePhotoSelected(object sender, EventArgs e)
        {
            if (ContextCompat.CheckSelfPermission(this.Activity, Android.Manifest.Permission.Camera) != Permission.Granted)
            {
                RequestCameraPermission();
                return;
            }

            OpenCameraFragment();
        }

        /// <summary>
        /// Replaces the contents of this fragment's parent container with a CameraFragment and puts
        /// the transaction on the back stack. A back press or CloseFragment then returns here.
        /// Navigation stays hidden until OnResume turns it back on.
        /// </summary>
        private void OpenCameraFragment()
        {
            var fragment = new CameraFragment();

            fragment.PhotoTakenCallback = PhotoCallback;
            fragment.CloseFragment += CameraFragment_CloseFragment;

            if (Mvx.IoCProvider.TryResolve(out IClaimFlowController claimFlowController))
            {
                claimFlowController.ShowNavigation = false;
            }

            // The container id is read at run time from the parent of this fragment's view, so the
            // method needs a view that is attached to a ViewGroup.
            FragmentManager.BeginTransaction().Replace(((View.Parent as ViewGroup).Id), fragment).AddToBackStack(null).Commit();
        }

        private void CameraFragment_CloseFragment(object sender, EventArgs e)
        {
            // Popping the camera transaction brings this fragment back, which runs OnResume and
            // shows navigation again.
            FragmentManager.PopBackStack();
        }

        private void RequestCameraPermission()
        {
            // Permission is checked again so that a request is only made while the camera is still
            // not granted.
            if (ContextCompat.CheckSelfPermission(Context, Android.Manifest.Permission.Camera) != Permission.Granted)
                RequestPermissions(new[] { Android.Manifest.Permission.Camera }, Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims.ClaimFlow.DocumentPickerFragment<TViewModel>.REQUEST_CAMERA_PERMISSION);
        }

        /// <summary>
        /// One listener serves both buttons of the settings dialog. Only the positive button runs
        /// SettingsCallback, so the negative button just dismisses.
        /// </summary>
        class SettingsDialogCallback : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            public Action SettingsCallback { get; set; }

            public void OnClick(IDialogInterface dialog, int which)
            {
                if (which == (int)DialogButtonType.Positive)
                {
                    SettingsCallback?.Invoke();
                }
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Results for other request codes stop here, after the base class has seen them.
            if (requestCode != REQUEST_CAMERA_PERMISSION) return;

            // An empty grantResults array counts as a denial.
            if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                _cameraRequestGranted = true;
            }
            else if (!ActivityCompat.ShouldShowRequestPermissionRationale(Activity, Android.Manifest.Permission.Camera))
            {
                // Denied permission twice
                if (_cameraPermissionDeniedPermanently)
                {
                    var settingsCallback = new SettingsDialogCallback() { SettingsCallback = OpenSettings };

                    var builder = new Android.App.AlertDialog.Builder(Activity);
                    builder.SetTitle(TextSource.GetText("CAMERA_ACCESS"));
                    builder.SetMessage(TextSource.GetText("CAMERA_ACCESS_INSTRUCTION"));
                    builder.SetPositiveButton(TextSource.GetText("SETTINGS"), settingsCallback);
                    builder.SetNegativeButton(TextSource.GetText("CLIENTUSER_OKBTN"), settingsCallback);
                    builder.Show();
                }
                else
                {
                    // The first denial with no rationale only marks the state. For example, if the
                    // flag is false at that denial it becomes true, and a later denial with no
                    // rationale while the flag is still true shows the settings dialog.
                    _cameraPermissionDeniedPermanently = true;
                }
            }
        }

        private void OpenSettings()
        {
            // Builds the "package:" URI from this app's package name to open its application
            // details screen. NewTask starts that screen as a separate task.
            var intent = new Intent(global::Android.Provider.Settings.ActionApplicationDetailsSettings, global::Android.Net.Uri.Parse("package:" + Context.PackageName));
            intent.AddFlags(ActivityFlags.NewTask);
            StartActivity(intent);
        }

        /// <summary>
        /// Names the photo from local time as year, zero-padded month and day, a dash, then
        /// zero-padded hour, minute and second, plus ".jpg". For example, 9:05:03 becomes
        /// "-090503". Two photos taken within the same second get the same name.
        /// </summary>
        private void PhotoCallback(CameraPhoto photo)
        {
            var now = DateTime.Now;
            var photoFilename = $"{now.Year}{now.Month.ToString("00")}{now.Day.ToString("00")}-{now.Hour.ToString("00")}{now.Minute.ToString("00")}{now.Second.ToString("00")}.jpg";

            ViewModel.UploadReceipt(new DocumentUploadListItemAndroid(photoFilename, photo.Size, photo.URI));
        }

        private void ViewModel_ShowMessage(object sender, string e)
        {
            // Forwards view-model messages to BaseFragment's ShowMessage.
            ShowMessage(e);
        }

        private async Task UploadFiles(Intent data)
        {
            // FileUploadHelper converts the picker result into receipt pages, filtered against the
            // view model's accepted file types.
            List<ReceiptPageModel> results = FileUploadHelper.UploadFiles(Activity, data, ViewModel.AcceptedFileTypes());

            // A null list means there is nothing to send, and the view model is not called.
            if (results != null)
            {
                await ViewModel.UploadFiles("single", results);
            }
        }
    }
}
