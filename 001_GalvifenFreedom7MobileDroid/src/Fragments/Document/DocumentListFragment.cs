/*
 * Shows the client's documents in an expandable list, placed in the main content frame and added
 * to the back stack. The fragment offers menu actions to toggle move info and to start an upload.
 * A custom expandable adapter replaces the list view's own and takes over the templates and items
 * source the layout assigned to it. While the fragment is resumed it handles the view model's
 * DownloadFile event, building the document URL from the move and file ids and passing it to
 * FileSystemHelper.
 */
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Presenters;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Android.OS;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Android.App;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Services.Constants;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Document
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class DocumentListFragment : BaseFragment<DocumentListViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_document_list;

        public override View OnCreateView(
          LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = this.ViewModel.Title;
            ShowHamburgerMenu = true;

            // HasOptionsMenu makes Android call OnCreateOptionsMenu, which adds the documents menu
            // with its info and upload actions.
            this.HasOptionsMenu = true;
            ShowMoveInfo = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var expandableListView = view.FindViewById<MvxExpandableListView>(Resource.Id.documents);
            var adapter = new CustomMvxExpandableListAdapter(Context, (IMvxAndroidBindingContext)BindingContext);

            // The copies must happen before SetAdapter so that the new adapter shows the same
            // grouped data and templates the XML bindings set up.
            adapter.ItemTemplateId = expandableListView.ItemTemplateId;
            adapter.GroupTemplateId = expandableListView.GroupTemplateId;
            adapter.ItemsSource = expandableListView.ItemsSource;

            expandableListView.SetAdapter(adapter);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // The handler is attached in OnResume and removed in OnPause. Download requests are
            // therefore handled only while the fragment is in the foreground, and the view model
            // stops referencing the fragment once it is paused.
            this.ViewModel.DownloadFile += DownloadFile;
        }

        public override void OnPause()
        {
            base.OnPause();

            this.ViewModel.DownloadFile -= DownloadFile;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_client_documents, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Ids not handled here fall through to the base implementation.
            switch (item.ItemId)
            {
                case Resource.Id.action_info:
                {
                    OnMoveInfoChanged();
                    return true;
                }
                case Resource.Id.action_upload:
                {
                    ViewModel.UploadDocumentsCommand.Execute(ViewModel);
                    return true;
                }
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// moveId and fileId select the document URL, and fileName names the downloaded file.
        /// </summary>
        private void DownloadFile(int moveId, int fileId, string fileName)
        {
            string url = UrlConstants.Document(moveId, fileId);
            FileSystemHelper.DownloadFile(url, fileName, Activity, ViewModel);
        }
    }
}
