/*
 * Shows the view model's Times list in a ListView and passes a tapped entry to the view model's
 * SelectCommand. OnCreateView applies the bindings, attaches an empty view with a fixed message,
 * hooks the item click and fills the list once. While the fragment is resumed, every property
 * change on the view model builds a new adapter from Times rather than updating the old one, so
 * the list follows whatever collection Times currently holds.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.ComponentModel;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.PlanningSessions
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue,
        null, false, null, "", MvxPopBackStack.Inclusive, false)]
    public class SessionSaveRequestTimeFragment : BaseFragment<SessionSaveRequestTimeViewModel>
    {
        private ListView _sessionRequestTimesList;
        protected override int FragmentId => Resource.Layout.session_save_request_time_fragment;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ((Activity)Activity).Title = ViewModel.Title;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<SessionSaveRequestTimeFragment, SessionSaveRequestTimeViewModel>();
            set.Apply();

            _sessionRequestTimesList = view.FindViewById<ListView>(Resource.Id.session_request_times_list);

            var emptyView = view.FindViewById<LinearLayout>(Resource.Id.empty_view);
            _sessionRequestTimesList.EmptyView = emptyView;


            var emptyText = view.FindViewById<TextView>(Resource.Id.empty_text);
            emptyText.Text = "No time slots vailable for this day.";

            _sessionRequestTimesList.ItemClick += OnItemClick;


            // This first fill is needed because the PropertyChanged subscription only starts in
            // OnResume, after the view is created.
            RefreshTaskItemsCount();
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The handler is attached only between OnResume and OnPause, and OnResume does not
            // itself rebuild the list.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public override void OnPause()
        {
            base.OnPause();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private void RefreshTaskItemsCount()
        {
            // A null Times leaves the current adapter, or no adapter, in place, so the empty view
            // stays up.
            if (ViewModel.Times != null)
            {
                _sessionRequestTimesList.Adapter = new SimpleSelectableListViewAdapter(ViewModel.Times);
            }

        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property name triggers a rebuild, not only a change to Times.
            RefreshTaskItemsCount();
        }

        private void OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes Times directly, which lines up because the adapter was built from
            // the same Times list.
            var v = ViewModel.Times[e.Position];
            ViewModel.SelectCommand(v);
        }
    }
}
