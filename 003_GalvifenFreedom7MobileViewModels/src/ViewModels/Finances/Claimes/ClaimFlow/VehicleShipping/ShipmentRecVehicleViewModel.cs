using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping
{
    /// <summary>   A shipment receive vehicle claime view model. </summary>
    public class ShipmentRecVehicleViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        /// <summary>   Default constructor. </summary>
        public ShipmentRecVehicleViewModel() : base()
        {
            // Labels are applied per expense as it is added, so an expense created on this screen
            // gets the same headers that a refresh applies to expenses loaded from the draft.
            this.ExpenseAdded += ShipmentRecVehicleViewModel_ExpenseAdded;
        }

        /// <summary>   Handles the expense added event. </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Date range expense details model. </param>
        private void ShipmentRecVehicleViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {
            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("PICKUP_DROPOFF");
            // The range has no separate end label, so the end title is blanked rather than left at
            // whatever default the model carries.
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
            e.DateRangeExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
            e.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("PLEASE_ATTACH_VALID_INVOICE");
            e.StartHeader = TextSource.GetText("PICKUP_DROPOFF");
            e.EndHeader = "";
        }

        /// <summary>   Executes the 'load' action. </summary>
        /// <returns>   An asynchronous result. </returns>
        protected override async Task OnLoad()
        {
            await base.OnLoad();

            Title = TextSource.GetText("TITLE_SHIPMENT_VEHICLE");
        }

        /// <summary>   Executes the 'refresh' action. </summary>
        /// <returns>   An asynchronous result. </returns>
        protected override async Task OnRefresh()
        {
            // While refresh is blocked, the current Expenses are kept as they are and only the
            // base refresh runs, so edits on screen are not replaced by the draft copy.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            // With no parameter or no draft state this yields null, and RefreshExpenses receives
            // null.
            var expenses = _parameter?.DraftState?.GetDateRangeExpenses(ExpenseType.ShipmentOfReceivedVehicle);

            RefreshExpenses(expenses);

            // Loaded expenses never pass through ExpenseAdded, so the same headers are set here; a
            // null list is treated as empty.
            foreach (var expense in expenses ?? Enumerable.Empty<DateRangeExpenseDetailsModel>())
            {
                expense.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("PICKUP_DROPOFF");
                expense.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
                expense.DateRangeExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
                expense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("PLEASE_ATTACH_VALID_INVOICE");
                expense.StartHeader = TextSource.GetText("PICKUP_DROPOFF");
                expense.EndHeader = "";
            }

            await base.OnRefresh();
        }

        /// <summary>   Executes the 'update draft' action. </summary>
        /// <returns>   An asynchronous result. </returns>
        protected override async Task UpdateDraft()
        {
            // Saves into the draft without a step, so the draft's recorded step is not moved by
            // this call.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ShipmentOfReceivedVehicle, null, true);
        }

        /// <summary>   Executes the 'next' action. </summary>
        /// <returns>   An asynchronous result. </returns>
        protected override async Task OnNext()
        {
            await base.OnNext();

            // Validation runs in base.OnNext, so nothing is stored or navigated while the page is
            // invalid.
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;

                // The draft records the next step before it is saved, so the saved draft already
                // points at the step being opened.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ShipmentOfReceivedVehicle, _pageNodeManager.NextStep, true);

                await SaveDraft();

                // Navigation only happens after SaveDraft completes; if saving throws, the page
                // stays and the finally block still clears IsBusy.
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>   Executes the 'back' action. </summary>
        /// <returns>   An asynchronous result. </returns>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Going back also stores the current expenses and records the previous step, so
                // unfinished input is kept in the saved draft.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ShipmentOfReceivedVehicle, _pageNodeManager.PreviousStep, true);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
