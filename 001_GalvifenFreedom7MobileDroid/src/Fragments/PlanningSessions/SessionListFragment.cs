/*
 * Lists planning sessions grouped under headers and opens one when tapped. The view model's groups
 * are flattened into rows, with one header row and then one single-session row per session, and
 * the rows are handed to SessionListViewAdapter. The adapter is rebuilt when the view is created
 * and on every view-model property change while the fragment is resumed. Menu items and the
 * empty-list text create a new meeting or show an information dialog.
 */
using System.ComponentModel;
using System.Linq;

using Android.Graphics;
using Android.Widget;

using AndroidX.Fragment.App;

using Galvifen.Freedom7.Mobile.ViewModels.Converters;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

using Resource = Galvifen.Freedom7.Mobile.Droid.Resource;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.PlanningSessions {
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.content_frame, true)]
    [Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.planningsessions.SessionListFragment")]
    public class SessionListFragment : Fragments.Base.BaseFragment<SessionListViewModel> {
        ListView _sessionList;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState) {
            Activity.Title = ViewModel.Title;
            // Needed for the menu callbacks below to be called.
            HasOptionsMenu = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var bindingSet = this.SetBinding<SessionListFragment, SessionListViewModel>();
            bindingSet.Apply();

            _sessionList = view.FindViewById<ListView>(Resource.Id.fragment_session_list_list_view);

            // The list view shows this layout instead of rows while it has no adapter or the
            // adapter has no rows.
            var emptyListView = view.FindViewById<LinearLayout>(Resource.Id.fragment_session_list_empty_list_view);
            _sessionList.EmptyView = emptyListView;
            var emptylistTextView = view.FindViewById<TextView>(Resource.Id.fragment_session_list_no_results);
            emptylistTextView.Text = TextSource.GetText("EMPTY_PLANNING_SESSION_LIST");
            // Tapping the empty-list message starts a new meeting, the same as the new-item menu
            // action.
            emptylistTextView.Click += NewItemClick;

            _sessionList.ItemClick += OnItemClick;

            // Fills the list once from the current Sessions; later updates come only through the
            // property-change handler.
            RefreshTaskItemsCount();

            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_session_list;

        public override void OnResume() {
            base.OnResume();

            // Subscribed only between resume and pause, so changes made while paused are not shown
            // until another change arrives after resuming.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public override void OnPause() {
            base.OnPause();

            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        /// <summary>
        /// Unlike the detail screen, the menu is always inflated with no permission check.
        /// </summary>
        public override void OnCreateOptionsMenu(Android.Views.IMenu menu, Android.Views.MenuInflater inflater) {
            inflater.Inflate(Resource.Menu.menu_planning_sessions, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item) {
            switch (item.ItemId) {
                case Resource.Id.action_new_item:
                    ViewModel.CreateMeetingCommandDroid.Execute();
                    return true;
                case Resource.Id.action_info_modal:
                    ShowDialog();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void ShowDialog() {

            var text = TextSource.GetText("PLANNING_SESSIONS_INFORMATION_MODAL");
            var button = TextSource.GetText("CONTINUE");
            var icon = Resource.Drawable.icon_info_red;
            var dialog = new Dialogs.InformationalDialogFragment(Context, text, button, icon);
            // The host activity must be MainActivity; the dialog is shown on its support fragment
            // manager with no tag.
            dialog.Show((Activity as Activities.Dashboard.MainActivity).SupportFragmentManager, null);

        }

        void RefreshTaskItemsCount() {

            // A null Sessions leaves the previous adapter, or none, in place.
            if (ViewModel.Sessions != null) {
                _sessionList.Adapter = new SessionListViewAdapter(Rows(ViewModel.Sessions));
            }
        }

        /// <summary>
        /// Each titled group of the view model is a header row followed by a row for each of its
        /// sessions.
        /// </summary>
        System.Collections.Generic.List<SessionGroup> Rows(System.Collections.Generic.List<SessionGroup> groups) {
            // Example: groups A with sessions a1, a2 and B with b1 give five rows: A, a1, a2, B,
            // b1. Each session is wrapped in a new SessionGroup holding only that session.
            return groups.SelectMany(g => new[] { g }.Concat(g.Select(s => new SessionGroup(new[] { s }, ViewModel)))).ToList();
        }

        /// <summary>
        /// Any property change rebuilds the whole row list and replaces the adapter.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            RefreshTaskItemsCount();
        }

        private void OnItemClick(object sender, AdapterView.ItemClickEventArgs e) {
            // The position indexes the adapter's rows; a header row opens nothing.
            var group = ((SessionListViewAdapter)_sessionList.Adapter)[e.Position];
            if (group.HeaderText == null) {
                ViewModel.SelectCommand(group as SessionGroup);
            }

        }

        /// <summary>
        /// Both the empty-list text and this handler run the same command as the new-item menu
        /// action.
        /// </summary>
        private void NewItemClick(object sender, System.EventArgs e) {

            ViewModel.CreateMeetingCommandDroid.Execute();
        }
    }

    /// <summary>
    /// Shows each header as its title, and each session as its time, a status text and a colour bar.
    /// </summary>
    public class SessionListViewAdapter : BaseAdapter<SessionGroup> {
        /// <summary>
        /// Rows in display order; positions passed by the list view index straight into this list.
        /// </summary>
        System.Collections.Generic.List<SessionGroup> _sessions;

        public SessionListViewAdapter(System.Collections.Generic.List<SessionGroup> sessions) {
            _sessions = sessions;
        }

        public override SessionGroup this[int position] {
            get { return _sessions[position]; }
        }

        public override int Count {
            get { return _sessions.Count; }
        }

        /// <summary>
        /// The position serves as the id, so ids change whenever rows are inserted above.
        /// </summary>
        public override long GetItemId(int position) {
            return position;
        }

        /// <summary>
        /// A new row is inflated on every call, so convertView is not reused.
        /// </summary>
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent) {
            var inflater = Android.Views.LayoutInflater.From(parent.Context);
            var view = inflater.Inflate(Resource.Layout.row_session, parent, false);

            var time = view.FindViewById<TextView>(Resource.Id.row_session_time);
            var status = view.FindViewById<TextView>(Resource.Id.row_session_status);
            var statusView = view.FindViewById<Android.Views.View>(Resource.Id.row_session_status_view);

            // Header rows show their text in the time field and hide the colour bar; the status
            // text keeps its layout default.
            if (_sessions[position].HeaderText != null) {
                time.Text = _sessions[position].HeaderText;
                statusView.Visibility = Android.Views.ViewStates.Gone;
                return view;
            }

            time.Text = _sessions[position].MeetingDateTimeString;

            var converter = new SessionStatusToStringConverter();
            // The status value is converted to display text by SessionStatusToStringConverter.
            status.Text = converter.Convert(_sessions[position].Status) as string;

            // Color must be a string that Color.ParseColor accepts, such as "#RRGGBB"; any other
            // value throws.
            statusView.SetBackgroundColor(Color.ParseColor(_sessions[position].Color));

            return view;
        }
    }
}
