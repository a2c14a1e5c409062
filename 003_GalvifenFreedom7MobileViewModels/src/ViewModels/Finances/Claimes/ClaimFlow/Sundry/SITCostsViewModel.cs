/*
 * Handles the SIT cost expense screen of the sundry claim flow. Refresh loads SIT cost expenses
 * from the navigation parameter's draft state into the list, and update, next and back write the
 * list back under that type. Each added expense gets a date-of-service header and an invoice
 * attachment message built from a localized template. Next saves and navigates only for a valid
 * state, while back saves without validating.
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
    public class SITCostsViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public SITCostsViewModel()
        {
            ExpenseAdded += SITCostsViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Runs for each expense added to the list, so every entry gets both the date-of-service
        /// header and the attachment message.
        /// </summary>
        void SITCostsViewModel_ExpenseAdded(object? sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            // The localized template is formatted with three line breaks as its arguments, so
            // placeholders in the text become new lines.
            e.ExpenseReceiptModel.AttachInvoiceMessage = string.Format(TextSource.GetText("DYNAMIC_PLEASE_ATTACHE_FOLLOWING"), Environment.NewLine, Environment.NewLine, Environment.NewLine);
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_SIT_COST");
           

            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // A blocked refresh leaves the list as it is and only runs the base refresh.
            if (this._blockRefresh) return base.OnRefresh();
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.SITCost);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {

            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.SITCost);
        }

        protected override async Task OnNext()
        {
           
            // Validation runs before the busy flag is raised; an invalid state returns without
            // saving or moving on.
            await base.OnNext();

            //Make sure that the state is legit. Do no go any further if not
            if (!IsValid) return;

            try
            {
                IsBusy = true;
                // Writing the next step with the list before SaveDraft means the draft is saved
                // before navigation starts.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.SITCost, _pageNodeManager.NextStep);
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
                // On back the list is stored with the previous step and saved without a validity
                // check, then navigation goes back.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.SITCost, _pageNodeManager.PreviousStep);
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
