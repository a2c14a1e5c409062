/*
 * Lets the user pick one or more files through the system document picker and queues them in the
 * view model for upload. Each of the two pick buttons launches an open-document intent with
 * request code 7. OnActivityResult collects the returned URIs, either a single Data URI or a
 * ClipData list for multiple picks. It wraps each URI in a DocumentUploadListItemAndroid that
 * holds the file's name, size and URI. The upload menu action runs the view model's Android upload
 * command, and ReadData supplies an item's bytes by opening its URI through the content resolver.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Android.App;
using Android.Content;
using Android.Net;
using AndroidX.DocumentFile.Provider;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using System;
using System.IO;
using System.Threading.Tasks;
using Uri = Android.Net.Uri;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Document
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class DocumentUploadFragemt : BaseFragment<DocumentUploadViewModel>
    {
        /// <summary>
        /// Ties picker results back to this fragment; OnActivityResult ignores every other request
        /// code.
        /// </summary>
        private const int save_request_code = 7;

        protected override int FragmentId => Resource.Layout.fragment_document_upload;

        public override View OnCreateView(
          LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            ViewModel.ShowPopupValidation = false;

            HasOptionsMenu = true;

            (Activity as MainActivity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.abc_ic_clear_material);
            Activity.Title = ViewModel?.Title;

            var btnChoseFiles = view.FindViewById<ImageButton>(Resource.Id.btn_chose_files);

            btnChoseFiles.Click += (a, e) =>
            {
                Intent intent = new Intent(Intent.ActionOpenDocument);
                intent.SetType("*/*");
                intent.PutExtra(Intent.ExtraAllowMultiple, true);
                StartActivityForResult(intent, save_request_code);
            };

            var btnChoseFilesText = view.FindViewById<Button>(Resource.Id.btn_chose_files_text);

            // This text button launches the same picker as the image button, so either control
            // starts a selection.
            btnChoseFilesText.Click += (a, e) =>
            {
                Intent intent = new Intent(Intent.ActionOpenDocument);
                intent.SetType("*/*");
                intent.PutExtra(Intent.ExtraAllowMultiple, true);
                StartActivityForResult(intent, save_request_code);
            };

            var btnSaveTextView = this.SetBinding<DocumentUploadFragemt, DocumentUploadViewModel>();
            btnSaveTextView.Apply();

            return view;
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (requestCode == save_request_code)
            {
                switch ((Result)resultCode)
                {
                    case Result.Ok:
                    {
                        // With several files picked, the picker leaves Data null and returns the
                        // URIs in ClipData. For example, picking three files gives ItemCount 3 and
                        // three AddFile calls.
                        if (data.Data == null)
                        {
                            var clipData = data.ClipData;

                            for (var i = 0; i < clipData.ItemCount; i++)
                            {
                                var singleUri = clipData.GetItemAt(i);
                                AddFile(singleUri.Uri);
                            }
                        }
                        else
                        {
                            AddFile(data.Data);
                        }
                        break;
                    }
                    // Cancelled and FirstUser results add nothing; any other result code throws
                    // ArgumentOutOfRangeException.
                    case Result.Canceled:
                        break;
                    case Result.FirstUser:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(resultCode));
                }
            }
        }

        private void AddFile(Uri uri)
        {
            // DocumentFile supplies the display name and byte length for the list item. The URI
            // itself is kept so that the content can be read at upload time.
            var file = DocumentFile.FromSingleUri(Activity, uri);

            var item = new DocumentUploadListItemAndroid(file.Name, file.Length(), uri);

            ViewModel.AddDocument(item);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_client_document_upload, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_upload:
                {
                    SaveFiles();
                    return true;
                }
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Returns the command's task, but the menu handler does not await it, so
        /// OnOptionsItemSelected returns before the upload completes.
        /// </summary>
        private Task SaveFiles()
        {
            return ViewModel.UploadAndroidCommand.ExecuteAsync(ViewModel);
        }
    }

    public class DocumentUploadListItemAndroid : DocumentForUploadListModel
    {
        public Uri URI { get; }

        public DocumentUploadListItemAndroid(
            string fileName, long fileSize, Uri uri) : base(fileName, fileSize)
        {
            URI = uri;
        }

        /// <summary>
        /// Copies the whole stream into memory, so a 5 MB file yields a 5 MB array. The current
        /// activity's application context provides the content resolver, because the item holds no
        /// context of its own.
        /// </summary>
        public override byte[] ReadData()
        {
            using (Stream stream = Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext.ContentResolver.OpenInputStream(URI))
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
