/*
 * Runs the claim page for rent-in-advance expenses (type MRT_RENT_IN_ADVANCE_INTERNATIONAL) on top
 * of BaseExpenseViewModel. When a card is added, the handler sets its labels and fills in the
 * destination address from the current move's profile, turning the stored country and province ids
 * into titles through the dictionary service. A refresh reloads this type's expenses from the
 * draft state and sets their labels again. Next, Back and UpdateDraft first write the first card's
 * address back into the cached profile and send it, then store the expenses in the draft. The
 * cached _moveProfile is the state these steps share, and only the ExpenseAdded handler sets it.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses
{
    public class RentAdvanceExpenseViewModel : BaseExpenseViewModel<REExpenseModel>
    {
        /// <summary>
        /// Resolved from the IoC container on every access instead of being held in a field.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        /// <summary>
        /// Stays null until the ExpenseAdded handler loads it, so UpdateMoveProfile skips copying
        /// the address if no card was added in this instance.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;

        public RentAdvanceExpenseViewModel()
        {
            // Subscribed in the constructor so that every card added through the base class gets
            // labels and a prefilled address.
            ExpenseAdded += RentAdvanceExpenseViewModel_ExpenseAdded;
        }

        /// <summary>
        /// The label assignments run before the first await, so a new card has its labels even if
        /// the profile lookup below fails. Each of the three newline arguments fills one
        /// placeholder in the attach-invoice text.
        /// </summary>
        private async void RentAdvanceExpenseViewModel_ExpenseAdded(object sender, REExpenseModel e)
        {
            e.ExpenseModel.DateHeader = TextSource.GetText("TITLE_DEST_LEASE_START_DATE");
            e.ExpenseModel.ShowExpenseLocation = false;
            e.ExpenseModel.ShowDateAndDateRangeField = false;
            e.ReBaseExpenseModel.ExpenseCardTitle = TextSource.GetText("HOME_PURCHASE_GENERALINFO_DESTINATION_DETAILS");
            e.ReBaseExpenseModel.AddressTitle = TextSource.GetText("MOVEPROFILE_DESTADDRESS");
            e.ReBaseExpenseModel.AmountTitle = TextSource.GetText("MOVEPROFILE_MONTHRENT");
            e.ExpenseReceiptModel.AttachInvoiceMessage = string.Format(TextSource.GetText("PLEASE_FIND_ATTACHED_LEASE_PURCHASE"), Environment.NewLine, Environment.NewLine, Environment.NewLine);

            try
            {
                // IsBusy covers the network lookups, and the finally block clears it whether or
                // not they throw.
                IsBusy = true;

                // With no current move there is no move id, so the card keeps an empty address.
                if (AppSettings.CurrentMove != null)
                {
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

                    // If any level of this chain is null, propertyAddress is null and the whole
                    // prefill is skipped.
                    var propertyAddress = _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress;

                    if (propertyAddress != null)
                    {
                        e.ReBaseExpenseModel.PrincipalAddress = propertyAddress.Address;
                        e.ReBaseExpenseModel.City = propertyAddress.City;
                        e.ReBaseExpenseModel.PostalCode = propertyAddress.PostalCode;

                        // The card holds the country as a display title. An id with no match in
                        // the list leaves Country null.
                        var countries = await _dictionaryService.Get("countries");
                        e.ReBaseExpenseModel.Country = countries.FirstOrDefault(c => c.Id == propertyAddress.CountryId)?.Title;

                        // The province list is fetched for the address's own country id. If no
                        // entry matches ProvinceId, Province keeps its earlier value.
                        var procinces = await _dictionaryService.Get("provinces", propertyAddress.CountryId);
                        if (procinces != null)
                        {
                            var province = procinces.FirstOrDefault(p => p.Id == propertyAddress.ProvinceId);
                            if (province != null)
                                e.ReBaseExpenseModel.Province = province.Title;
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
                IsBusy = false;
            }
        }

        /// <summary>
        /// Only a start date is used, so EndDateTitle is empty.
        /// </summary>
        public override string StartDateTitle => TextSource.GetText("TITLE_DEST_LEASE_START_DATE");

        public override string EndDateTitle => "";

        protected override async Task OnLoad()
        {
            // The instruction's bold span runs from the last place the LEASE_LIABILITY_NOT text
            // appears to the end of that text. For example, a 10-character phrase found at index
            // 40 gives Start 40 and End 50. If the phrase is absent, LastIndexOf returns -1 and
            // the span starts at -1.
            Title = TextSource.GetText("TITLE_RENT_IN_ADVANCE");
            Instruction = TextSource.GetText("VJUMTNXFBQYUTQDU");
            var leaseNot = TextSource.GetText("LEASE_LIABILITY_NOT");
            PartialBoldInstruction = new PartialBoldModel
            {
                Text = Instruction,
                BoldSpans = new List<Models.BoldSpan>()
                {
                    new Models.BoldSpan()
                    {
                        Start = Instruction.LastIndexOf(leaseNot),
                        End = Instruction.LastIndexOf(leaseNot) + leaseNot.Length
                    }
                }
            };

            // Title and instruction are set before the base load runs.
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // While refresh is blocked, only the base refresh runs, and the cards on screen are
            // not reloaded from the draft.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // The upload folder must be set up before DocumentFolderId is read. A null folder id
            // becomes 0.
            await _parameter.DraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = true;
            RedirectUploadToDocumentRepo = false;
            UploadDocumentToFolderId = _parameter.DraftState.DocumentFolderId ?? 0;
            UploadDocumentAsFileCategoryId = _parameter.DraftState.DocumentFileCategoryId;

            // Only this expense type is pulled from the shared draft state.
            var statsExpenses = _parameter.DraftState.GetREExpenses(Galvifen.Freedom7.Web.Finance1Models.ExpenseType.MRT_RENT_IN_ADVANCE_INTERNATIONAL);

            // Cards rebuilt from the draft get the same layout flags and labels that the handler
            // gives new cards, except that the address and amount titles come from the PRA_ keys
            // here.
            foreach (var stat in statsExpenses)
            {
                stat.ExpenseModel.ShowDateAndDateRangeField = false;
                stat.ExpenseModel.ShowExpenseLocation = false;

                stat.ExpenseModel.DateHeader = TextSource.GetText("TITLE_DEST_LEASE_START_DATE");
                stat.ReBaseExpenseModel.ExpenseCardTitle = TextSource.GetText("HOME_PURCHASE_GENERALINFO_DESTINATION_DETAILS");
                stat.ReBaseExpenseModel.AddressTitle = TextSource.GetText("PRA_DESTADDRESS");
                stat.ReBaseExpenseModel.AmountTitle = TextSource.GetText("PRA_MONTHRENT");
                stat.ExpenseReceiptModel.AttachInvoiceMessage = string.Format(TextSource.GetText("PLEASE_FIND_ATTACHED_LEASE_PURCHASE"), Environment.NewLine,
                    Environment.NewLine, Environment.NewLine);
            }

            // Shows the rebuilt list before the base refresh runs.
            RefreshExpenses(statsExpenses);

            await base.OnRefresh();
        }

        /// <summary>
        /// Sends the profile update first, then stores the expenses. No step is passed to
        /// UpdateExpenses here, unlike in OnNext and OnBack.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            await UpdateMoveProfile();
            _parameter.DraftState.UpdateExpenses(Expenses, Galvifen.Freedom7.Web.Finance1Models.ExpenseType.MRT_RENT_IN_ADVANCE_INTERNATIONAL);
        }

        /// <summary>
        /// Copies the first card's address, city and postal code into the cached profile. It turns
        /// the country title back into an id through the dictionary, and the province title only
        /// once the country has matched. The update is then sent through LaunchServAction even if
        /// nothing was copied, and ServiceSucceeded is returned. The callers shown here ignore that
        /// result.
        /// </summary>
        private async Task<bool> UpdateMoveProfile()
        {
            var moveDetails = _moveProfile?.MoveDetails;
            if (moveDetails?.DestinationPropertyInfo?.PropertyAddress != null)
            {
                // Only Expenses[0] supplies the address, since the profile holds a single
                // destination address.
                _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.Address = Expenses[0].ReBaseExpenseModel.PrincipalAddress;
                _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.City = Expenses[0].ReBaseExpenseModel.City;
                _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.PostalCode = Expenses[0].ReBaseExpenseModel.PostalCode;

                var countries = await _dictionaryService.Get("countries");
                if (countries != null)
                {
                    if (Expenses[0]?.ReBaseExpenseModel?.Country != null)
                    {
                        var countryId = countries.FirstOrDefault(c => c.Title == Expenses[0].ReBaseExpenseModel.Country)?.Id;
                        // A country title with no match leaves both CountryId and the province
                        // fields unchanged.
                        if (!string.IsNullOrEmpty(countryId))
                        {
                            _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.CountryId = countryId;
                            var provinces = await _dictionaryService.Get("provinces", countryId);
                            if (provinces != null)
                            {
                                if (Expenses[0]?.ReBaseExpenseModel?.Province != null)
                                {
                                    // The title is trimmed only for the match. ProvinceOther
                                    // stores it as the user typed it.
                                    var provinceId = provinces.FirstOrDefault(p => p.Title == Expenses[0].ReBaseExpenseModel.Province.Trim())?.Id;
                                    if (!string.IsNullOrEmpty(provinceId))
                                    {
                                        _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.ProvinceId = provinceId;
                                        _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.ProvinceOther = Expenses[0].ReBaseExpenseModel.Province;

                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Runs whether or not the address was copied, sending the profile as it is cached.
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile));
            return ServiceSucceeded;
        }

        protected override async Task OnNext()
        {
            // IsValid is read after the base OnNext runs. When it is false, nothing is sent, saved
            // or navigated.
            await base.OnNext();
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;

                // The order is: update the profile, store the expenses with NextStep, save the
                // draft, then navigate. Exceptions still propagate after IsBusy is reset.
                await UpdateMoveProfile();

                _parameter.DraftState.UpdateExpenses(Expenses, Galvifen.Freedom7.Web.Finance1Models.ExpenseType.MRT_RENT_IN_ADVANCE_INTERNATIONAL, _pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally { IsBusy = false; }
        }

        /// <summary>
        /// Going back skips validation and stores the expenses with PreviousStep before navigating.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                await UpdateMoveProfile();
                _parameter.DraftState.UpdateExpenses(Expenses, Galvifen.Freedom7.Web.Finance1Models.ExpenseType.MRT_RENT_IN_ADVANCE_INTERNATIONAL, _pageNodeManager.PreviousStep);
                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally { IsBusy = false; }
        }
    }
}
