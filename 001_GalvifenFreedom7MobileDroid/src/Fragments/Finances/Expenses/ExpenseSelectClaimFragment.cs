/*
 * Lets the user choose one claim for an expense from a single-choice ListView. The adapter is
 * built from claim names whenever the view model raises Claims, and the options menu is then
 * rebuilt so the save item exists only when there is at least one claim. On save, the checked
 * position is mapped back into the Claims list by index, so the adapter order must match that
 * list. When nothing is checked, a validation error is set instead. Home runs CancelCommand, and
 * the PropertyChanged subscription lasts from OnCreateView to OnDestroyView.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Linq;
using Plugin.CurrentActivity;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Expenses
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_viewpager, true, NoHistory = false, CustomAnimations = 0)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.expenses.ExpenseSelectClaimFragment")]
    public class ExpenseSelectClaimFragment : BaseFragment<ExpenseSelectClaimViewModel>
    {
        private ListView _listView;
        private ArrayAdapter _adapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            _listView = view.FindViewById<ListView>(Resource.Id.Claims_listview);
            // Single choice mode gives CheckedItemPosition, which the save handler reads.
            _listView.ChoiceMode = ChoiceMode.Single;
            // The subscription is made before any claims arrive, so the first Claims notification
            // builds the list.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged; ;
            (Activity as MainActivity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_back);
            Activity.Title = ViewModel.Title;
            HasOptionsMenu = true;
            var set = this.SetBinding<ExpenseSelectClaimFragment, ExpenseSelectClaimViewModel>();
            set.Apply();

            return view;
        }

        public override void OnDestroyView()
        {
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            base.OnDestroyView();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Hides the inherited progress indicator once the fragment is destroyed.
            _bindableProgress.Visible = false;
        }
            
        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ExpenseSelectClaimViewModel.Claims))
            {
                // A fragment detached from its activity has no context for the adapter, so the
                // rebuild is skipped.
                if (this.Activity == null)
                    return;

                // The rows show only names, and their positions match the indices in
                // ViewModel.Claims, which the save handler relies on.
                _adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleListItemSingleChoice, ViewModel.Claims.Select(s => s.Name).ToList());
                _listView.Adapter = _adapter;
                // Invalidating makes OnCreateOptionsMenu run again, so the save item reflects the
                // new claim count.
                CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
            }
        }

        protected override int FragmentId => Resource.Layout.expense_select_claims;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.BaseCrud_Menu, menu);
            // With a null or empty claim list, the save item is removed and there is nothing to
            // submit.
            if(ViewModel.Claims == null || ViewModel.Claims.Count == 0)
                menu.RemoveItem(Resource.Id.save_option);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch(item.ItemId)
            {
                case Android.Resource.Id.Home:
                    ViewModel.CancelCommand.Execute(ViewModel);
                    break;
                case Resource.Id.save_option:
                    // A position of -1 means no row is checked, so a validation error is set
                    // through ServiceError and nothing is submitted.
                    if(_listView.CheckedItemPosition == -1)
                    {
                        ViewModel.ServiceError = new KeyValuePair<string, string>("Validation error", ViewModel.TextSource.GetText("MOBILE_EXPENSES_SELECTCLAIMREQUIRED"));
                        return true;
                    }

                    // For example, if the third row is checked, the position is 2 and
                    // Claims[2].ClaimId is submitted.
                    ClaimListModel selectedClaim = ViewModel.Claims[_listView.CheckedItemPosition];
                    ViewModel.SubmitCommand.Execute(selectedClaim.ClaimId);
                    break;
            }
            // Every item is reported as handled here, including ones this switch ignores.
            return true;
        }
    }
}
