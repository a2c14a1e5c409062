/*
 * The personal motor vehicle step builds on the carrier base view model by adding draft handling.
 * Refresh restores the province, the vehicle and the expense rows from the draft state.
 * UpdateDraft, OnNext and OnBack pack the current selections and rows into a PmvDtoModel of type
 * PersonalMotorVehicle and hand it to the draft state. OnNext and OnBack also save the draft and
 * navigate through the page node manager. Each method wraps its work in IsBusy and resets it in
 * finally.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    public class PmvComCarrierExpenseViewModel : PmvCarrierBaseExpenseViewModel
    {
        public PmvComCarrierExpenseViewModel() : base()
        {
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_PERSONAL_MOTOR");

            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // When _blockRefresh is set, only the base refresh runs, and the draft-restoring part
            // below is skipped.
            if (_blockRefresh)
            {
                try
                {
                    IsBusy = true;

                    await base.OnRefresh();
                }
                finally
                {
                    // Also clears the busy flag that the base refresh sets and leaves on.
                    IsBusy = false;
                }

                return;
            }

            try
            {
                IsBusy = true;

                await base.OnRefresh();

                var expenses = _parameter?.DraftState?.GetPmvs(Web.Finance1Models.ExpenseType.PersonalMotorVehicle);

                // The draft's province and vehicle are applied after the base refresh has
                // preselected the profile's values, so they take over when their Ids match an
                // item. An Id that matches nothing leaves the profile's selection in place.
                if (expenses != null && Provinces != null && TypeOfVehicles != null)
                {
                    var validProvince = Provinces.Selectables.FirstOrDefault(x => x.Id == expenses.Province);
                    validProvince?.Select();

                    var validVehicle = TypeOfVehicles.Selectables.FirstOrDefault(x => x.Id == expenses.Vehicle);
                    validVehicle?.Select();
                }

                // Rows are replaced only when the draft holds at least one. Each row gets its
                // handlers and date titles, and only the last row hides its remove control. For
                // example, with three rows the first two can be removed and the third cannot.
                if (expenses?.PmvCarrierExpenses?.Any() == true)
                {
                    Expenses.Clear();

                    foreach (var expense in expenses.PmvCarrierExpenses)
                    {
                        expense.IsRemoveHidden = false;
                        expense.ExpenseReceiptModel.AttachReceiptClicked += ExpenseReceiptModel_AttachReceiptClicked;
                        expense.OnRemoveExpense += OnRemoveExpense;
                        expense.OnHeightChanged += OnExpenseHeightChanged;

                        expense.ExpenseModel.ValidDateRange.StartTitle = StartDateTitle;
                        expense.ExpenseModel.ValidDateRange.EndTitle = EndDateTitle;

                        Expenses.Add(expense);
                    }

                    Expenses.Last().IsRemoveHidden = true;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The vehicle is first written to the profile, which is skipped when a selection lacks an
        /// Id. The draft is updated only when both lists have a selected item.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            await UpdateMoveProfileVehicle();

            if (Provinces?.SelectedItem != null)
            {
                if (TypeOfVehicles?.SelectedItem != null)
                {
                    var expenses = new PmvDtoModel()
                    {
                        Province = Provinces.SelectedItem.Id,
                        ProvinceFormatted = Provinces.SelectedItem.Title,
                        Vehicle = TypeOfVehicles.SelectedItem.Id,
                        VehicleFormatted = TypeOfVehicles.SelectedItem.Title,
                        ExpenseType = Web.Finance1Models.ExpenseType.PersonalMotorVehicle,
                        PmvCarrierExpenses = Expenses.ToList()
                    };
                    _parameter.DraftState.UpdatePmvs(expenses);
                }
            }
        }

        /// <summary>
        /// base.OnNext validates and may update the profile, and an invalid screen stops here.
        /// Navigation still happens when a selection is null, but in that case the draft is neither
        /// updated nor saved.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                await base.OnNext();

                if (!IsValid)
                {
                    return;
                }

                if (Provinces?.SelectedItem != null)
                {
                    if (TypeOfVehicles?.SelectedItem != null)
                    {
                        var expenses = new PmvDtoModel()
                        {
                            Province = Provinces.SelectedItem.Id,
                            ProvinceFormatted = Provinces.SelectedItem.Title,
                            Vehicle = TypeOfVehicles.SelectedItem.Id,
                            VehicleFormatted = TypeOfVehicles.SelectedItem.Title,
                            ExpenseType = Web.Finance1Models.ExpenseType.PersonalMotorVehicle,
                            PmvCarrierExpenses = Expenses.ToList()
                        };

                        // This overload also passes the page node manager's next step.
                        _parameter.DraftState.UpdatePmvs(expenses, _pageNodeManager.NextStep);

                        await SaveDraft();
                    }
                }

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// base.OnBack saves the vehicle without validation. The draft is written with the previous
        /// step and saved only when both lists have a selection, and the screen navigates back in
        /// every case.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                await base.OnBack();

                if (Provinces?.SelectedItem != null)
                {
                    if (TypeOfVehicles?.SelectedItem != null)
                    {
                        var expenses = new PmvDtoModel()
                        {
                            Province = Provinces.SelectedItem.Id,
                            ProvinceFormatted = Provinces.SelectedItem.Title,
                            Vehicle = TypeOfVehicles.SelectedItem.Id,
                            VehicleFormatted = TypeOfVehicles.SelectedItem.Title,
                            ExpenseType = Web.Finance1Models.ExpenseType.PersonalMotorVehicle,
                            PmvCarrierExpenses = Expenses.ToList()
                        };

                        _parameter.DraftState.UpdatePmvs(expenses, _pageNodeManager.PreviousStep);

                        await SaveDraft();
                    }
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
