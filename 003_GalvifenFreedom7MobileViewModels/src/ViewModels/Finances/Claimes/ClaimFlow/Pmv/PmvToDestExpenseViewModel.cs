/*
 * Drives the personal motor vehicle to destination step, keeping a province, a vehicle type and a
 * list of trip rows in the draft under ExpenseType.PMV_Ground_to_the_Air_Port. OnRefresh rebuilds
 * the rows from the draft and hooks each row's events, while ExpenseAdded gives rows added later
 * the same start-date hookup. UpdateDraft, OnNext and OnBack pack the selections and rows into a
 * PmvDtoModel for UpdatePmvs, and the last two also save and navigate. Each row's airfare-quote
 * flag comes from TravelDraftState.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    public partial class PmvToDestExpenseViewModel : PmvExpenseViewModel
    {
        public PmvToDestExpenseViewModel()
        {
            // The remove-then-add pair leaves exactly one subscription; the same pattern guards
            // the StartDateChanged hooks below, which can run on every refresh.
            ExpenseAdded -= PmvExpenseViewModel_ExpenseAdded;
            ExpenseAdded += PmvExpenseViewModel_ExpenseAdded;
        }

        public override string EndDateTitle => TextSource.GetText("END_DATE_LABEL");

        protected override async Task OnLoad()
        {
            // More rows can be added only when the travel draft is an MTDDraftState.
            CanAddMoreExpenses = TravelDraftState is DraftStates.MTD.MTDDraftState;

            Title = TextSource.GetText("PERSONAL_MOTOR_VEHICLE_DEST");
            await base.OnLoad();

            // Only the first row takes the flag here; when Expenses is null or empty, nothing is
            // set.
            if (Expenses?.Any() ?? false)
            {
                Expenses[0].RequiresAirfareQuote = TravelDraftState.RequiresPmvToDestAirfareQuote;
            }
        }

        private void PmvExpenseViewModel_ExpenseAdded(object sender, PmvToDestExpenseDetailsModel e)
        {
            e.ExpenseModel.StartDateChanged -= Date_StartDateChanged;
            e.ExpenseModel.StartDateChanged += Date_StartDateChanged;
        }

        /// <summary>
        /// The dates decide whether the zero-distance notice shows, so the row's instructions are
        /// worked out again.
        /// </summary>
        private void Date_StartDateChanged(object sender, EventArgs e)
        {
            // The sender is matched by reference against each row's ExpenseModel; a date model
            // that belongs to no current row is ignored.
            var expense = Expenses.FirstOrDefault(x => x.ExpenseModel == sender);
            if (expense != null)
            {
                expense.RequiresAirfareQuote = expense.RequiresAirfareQuote;
            }
        }

        protected override async Task OnRefresh()
        {
            // With _blockRefresh set, only the base refresh runs, still under IsBusy, and the rows
            // on screen are kept.
            if (_blockRefresh)
            {
                try
                {
                    IsBusy = true;
                    await base.OnRefresh();
                }
                finally
                {
                    IsBusy = false;
                }

                return;
            }

            try
            {
                IsBusy = true;
                await base.OnRefresh();
                var expenses = _parameter?.DraftState?.GetPmvs(ExpenseType.PMV_Ground_to_the_Air_Port);

                // Selections are restored by Id; a Province or Vehicle from the draft with no
                // matching selectable selects nothing.
                if (expenses != null && Provinces != null && TypeOfVehicles != null)
                {
                    Provinces.Selectables.FirstOrDefault(x => x.Id == expenses.Province)?.Select();
                    TypeOfVehicles.Selectables.FirstOrDefault(x => x.Id == expenses.Vehicle)?.Select();
                }

                // Rows are replaced only when the draft holds at least one; an empty or missing
                // list leaves the current rows as they are.
                if (expenses?.PmvDestExpenses?.Any() ?? false)
                {
                    Expenses.Clear();

                    foreach (var expense in expenses.PmvDestExpenses)
                    {
                        expense.RequiresAirfareQuote = TravelDraftState.RequiresPmvToDestAirfareQuote;
                        expense.IsRemoveHidden = false;
                        expense.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
                        expense.OnRemoveExpense += OnRemoveExpense;
                        expense.OnHeightChanged += OnExpenseHeightChanged;
                        expense.ExpenseModel.ValidDateRange.StartTitle = StartDateTitle;
                        expense.ExpenseModel.ValidDateRange.EndTitle = EndDateTitle;
                        expense.ExpenseModel.StartDateChanged -= Date_StartDateChanged;
                        expense.ExpenseModel.StartDateChanged += Date_StartDateChanged;
                        Expenses.Add(expense);
                    }

                    // Every row shows its remove button except the last; with three rows, rows 0
                    // and 1 show it and row 2 hides it.
                    Expenses.Last().IsRemoveHidden = true;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task UpdateDraft()
        {
            // The draft is written only when both a province and a vehicle type are chosen;
            // otherwise UpdateDraft changes nothing.
            if (Provinces?.Selectables?.Selected != null && TypeOfVehicles?.Selectables?.Selected != null)
            {
                var expenses = new PmvDtoModel
                {
                    Province = Provinces.SelectedItem.Id,
                    ProvinceFormatted = Provinces.SelectedItem.Title,
                    Vehicle = TypeOfVehicles.SelectedItem.Id,
                    VehicleFormatted = TypeOfVehicles.SelectedItem.Title,
                    ExpenseType = ExpenseType.PMV_Ground_to_the_Air_Port,
                    PmvDestExpenses = Expenses.ToList()
                };

                _parameter.DraftState.UpdatePmvs(expenses);
            }
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                await base.OnNext();

                // Validation happens in base.OnNext; when IsValid is false, the method returns and
                // the finally block clears IsBusy.
                if (!IsValid)
                {
                    return;
                }

                // Without both selections, the draft is neither updated nor saved, yet navigation
                // to the next page still takes place.
                if (Provinces?.SelectedItem != null && TypeOfVehicles?.SelectedItem != null)
                {
                    var expenses = new PmvDtoModel
                    {
                        Province = Provinces?.SelectedItem.Id,
                        ProvinceFormatted = Provinces?.SelectedItem.Title,
                        Vehicle = TypeOfVehicles.SelectedItem.Id,
                        VehicleFormatted = TypeOfVehicles.SelectedItem.Title,
                        ExpenseType = ExpenseType.PMV_Ground_to_the_Air_Port,
                        PmvDestExpenses = Expenses.ToList()
                    };

                    _parameter.DraftState.UpdatePmvs(expenses, _pageNodeManager.NextStep);

                    await SaveDraft();
                }

                await _pageNodeManager.Next(this, _parameter, true);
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

                // When either selection is missing, the page goes back without writing or saving
                // the draft.
                if (Provinces?.SelectedItem == null || TypeOfVehicles?.SelectedItem == null)
                {
                    await _pageNodeManager.Back(this, _parameter);
                    return;
                }

                var expense = new PmvDtoModel
                {
                    Province = Provinces.SelectedItem.Id,
                    ProvinceFormatted = Provinces.SelectedItem.Title,
                    Vehicle = TypeOfVehicles?.SelectedItem.Id,
                    VehicleFormatted = TypeOfVehicles?.SelectedItem.Title,
                    ExpenseType = ExpenseType.PMV_Ground_to_the_Air_Port,
                    PmvDestExpenses = Expenses.ToList()
                };

                // The model is built as in OnNext, but PreviousStep is passed instead of NextStep
                // before saving and going back.
                _parameter.DraftState.UpdatePmvs(expense, _pageNodeManager.PreviousStep);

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
