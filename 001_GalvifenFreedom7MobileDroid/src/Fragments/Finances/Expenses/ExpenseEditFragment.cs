/*
 * Edits one expense: its receipt pages appear as swipeable image fragments, its dynamic fields
 * appear in a recycler view, and the user can download every receipt page. OnCreateView builds the
 * views, fills the pager and subscribes ViewModel_PropertyChanged, which OnDestroy removes. That
 * handler rebuilds the pager when ReceiptPages changes and toasts the DownloadSuccessfull text. On
 * a Title change it updates the activity title and locks the category spinner while the status is
 * Editing. DownloadReceipt walks the pages one at a time, and for each it awaits GetPermissions.
 * GetPermissions checks or requests storage permission and then either starts the download or
 * shows a localized dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Base;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.ViewModels;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Plugin.CurrentActivity;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using AndroidX.ViewPager.Widget;
using AndroidX.VectorDrawable.Graphics.Drawable;
using MvvmCross.Platforms.Android.Views.ViewPager;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Microsoft.AppCenter.Analytics;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Expenses
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_viewpager, true, NoHistory = false, CustomAnimations = 0)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.expenses.ExpenseEditFragment")]
    public class ExpenseEditFragment : BaseFragment<ExpenseEditViewModel>, View.IOnTouchListener
    {
        private ViewPager _viewPager;
        private MvxRecyclerView _dynamicFieldsRecyclerView;
        /// <summary>
        /// The spinner is kept in a field so the Title-change handler can disable it later.
        /// </summary>
        private Spinner categorySpinner;
        private ImageView downloadButton;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view must exist before the lookups below, so the base inflation comes first
            // here.
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            HasOptionsMenu = true;
            (Activity as MainActivity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back);
            Activity.Title = ViewModel.Title;

            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);
            // With clipping off, the 55-pixel side padding lets the edges of neighbouring receipt
            // pages show. The 25-pixel PageMargin keeps the pages apart.
            _viewPager.SetClipToPadding(false);
            _viewPager.SetPadding(55, 0, 55, 0);
            _viewPager.PageMargin = 25;

            // This call must follow the pager lookup because it sets _viewPager.Adapter. It shows
            // any pages that are already loaded; later changes arrive through the property
            // handler.
            ShowReceiptPages();

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            var set = this.SetBinding<ExpenseEditFragment, ExpenseEditViewModel>();
            set.Apply();


            var layoutManager = new LinearLayoutManager(Activity);
            // The layout names the view with its own spelling, DynaminFieldsRecyclerView, and the
            // lookup must use that spelling.
            _dynamicFieldsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.DynaminFieldsRecyclerView);
            _dynamicFieldsRecyclerView.SetLayoutManager(layoutManager);
            _dynamicFieldsRecyclerView.Adapter = new ExpenseEditRecyclerViewAdapter(((MainActivity)Activity).BindingContext);


            categorySpinner = view.FindViewById<Spinner>(Resource.Id.CategoryTextViewSpinner);
            var description = view.FindViewById<EditText>(Resource.Id.descriptionEditText);

            // The description field may be absent from the layout. When it is present, the touch
            // listener lets its text scroll inside the scrolling parent.
            if (description != null)
                description.SetOnTouchListener(this);

            downloadButton = view.FindViewById<ImageView>(Resource.Id.downloadButton);
            downloadButton.Click += DownloadReceipt;

            return view;
        }

        /// <summary>
        /// The method is async void because it is a click handler. GetPermissions catches its own
        /// exceptions, so a failure on one page shows a dialog and the loop moves on to the next
        /// page. A null or empty page list does nothing. Otherwise each page runs the full
        /// permission check in turn, so three pages mean three checks and up to three downloads.
        /// </summary>
        private async void DownloadReceipt(object sender, EventArgs e)
        {
            if (ViewModel.ReceiptPages == null || ViewModel.ReceiptPages.Count() == 0)
            {
                return;
            }

            foreach (ReceiptPageModel page in ViewModel.ReceiptPages)
            {
                // The download URL is built from the current move id and this page's id.
                string fileURL = UrlConstants.DownloadDocument(AppSettings.CurrentMove.MoveId, page.ReceiptPageId, false);

                await GetPermissions(page.FileName, fileURL);
            }
        }

        private async Task GetPermissions(string fileName, string fileURL)
        {
            try
            {
                System.Console.WriteLine("B");

                // The status is checked first, and a request is made only when storage access is
                // not already granted.
                PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

                if (status != PermissionStatus.Granted)
                {
                    System.Console.WriteLine("C");

                    // The rationale query only writes to the console; no explanation is shown to
                    // the user before the request.
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                    {
                        System.Console.WriteLine("D");

                        //leaving this in for debug purposes
                        Console.WriteLine("Permission Requested");
                    }

                    System.Console.WriteLine("E");

                    // The request returns a dictionary keyed by permission. If Storage is missing
                    // from it, status keeps the earlier non-granted value and falls through to one
                    // of the dialogs below.
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });

                    //Best practice to always check that the key exists
                    if (results.ContainsKey(Permission.Storage))
                        status = results[Permission.Storage];
                }

                if (status == PermissionStatus.Granted)
                {
                    System.Console.WriteLine("F");

                    // The analytics event is tracked before the download begins, and both run on
                    // the UI thread with the Activity and view model handed to the helper.
                    Activity.RunOnUiThread(() =>
                    {
                        Analytics.TrackEvent("Result: ExpenseReceiptDownloadSuccess");
                        FileSystemHelper.DownloadFile(fileURL, fileName, Activity, ViewModel);
                    });
                }
                else if (status == PermissionStatus.Unknown)
                {
                    System.Console.WriteLine("G");

                    // This dialog appears when the final status is Unknown.
                    AlertDialog.Builder builder1 = new AlertDialog.Builder(Context);
                    builder1.SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_STATUS_UNKNOWN"));
                    builder1.SetMessage(TextSource.GetText("DOWNLOAD_PERMISSIONS_TRY_AGAIN_TITLE"));
                    // The OK button only dismisses the dialog; the empty lambda does nothing else.
                    builder1.SetNegativeButton("OK", (s, a) =>
                    {
                        return;
                    });
                    AlertDialog alert1 = builder1.Create();

                    Activity.RunOnUiThread(() =>
                    {
                        alert1.Show();
                    });
                }
                else if (status == PermissionStatus.Denied || status == PermissionStatus.Disabled || status == PermissionStatus.Restricted)
                {
                    System.Console.WriteLine("H");

                    AlertDialog.Builder builder1 = new AlertDialog.Builder(Context);
                    builder1.SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_TITLE"));
                    builder1.SetMessage(TextSource.GetText("DOWNLOAD_PERMISSIONS_BODY"));
                    builder1.SetNegativeButton("OK", (s, a) =>
                    {
                        return;
                    });
                    AlertDialog alert1 = builder1.Create();

                    Activity.RunOnUiThread(() =>
                    {
                        alert1.Show();
                    });
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("I");

                AlertDialog.Builder message = new AlertDialog.Builder(Context);
                message.SetMessage(ex.Message);
                message.SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_TRY_AGAIN_TITLE"));
                message.SetNegativeButton(TextSource.GetText("CLIENTUSER_OKBTN"), (s, a) =>
                {
                    return;
                });
                AlertDialog alert1 = message.Create();

                Activity.RunOnUiThread(() =>
                {
                    alert1.Show();
                });
            }
            

            System.Console.WriteLine("J");
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ExpenseEditViewModel.ReceiptPages))
            {
                ShowReceiptPages();
            }
            else if (e.PropertyName == nameof(ExpenseEditViewModel.DownloadSuccessfull))
            {
                // A null message is replaced by an empty string so the toast always gets text.
                Toast.MakeText(Activity, ViewModel.DownloadSuccessfull ?? "", ToastLength.Long).Show();
            }
            else if (e.PropertyName == nameof(ExpenseEditViewModel.Title))
            {
                Activity.Title = ViewModel.Title;
                // The spinner is disabled only when a Title change arrives while Status is
                // Editing, and nothing here enables it again.
                if (ViewModel.Status == ExpenseStatus.Editing)
                {
                    categorySpinner.Enabled = false;
                }
            }
            
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        /// <summary>
        /// Creates one ReceiptImageFragment per page, each with a new ReceiptImageViewModel that
        /// holds that page and an empty title and tag; two pages, for example, give two swipeable
        /// fragments. A null list yields an empty adapter, which clears the pager. Each call
        /// replaces the previous adapter entirely.
        /// </summary>
        private void ShowReceiptPages()
        {
            var viewPagerFragmentInfos = new List<MvxViewPagerFragmentInfo>();

            if (ViewModel.ReceiptPages != null)
            {
                foreach (ReceiptPageModel page in ViewModel.ReceiptPages)
                {
                    viewPagerFragmentInfos.Add(new MvxViewPagerFragmentInfo("", "", typeof(ReceiptImageFragment), new MvxViewModelInstanceRequest(new ReceiptImageViewModel() { Page = page })));
                }
            }

            // ChildFragmentManager is used because the page fragments are nested inside this
            // fragment.
            _viewPager.Adapter = new MvxCachingFragmentStatePagerAdapter(Activity, ChildFragmentManager, viewPagerFragmentInfos);
        }

        public override void OnCreateOptionsMenu(Android.Views.IMenu menu, Android.Views.MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.BaseCrud_Menu, menu);
            IMenuItem rightCrossIcon = menu.FindItem(Resource.Id.save_option);
            // The save item's icon is replaced with the tick vector drawable.
            VectorDrawableCompat drawableRight = VectorDrawableCompat.Create(Resources, Resource.Drawable.ic_tick, null);
            rightCrossIcon.SetIcon(drawableRight);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.save_option:
                    // The expense id is passed as the command parameter, not the view model.
                    ViewModel.SaveCommand.Execute(ViewModel.ExpenseDto.ExpenseId);
                    break;
            }
            // Every item, including Home, is reported as handled here, and only save_option
            // triggers an action.
            return true;
        }

        protected override int FragmentId => Resource.Layout.expense_edit_fragment;

        /// <summary>
        /// While the description field is touched, the parent is told not to intercept, so dragging
        /// scrolls the field's text instead of the page. On Up the parent may intercept again. The
        /// Mask strips pointer-index bits so Up is recognised in multi-touch events. The method
        /// returns false so the EditText still handles the event itself, including focus and the
        /// cursor.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (v.Id == Resource.Id.descriptionEditText)
            {
                v.Parent.RequestDisallowInterceptTouchEvent(true);
                MotionEventActions action = e.Action & MotionEventActions.Mask;
                if (action == MotionEventActions.Up)
                {
                    v.Parent.RequestDisallowInterceptTouchEvent(false);
                }
            }

            return false;
        }
    }
}
