/*
 * Runs the claim-flow page for security-system installation expenses, which live in the shared
 * draft state carried by _parameter. On refresh it loads that expense type from the draft into the
 * page list. Each added expense gets a date-of-service header. Moving forward or back writes the
 * list into the draft along with the step to resume at, saves the draft, and then asks the page
 * node manager to navigate.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Navigation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.UtilitiesExpenses
{
    public class AlarmExpenseViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public AlarmExpenseViewModel()
        {
            ExpenseAdded += AlarmExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Handles each expense raised through ExpenseAdded. Only the date header is set, so
        /// entries on this page carry no location header.
        /// </summary>
        private void AlarmExpenseViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_ALLERM");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // While _blockRefresh is set, the draft is not read again and the expenses already on
            // the page stay as they are. The base refresh still runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();

                return;
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.SecuritySystemInstallation);

            RefreshExpenses(expenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.SecuritySystemInstallation);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();

            // IsValid is checked only after the base OnNext has finished. An invalid page returns
            // here without writing the draft or navigating.
            if (!IsValid)
                return;

            try
            {

                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.SecuritySystemInstallation, nextStep: _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                // IsBusy is cleared even when saving or navigation throws.
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Going back has no validity check, so an unfinished list is still written to the
                // draft, with PreviousStep as the resume point.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.SecuritySystemInstallation, nextStep: _pageNodeManager.PreviousStep);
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
