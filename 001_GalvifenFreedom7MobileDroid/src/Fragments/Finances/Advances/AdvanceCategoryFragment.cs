/*
 * Shows an advance-category form whose dynamic fields are listed in a vertical recycler, with a
 * submit item in the toolbar and back presses routed to the view model. OnCreateView sets the
 * title, applies bindings, attaches the list adapter and a touch listener on the description
 * field. OnResume and OnPause attach and detach the view model's download request, so downloads
 * are only handled while the screen is in the foreground. Each download is turned into a document
 * address built from the move and file ids and handed to the file helper together with the hosting
 * activity.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;

using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.Services.Constants;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Android.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.DroidX.RecyclerView;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using AndroidX.AppCompat.App;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.navigationHost, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.advances.AdvanceCategoryFragment")]
    public class AdvanceCategoryFragment : BaseFragment<AdvanceCategoryViewModel>, IBackPressedListener, View.IOnTouchListener
    {
        protected override int FragmentId => Resource.Layout.fragment_my_claim_expense;

        private MvxRecyclerView _dynamicFieldsRecyclerView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // Without this flag Android does not call OnCreateOptionsMenu, so the submit item
            // would not appear.
            HasOptionsMenu = true;

            ((AppCompatActivity)(Activity as MainActivity)).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrowback);

            Activity.Title = ViewModel.Title;

            this.SetBinding<AdvanceCategoryFragment, AdvanceCategoryViewModel>()
                .Apply();

            var layoutManager = new LinearLayoutManager(Activity);
            _dynamicFieldsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.dynamicFieldsRecyclerView);
            _dynamicFieldsRecyclerView.SetLayoutManager(layoutManager);
            // The cast requires the host to be MainActivity; any other host throws an
            // InvalidCastException here and in the action bar setup above.
            _dynamicFieldsRecyclerView.Adapter = new ExpenseEditRecyclerViewAdapter(((MainActivity)Activity).BindingContext);

            ViewModel.PopupRequired = false;
            var editText = view.FindViewById<EditText>(Resource.Id.description);
            // The null-conditional call skips the listener when the inflated layout has no
            // description field.
            editText?.SetOnTouchListener(this);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel.DownloadFile += DownloadFile;
        }

        public override void OnPause()
        {
            base.OnPause();
            // Unsubscribing on pause balances the subscription in OnResume; without it each resume
            // would add another handler and one request would start several downloads.
            ViewModel.DownloadFile -= DownloadFile;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.my_submit_toolbar_menu, menu);
        }

        public override void OnBackPressed()
        {
            BackPressHandled = true;
            ViewModel.BackBtnClickCommand.Execute();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;

            if (id == Resource.Id.itemSubmit)
            {
                ViewModel.SaveCommand.Execute(ViewModel);
            }

            // Every item, matched or not, is reported as handled.
            return true;
        }

        private void DownloadFile(int moveId, int fileId, string fileName)
        {
            var uri = UrlConstants.Document(moveId, fileId);
            FileSystemHelper.DownloadFile(uri, fileName, Activity, ViewModel);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (v.Id == Resource.Id.description)
            {
                // While a finger is down on the description field the parent may not take over the
                // gesture, so the field can scroll its own text; on Up the parent gets
                // interception back. Returning false leaves the EditText's normal touch handling
                // in place.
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
