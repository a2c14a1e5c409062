/*
 * Drives the home staging screen of the selling-costs claim flow. On refresh it points document
 * uploads at the draft's folder and file category, then copies the home-staging date-and-amount
 * expenses from the draft into the editable list. When the draft is updated, or the user moves
 * next or back, it writes that list back under the same expense type. Every draft read and write
 * goes through HomeExpensesDraftState, which is a cast of the navigation parameter's draft state.
 * Each expense added to the list is labelled with the tax amount title.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using Plugin.Fingerprint.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts
{
    public class HSHomeStagingViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        /// <summary>
        /// Fixed key under which this screen's expenses are read from and written to the draft;
        /// every draft call in this class passes it.
        /// </summary>
        private readonly ExpenseType _expenseType = ExpenseType.HomeStaging;

        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        /// <summary>
        /// Null when there is no parameter, or when its draft state is a different type, because
        /// the cast uses as.
        /// </summary>
        public HomeExpensesDraftState? HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;

        public HSHomeStagingViewModel() : base()
        {
            // Set in the constructor so the flag is already in place before the first load or
            // refresh.
            this.CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Runs for each expense the base list raises ExpenseAdded for, so new entries and entries
        /// rebuilt from the draft get the same amount label.
        /// </summary>
        private void ViewModel_ExpenseAdded(object? sender, HPDateAndAmountExpenseDetailsModel newExpense)
        {
            newExpense.ExpenseModel.ValidAmount.Label = AmountTitle;
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("SELLING_COSTS_HOME_STAGING_TITLE");           
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // A blocked refresh skips the upload setup and the reload from the draft, so the list
            // keeps what the user has entered; only the base refresh runs.
            if (this._blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            //General document upload configuration for this screen
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove.MoveId);
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            // A draft with no folder id yet gives 0 here through GetValueOrDefault.
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId.GetValueOrDefault();
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

            var expenses = HomeExpensesDraftState?.GetHPDateAndAmountExpenses(_expenseType);
            RefreshExpenses(expenses);
            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        { 
            HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType);
        }

        protected override async Task OnNext()
        {
            try
            {
                // IsBusy is raised before the base step, so it also covers validation; the finally
                // clears it even when an invalid state returns early.
                IsBusy = true;
                await base.OnNext();

                //Make sure that the state is legit. Do no go any further if not
                if (!IsValid) return;

                // Reached only when the state is valid. The list is stored with the step being
                // moved to and saved before navigation starts, so an invalid state leaves the
                // draft unchanged.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType, _pageNodeManager.NextStep);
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
                // Back does no validity check: the list, even if incomplete, is stored with the
                // previous step and saved before leaving.
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType, _pageNodeManager.PreviousStep);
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
