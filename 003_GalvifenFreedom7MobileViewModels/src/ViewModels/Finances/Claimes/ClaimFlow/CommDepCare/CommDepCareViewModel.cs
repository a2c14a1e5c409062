/*
 * Two view-model types for the commercial dependant care step of a claim flow.
 * CommDepCareBaseExpenseModel gives an expense a two-entry location picker, origin and destination
 * of the current move, and copies the user's choice into its selected location and validation
 * state. CommDepCareViewModel is the page itself. It loads commercial dependant care expenses from
 * the draft and gives each one the same invoice-receipt prompt. On update, Next or Back it writes
 * the expenses back to the draft, then saves the draft and navigates.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommDepCare {
    public class CommDepCareBaseExpenseModel : BaseExpenseModel
    {
        SelectableList _locations;

        public SelectableList Locations
        {
            get
            {
                return _locations;
            }
            set
            {
                _locations = value;
                RaisePropertyChanged(() => Locations);
            }
        }

        DictionaryItemStringModel _selectedLocation;
        public DictionaryItemStringModel SelectedLocation
        {
            get
            {
                return _selectedLocation;
            }
            set
            {
                SetProperty(ref _selectedLocation, value);
            }
        }

        public CommDepCareBaseExpenseModel()
        {
            // Each label joins a heading with the move's city and province; when
            // AppSettings.CurrentMove is null the null-conditionals give null, which concatenates
            // as empty text, so the label ends in " - , ".
            var origin = TextSource.GetText("_MOBILE_ORIGIN") + " - " + AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince;
            var destination = "Destination" + " - " + AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince;

            // Id and Title are the same display string, so the Id later copied into
            // ValidLocation.Location is the full "heading - city, province" text.
            Locations = new SelectableList(
                new List<DictionaryItem>() { new DictionaryItem(){ Id = origin, Title = origin}, new DictionaryItem() { Id = destination, Title = destination } },
                              true);
            Locations.ItemSelected += Locations_ItemSelected;
        }

        void Locations_ItemSelected(object sender, EventArgs e)
        {
            SelectedLocation = Locations.SelectedItem;
            // Stores the picked entry both as the bound SelectedLocation and as the location value
            // the validation model checks.
            ValidLocation.Location = Locations.SelectedItem.Id;
        }
    }

    public class CommDepCareViewModel : BaseExpenseViewModel<CommDepCareExpenseModel>
    {
        public CommDepCareViewModel() {
            ExpenseAdded += CommDepCareViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Gives each newly added expense the same receipt prompt that OnRefresh gives expenses
        /// loaded from the draft.
        /// </summary>
        void CommDepCareViewModel_ExpenseAdded(object sender, CommDepCareExpenseModel e)
        {
            e.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("SELECT_VALID_INVOICE_RECEIPT");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_COMMERCIAL_DEPENDANT_CARE");
            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // While refresh is blocked, the draft is not reloaded, so the expenses already in
            // memory are kept unchanged.
            if (_blockRefresh)
                return base.OnRefresh();
            
            // Null when there is no parameter or draft state; that null is passed to
            // RefreshExpenses as it is.
            var expenses = _parameter?.DraftState?.GetCommDepCareExpenses();

            RefreshExpenses(expenses);

            foreach (var model in Expenses)
            {
                model.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("SELECT_VALID_INVOICE_RECEIPT");
            }

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(
                Expenses,
                ExpenseType.CommDepCare);
        }

        /// <summary>
        /// base.OnNext runs first so IsValid reflects the current input; an invalid page returns
        /// before the draft is updated, saved or left, and the finally block still clears IsBusy.
        /// </summary>
        protected override async Task OnNext()
        {
            try {
                IsBusy = true;
                await base.OnNext();

                if (!IsValid)
                    return;

                // The draft takes the next step together with the expenses, before SaveDraft
                // persists it.
                _parameter.DraftState.UpdateExpenses(
                    Expenses,
                    ExpenseType.CommDepCare,
                    _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Unlike OnNext there is no validation, so Back saves the expenses as they stand with the
        /// previous step.
        /// </summary>
        protected override async Task OnBack()
        {
            try {
                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(
                    Expenses,
                    ExpenseType.CommDepCare,
                    _pageNodeManager.PreviousStep);

                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally {
                IsBusy = false;
            }
        }
    }
}
