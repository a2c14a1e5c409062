/*
 * Runs the dashboard screen: cards bound to DashboardViewModel, a button that swaps the KC card
 * for a graphic view, a task list trimmed to what fits on screen, file downloads behind a storage
 * permission check, and a double back press to leave. OnCreateView finds the views once. OnResume
 * subscribes to view model and click events, and OnPause removes the same handlers, so each is
 * attached at most once while the fragment is visible. A change of KCItems re-spans the KC grid,
 * trims the task list and refreshes the title.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.CardView.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Dashboard
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.dashboard.DashboardFragment")]
    public class DashboardFragment : Base.BaseFragment<DashboardViewModel>, IBackPressedListener
    {
        protected override int FragmentId => Resource.Layout.fragment_dashboard;
        private AndroidX.CardView.Widget.CardView _tasksCard;
        private MvvmCross.DroidX.RecyclerView.MvxRecyclerView _kcRecyclerView;
        private ListView _taskList;
        private AppCompatImageButton _dashboard_graphicbutton;

        private CardView _myBudget_card;
        private RelativeLayout _graphicView;

        /// <summary>
        /// This decides what the next graphic button click does: true hides the KC card and expands
        /// the graphic view, and false does the reverse.
        /// </summary>
        private bool collapsed = true;
        private CardView _kcCard;
        private CardView _planningSessionCard;
        private CardView _moveInfoCard;

        /// <summary>
        /// Time of the previous back press, in milliseconds since midnight, which OnBackPressed
        /// compares against TIME_INTERVAL.
        /// </summary>
        private long lastTimePressed;
        private int TIME_INTERVAL = 2000; // in millisec.

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // HasOptionsMenu is set before the view is built so that OnCreateOptionsMenu is called
            // to add the move menu.
            ShowHamburgerMenu = true;
            HasOptionsMenu = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);


            Activity.Title = ViewModel.Title;

            _dashboard_graphicbutton = view.FindViewById<AppCompatImageButton>(Resource.Id.dashboard_graphicbutton);
            _graphicView = view.FindViewById<RelativeLayout>(Resource.Id.hugeGraphics);

            _moveInfoCard = view.FindViewById<CardView>(Resource.Id.moveInfoCard);
            _kcCard = view.FindViewById<CardView>(Resource.Id.kcCard);
            _planningSessionCard = view.FindViewById<CardView>(Resource.Id.planningSessionCard);
            _myBudget_card = view.FindViewById<CardView>(Resource.Id.myBudget_card);
            _taskList = view.FindViewById<MvxListView>(Resource.Id.task_list);

            _kcRecyclerView = view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.kc_progressbar_recyclerView);
            // The KC grid starts with five columns; SetLayouManagerForKCRecyclerView replaces the
            // layout manager once KCItems changes.
            var layoutManager = new AndroidX.RecyclerView.Widget.GridLayoutManager(Context, 5);
            _kcRecyclerView.SetLayoutManager(layoutManager);
            _tasksCard = view.FindViewById<CardView>(Resource.Id.tasks_card);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel.DownloadFile += DownloadFile;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            _dashboard_graphicbutton.Click += Dashboard_graphicbutton_Click;
            _planningSessionCard.Click += PlanningSessionCardClick;
            _moveInfoCard.Click += MoveInfoCardClick;




        }

        public override void OnPause()
        {
            base.OnPause();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.DownloadFile -= DownloadFile;
            _dashboard_graphicbutton.Click -= Dashboard_graphicbutton_Click;
            _planningSessionCard.Click -= PlanningSessionCardClick;
            _moveInfoCard.Click -= MoveInfoCardClick;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.move_menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            switch (id)
            {

                case Resource.Id.action_move:
                    // The view model itself is passed as the command parameter. Returning true
                    // marks the item as handled; other items go to the base class.
                    ViewModel.NavigateMoveChooserCommand.Execute(ViewModel);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // All three steps wait for KCItems: the grid span depends on its count, and
            // RefreshTaskItemsCount returns early while it is null.
            if (e.PropertyName != nameof(ViewModel.KCItems)) return;

            SetLayouManagerForKCRecyclerView();

            RefreshTaskItemsCount(null, EventArgs.Empty);
            Activity.Title = ViewModel.Title;
        }

        void Dashboard_graphicbutton_Click(object sender, EventArgs e)
        {


            // Showing the graphic adds an 8-pixel bottom margin to the budget card, hides the KC
            // card, animates the graphic open and resets the grid span. The other branch removes
            // the margin and reverses the swap, and the collapse is not animated since
            // CollapseView only hides.
            if (collapsed)
            {
                (_myBudget_card.LayoutParameters as ViewGroup.MarginLayoutParams).BottomMargin = 8;
                CollapseView(_kcCard as View);
                ExpandView(_graphicView as View);
                SetLayouManagerForKCRecyclerView();

                _dashboard_graphicbutton.SetImageResource(Resource.Drawable.ic_larrow);
            }
            else
            {
                (_myBudget_card.LayoutParameters as ViewGroup.MarginLayoutParams).BottomMargin = 0;
                // Expands the view if it is collapsed
                ExpandView(_kcCard);
                // Collapses the view if it is expanded
                CollapseView(_graphicView);

                _dashboard_graphicbutton.SetImageResource(Resource.Drawable.ic_rarrow);
            }
            collapsed = !collapsed;
        }
        private void RefreshTaskItemsCount(object sender, EventArgs e)
        {
            // Trimming runs at most once: the flag is set before measuring, so even a zero item
            // height, which returns early, does not lead to a retry.
            if (ViewModel.TasksCountCalculated) return;
            // Both lists must be loaded first; until then the flag stays unset so a later KCItems
            // change can try again.
            if (ViewModel.TaskList == null || ViewModel.KCItems == null) return;

            ViewModel.TasksCountCalculated = true;


            var singleListItemHeight = CalculateListItemHeight(_taskList);
            if (singleListItemHeight == 0) return;
            // This divides the list's inner height by one row's height and rounds. A 600 px list
            // with 20 px top and bottom padding and 112 px rows gives 560 / 112 = 5 rows, and a
            // 620 px list gives 580 / 112 = 5.18, also 5.
            var itemsToShow = (int)Math.Round((_taskList.MeasuredHeight - _taskList.PaddingTop - _taskList.PaddingBottom) / (decimal)singleListItemHeight);
            // TaskList is replaced with its first itemsToShow entries, so rows that would not fit
            // are dropped from the bound list.
            ViewModel.TaskList = ViewModel.TaskList.Take(itemsToShow).ToList();
        }

        private void PlanningSessionCardClick(object sender, EventArgs e)
        {
            ViewModel.PlanningSessionsCommand.Execute();
        }

        private void MoveInfoCardClick(object sender, EventArgs e)
        {
            ViewModel.MoveProfileCommand.Execute(ViewModel);
        }

        private void SetLayouManagerForKCRecyclerView()
        {
            // Falls back to one column while KCItems is null or empty. The grid never uses more than
            // five columns.
            var itemsPerPage = 1;
            // For example, 3 items give 3 columns and 8 items give 5.
            if (ViewModel.KCItems != null)
                itemsPerPage = Math.Max(1, Math.Min(5, ViewModel.KCItems.Count));
            // An empty KCItems list keeps one column, as GridLayoutManager does not accept a span
            // count of 0.
            var layoutManager = new AndroidX.RecyclerView.Widget.GridLayoutManager(Context, itemsPerPage);
            _kcRecyclerView.SetLayoutManager(layoutManager);

        }

        private int CalculateListItemHeight(ListView list)
        {
            // An empty list returns 0, which makes RefreshTaskItemsCount stop without trimming.
            if (list.Count == 0)
            {
                return 0;
            }

            // The first row is built through the adapter with no view to reuse and measured
            // without limits to get its natural height. The divider height is added because rows
            // are separated by dividers.
            var firstItem = (View)list.Adapter.GetView(0, null, list);
            firstItem.Measure(View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            return firstItem.MeasuredHeight + list.DividerHeight;
        }

        private void DownloadFile(string fileName, string fileURL)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("SelectAction: DashboardFileDownload");
            // The permission check starts without being awaited, so this event handler returns
            // before the download or any dialog happens.
            GetPermissions(fileName, fileURL);

        }

        /// <summary>
        /// Checks the storage permission and asks for it if needed, then downloads on grant.
        /// Otherwise it shows a dialog saying to try again (Unknown) or to grant it in settings
        /// (Denied, Disabled or Restricted). Any exception is sent to App Center crash reporting
        /// and its message shown in a dialog. The single-letter console lines trace which step was
        /// reached.
        /// </summary>
        private async Task GetPermissions(string fileName, string fileURL)
        {
            try
            {
                Console.WriteLine("B");
                var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                if (status != PermissionStatus.Granted)
                {
                    Console.WriteLine("C");
                    // The rationale check only writes to the console; the request below is made
                    // either way.
                    if (await Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Storage))
                    {
                        Console.WriteLine("D");
                        Console.WriteLine("Permission Requested");
                    }
                    Console.WriteLine("E");
                    // If the result has no entry for storage, status keeps the value from the
                    // earlier check, and that value picks one of the branches below.
                    var results = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);

                    //Best practice to always check that the key exists
                    if (results.ContainsKey(Plugin.Permissions.Abstractions.Permission.Storage))
                        status = results[Plugin.Permissions.Abstractions.Permission.Storage];
                }

                if (status == PermissionStatus.Granted)
                {
                    Console.WriteLine("F");

                    Activity.RunOnUiThread(() =>
                    {
                        Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Result: DashboardFileDownloadSuccess");
                        FileSystemHelper.DownloadFile(fileURL, fileName, Activity, ViewModel);
                    });
                }
                else if (status == PermissionStatus.Unknown)
                {
                    Console.WriteLine("G");

                    // Each dialog in this method has a single OK button that only closes it, and
                    // is shown through RunOnUiThread.
                    AlertDialog.Builder builder = new AlertDialog.Builder(Context);
                    builder.SetTitle("Permission Status Unknown");
                    builder.SetMessage("Please try again");
                    builder.SetNegativeButton("OK", (s, a) =>
                    {
                        return;
                    });
                    AlertDialog alert = builder.Create();

                    Activity.RunOnUiThread(() =>
                    {
                        alert.Show();
                    });
                }
                else if (status == PermissionStatus.Denied || status == PermissionStatus.Disabled ||
                        status == PermissionStatus.Restricted)
                {
                    Console.WriteLine("H");

                    AlertDialog.Builder builder = new AlertDialog.Builder(Context);
                    builder.SetTitle("Storage Permission Needed");
                    builder.SetMessage("To download this file, you have to grant Storage Permissions in your Settings for the GALVIFENGuide app.");
                    builder.SetNegativeButton("OK", (s, a) =>
                    {
                        return;
                    });
                    AlertDialog alert = builder.Create();

                    Activity.RunOnUiThread(() =>
                    {
                        alert.Show();
                    });
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Console.WriteLine("I");
                AlertDialog.Builder builder = new AlertDialog.Builder(Context);
                builder.SetMessage(ex.Message);
                // Unlike the other dialogs, this one takes its title and button text from
                // TextSource and uses the exception message as its body.
                builder.SetTitle(TextSource.GetText("DOWNLOAD_PERMISSIONS_TRY_AGAIN_TITLE"));
                builder.SetNegativeButton(TextSource.GetText("CLIENTUSER_OKBTN"), (s, a) =>
                {
                    return;
                });
                AlertDialog alert = builder.Create();

                Activity.RunOnUiThread(() =>
                {
                    alert.Show();
                });

            }
            Console.WriteLine("J");
        }

        public static void ExpandView(View v)
        {
            // The view is measured at its parent's exact width with unbounded height to learn the
            // height it wants once fully open.
            v.Measure(View.MeasureSpec.MakeMeasureSpec(((View)v.Parent).Width, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            int targetHeight = v.MeasuredHeight;

            // Older versions of android (pre API 21) cancel animations for views with a height of 0.
            v.LayoutParameters.Height = 1;
            v.Visibility = ViewStates.Visible;
            ExpandViewAnimation a = new ExpandViewAnimation(v, targetHeight);
            // The duration is one millisecond per density-independent pixel: a 300 px view at
            // density 2.0 animates for 150 ms.
            a.Duration = (int)(targetHeight / v.Context.Resources.DisplayMetrics.Density);
            v.StartAnimation(a);
        }

        public static void CollapseView(View v)
        {
            // The view is hidden at once with no animation. Gone also takes it out of layout, so
            // the space it used is given up.
            v.Visibility = ViewStates.Gone;
        }

        public override void OnBackPressed()
        {
            // BackPressHandled is set on every press, whether it exits or only warns.
            BackPressHandled = true;

            // Times are compared as milliseconds since midnight. A first press at 10:00:00.000
            // stores 36,000,000, and a second at 10:00:01.500 (36,001,500) is under 36,002,000, so
            // FinishAffinity closes this activity and those below it in the task.
            if (DateTime.Now.TimeOfDay.TotalMilliseconds < TIME_INTERVAL + lastTimePressed)
            {
                if (Activity != null)
                    Activity.FinishAffinity();
            }
            else if (Activity != null)
                Toast.MakeText(Activity, "Please click BACK again to exit",
                            ToastLength.Short).Show();
            // Every press, exiting or not, becomes the new reference time, so the two-second
            // window always counts from the last press.
            lastTimePressed = (int)DateTime.Now.TimeOfDay.TotalMilliseconds;

        }

    }
}
