/*
 * Defines the foreign-cost claim draft on top of TravelDraftState. It fixes the category
 * identifiers and holds an ordered list pairing each step's view model type with its ClaimStep. It
 * also translates between the overview screen's checkbox model and the nested expense flags under
 * UserFlowState.details. The constructor stamps the draft with its flow and category ids and the
 * starting step. UpdateOverview writes selections into details, creating missing sections first,
 * and GetOverviewData reads the same per-item flags back; eligibility and the formatted address
 * read the destination address from those details.
 */
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Collections.Generic;
using System.Linq;
using ClaimTypeViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType.ClaimTypeViewModel;
using ClaimCategoryViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory.ClaimCategoryViewModel;
using FCEligibilityViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility.FCEligibilityViewModel;
using FCOverviewViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.FCOverviewViewModel;

using PassportPhotoViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TravelDocuments.PassportPhotoViewModel;
using USFederalImmigrationViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TravelDocuments.USFederalImmigrationViewModel;
using VisaExpenseViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TravelDocuments.VisaExpenseViewModel;
using VisaTravelExpenseViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TravelDocuments.VisaTravelExpenseViewModel;

using CurrencyExchangeViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ForeignExchange.CurrencyExchangeViewModel;
using LossOnExchangeViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ForeignExchange.LossOnExchangeViewModel;

using LetterOfComplianceViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LetterOfCompliance.LetterOfComplianceViewModel;

using MedicalExamViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MedicalExpenses.MedicalExamViewModel;
using TransferMedicalExpenseViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MedicalExpenses.TransferMedicalExpenseViewModel;

using OtherExpenseViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense.OtherExpenseViewModel;

using FCSubmitClaimViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim.FCSubmitClaimViewModel;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.FC
{
    public class FCDraftState : TravelDraftState
    {
        public override string ShortName => "FC";

        public override string LongName => TextSource.GetText("TITLE_FOREIGN_COST");

        /// <summary>
        /// Same value the constructor assigns to ClaimDraft.UserFlowId and
        /// ClaimDraft.ClaimCategory.
        /// </summary>
        public override int ExpenseCategoryId => 2;

        /// <summary>
        /// FE is also the step the constructor sets, and it is the third entry in
        /// OrderedStepsLookup, after the type and category steps.
        /// </summary>
        public override ClaimStep StartingPageForProgressBar => ClaimStep.FE;

        private List<KeyValuePair<Type, ClaimStep>> _steps;
        /// <summary>
        /// Built on first access and cached in _steps, so every later read returns the same list
        /// instance and any change a caller makes to it persists. Entries run from type selection
        /// through eligibility, the overview, the travel-document, exchange, compliance, medical
        /// and other expense screens, to submit.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup => _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
        {
            new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.Type),
            new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel), ClaimStep.Category),
            new KeyValuePair<Type, ClaimStep>(typeof(FCEligibilityViewModel), ClaimStep.FE),
            new KeyValuePair<Type, ClaimStep>(typeof(FCOverviewViewModel), ClaimStep.FCOverview),
            new KeyValuePair<Type, ClaimStep>(typeof(PassportPhotoViewModel), ClaimStep.PassportPhoto),
            new KeyValuePair<Type, ClaimStep>(typeof(USFederalImmigrationViewModel), ClaimStep.USFederalImmigration),
            new KeyValuePair<Type, ClaimStep>(typeof(VisaExpenseViewModel), ClaimStep.VisaExpense),
            new KeyValuePair<Type, ClaimStep>(typeof(VisaTravelExpenseViewModel), ClaimStep.VisaTravelExpense),
            new KeyValuePair<Type, ClaimStep>(typeof(CurrencyExchangeViewModel), ClaimStep.Currency),
            new KeyValuePair<Type, ClaimStep>(typeof(LossOnExchangeViewModel), ClaimStep.Loss),
            new KeyValuePair<Type, ClaimStep>(typeof(LetterOfComplianceViewModel), ClaimStep.LOC),
            new KeyValuePair<Type, ClaimStep>(typeof(MedicalExamViewModel), ClaimStep.Exam),
            new KeyValuePair<Type, ClaimStep>(typeof(TransferMedicalExpenseViewModel), ClaimStep.Medical),
            new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel), ClaimStep.Other),
            new KeyValuePair<Type, ClaimStep>(typeof(FCSubmitClaimViewModel), ClaimStep.Submit),
        });

        /// <summary>
        /// This draft reports no leave and no modified travel dates, unlike travel drafts that
        /// override these with real values.
        /// </summary>
        public override string TookLeave => string.Empty;

        public override bool DidTakeLeave => false;

        public override bool ShowModifiedTravelDates => false;

        /// <summary>
        /// Joins the destination address as three lines: "Address", "City, ProvinceOther",
        /// "CountryId, PostalCode". CountryId is concatenated as stored, so it appears as the raw
        /// id value.
        /// </summary>
        public string AddressDetailsFormatted
        {
            get
            {
                // Null address parts concatenate as empty text, so a null City with ProvinceOther
                // "ON" yields ", ON" on the second line. If details exist but destinationAddress
                // is null, the result still contains the separators: newline, ", ", newline, ", ".
                if (UserFlowState?.details != null)
                {
                    return UserFlowState?.details?.destinationAddress?.Address + Environment.NewLine +
                           UserFlowState?.details?.destinationAddress?.City + ", " +
                           UserFlowState?.details?.destinationAddress?.ProvinceOther + Environment.NewLine +
                           UserFlowState?.details?.destinationAddress?.CountryId + ", " +
                           UserFlowState?.details?.destinationAddress?.PostalCode;
                }
                // No details yet means nothing to format, so callers get an empty string rather
                // than bare separators.
                return string.Empty;
            }
        }

        /// <summary>
        /// The base constructor runs first and must leave ClaimDraft and UserFlowState non-null,
        /// since they are dereferenced here without checks.
        /// </summary>
        public FCDraftState(int moveId) : base(moveId)
        {
            ClaimDraft.UserFlowId = 2;
            ClaimDraft.ClaimCategory = 2;
            // The flow starts at the eligibility step, matching StartingPageForProgressBar.
            UserFlowState.step = ClaimStep.FE;
            UserFlowState.type = Web.Finance1Models.ClaimType.MISC;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.FC;
            UserFlowState.name = "Foregin Costs";
        }

        /// <summary>
        /// Starts from the base model and adds the destination address. UserFlowState.details must
        /// already be set, because it is read without the null checks used elsewhere in this class.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            var model = base.GetEligibilityModel();
            model.AddressDetails = UserFlowState.details.destinationAddress;
            return model;
        }

        /// <summary>
        /// Sum over nullable counts skips nulls, so an expense with null receipts adds nothing;
        /// receipts of 2, null and 3 give 5. A null expenses list falls back to 0 through the ??
        /// operator.
        /// </summary>
        public override int GetAttachmentsCount() => UserFlowState?.expenses?.Sum(x => x?.receipts?.Count()) ?? 0;

        public override void UpdateOverview(
            OverviewDataModel overviewDataModel,
            ClaimStep? nextStep = default)
        {
            // Only a non-null nextStep replaces the stored step; passing nothing keeps the current
            // step.
            if (nextStep != null)
            {
                UserFlowState.step = nextStep ?? ClaimStep.FE;
            }

            // Details and each of their sections are created if missing before the flags are
            // written, so the assignments below cannot hit a null section. Sections that already
            // exist are kept and only their flags are overwritten.
            if (UserFlowState.details == null)
            {
                UserFlowState.details = new ClaimDetails();
            }
            if (UserFlowState.details.fcCategories == null)
            {
                UserFlowState.details.fcCategories = new FCCategories();
            }
            if (UserFlowState.details.tdExpenses == null)
            {
                UserFlowState.details.tdExpenses = new FcTravelDocumentExpense();
            }
            if (UserFlowState.details.feExpenses == null)
            {
                UserFlowState.details.feExpenses = new FcForeignExchangeFees();
            }
            if (UserFlowState.details.medExpenses == null)
            {
                UserFlowState.details.medExpenses = new FcMedical();
            }
            if (UserFlowState.details.otherExpenses == null)
            {
                UserFlowState.details.otherExpenses = new FcOthers();
            }

            // Each category flag is the OR of its item checkboxes. For example, with only loss on
            // exchange ticked, fe is true while med and td are false.
            UserFlowState.details.fcCategories.fe = overviewDataModel.IsCurrencyExchangeFeesSelected || overviewDataModel.IsLossOnExchangeSelected;
            UserFlowState.details.fcCategories.med = overviewDataModel.IsMedicalExamSelected || overviewDataModel.IsTransferMedicalFilesSelected;
            // The travel-document category turns on if any one of its four document items is
            // selected.
            UserFlowState.details.fcCategories.td = overviewDataModel.IsPassportPhotoSelected || overviewDataModel.IsUSFederalImmigrationDocumentSelected || overviewDataModel.IsVisaExpenseSelected || overviewDataModel.IsTravelExpenseForObtainingVisaSelected;
            // Chained assignment: both the "ot" category flag and otherExpenses.lc take the
            // letter-of-compliance checkbox, so ot tracks that single item.
            UserFlowState.details.fcCategories.ot = UserFlowState.details.otherExpenses.lc = overviewDataModel.IsLetterOfComplianceSelected;

            // The per-item flags mirror each checkbox one to one; GetOverviewData reads these
            // back, not the category flags.
            UserFlowState.details.tdExpenses.pp = overviewDataModel.IsPassportPhotoSelected;
            UserFlowState.details.tdExpenses.ufid = overviewDataModel.IsUSFederalImmigrationDocumentSelected;
            UserFlowState.details.tdExpenses.ve = overviewDataModel.IsVisaExpenseSelected;
            UserFlowState.details.tdExpenses.tve = overviewDataModel.IsTravelExpenseForObtainingVisaSelected;

            UserFlowState.details.feExpenses.cef = overviewDataModel.IsCurrencyExchangeFeesSelected;
            UserFlowState.details.feExpenses.le = overviewDataModel.IsLossOnExchangeSelected;

            UserFlowState.details.medExpenses.mei = overviewDataModel.IsMedicalExamSelected;
            UserFlowState.details.medExpenses.tmdf = overviewDataModel.IsTransferMedicalFilesSelected;
        }

        /// <summary>
        /// Restores the overview checkboxes from the per-item flags. The fcCategories flags are not
        /// read, because UpdateOverview derives them from these items on every save.
        /// </summary>
        public override OverviewDataModel GetOverviewData()
        {
            var data = new OverviewDataModel();
            // Without details, the model is returned with its defaults, as on a first visit before
            // any overview save.
            if (UserFlowState.details == null)
            {
                return data;
            }

            // Each section is read only when present, so a partially built details object leaves
            // the missing items at the model's defaults.
            if (UserFlowState.details.tdExpenses != null)
            {
                data.IsPassportPhotoSelected = UserFlowState.details.tdExpenses.pp;
                data.IsUSFederalImmigrationDocumentSelected = UserFlowState.details.tdExpenses.ufid;
                data.IsVisaExpenseSelected = UserFlowState.details.tdExpenses.ve;
                data.IsTravelExpenseForObtainingVisaSelected = UserFlowState.details.tdExpenses.tve;
            }

            if (UserFlowState.details.feExpenses != null)
            {
                data.IsCurrencyExchangeFeesSelected = UserFlowState.details.feExpenses.cef;
                data.IsLossOnExchangeSelected = UserFlowState.details.feExpenses.le;
            }

            // The letter-of-compliance checkbox is restored from otherExpenses.lc, where
            // UpdateOverview stores it alongside the ot category flag.
            if (UserFlowState.details.otherExpenses != null)
            {
                data.IsLetterOfComplianceSelected = UserFlowState.details.otherExpenses.lc;
            }

            if (UserFlowState.details.medExpenses != null)
            {
                data.IsMedicalExamSelected = UserFlowState.details.medExpenses.mei;
                data.IsTransferMedicalFilesSelected = UserFlowState.details.medExpenses.tmdf;
            }

            return data;
        }
    }
}
