/*
 * Expense-details step of the claim flow. It builds on BaseExpenseViewModel, sends analytics
 * summary data before the base validation and step logic, and picks the next screen by claim type.
 * Every expense card it creates, including the first one created at load through the virtual
 * AddExpense, gets a command that opens the document picker.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Reports;
using Galvifen.Freedom7.Web.Models;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimFlowExpensesViewModel
{
    public class ClaimFlowExpenseDetailsViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        protected override async Task OnNext()
        {
            // Runs before base.OnNext, so analytics receive the parameter before the expenses are
            // validated.
            ReportCommonCommands.TriggerAnalyticSummaryData(_parameter);
            await base.OnNext();
        }
        protected override void PassModel()
        {
            // Mobile and Financial claims go to the start-over summary. Every other claim type
            // goes to the claim flow summary.
            if (_parameter.ClaimType == Web.Models.ClaimType.Mobile || _parameter.ClaimType == Web.Models.ClaimType.Financial)
            {
                NavigationSteps.GotoNextStep(_contractsList, _parameter, typeof(IClaimFlowExpenseDetailsViewModel), typeof(IStartOverSummaryViewModel));
            }
            else
            {
                NavigationSteps.GotoNextStep(_contractsList, _parameter, typeof(IClaimFlowExpenseDetailsViewModel), typeof(IClaimFlowSummaryViewModel));
            }
        }

        protected override ExpenseDetailsModel AddExpense(bool isRemoveHidden = false)
        {
            var expense = base.AddExpense(isRemoveHidden);
            // The empty callback means nothing extra happens after picking. Handlers of
            // ExpenseAdded run inside base.AddExpense, before this command is attached.
            var initPickerCommand = new MvxCommand(() => PickDocument(new Action(() => {})));
            expense.ExpenseReceiptModel.InitPickerCommand = initPickerCommand;

            return expense;
        }
    }
}
