/*
 * Shows one planning session as a list of table rows and lets the view model handle edit, delete
 * and back. The list adapter is rebuilt from TableRowItems each time the view model raises any
 * property change. A change to CanEditOrDelete invalidates the options menu, so
 * OnCreateOptionsMenu runs again and shows or hides the edit and delete items.
 */
using System.ComponentModel;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;

using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

using Resource = Galvifen.Freedom7.Mobile.Droid.Resource;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.PlanningSessions {
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.planningsessions.SessionDetailsFragment")]
    public class SessionDetailFragment : Fragments.Base.BaseFragment<SessionDetailViewModel>, IBackPressedListener {
        ListView _sessionDetailList;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState) {
            // Must be set for OnCreateOptionsMenu and OnOptionsItemSelected to be called for this
            // fragment.
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var bindingSet = this.SetBinding<SessionDetailFragment, SessionDetailViewModel>();
            bindingSet.Apply();

            _sessionDetailList = view.FindViewById<ListView>(Resource.Id.fragment_session_details_list_view);
            // A null TableRowItems leaves the list without an adapter until a later property
            // change supplies rows.
            if (ViewModel.TableRowItems != null) {
                _sessionDetailList.Adapter = new SimpleListAdapter(ViewModel.TableRowItems);
            }

            // Removing before adding keeps one subscription when the view is created again for the
            // same view model.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_session_detail;

        /// <summary>
        /// Runs for every property, so the adapter is replaced even when the change is unrelated to
        /// the rows.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {

            if (ViewModel.TableRowItems != null) {
                _sessionDetailList.Adapter = new SimpleListAdapter(ViewModel.TableRowItems);
            }

            if (e.PropertyName == nameof(ViewModel.CanEditOrDelete)) {
                // Uses the current activity from the plugin rather than this fragment's Activity
                // to rebuild the menu.
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
            }
        }
        public override bool OnOptionsItemSelected(IMenuItem item) {
            switch (item.ItemId) {
                case Resource.Id.item_edit:
                    ViewModel.EditBtnClickCommand.Execute();
                    return true;
                case Resource.Id.item_delete:
                    ViewModel.DeleteSessionCommandDroid.Execute();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) {
            // Without permission the menu is left empty, so neither edit nor delete can be
            // selected.
            if (ViewModel.CanEditOrDelete) {
                inflater.Inflate(Resource.Menu.menu_planning_session_detail, menu);
            }

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override void OnBackPressed() {
            // The flag is set before the command runs, so the back press is handled by the view
            // model's command.
            BackPressHandled = true;
            ViewModel.BackBtnClickCommandDroid.Execute();
        }
    }
}
