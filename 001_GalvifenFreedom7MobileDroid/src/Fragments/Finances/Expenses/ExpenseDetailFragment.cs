/*
 * Shows one expense with an MvvmCross-bound list of detail fields and a ViewPager holding one
 * ReceiptImageFragment per receipt page, and lets the user download every page. The fragment
 * listens to the view model's PropertyChanged events: a ReceiptPages change rebuilds the pager, a
 * DataLoaded change rebuilds the options menu, and a DownloadSuccessfull change shows a toast. A
 * download runs through the storage permission check for each page in turn, then either hands the
 * URL to FileSystemHelper or shows an alert. The options menu offers edit and delete, which are
 * removed once the loaded expense has Submitted status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;

using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;

using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;

using Plugin.CurrentActivity;
using Plugin.Permissions;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Expenses
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.expenses.ExprenseDetailFragment")]
    public class ExpenseDetailFragment : BaseFragment<ExpenseDetailViewModel>
    {
        /// <summary>
        /// Asociate fragment to a layout
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_expense_detail;
        private MvxRecyclerView _dynamicFieldsRecyclerView;
        /// <summary>
        /// Page descriptors backing the pager adapter; RefreshPageFragments clears and refills this
        /// list.
        /// </summary>
        private List<MvxViewPagerFragmentInfo> _fragmentsList;
        private ViewPager _viewPager;
        private ImageView downloadButton;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Created before anything else runs, so a ReceiptPages change arriving after the
            // subscription below always finds a list to refill.
            _fragmentsList = new List<MvxViewPagerFragmentInfo>();

            // Without this flag Android never calls OnCreateOptionsMenu for this fragment.
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.view_pager);
            _viewPager.SetClipToPadding(true);
            // Padding and page gap are in pixels: 55 on each side of the pager and 25 between
            // pages.
            _viewPager.SetPadding(55, 0, 55, 0);
            _viewPager.PageMargin = 25;

            var layoutManager = new LinearLayoutManager(Activity);

            _dynamicFieldsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
            _dynamicFieldsRecyclerView.SetLayoutManager(layoutManager);
            // The adapter takes the hosting activity's binding context, so the cast requires a
            // MainActivity host.
            _dynamicFieldsRecyclerView.Adapter = new ExpenseDetailsRecyclerViewAdapter(((MainActivity)Activity).BindingContext as IMvxAndroidBindingContext);

            // OnStart detaches and re-attaches this same handler, so it stays attached exactly
            // once while started; OnStop removes it.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            var set = this.SetBinding<ExpenseDetailFragment, ExpenseDetailViewModel>();

            set.Apply();

            downloadButton = view.FindViewById<ImageView>(Resource.Id.download_button);
            downloadButton.Click += DownloadReceipt;

            return view;
        }


        /// <summary>
        /// An async void event handler that downloads the pages in their ReceiptPages order and
        /// quietly does nothing when there are none.
        /// </summary>
        private async void DownloadReceipt(object sender, EventArgs e)
        {
            if (ViewModel.ReceiptPages == null || ViewModel.ReceiptPages.Count() == 0)
            {
                return;
            }

            foreach (var item in ViewModel.ReceiptPages)
            {
                // Each page's URL is built from the current move id and that page's id.
                var url = UrlConstants.DownloadDocument(AppSettings.CurrentMove.MoveId, item.ReceiptPageId, false);
                // Awaiting each page before the next keeps permission prompts and dialogs from
                // overlapping. Permission is checked once per page, so with three pages and a
                // denial the user sees three alerts.
                await GetPermissions(item.FileName, url);
            }
        }

        /// <summary>
        /// Checks the storage permission, asks for it if not granted, and then branches on the
        /// final status: start the download, or show an alert for Unknown or for
        /// Denied/Disabled/Restricted.
        /// </summary>
        private async Task GetPermissions(string fileName, string fileURL)
        {
            try
            {
                Console.WriteLine("B");
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    Console.WriteLine("C");
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Storage))
                    {
                        Console.WriteLine("D");
                        Console.WriteLine("Permission Requested");
                    }

                    Console.WriteLine("E");
                    // If the result lacks a Storage entry, status keeps its earlier non-granted
                    // value and falls into one of the alert branches below.
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                    if (results.ContainsKey(Plugin.Permissions.Abstractions.Permission.Storage))
                        status = results[Plugin.Permissions.Abstractions.Permission.Storage];
                }

                if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    Console.WriteLine("F");
                    Activity.RunOnUiThread(() =>
                    {
                        // The success event is logged when the download is handed off, not when it
                        // finishes.
                        Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Result: ExpenseReceiptDownloadSuccess");

                        // The view model is passed along, presumably so the helper can report the
                        // outcome back through properties such as DownloadSuccessfull.
                        FileSystemHelper.DownloadFile(fileURL, fileName, Activity, ViewModel);
                    });
                }
                else if (status == Plugin.Permissions.Abstractions.PermissionStatus.Unknown)
                {
                    Console.WriteLine("G");
                    // Unknown status gets its own alert, asking the user to try again.
                    var alertDialog = new AlertDialog.Builder(Context);
                    alertDialog.SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_STATUS_UNKNOWN"));
                    alertDialog.SetMessage(TextSource.GetText("DOWNLOAD_PERMISSIONS_TRY_AGAIN_TITLE"));
                    alertDialog.SetNegativeButton("OK", (s, a) =>
                    {
                    });
                    var alert = alertDialog.Create();
                    Activity.RunOnUiThread(() =>
                    {
                        alert.Show();
                    });
                }
                else if (status == Plugin.Permissions.Abstractions.PermissionStatus.Denied || status == Plugin.Permissions.Abstractions.PermissionStatus.Disabled || status == Plugin.Permissions.Abstractions.PermissionStatus.Restricted)
                {
                    // Any refusal status leads to the same explanatory alert.
                    Console.WriteLine("H");
                    var alertDialog = new AlertDialog.Builder(Context);
                    alertDialog.SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_TITLE"));
                    alertDialog.SetMessage(TextSource.GetText("DOWNLOAD_PERMISSIONS_BODY"));
                    alertDialog.SetNegativeButton("OK", (s, a) =>
                    {
                    });
                    var alert = alertDialog.Create();
                    Activity.RunOnUiThread(() =>
                    {
                        alert.Show();
                    });
                }
            }
            catch (Exception ex)
            {
                {
                    // An exception thrown while checking or requesting permission is shown to the
                    // user with its raw message.
                    Console.WriteLine("I");
                    var alertDialog = new AlertDialog.Builder(Context);
                    alertDialog.SetMessage(ex.Message);
                    alertDialog.SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_TRY_AGAIN_TITLE"));
                    alertDialog.SetNegativeButton(TextSource.GetText("CLIENTUSER_OKBTN"), (s, a) =>
                    {
                    });
                    var alert = alertDialog.Create();
                    Activity.RunOnUiThread(() =>
                    {
                        alert.Show();
                    });
                }
            }
            Console.WriteLine("J");
        }

        public override void OnStart()
        {
            base.OnStart();
            // Removing before adding keeps the handler from being attached twice, since
            // OnCreateView already subscribed it.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public override void OnStop()
        {
            base.OnStop();
            // Changes made while the fragment is stopped are not applied to its views.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ExpenseDetailViewModel.ReceiptPages))
            {
                // The whole pager is rebuilt on every change to the page collection.
                RefreshPageFragments();
                return;
            }

            if (e.PropertyName == nameof(ExpenseDetailViewModel.DataLoaded))
            {
                // Rebuilding the menu makes OnCreateOptionsMenu check the Submitted status against
                // the now-loaded ExpenseDto.
                CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
                return;
            }
            if (e.PropertyName == nameof(ExpenseDetailViewModel.DownloadSuccessfull))
            {
                // DownloadSuccessfull holds the message text that the toast displays.
                Toast.MakeText(Activity, ViewModel.DownloadSuccessfull, ToastLength.Short).Show();
            }
        }

        private void RefreshPageFragments()
        {
            // A null page collection leaves the list empty, so the pager shows no pages.
            _fragmentsList.Clear();
            if (ViewModel.ReceiptPages != null)
            {
                foreach (var page in ViewModel.ReceiptPages)
                {
                    // Each page goes into its own ReceiptImageViewModel, passed as an instance
                    // request so the fragment uses that instance; page titles are empty.
                    _fragmentsList.Add(new MvxViewPagerFragmentInfo("", "", typeof(ReceiptImageFragment),
                           new MvvmCross.ViewModels.MvxViewModelInstanceRequest(new ReceiptImageViewModel()
                           {
                               Page = page
                           })));
                }
            }

            // A fresh adapter replaces the old one, so the pager redraws from the rebuilt list.
            _viewPager.Adapter = new MvxCachingFragmentStatePagerAdapter(Activity, ChildFragmentManager, _fragmentsList);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_expense_receipt_detail, menu);

            // While ExpenseDto is still null both items stay in the menu; the DataLoaded refresh
            // removes them later if the expense is Submitted.
            if (ViewModel.ExpenseDto != null && ViewModel.ExpenseDto.Status == ExpenseStatus.Submitted)
            {
                menu.RemoveItem(Resource.Id.menu_delete);
                menu.RemoveItem(Resource.Id.menu_edit);
            }

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (ViewModel.ExpenseDto == null)
            {
                // Taps are reported as handled but ignored until the expense has loaded.
                return true;
            }
            switch (item.ItemId)
            {
                case Resource.Id.menu_edit:
                    ViewModel.EditCommand.Execute(ViewModel.ExpenseDto.ExpenseId);
                    break;
                case Resource.Id.menu_delete:
                    ViewModel.DeleteExpenseCommand.Execute(ViewModel.ExpenseDto.ExpenseId);
                    break;
            }
            // Every item, matched or not, is reported as handled.
            return true;
        }
    }
}
