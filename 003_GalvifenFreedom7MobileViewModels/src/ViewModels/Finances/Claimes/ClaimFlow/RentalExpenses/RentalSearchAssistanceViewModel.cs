/*
 * Runs the claim page for home search retainer fees (type
 * MRT_HOME_SEARCH_RETAINER_FEES_INTERNATIONAL) using date-range expense cards with only a start
 * date filled in. The constructor limits the page to the cards it already has, and the
 * ExpenseAdded handler labels each new card. The amount check on a card applies only when the
 * claim is international. OnRefresh reloads this type's expenses from the draft and labels them
 * again. OnNext validates, stores with NextStep, saves and navigates, and OnBack stores with
 * PreviousStep without validating.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses
{
    public class RentalSearchAssistanceViewModel : BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        public RentalSearchAssistanceViewModel()
        {
            ExpenseAdded += RentalSearchAssistanceViewModel_ExpenseAdded;
            // Set in the constructor so the limit is in place before the page loads.
            CanAddMoreExpenses = false;
        }

        private void RentalSearchAssistanceViewModel_ExpenseAdded(object sender, DateRangeExpenseDetailsModel e)
        {
            e.StartHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            // Only a service date is taken, so the end headers and titles are set to empty.
            e.EndHeader = string.Empty;

            e.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
            e.ExpenseModel.AmountHeader = TextSource.GetText("MONTHLY_RENT_INTERNATIONAL");

            e.ExpenseReceiptModel.AttachInvoiceMessage = string.Format(TextSource.GetText("ATTACH_LEASE_DESTINATION"), Environment.NewLine, Environment.NewLine);

            // For a domestic claim (IsInternational false), IgnoreValidAmountRule becomes true, so
            // the amount rule is skipped.
            e.DateRangeExpenseModel.IgnoreValidAmountRule = !_parameter.IsInternational;
            e.DateRangeExpenseModel.ValidAmount.HintText = string.Empty;
            // An amount of zero or less gets empty text, so the field shows blank instead of 0.
            if(e.DateRangeExpenseModel.ValidAmount.Amount <= 0)
            {
                e.DateRangeExpenseModel.ValidAmount.StringAmount = string.Empty;
            }
        }

        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");

        public override string EndDateTitle => "";

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("FTUROBQGFLRBIDDI"); 
            Instruction = TextSource.GetText("VJUMTNXFBQYUTQDU");
            var leaseNot = TextSource.GetText("LEASE_LIABILITY_NOT");
            PartialBoldInstruction = new PartialBoldModel
            {
                Text = Instruction,
                BoldSpans = new List<Models.BoldSpan>()
                {
                    new Models.BoldSpan()
                    {
                        // Same bold-span rule as the other rental pages: from the last place the
                        // LEASE_LIABILITY_NOT text appears to the end of it.
                        Start = Instruction.LastIndexOf(leaseNot),
                        End = Instruction.LastIndexOf(leaseNot) + leaseNot.Length
                    }
                }
            };

            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // While refresh is blocked, the cards on screen are kept and only the base refresh
            // runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // The upload folder is set up before DocumentFolderId is read. A null id becomes 0.
            await _parameter.DraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = _parameter.DraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = _parameter.DraftState.DocumentFileCategoryId;

            var statsExpenses = _parameter.DraftState.GetDateRangeExpenses(ExpenseType.MRT_HOME_SEARCH_RETAINER_FEES_INTERNATIONAL);

            foreach (var stat in statsExpenses)
            {
                // Unlike the handler, this loop leaves EndHeader, IgnoreValidAmountRule and the
                // amount text as they were loaded.
                stat.StartHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");

                stat.DateRangeExpenseModel.ValidDateRange.StartTitle = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                stat.DateRangeExpenseModel.ValidDateRange.EndTitle = "";
                stat.ExpenseModel.AmountHeader = TextSource.GetText("MONTHLY_RENT_INTERNATIONAL");

                stat.ExpenseReceiptModel.AttachInvoiceMessage = string.Format(TextSource.GetText("ATTACH_LEASE_DESTINATION"), Environment.NewLine,
                    Environment.NewLine);
            }

            RefreshExpenses(statsExpenses);

            await base.OnRefresh();
        }

        protected override async Task UpdateDraft()
        {
            // Stores the expenses without a step.
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.MRT_HOME_SEARCH_RETAINER_FEES_INTERNATIONAL);
        }

        protected override async Task OnNext()
        {
            await base.OnNext();
            // Nothing is stored, saved or navigated when validation fails.
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.MRT_HOME_SEARCH_RETAINER_FEES_INTERNATIONAL, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally { IsBusy = false; }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Going back stores with PreviousStep and saves before navigating, without
                // validating.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.MRT_HOME_SEARCH_RETAINER_FEES_INTERNATIONAL, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally { IsBusy = false; }
        }
    }
}
