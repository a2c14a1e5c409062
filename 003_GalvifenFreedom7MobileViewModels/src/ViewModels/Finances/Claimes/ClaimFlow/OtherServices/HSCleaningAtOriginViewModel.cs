/*
 * Shows the cleaning-at-origin expense of a home sale claim, stored in the home-expenses draft
 * under ExpenseType.householdSales_cleaningExpense. OnRefresh prepares the upload folder for the
 * current move, points document uploads at it and loads this type's saved expenses. OnNext
 * validates the page. OnNext and OnBack both write the expenses back with the next or previous
 * step, save the draft, then navigate.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Mobile.Services.Helpers;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices
{
    public class HSCleaningAtOriginViewModel : BaseExpenseViewModel<HPDateAndAmountExpenseDetailsModel>
    {
        /// <summary>
        /// Relabels the start date as the date of service and supplies the amount label given to
        /// new expenses.
        /// </summary>
        public override string StartDateTitle { get => TextSource.GetText("CLAIMS_DATEOFSERVICE"); }
        public virtual string AmountTitle { get => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE"); }
        /// <summary>
        /// Null when there is no parameter or its draft is not a HomeExpensesDraftState; the update
        /// calls then do nothing.
        /// </summary>
        public HomeExpensesDraftState HomeExpensesDraftState => _parameter?.DraftState as HomeExpensesDraftState;
        private ExpenseType _expenseType = ExpenseType.householdSales_cleaningExpense;

        public HSCleaningAtOriginViewModel() : base()
        {
            // Adding further expenses is turned off, and each expense the base adds gets this
            // page's amount label.
            CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        private void ViewModel_ExpenseAdded(object sender, HPDateAndAmountExpenseDetailsModel newExpense)
        {
            newExpense.ExpenseModel.ValidAmount.Label = AmountTitle;
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("OTHER_SERVICES_CLEANING_AT_ORIGIN_TITLE");
            Instruction = TextSource.GetText("HOME_EXPENSE_DOCUMENT_INSTRUCTION");
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }
            // Folder setup is awaited before its ids are read; a missing folder id becomes 0.
            await HomeExpensesDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove.MoveId);
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = HomeExpensesDraftState.DocumentFolderId.GetValueOrDefault();
            UploadDocumentAsFileCategoryId = HomeExpensesDraftState.DocumentFileCategoryId;

            // Only expenses of this page's type are loaded and handed to the base list.
            var expenses = HomeExpensesDraftState?.GetHPDateAndAmountExpenses(_expenseType);

            RefreshExpenses(expenses);
            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType);
        }

        /// <summary>
        /// Validation runs inside the try, so IsBusy is reset even when an invalid page returns
        /// early.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                await base.OnNext();
                if (!IsValid)
                    return;

                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Going back saves without validation, so whatever was entered is kept even if it is
        /// invalid.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                HomeExpensesDraftState?.UpdateHPDateAndAmountExpenses(Expenses, _expenseType, _pageNodeManager.PreviousStep);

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
