/*
 * Runs the automated teller machine expense screen of the sundry claim flow. It fills the expense
 * list from the draft state carried in the navigation parameter, keyed by the ATM expense type,
 * and gives each added expense a date-of-service header. Edits go back to the draft under the same
 * type on update, on next and on back. Next stops before saving if the state is not valid, while
 * back always saves and then leaves.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using Plugin.Fingerprint.Abstractions;
using System;
using System.ComponentModel.Design;
using System.Threading.Tasks;

using Galvifen.Freedom7.Web.Finance1Models;



namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Sundry
{
    public class AutomatedTellerMachineViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public AutomatedTellerMachineViewModel()
        {
            ExpenseAdded += AutomatedTellerMachineViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Called for each expense added to the list, including those rebuilt from the draft on
        /// refresh.
        /// </summary>
        void AutomatedTellerMachineViewModel_ExpenseAdded(object? sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("AUTOMATED_TELLER_MACHIN");
           

            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // While refresh is blocked the draft is not re-read, so in-progress edits stay in the
            // list.
            if (this._blockRefresh) return base.OnRefresh();
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.AutomatedTellerMachineExpenses);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {

            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.AutomatedTellerMachineExpenses);
        }

        protected override async Task OnNext()
        {
           
            // The base step runs first and outside the busy flag; when it leaves IsValid false the
            // method returns and neither saves nor navigates.
            await base.OnNext();

            //Make sure that the state is legit. Do no go any further if not
            if (!IsValid) return;

            try
            {
                IsBusy = true;
                // Storing the next step with the list before SaveDraft means the saved draft
                // already records the move.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.AutomatedTellerMachineExpenses, _pageNodeManager.NextStep);
                await this.SaveDraft();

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
                // No validity check on back: whatever is in the list is stored with the previous
                // step and saved before navigating.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.AutomatedTellerMachineExpenses, _pageNodeManager.PreviousStep);
                await this.SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }

        }
    }
}
