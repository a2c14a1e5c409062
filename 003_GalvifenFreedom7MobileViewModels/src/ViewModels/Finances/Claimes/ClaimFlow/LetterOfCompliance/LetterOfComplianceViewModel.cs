/*
 * Edits the letter-of-compliance expenses held in the claim draft. Unless refresh is blocked,
 * refresh loads this type's entries from the draft into the base list, and each added entry gets a
 * date-of-service header. Next validates first and, only if valid, writes the entries with the
 * next step, saves and navigates. Back writes them with the previous step without validating,
 * saves and goes back.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LetterOfCompliance
{
    public class LetterOfComplianceViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public LetterOfComplianceViewModel()
        {
            ExpenseAdded += LetterOfComplianceViewModel_ExpenseAdded;
        }

        private void LetterOfComplianceViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            // Runs for each entry the base adds and sets its date header.
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_LETTER_COMPLIANCE");

            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // A blocked refresh skips reloading from the draft, so the current list is kept.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var items = _parameter.DraftState.GetExpenses(ExpenseType.LetterOfCompliance);
            RefreshExpenses(items);

            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Writes the entries without a step value, unlike OnNext and OnBack.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.LetterOfCompliance);
        }

        protected override async Task OnNext()
        {
            // Validation runs before IsBusy is set, so the busy state covers only writing, saving
            // and navigation.
            await base.OnNext();

            if (!IsValid)
                return;

            try
            {
                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.LetterOfCompliance, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally { IsBusy = false; }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.LetterOfCompliance, _pageNodeManager.PreviousStep);

                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally { IsBusy = false; }
        }
    }
}
