/*
 * Drives one claim-flow page that collects lease-liability expenses of type LEASEWRITEOFF_103. It
 * sets the labels and date fields on each expense card, and it prefills a newly added card's
 * address from the current move's principal residence. Refresh reads the expenses from the draft
 * state and prepares the upload folder. Next and back copy the first card's address into the
 * cached move profile, send the profile through the move profile service, store the expenses in
 * the draft with the target step, save the draft and then navigate. Country and province appear as
 * dictionary titles on the card and as ids on the profile, and the dictionary service converts
 * between them in both directions.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses
{
    public class LeaseLiabilityExpenseViewModel : BaseExpenseViewModel<REExpenseModel>
    {
        /// <summary>
        /// Only the expense-added handler assigns this field, and UpdateMoveProfile edits and sends
        /// this same instance. It therefore holds the most recent fetch, or null if no card has
        /// been added on this page.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;

        /// <summary>
        /// Resolved from the MvvmCross container on every access instead of being stored.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();


        public LeaseLiabilityExpenseViewModel()
        {
            // Subscribing in the constructor means cards added through the base class get their
            // labels and address prefill before the page is used.
            this.ExpenseAdded += LeaseLiabilityExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// The labels are set before the first await, so the card is configured even if the profile
        /// or dictionary calls fail. Those failures are swallowed by the catch below.
        /// </summary>
        private async void LeaseLiabilityExpenseViewModel_ExpenseAdded(object sender, REExpenseModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("TIYMRHCDCXCRMYGR");
            e.ExpenseModel.ShowExpenseLocation = false;
            e.ExpenseModel.ShowDateAndDateRangeField = true;
            e.ExpenseModel.ValidDateRange.UnlimitedEndDate = true;
            e.ReBaseExpenseModel.ExpenseCardTitle = this.TextSource.GetText("HOME_SALE_ORIGIN_DETAILS_TITLE");
            e.ReBaseExpenseModel.AddressTitle = this.TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE");
            e.ReBaseExpenseModel.AmountTitle = this.TextSource.GetText("MOVEPROFILE_MONTHRENT");
            e.ExpenseReceiptModel.AttachInvoiceMessage = string.Format(this.TextSource.GetText("ADDRESS_LETTER_TERMISSION"), Environment.NewLine, Environment.NewLine, Environment.NewLine, Environment.NewLine);
            try
            {
                IsBusy = true;
                if (AppSettings.CurrentMove != null)
                {
                    // The fetched profile is kept so a later UpdateMoveProfile can edit it and
                    // send it back.
                    var moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    _moveProfile = moveProfile;

                    var principalResidence = _moveProfile?.MoveDetails?.PrincipalResidence;
                    if (principalResidence != null)
                    {
                        e.ReBaseExpenseModel.PrincipalAddress = principalResidence.Address;
                        e.ReBaseExpenseModel.City = principalResidence.City;
                        e.ReBaseExpenseModel.PostalCode = principalResidence.PostalCode;
                        var countries = await _dictionaryService.Get("countries");
                        // Maps the residence's country id to its dictionary title. The card gets
                        // null when no entry matches.
                        e.ReBaseExpenseModel.Country = countries.FirstOrDefault(c => c.Id == principalResidence.CountryId)?.Title;
                        var provinces = await _dictionaryService.Get("provinces", principalResidence.CountryId);
                        // The province title is set only when a list comes back and contains the
                        // id. Otherwise the card keeps its current value.
                        if (provinces != null)
                        {
                            var provinceObject = provinces.FirstOrDefault(p => p.Id == principalResidence.ProvinceId);
                            if (provinceObject != null)
                            {
                                e.ReBaseExpenseModel.Province = provinceObject.Title;
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
                // The card stays usable without the prefilled address.
            }
            finally
            {
                // Cleared in finally so the busy indicator ends whether or not the prefill
                // succeeded.
                IsBusy = false;
            }

        }

        /// <summary>
        /// Label for the base class's start-date field on this page.
        /// </summary>
        public override string StartDateTitle => TextSource.GetText("ORIGIN_LEASE_START_DATE");

        public override string EndDateTitle => TextSource.GetText("ORIGIN_LEASE_END_DATE");


        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("TITLE_LEASE_LIABILITY");
            Instruction = TextSource.GetText("VJUMTNXFBQYUTQDU");

            // Bolds the last occurrence of the LEASE_LIABILITY_NOT text inside the instruction.
            // For example, with instruction "Do NOT add" and text "NOT", Start is 3 and End is 3 +
            // 3 = 6. If the text is absent, Start is -1 and End is its length minus one.
            PartialBoldInstruction = new PartialBoldModel
            {
                Text = Instruction,
                BoldSpans = new System.Collections.Generic.List<BoldSpan>
                {
                    new BoldSpan()
                    {
                        Start = Instruction.LastIndexOf(TextSource.GetText("LEASE_LIABILITY_NOT")),
                        End = Instruction.LastIndexOf(TextSource.GetText("LEASE_LIABILITY_NOT")) + TextSource.GetText("LEASE_LIABILITY_NOT").Length
                    }
                }
            };

            await base.OnLoad();



        }


        protected override async Task OnRefresh()
        {
            // While refresh is blocked, only the base refresh runs. Draft expenses are not
            // reloaded or relabelled.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }
            // Awaited before the folder and category ids are read from the draft state. A folder
            // id that is still null becomes 0.
            await _parameter.DraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = _parameter.DraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = _parameter.DraftState.DocumentFileCategoryId;
            var expenses = _parameter.DraftState.GetREExpenses(ExpenseType.LEASEWRITEOFF_103);



            // Cards loaded from the draft get the same field and label setup as the added-card
            // handler, but without the address prefill.
            foreach (var item in expenses)
            {
                item.ExpenseModel.ShowDateAndDateRangeField = true;
                item.ExpenseModel.ShowExpenseLocation = false;
                item.ExpenseModel.ValidDateRange.UnlimitedEndDate = true;
                item.ExpenseModel.DateHeader = TextSource.GetText("TIYMRHCDCXCRMYGR");
                item.ReBaseExpenseModel.ExpenseCardTitle = this.TextSource.GetText("HOME_SALE_ORIGIN_DETAILS_TITLE");
                item.ReBaseExpenseModel.AddressTitle = this.TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE");
                item.ReBaseExpenseModel.AmountTitle = this.TextSource.GetText("MOVEPROFILE_MONTHRENT");
                item.ExpenseReceiptModel.AttachInvoiceMessage = string.Format(this.TextSource.GetText("DYNAMIC_ATTACHED_TERMINATION_LETTER"), Environment.NewLine, Environment.NewLine, Environment.NewLine, Environment.NewLine);
            }
            RefreshExpenses(expenses);
            await base.OnRefresh();
        }

        /// <summary>
        /// Writes the profile before the expenses. No navigation step is passed here, unlike next
        /// and back.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            await UpdateMoveProfile();
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.LEASEWRITEOFF_103);
        }

        /// <summary>
        /// Reads only the first card's address and converts its titles back to ids. The country
        /// needs an exact title match. The province is trimmed before matching, so a card value "
        /// Alpha " matches the dictionary title "Alpha", but ProvinceOther stores the untrimmed
        /// text. If no country id is found, CountryId is left unchanged and the province is
        /// skipped.
        /// </summary>
        private async Task<bool> UpdateMoveProfile()
        {
            if (_moveProfile?.MoveDetails?.PrincipalResidence != null)
            {
                _moveProfile.MoveDetails.PrincipalResidence.Address = base.Expenses[0].ReBaseExpenseModel.PrincipalAddress;
                _moveProfile.MoveDetails.PrincipalResidence.City = base.Expenses[0].ReBaseExpenseModel.City;
                _moveProfile.MoveDetails.PrincipalResidence.PostalCode = base.Expenses[0].ReBaseExpenseModel.PostalCode;

                var countries = await _dictionaryService.Get("countries");

                if (countries != null)
                {
                    if (base.Expenses[0]?.ReBaseExpenseModel?.Country != null)
                    {
                        var countryId = countries.FirstOrDefault(c => c.Title == base.Expenses[0].ReBaseExpenseModel.Country)?.Id;
                        if (!string.IsNullOrEmpty(countryId))
                        {
                            _moveProfile.MoveDetails.PrincipalResidence.CountryId = countryId;
                            var provinces = await _dictionaryService.Get("provinces", countryId);
                            if (provinces != null)
                            {
                                if (base.Expenses[0]?.ReBaseExpenseModel?.Province != null)
                                {
                                    var provinceId = provinces.FirstOrDefault(p => p.Title == base.Expenses[0].ReBaseExpenseModel.Province.Trim())?.Id;
                                    if (!string.IsNullOrEmpty(provinceId))
                                    {
                                        _moveProfile.MoveDetails.PrincipalResidence.ProvinceId = provinceId;
                                        _moveProfile.MoveDetails.PrincipalResidence.ProvinceOther = base.Expenses[0].ReBaseExpenseModel.Province;
                                    }
                                }
                            }
                        }
                    }
                }

            }



            // This runs whether or not the residence block above ran. The method's result is the
            // base class's ServiceSucceeded flag after the call.
            await LaunchServAction(() =>
            {
                return _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile);
            }, false);

            return ServiceSucceeded;


        }

        /// <summary>
        /// The base OnNext decides IsValid, and invalid input stops the page here before anything
        /// is saved. The steps then run in order: update the profile, store the expenses with the
        /// next step, save the draft, and navigate.
        /// </summary>
        protected override async Task OnNext()
        {
            await base.OnNext();
            if (!IsValid)
            {
                return;
            }
            try
            {
                IsBusy = true;
                await UpdateMoveProfile();
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.LEASEWRITEOFF_103, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                // Reset even when a step throws, so the page does not stay busy.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Going back skips validation but saves the same data as next, tagged with the previous
        /// step, so edits are kept when the user returns.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                await UpdateMoveProfile();
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.LEASEWRITEOFF_103, _pageNodeManager.PreviousStep);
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
