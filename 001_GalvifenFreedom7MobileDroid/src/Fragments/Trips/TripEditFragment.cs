/*
 * Edit screen for a trip. It shows a close icon as the up indicator and a save action. A
 * RecyclerView lists extra fields using ExpenseEditRecyclerViewAdapter, bound through the host
 * activity's binding context. The activity title follows the view model's OpenMode while the
 * fragment is resumed: PropertyChanged is subscribed in OnResume and removed in OnPause. The notes
 * field scrolls inside its scrolling parent because parent interception is held back during a
 * touch.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using System.ComponentModel;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Trips
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.trips.TripEditFragment")]
    public class TripEditFragment : BaseFragment<TripEditViewModel>, View.IOnTouchListener
    {
        /// <summary>
        /// Assigned in OnCreateView. It must exist in fragment_trip_edit, since its layout manager
        /// is set without a null check.
        /// </summary>
        private MvxRecyclerView _dynamicFieldsRecyclerView;
        protected override int FragmentId => Resource.Layout.fragment_trip_edit;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The title is set after base.OnCreateView here, unlike most sibling fragments.
            Activity.Title = ViewModel.Title;

            ShowHamburgerMenu = false;
            HasOptionsMenu = true;

            (Activity as MainActivity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.menu_close);

            this.SetBinding<TripEditFragment, TripEditViewModel>().Apply();

            // A default LinearLayoutManager stacks the fields vertically. A RecyclerView shows
            // nothing until it has a layout manager.
            var mLayoutManager = new LinearLayoutManager(Activity);
            _dynamicFieldsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.trip_edit_dynamic_fields_recycler_view);
            _dynamicFieldsRecyclerView.SetLayoutManager(mLayoutManager);
            // The adapter binds through MainActivity's binding context, not this fragment's.
            _dynamicFieldsRecyclerView.Adapter = new ExpenseEditRecyclerViewAdapter(((MainActivity)Activity).BindingContext as IMvxAndroidBindingContext);

            var notes = view.FindViewById<EditText>(Resource.Id.trip_edit_notes);
            if (notes != null)
            { 
                notes.SetOnTouchListener(this);
            }

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Subscribing in OnResume and removing in OnPause keeps exactly one handler attached
            // while the fragment is visible. It also means the handler never touches Activity
            // while the fragment is paused.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only OpenMode changes refresh the title, since the title depends on the mode. Other
            // property changes are ignored.
            if (e.PropertyName == nameof(TripEditViewModel.OpenMode))
            {
                Activity.Title = ViewModel.Title;
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_trip_edit_add, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_save:
                    // SaveCommand receives the view model. ShowInfoDroidCommand is run without a
                    // parameter. Other ids, such as home, go to the base class.
                    ViewModel.SaveCommand.Execute(this.ViewModel);
                    return true;
                case Resource.Id.force_sync:
                    ViewModel.ShowInfoDroidCommand.Execute();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // While a finger is on the notes field, the parent is told not to intercept, so drags
            // scroll the notes text. Up gives interception back. Returning false leaves the
            // EditText to handle the event normally.
            if (v.Id == Resource.Id.trip_edit_notes)
            {
                v.Parent.RequestDisallowInterceptTouchEvent(true);
                switch (e.Action & MotionEventActions.Mask)
                {
                    case MotionEventActions.Up:
                        v.Parent.RequestDisallowInterceptTouchEvent(false);
                        break;
                }
            }

            return false;
        }
    }
}
