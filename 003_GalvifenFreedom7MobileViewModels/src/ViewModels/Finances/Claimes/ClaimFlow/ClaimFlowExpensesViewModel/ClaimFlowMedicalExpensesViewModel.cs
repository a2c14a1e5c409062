/*
 * Medical-expense step of the claim flow, built on HPBaseExpenseViewModel. It supplies
 * earliest-date, latest-date and location titles, sends analytics summary data before the base
 * validation runs, and always moves on to the claim flow summary. Each expense it creates,
 * including the one created at load, gets a command that opens the document picker.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Reports;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimFlowExpensesViewModel
{
    public class ClaimFlowMedicalExpensesViewModel : HPBaseExpenseViewModel<HPExpenseDetailsModel>
    {
        /// <summary>
        /// HPBaseExpenseViewModel.AddExpense does not copy these titles onto new expenses, so they
        /// reach only whatever binds to these properties.
        /// </summary>
        public override string StartDateTitle
        {
            get { return TextSource.GetText("CLAIMSEXPENSE_EARLIEST_DATE_TITLE"); }
        }

        public override string EndDateTitle
        {
            get { return TextSource.GetText("CLAIMSEXPENSE_LATEST_DATE_TITLE"); }
        }

        public override string LocationTitle
        {
            get { return TextSource.GetText("CLAIMS_LOCATIONTITLE"); }
        }

        protected override async Task OnNext()
        {
            // Analytics are sent before base.OnNext validates the expenses.
            ReportCommonCommands.TriggerAnalyticSummaryData(_parameter);
            await base.OnNext();
        }

        protected override void PassModel()
        {
            // There is no branch on claim type here, unlike the general expense step.
            NavigationSteps.GotoNextStep(_contractsList, _parameter, typeof(IClaimFlowMedicalExpensesViewModel),
                typeof(IClaimFlowSummaryViewModel));
        }

        protected override HPExpenseDetailsModel AddExpense(bool isRemoveHidden = false)
        {
            var expense = base.AddExpense(isRemoveHidden);
            // base.AddExpense has already inserted the expense and raised ExpenseAdded, so
            // listeners see it before this picker command is set.
            var initPickerCommand = new MvxCommand(() => PickDocument(new Action(() => { })));
            expense.ExpenseReceiptModel.InitPickerCommand = initPickerCommand;

            return expense;
        }
    }
}
