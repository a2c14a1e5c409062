/*
 * Handles the art and antiques collection appraisal expense screen of the sundry claim flow. On
 * refresh it loads that expense type from the navigation parameter's draft state into the list. It
 * writes the list back under the same type when the draft is updated and when the user moves next
 * or back. Each added expense gets a date-of-service header. Next saves and navigates only once
 * the state is valid; back saves without that check.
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
    public class AntiquesAppraisalViewModel : BaseExpenseViewModel<ExpenseDetailsModel>
    {
        public AntiquesAppraisalViewModel()
        {
            ExpenseAdded += AntiquesAppraisalViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Runs as each expense joins the list, so every entry shows the date-of-service header.
        /// </summary>
        void AntiquesAppraisalViewModel_ExpenseAdded(object? sender, ExpenseDetailsModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("COLLECTION_ANTIC_APPRAISAL");
           

            await base.OnLoad();
        }

        protected override Task OnRefresh()
        {
            // A blocked refresh keeps the current list instead of reloading it from the draft.
            if (this._blockRefresh) return base.OnRefresh();
            var expenses = _parameter.DraftState.GetExpenses(ExpenseType.ArtAntiquesCollectionAppraisalCost);
            RefreshExpenses(expenses);
            return base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {

            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ArtAntiquesCollectionAppraisalCost);
        }

        protected override async Task OnNext()
        {
           
            // Awaited before IsBusy is set, so the busy flag covers only saving and navigation; an
            // invalid state returns here without touching the draft.
            await base.OnNext();

            //Make sure that the state is legit. Do no go any further if not
            if (!IsValid) return;

            try
            {
                IsBusy = true;
                // The list is written together with the step being moved to, then SaveDraft
                // persists both before Next navigates.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ArtAntiquesCollectionAppraisalCost, _pageNodeManager.NextStep);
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
                // Mirrors next with the previous step but skips validation, so partly filled
                // entries are still saved on the way back.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.ArtAntiquesCollectionAppraisalCost, _pageNodeManager.PreviousStep);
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
