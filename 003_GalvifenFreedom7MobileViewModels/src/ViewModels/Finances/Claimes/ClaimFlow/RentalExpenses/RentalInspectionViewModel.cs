/*
 * Runs the claim page for rental inspection expenses (type MRT_RENTAL_INSPECTION) using
 * address-style expense cards. The supplier address is edited through PrincipalAddress and kept in
 * Location. The ExpenseAdded handler and OnRefresh copy Location into PrincipalAddress and set the
 * other address parts to a single space. OnNext and OnBack copy PrincipalAddress back into
 * Location before storing the expenses in the draft state and saving. Next and Back pass NextStep
 * and PreviousStep respectively.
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
    public class RentalInspectionViewModel : BaseExpenseViewModel<REExpenseModel>
    {
        public RentalInspectionViewModel()
        {
            // Every card the base class adds passes through the handler below.
            ExpenseAdded += RentalInspectionViewModel_ExpenseAdded;
        }

        /// <summary>
        /// Has no awaits, so it runs fully before the raiser continues. Location is copied into
        /// PrincipalAddress so the visible address field starts from the stored value.
        /// </summary>
        private async void RentalInspectionViewModel_ExpenseAdded(object sender, REExpenseModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
            e.ExpenseModel.ShowExpenseLocation = false;
            e.ExpenseModel.ShowDateAndDateRangeField = false;

            e.ReBaseExpenseModel.PrincipalAddress = e.ReBaseExpenseModel.Location;
            // A single space is a non-empty string, so string.IsNullOrEmpty is false for these
            // fields while they show no visible text.
            e.ReBaseExpenseModel.City = " ";
            e.ReBaseExpenseModel.PostalCode = " ";
            e.ReBaseExpenseModel.Country = " ";
            e.ReBaseExpenseModel.Province = " ";
            e.ReBaseExpenseModel.ShowLoadPackCleanDates = false;
            e.ReBaseExpenseModel.AddressTitle = TextSource.GetText("SUPPLIER_ADDRESS"); ;

            // This text takes two newline placeholders, while the rent-advance text takes three.
            e.ExpenseReceiptModel.AttachInvoiceMessage = string.Format(TextSource.GetText("ATTACHED_INVOICE_MESSAGE"), Environment.NewLine, Environment.NewLine);
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_RENTAL_INSPECTOIN"); 
            Instruction = TextSource.GetText("VJUMTNXFBQYUTQDU");
            var leaseNot = TextSource.GetText("LEASE_LIABILITY_NOT");
            PartialBoldInstruction = new PartialBoldModel
            {
                Text = Instruction,
                BoldSpans = new List<Models.BoldSpan>()
                {
                    new Models.BoldSpan()
                    {
                        // The same bold-span rule as the other rental pages: from the last place
                        // the LEASE_LIABILITY_NOT text appears to the end of it, or starting at -1
                        // if it is absent.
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

            // The upload folder is set up before its id is read. A null id becomes 0.
            await _parameter.DraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = _parameter.DraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = _parameter.DraftState.DocumentFileCategoryId;

            var statsExpenses = _parameter.DraftState.GetREExpenses(ExpenseType.MRT_RENTAL_INSPECTION);

            // Cards loaded from the draft get the same mapping as new cards, and Description is
            // also set to a single space.
            foreach (var stat in statsExpenses)
            {
                stat.ExpenseModel.DateHeader = TextSource.GetText("CLAIMS_DATEOFSERVICETITLE");
                stat.ExpenseModel.ShowExpenseLocation = false;
                stat.ExpenseModel.ShowDateAndDateRangeField = false;
                stat.ReBaseExpenseModel.ShowLoadPackCleanDates = false;
                stat.ReBaseExpenseModel.PrincipalAddress = stat.ReBaseExpenseModel.Location;
                stat.ReBaseExpenseModel.City = " ";
                stat.ReBaseExpenseModel.PostalCode = " ";
                stat.ReBaseExpenseModel.Country = " ";
                stat.ReBaseExpenseModel.Province = " ";
                stat.ReBaseExpenseModel.Description = " ";
                stat.ReBaseExpenseModel.AddressTitle = TextSource.GetText("SUPPLIER_ADDRESS"); ;
                stat.ExpenseReceiptModel.AttachInvoiceMessage = string.Format(TextSource.GetText("ATTACHED_INVOICE_MESSAGE"), Environment.NewLine, Environment.NewLine);
            }

            RefreshExpenses(statsExpenses);

            await base.OnRefresh();
        }

        /// <summary>
        /// Stores the expenses without a step and without copying PrincipalAddress back to
        /// Location.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.MRT_RENTAL_INSPECTION);
        }

        protected override async Task OnNext()
        {
            // Copies the address back before the base OnNext runs, so validation and the draft see
            // the same Location value.
            foreach (var expense in Expenses)
            {
                expense.ReBaseExpenseModel.Location = expense.ReBaseExpenseModel.PrincipalAddress;
                expense.ReBaseExpenseModel.Description = " ";
            }

            await base.OnNext();
            // Nothing is stored or saved when validation fails.
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.MRT_RENTAL_INSPECTION, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            catch(Exception ex)
            {
                // Exceptions from storing, saving or navigation are written to the console and not
                // rethrown. IsBusy is still reset in the finally block.
                System.Console.WriteLine(ex.Message);
            }
            finally { IsBusy = false; }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Going back also copies the address to Location, as OnNext does, before saving.
                foreach (var expense in Expenses)
                {
                    expense.ReBaseExpenseModel.Location = expense.ReBaseExpenseModel.PrincipalAddress;
                }
                // Going back does not validate or blank Description. It saves with PreviousStep.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.MRT_RENTAL_INSPECTION, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally { IsBusy = false; }
        }
    }
}
