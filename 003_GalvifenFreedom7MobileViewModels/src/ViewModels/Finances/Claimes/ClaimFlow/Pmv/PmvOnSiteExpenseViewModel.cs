/*
 * Runs the on-site personal motor vehicle expense page of the claim flow: it restores the PME
 * entry from the draft state and writes it back when the user moves on. OnRefresh reselects the
 * province and vehicle from the draft and replaces the expense rows with the saved ones, wiring
 * each row's events. UpdateDraft, OnNext and OnBack each store the current selections and rows in
 * the draft, but only when both a province and a vehicle are selected. Every row's receipt is
 * marked AlwaysValid, so a missing receipt never blocks validation.
 */
using Galvifen.Freedom7.Web.Finance1Models;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    public class PmvOnSiteExpenseViewModel : PmvBaseExpenseViewModel
    {
        public PmvOnSiteExpenseViewModel() : base()
        {
        }

        public override string EndDateTitle => TextSource.GetText("END_DATE_LABEL");

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("PERSONAL_MOTOR_VEHICLE");
            await base.OnLoad();
            var firstExpense = Expenses?.FirstOrDefault();
            // Only the first row is marked here; rows restored in OnRefresh or created by
            // AddExpense are marked there.
            if (firstExpense != null)
                firstExpense.ExpenseReceiptModel.AlwaysValid = true;
        }

        protected override async Task OnRefresh()
        {
            // Set elsewhere to skip reloading; IsBusy is left untouched in that case.
            if (_blockRefresh)
                return;
            try
            {
                IsBusy = true;
                await base.OnRefresh();

                // Saved PME entry from the draft; null when nothing was stored yet.
                var parameter = _parameter.DraftState.GetPmvs(ExpenseType.PME);

                // Restores the selections only when the base refresh has already built both lists.
                if (parameter != null && Provinces != null && TypeOfVehicles != null)
                {
                    Provinces.SelectId(parameter.Province);
                    TypeOfVehicles.SelectId(parameter.Vehicle);
                }

                //UC2-9094 fromzero... We create a valid expense by default...
                if (parameter?.PmvExpenses?.Any() == true)
                {
                    // Draft rows replace the rows from the base refresh. Each one gets the
                    // receipt, remove and height handlers and the date titles before it is added.
                    Expenses.Clear();
                    foreach (var expense in parameter.PmvExpenses)
                    {
                        expense.ExpenseReceiptModel.AlwaysValid = true;
                        expense.IsRemoveHidden = false;
                        expense.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
                        expense.OnRemoveExpense += OnRemoveExpense;
                        expense.OnHeightChanged += OnExpenseHeightChanged;
                        expense.ExpenseModel.ValidDateRange.StartTitle = StartDateTitle;
                        expense.ExpenseModel.ValidDateRange.EndTitle = EndDateTitle;
                        Expenses.Add(expense);
                    }

                    // Only the last row hides its remove button: with three rows, the first two
                    // can be removed and the third cannot.
                    Expenses.Last().IsRemoveHidden = true;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override PmvExpenseDetailsModel AddExpense(bool isRemoveHidden = false)
        {
            // New rows get the same always-valid receipt as restored ones.
            var expense = base.AddExpense(isRemoveHidden);
            //UC2-9094 fromzero... We create a valid expense by default...
            expense.ExpenseReceiptModel.AlwaysValid = true;
            return expense;
        }

        protected override async Task UpdateDraft()
        {
            // Saves the vehicle to the move profile first; the draft is updated only when both
            // selections exist.
            await UpdateMoveProfileVehicle();
            if (Provinces?.SelectedItem != null && TypeOfVehicles?.SelectedItem != null)
            {
                var claimModel = new PmvDtoModel
                {
                    Province = Provinces.SelectedItem.Id,
                    ProvinceFormatted = Provinces.SelectedItem.Title,
                    Vehicle = TypeOfVehicles.SelectedItem.Id,
                    VehicleFormatted = TypeOfVehicles?.SelectedItem.Title,
                    ExpenseType = ExpenseType.PME,
                    PmvExpenses = Expenses.ToList()
                };
                // Stored with NextStep as the step to resume at.
                _parameter.DraftState.UpdatePmvs(claimModel, _pageNodeManager.NextStep);
            }
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                await base.OnNext();
                // Stops here with nothing saved and no navigation.
                if (!IsValid)
                {
                    return;
                }

                if (Provinces?.SelectedItem != null && TypeOfVehicles?.SelectedItem != null)
                {
                    var claimModel = new PmvDtoModel
                    {
                        Province = Provinces.SelectedItem.Id,
                        ProvinceFormatted = Provinces.SelectedItem.Title,
                        Vehicle = TypeOfVehicles.SelectedItem.Id,
                        VehicleFormatted = TypeOfVehicles.SelectedItem.Title,
                        ExpenseType = ExpenseType.PME,
                        PmvExpenses = Expenses.ToList()
                    };
                    _parameter.DraftState.UpdatePmvs(claimModel, _pageNodeManager.NextStep);
                    await SaveDraft();
                }

                // Navigates even when a selection is missing; the draft is just not updated in
                // that case.
                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                await base.OnBack();
                if (Provinces?.SelectedItem != null && TypeOfVehicles?.SelectedItem != null)
                {
                    var claimModel = new PmvDtoModel
                    {
                        Province = Provinces.SelectedItem.Id,
                        ProvinceFormatted = Provinces?.SelectedItem.Title,
                        Vehicle = TypeOfVehicles?.SelectedItem.Id,
                        VehicleFormatted = TypeOfVehicles?.SelectedItem.Title,
                        ExpenseType = ExpenseType.PME,
                        PmvExpenses = Expenses.ToList()
                    };
                    // Stored with PreviousStep, unlike UpdateDraft and OnNext, which store
                    // NextStep.
                    _parameter.DraftState.UpdatePmvs(claimModel, _pageNodeManager.PreviousStep);
                    await SaveDraft();
                }

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
