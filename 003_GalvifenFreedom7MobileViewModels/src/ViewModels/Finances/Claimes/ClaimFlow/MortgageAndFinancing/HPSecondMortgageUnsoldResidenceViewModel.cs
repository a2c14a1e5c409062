/*
 * Backs the claim-flow page for one second-mortgage-on-unsold-residence expense in an HP draft,
 * including the destination address it refers to. On refresh it loads the move profile once and,
 * when there is a current move, prepares the draft's upload folder. It then rebuilds the expense
 * from the draft, labels its amount, address fields and receipt prompt, and fills the first
 * expense's address from the profile's destination property. On Next the validated expense is
 * written into the draft, the edited address is copied back into the cached profile and sent to
 * the move profile service, and only then is the draft saved and navigation continued. Back saves
 * the draft without touching the profile.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing
{
    public class HPSecondMortgageUnsoldResidenceViewModel : BaseExpenseViewModel<HPSecondMortgageUnsoldResidenceExpenseDetailsModel>
    {
        /// <summary>
        /// This caches the move profile between refreshes; UpdateMoveProfile changes the same
        /// instance and sends it back.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile;
        public virtual string AmountTitle => TextSource.GetText("CLAIMS_AMOUNTTAXTITLE");
        public override string StartDateTitle => TextSource.GetText("CLAIMS_DATEOFSERVICE");
        public virtual string DestinationAddressTitle => TextSource.GetText("MOVEPROFILE_DESTADDRESS");
        public virtual string CountryTitle => TextSource.GetText("SUPPLIER_COUNTRY");
        public virtual string ProvinceStateTitle => TextSource.GetText("_MOBILE_PROVINCESTATE");
        public virtual string CityTitle => TextSource.GetText("SUPPLIER_CITY");
        public virtual string PostalZipCodeTitle => TextSource.GetText("LABEL_POSTAL_ZIPCOE");

        /// <summary>
        /// Both services are resolved from the MvvmCross container on every access instead of being
        /// stored.
        /// </summary>
        protected IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;
        protected IDictionaryService _dictionaryService
            => Mvx.IoCProvider.Resolve<IDictionaryService>();

        public HPSecondMortgageUnsoldResidenceViewModel() : base()
        {
            CanAddMoreExpenses = false;
            ExpenseAdded += ViewModel_ExpenseAdded;
        }

        private void ViewModel_ExpenseAdded(object sender, HPSecondMortgageUnsoldResidenceExpenseDetailsModel newExpense)
        {
            var secondMortgageResidence = newExpense.ExpenseModel as HPSecondMortgageUnsoldResidenceExpenseModel;
            secondMortgageResidence!.ValidAmount.Label = AmountTitle;
            secondMortgageResidence.LocationOfDestinationAddress.DestinationAddressTitle = DestinationAddressTitle;
            secondMortgageResidence.LocationOfDestinationAddress.CountryTitle = CountryTitle;
            secondMortgageResidence.LocationOfDestinationAddress.ProvinceStateTitle = ProvinceStateTitle;
            secondMortgageResidence.LocationOfDestinationAddress.CityTitle = CityTitle;
            secondMortgageResidence.LocationOfDestinationAddress.PostalZipCodeTitle = PostalZipCodeTitle;

            newExpense.ExpenseReceiptModel!.AttachInvoiceMessage = TextSource.GetText("SECOND_MORTGAGE_UNSOLD_RESIDENCE_RECEIPTS");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("MORTGAGE_FINANCING_SECOND_UNSOLD_RESIDENCE_TITLE");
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

            //Get move profile
            if (AppSettings.CurrentMove != null)
            {
                // The profile is fetched only on the first refresh with a current move, and later
                // refreshes reuse the cached copy.
                if (_moveProfile == null)
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

                //HP
                await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                // Unlike the refresh above it, the upload settings here are only applied when a
                // current move exists.
                ShowDocumentsRepo = true;
                ShowReceiptsRepo = true;
                RedirectUploadToDocumentRepo = false;
                UploadDocumentToFolderId = HPDraftState.DocumentFolderId ?? 0;
                UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;
            }

            // The dictionary service is passed so the draft can resolve lookup data while it
            // rebuilds the expenses.
            var expenses = HPDraftState?.GetHPSecondMortgageUnsoldResidenceExpenses(_dictionaryService);
            foreach (var expense in expenses)
            {
                var medicalExpense = expense.ExpenseModel as HPSecondMortgageUnsoldResidenceExpenseModel;

                medicalExpense!.ValidAmount.Label = AmountTitle;
                medicalExpense.LocationOfDestinationAddress.DestinationAddressTitle = DestinationAddressTitle;
                medicalExpense.LocationOfDestinationAddress.CountryTitle = CountryTitle;
                medicalExpense.LocationOfDestinationAddress.ProvinceStateTitle = ProvinceStateTitle;
                medicalExpense.LocationOfDestinationAddress.CityTitle = CityTitle;
                medicalExpense.LocationOfDestinationAddress.PostalZipCodeTitle = PostalZipCodeTitle;

                expense.ExpenseReceiptModel!.AttachInvoiceMessage = TextSource.GetText("SECOND_MORTGAGE_UNSOLD_RESIDENCE_RECEIPTS");
            }

            //Refresh the list of all expenses
            RefreshExpenses(expenses);

            // This runs after RefreshExpenses so it fills the item now in the list, and First
            // requires that list to hold at least one expense or it throws.
            await InitLocationOfDestinationAddress(this.Expenses.First());

            await base.OnRefresh();
        }

        private async Task InitLocationOfDestinationAddress(HPSecondMortgageUnsoldResidenceExpenseDetailsModel expense)
        {
            // Move profile
            var moveProfileAddress = _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress;
            // The address model is changed in place, so these edits show up directly on the listed
            // expense.
            var locationOfDestinationAddress = expense.HPSecondMortgageUnsoldResidenceExpenseModel.LocationOfDestinationAddress;

            // Only the destination part of the shared address control is editable on this page.
            locationOfDestinationAddress.OriginEnabled = false;
            locationOfDestinationAddress.DestinationEnabled = true;
            locationOfDestinationAddress.MoveTypeEnabled = false;

            //Update locationOfDestinationAddress address from move profile
            locationOfDestinationAddress.PrincipalAddress = moveProfileAddress?.Address ?? "";

            // When the profile has no address, PrincipalAddress becomes an empty string while City
            // and PostalCode stay null.
            locationOfDestinationAddress.City = moveProfileAddress?.City;
            locationOfDestinationAddress.PostalCode = moveProfileAddress?.PostalCode;

            // Country and province selection is left to the draft state, which gets the profile's
            // ids (null when absent) together with the dictionary service and ProvinceCanadaId.
            await HPDraftState.SetupLocationOfDestination(
                locationOfDestinationAddress,
                _dictionaryService,
                moveProfileAddress?.CountryId,
                moveProfileAddress?.ProvinceId,
                ProvinceCanadaId);
        }
        protected override async Task UpdateDraft()
        {
            // This stores the expenses without a step argument, so the draft's position in the
            // flow stays unchanged.
            HPDraftState?.UpdateHPSecondMortgageUnsoldResidenceExpenses(Expenses);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                // Validation happens in the base step, and an invalid page leaves the draft, the
                // profile and the navigation as they are.
                await base.OnNext();

                if (!IsValid)
                    return;

                HPDraftState?.UpdateHPSecondMortgageUnsoldResidenceExpenses(Expenses, _pageNodeManager.NextStep);

                // The profile is updated before SaveDraft, and its boolean result is not checked,
                // so the draft is saved and the page moves on either way.
                await UpdateMoveProfile(this.Expenses.FirstOrDefault());
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, onDoubleTap: true);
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

                // Back skips validation and the profile update, and stores the expenses with
                // PreviousStep before saving.
                HPDraftState?.UpdateHPSecondMortgageUnsoldResidenceExpenses(Expenses, _pageNodeManager.PreviousStep);
                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// This copies the edited destination address into the cached profile and returns
        /// ServiceSucceeded from the service call.
        /// </summary>
        private async Task<bool> UpdateMoveProfile(HPSecondMortgageUnsoldResidenceExpenseDetailsModel newExpense)
        {
            var destinationPropertyInfo = _moveProfile?.MoveDetails?.DestinationPropertyInfo;
            if (destinationPropertyInfo != null)
            {
                var locationOfDestination = newExpense.HPSecondMortgageUnsoldResidenceExpenseModel.LocationOfDestinationAddress;
                // Each address field is overwritten, so cleared input also clears the profile
                // value.
                destinationPropertyInfo.PropertyAddress.Address = locationOfDestination.PrincipalAddress;
                destinationPropertyInfo.PropertyAddress.City = locationOfDestination.City;
                destinationPropertyInfo.PropertyAddress.PostalCode = locationOfDestination.PostalCode;
                // ProvinceOther and ProvinceId both get the selected province's id, and both
                // become null when no province is selected.
                destinationPropertyInfo.PropertyAddress.ProvinceOther = locationOfDestination.SelectedProvince?.Id;
                destinationPropertyInfo.PropertyAddress.ProvinceId = locationOfDestination.SelectedProvince?.Id;
                destinationPropertyInfo.PropertyAddress.CountryId = locationOfDestination.SelectedCountry?.Id;
            }

            // The service call runs even when the profile has no destination property info,
            // sending the cached profile unchanged.
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, this._moveProfile), false);

            return ServiceSucceeded;
        }

    }
}
