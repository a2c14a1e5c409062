/*
 * Lists the draft's PassportPhotoExpense entries for editing. Each expense added on the page gets
 * a date-of-service header through the ExpenseAdded handler. OnRefresh loads the entries from the
 * draft unless _blockRefresh is set. UpdateDraft, OnNext and OnBack write Expenses back under the
 * same expense type; the last two also pass the next or previous step before saving and
 * navigating.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TravelDocuments
{
    public class PassportPhotoViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {

        public PassportPhotoViewModel() : base()
        {
            // Attached in the constructor, so the handler runs for each ExpenseAdded this page
            // raises.
            ExpenseAdded += PassportPhotoViewModel_ExpenseAdded;
        }

        private void PassportPhotoViewModel_ExpenseAdded(object sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_PASSPORT_PHOTO");
            await base.OnLoad();
        }
        protected override Task OnRefresh()
        {
            // While _blockRefresh is set, the entries on screen are kept rather than reloaded.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }

            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.PassportPhotoExpense);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.PassportPhotoExpense);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // When IsValid is false after base.OnNext, nothing is stored or saved and the page
            // does not move.
            if (IsValid == false)
            {
                return;
            }

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.PassportPhotoExpense, _pageNodeManager.NextStep);

                await SaveDraft();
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

                // Entries are stored on Back too, so unfinished edits survive in the saved draft.
                _parameter.DraftState.UpdateExpenses(this.Expenses, ExpenseType.PassportPhotoExpense, _pageNodeManager.PreviousStep);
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
