/*
 * Drives the overview page of a claim flow that offers only foreign-cost choices. OnLoad hides the
 * transport, travel, lodging and meal sections and fills four multi-select groups with localized
 * labels, each tied to an enum value. OnRefresh copies the draft's saved overview flags onto those
 * buttons, and CreateOverviewDataModel reads the buttons back into a fresh OverviewDataModel.
 * GetPageSteps turns that model into the ordered claim pages to visit, asking the draft state for
 * one step per selected option. OnLoad must run before the other overrides, because they all use
 * the groups it creates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class FCOverviewViewModel : OverviewViewModel
    {
        public FCOverviewViewModel()
        {
            // The submit page type is stored in the inherited property during construction, so it
            // is already set before any load or refresh runs.
            SubmitClaimViewModelType = typeof(FCSubmitClaimViewModel);
        }

        protected override async Task OnLoad()
        {
            // Null-conditional access leaves the title null instead of throwing when there is no
            // parameter or draft state.
            Title = _parameter?.DraftState?.LongName;
            Instruction = TextSource.GetText("MORTGAGE_FINANCING_SUBTITLE");

            // Of the five section flags, only the foreign-costs one is shown, so this flow
            // presents just the four groups built below.
            ShowTransportationModes = false;
            ShowTravelModes = false;
            ShowLodging = false;
            ShowMeals = false;
            ShowForeignCostsExpenses = true;

            // Each group is recreated on every load with IsMultiSelect set, so any number of its
            // options can be ticked at once. Earlier selections are discarded here and restored by
            // OnRefresh.
            TravelDocs = new RadioGroup<TransportDocuments> {IsMultiSelect = true};
            ForexFees = new RadioGroup<ForeignExchangeFees> {IsMultiSelect = true};
            Others = new RadioGroup<ForeignCostsOthers> {IsMultiSelect = true};
            Medical = new RadioGroup<Medical> {IsMultiSelect = true};

            // The enum value added with each label is the key that OnRefresh and
            // CreateOverviewDataModel match on. Every value used there must be added here, or
            // First throws. A duplicate would make First pick only the earlier button.
            TravelDocs.Add(TextSource.GetText("TITLE_PASSPORT_PHOTO"), TransportDocuments.PassportPhoto);
            TravelDocs.Add(TextSource.GetText("TITLE_US_FEDERAL"), TransportDocuments.USFederalImmigrationDocument);
            TravelDocs.Add(TextSource.GetText("TITLE_VISA_EXPENSE"), TransportDocuments.VisaExpense);
            TravelDocs.Add(TextSource.GetText("TITLE_TRAVEL_EXPENSES"), TransportDocuments.TravelExpenseForObtainingVisa);
            ForexFees.Add(TextSource.GetText("TITLE_CURRENCY_EXCHANGE_FEE"), ForeignExchangeFees.CurrencyExchangeFees);
            ForexFees.Add(TextSource.GetText("TITLE_LOSS_EXCHANGE"), ForeignExchangeFees.LossOnExchange);
            Others.Add(TextSource.GetText("LETTER_OF_COMPLAIENCE"), ForeignCostsOthers.LetterOfCompliance);
            // Inside this class the name Medical resolves to the group property, so the enum is
            // reached through the Overview namespace.
            Medical.Add(TextSource.GetText("TITLE_MEDICAL_EXAM"), Overview.Medical.MedicalExam);
            // The newline is substituted into the localized format string, which lets this label
            // wrap at a fixed point.
            Medical.Add(string.Format(TextSource.GetText("DYN_TRANSFER_MED"), System.Environment.NewLine), Overview.Medical.TransferMedicalFiles);
        }

        protected override async Task OnRefresh()
        {
            try
            {
                // IsBusy stays raised while the flags are copied and is cleared in the finally
                // block, even if a lookup throws.
                IsBusy = true;

                // The draft's stored overview flags drive the screen. Each flag is written onto
                // the button whose Data matches, so a true IsVisaExpenseSelected ticks the
                // VisaExpense button.
                var data = _parameter.DraftState.GetOverviewData();

                TravelDocs.Buttons.First(x => x.Data == TransportDocuments.PassportPhoto).IsSelected = data.IsPassportPhotoSelected;
                TravelDocs.Buttons.First(x => x.Data == TransportDocuments.USFederalImmigrationDocument).IsSelected = data.IsUSFederalImmigrationDocumentSelected;
                TravelDocs.Buttons.First(x => x.Data == TransportDocuments.VisaExpense).IsSelected = data.IsVisaExpenseSelected;
                TravelDocs.Buttons.First(x => x.Data == TransportDocuments.TravelExpenseForObtainingVisa).IsSelected = data.IsTravelExpenseForObtainingVisaSelected;
                ForexFees.Buttons.First(x => x.Data == ForeignExchangeFees.CurrencyExchangeFees).IsSelected = data.IsCurrencyExchangeFeesSelected;
                ForexFees.Buttons.First(x => x.Data == ForeignExchangeFees.LossOnExchange).IsSelected = data.IsLossOnExchangeSelected;
                Others.Buttons.First(x => x.Data == ForeignCostsOthers.LetterOfCompliance).IsSelected = data.IsLetterOfComplianceSelected; 
                Medical.Buttons.First(x => x.Data == Overview.Medical.MedicalExam).IsSelected = data.IsMedicalExamSelected;
                Medical.Buttons.First(x => x.Data == Overview.Medical.TransferMedicalFiles).IsSelected = data.IsTransferMedicalFilesSelected;

                // Validity is recomputed only after all selections are restored, from the
                // inherited RequiredForeignCostsSelectionsMade value.
                IsValid = RequiredForeignCostsSelectionsMade;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Mirrors OnRefresh. Each flag is true only if the matching button is currently selected,
        /// so an unselected option yields false.
        /// </summary>
        protected override OverviewDataModel CreateOverviewDataModel()
        {
            var overviewDataModel = new OverviewDataModel();

            // Where is lazy, so each Any below filters the buttons again and sees the selections
            // as they are at that moment.
            var travelDocs = TravelDocs.Buttons.Where(x => x.IsSelected);
            overviewDataModel.IsPassportPhotoSelected = travelDocs.Any(x => x.Data == TransportDocuments.PassportPhoto);
            overviewDataModel.IsUSFederalImmigrationDocumentSelected = travelDocs.Any(x => x.Data == TransportDocuments.USFederalImmigrationDocument);
            overviewDataModel.IsVisaExpenseSelected = travelDocs.Any(x => x.Data == TransportDocuments.VisaExpense);
            overviewDataModel.IsTravelExpenseForObtainingVisaSelected = travelDocs.Any(x => x.Data == TransportDocuments.TravelExpenseForObtainingVisa);
            
            var forexFeeSelections = ForexFees.Buttons.Where(x => x.IsSelected);
            overviewDataModel.IsCurrencyExchangeFeesSelected = forexFeeSelections.Any(x => x.Data == ForeignExchangeFees.CurrencyExchangeFees);
            overviewDataModel.IsLossOnExchangeSelected = forexFeeSelections.Any(x => x.Data == ForeignExchangeFees.LossOnExchange);

            var otherSelections = Others.Buttons.Where(x => x.IsSelected);
            overviewDataModel.IsLetterOfComplianceSelected = otherSelections.Any(x => x.Data == ForeignCostsOthers.LetterOfCompliance);

            var medicalSelections = Medical.Buttons.Where(x => x.IsSelected);
            overviewDataModel.IsMedicalExamSelected = medicalSelections.Any(x => x.Data == Overview.Medical.MedicalExam);
            overviewDataModel.IsTransferMedicalFilesSelected = medicalSelections.Any(x => x.Data == Overview.Medical.TransferMedicalFiles);

            return overviewDataModel;
        }

        /// <summary>
        /// Steps come in a fixed order: travel documents, foreign exchange, medical, then others,
        /// so medical pages precede the letter of compliance even though Others is built first in
        /// OnLoad. For example, selecting PassportPhoto, LossOnExchange and LetterOfCompliance
        /// gives PassportPhotoViewModel, LossOnExchangeViewModel, LetterOfComplianceViewModel.
        /// Selecting nothing gives an empty list.
        /// </summary>
        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            var steps = new List<ClaimStep>();

            AddStepsForTravelDocs(overviewDataModel, steps);
            AddStepsForForexFees(overviewDataModel, steps);
            AddStepsForMedical(overviewDataModel, steps);
            AddStepsForOthers(overviewDataModel, steps);

            return steps;
        }

        /// <summary>
        /// Adds up to four steps in the order passport photo, immigration document, visa expense,
        /// visa travel expense. Each selected flag adds the draft state's step for that page type.
        /// </summary>
        private void AddStepsForTravelDocs(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsPassportPhotoSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TravelDocuments.PassportPhotoViewModel)));
            }

            if (overviewDataModel.IsUSFederalImmigrationDocumentSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TravelDocuments.USFederalImmigrationViewModel)));
            }

            if (overviewDataModel.IsVisaExpenseSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TravelDocuments.VisaExpenseViewModel)));
            }

            if (overviewDataModel.IsTravelExpenseForObtainingVisaSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TravelDocuments.VisaTravelExpenseViewModel)));
            }
        }

        /// <summary>
        /// When both are selected, the currency exchange fees page comes before the loss on
        /// exchange page.
        /// </summary>
        private void AddStepsForForexFees(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsCurrencyExchangeFeesSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(ForeignExchange.CurrencyExchangeViewModel)));
            }

            if (overviewDataModel.IsLossOnExchangeSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(ForeignExchange.LossOnExchangeViewModel)));
            }
        }

        /// <summary>
        /// Adds at most one step, for the letter of compliance page.
        /// </summary>
        private void AddStepsForOthers(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsLetterOfComplianceSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(LetterOfCompliance.LetterOfComplianceViewModel)));
            }
        }

        /// <summary>
        /// When both are chosen, the medical exam page comes before the medical file transfer page.
        /// </summary>
        private void AddStepsForMedical(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsMedicalExamSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(MedicalExpenses.MedicalExamViewModel)));
            }
            if (overviewDataModel.IsTransferMedicalFilesSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(MedicalExpenses.TransferMedicalExpenseViewModel)));
            }
        }
    }
}
