/*
 * Edits the vehicle shipment expenses stored in the draft under ExpenseType.VehicleDriver as
 * date-range items. Each item's range is relabelled to a single pickup/dropoff title with empty
 * end titles, a service location header and an invoice message. Those labels are applied when an
 * item is added and again to every item loaded in OnRefresh. OnNext, after base validation, and
 * OnBack store the list with the next or previous step, save and navigate, and showTrailer is true
 * in every update.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping
{
    public class ShipmentOfVehicleViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public ShipmentOfVehicleViewModel()
        {
            ExpenseAdded += ShipmentOfVehicleViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Sets the labels for a new item: the start title and start header carry the
        /// pickup/dropoff text, and the end title and end header are empty.
        /// </summary>
        private void ShipmentOfVehicleViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {
            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("PICKUP_DROPOFF");
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
            e.DateRangeExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
            e.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("PLEASE_ATTACH_VALID_INVOICE");
            e.StartHeader = TextSource.GetText("PICKUP_DROPOFF");
            e.EndHeader = "";
        }


        protected override async Task OnLoad()
        {
            await base.OnLoad();
            Title = TextSource.GetText("TITLE_SHIPMNT_VEHICLE");
        }

        /// <summary>
        /// Unless _blockRefresh is set, reloads the list from the draft and then applies the same
        /// labels that the ExpenseAdded handler sets on new items.
        /// </summary>
        protected override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var expenses = _parameter?.DraftState?.GetDateRangeExpenses(ExpenseType.VehicleDriver);
            RefreshExpenses(expenses);

            foreach (var expense in expenses)
            {
                expense.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
                expense.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("PICKUP_DROPOFF");
                expense.DateRangeExpenseModel.LocationHeader = TextSource.GetText("CLAIMS_LOCATIONOFSERVICETITLE");
                expense.ExpenseReceiptModel.AttachInvoiceMessage = TextSource.GetText("PLEASE_ATTACH_VALID_INVOICE");
                expense.StartHeader = TextSource.GetText("PICKUP_DROPOFF");
                expense.EndHeader = "";
            }

            return base.OnRefresh();
        }

        /// <summary>
        /// Stores the list without a step and does not save.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.VehicleDriver, showTrailer: true);
        }

        /// <summary>
        /// The write, save and forward navigation happen only after base.OnNext leaves IsValid
        /// true; IsBusy is cleared in finally.
        /// </summary>
        protected override async Task OnNext()
        {
            await base.OnNext();

            if (!IsValid)
                return;
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.VehicleDriver, nextStep: _pageNodeManager.NextStep, showTrailer: true);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Stores the list with PreviousStep without validating, then saves and navigates back.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.VehicleDriver, nextStep: _pageNodeManager.PreviousStep, showTrailer: true);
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
