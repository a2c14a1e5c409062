/*
 * Holds the draft state for a rental-expenses claim, built on the travel draft state. The
 * constructor sets the claim identifiers and starts the user flow at RE_GENERAL_ELIGIBILITY.
 * OrderedStepsLookup pairs each page view model type with its claim step. The eligibility and
 * overview methods work in pairs: the Get methods build a page model from UserFlowState.details,
 * and the Update methods write the edited model back into it. GetAttachmentsCount adds up the
 * documents, forms and per-expense files stored in that same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses.GeneralEligibilityHomeowner;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RE
{
    /// <summary>
    /// Overrides travel-specific members with fixed values and points the shared UserFlowState at
    /// the rental claim data.
    /// </summary>
    public class REDraftState : TravelDraftState
    {
        /// <summary>
        /// Starts as "C202", the same string that UploadSyncSelectClaimCategoryId builds. Unlike
        /// that property, this one has a setter, so the two can drift apart.
        /// </summary>
        public override string DocumentFileCategoryId { get; set; } = "C202";

        /// <summary>
        /// The base constructor runs first, so the assignments below replace any values it set for
        /// the same fields.
        /// </summary>
        public REDraftState(int moveId) : base(moveId)
        {
            ClaimDraft.UserFlowId = 5;
            ClaimDraft.ClaimCategory = 5;
            // This is the same step that StartingPageForProgressBar returns.
            UserFlowState.step = ClaimStep.RE_GENERAL_ELIGIBILITY;
            UserFlowState.type = Web.Finance1Models.ClaimType.RENTAL;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.RE;
            UserFlowState.name = "Rental Expenses";
        }

        public override string ShortName => "RE";

        public override string LongName => TextSource.GetText("CLAIMS_CLAIMTYPERENTALEXPENSES");

        public override int ExpenseCategoryId => 5;

        /// <summary>
        /// Backing cache for OrderedStepsLookup. It stays null until the first read.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps;

        public override ClaimStep StartingPageForProgressBar => ClaimStep.RE_GENERAL_ELIGIBILITY;

        public override string UploadSyncSelectClaimCategoryId => "C" + 202.ToString();

        public override int UploadSyncSelectFolderId => 4;

        public override bool RedirectUploadToDocumentRepo => true;

        /// <summary>
        /// The list is built on first access and the same instance is returned after that, so any
        /// change a caller makes to it persists. The entries run from SELECT_CLAIM_TYPE to
        /// RE_AGREE_SUBMIT, and anything that reads by position sees that order.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup =>
            _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
            {
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.SELECT_CLAIM_TYPE),
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel), ClaimStep.SELECT_CLAIM_CATEGORY),
                new KeyValuePair<Type, ClaimStep>(typeof(GeneralEligibilityHomeownerViewModel), ClaimStep.RE_GENERAL_ELIGIBILITY),
                new KeyValuePair<Type, ClaimStep>(typeof(Overview.REOverviewViewModel), ClaimStep.RE_OVERVIEW),
                new KeyValuePair<Type, ClaimStep>(typeof(Overview.TPSPViewModel), ClaimStep.RE_TSPS),
                new KeyValuePair<Type, ClaimStep>(typeof(LeaseLiabilityExpenseViewModel), ClaimStep.RE_LL_MAINTENANCE_FEE),
                new KeyValuePair<Type, ClaimStep>(typeof(RentAdvanceExpenseViewModel), ClaimStep.RE_RENTAL_IN_ADVANCE),
                new KeyValuePair<Type, ClaimStep>(typeof(ParkingUtilitiesExpenseViewModel), ClaimStep.RE_RENTAL_IN_ADVANCE_PARKING_UTILITIES),
                new KeyValuePair<Type, ClaimStep>(typeof(RentalSearchAssistanceViewModel), ClaimStep.RE_RENTAL_SFA_FEE),
                new KeyValuePair<Type, ClaimStep>(typeof(RentalInspectionViewModel), ClaimStep.RE_RENTAL_INSPECTION),
                new KeyValuePair<Type, ClaimStep>(typeof(CleaningDestinationViewModel), ClaimStep.RE_CLEANING_DESTINATION),
                new KeyValuePair<Type, ClaimStep>(typeof(CleaningOriginViewModel), ClaimStep.RE_CLEANING_ORIGIN),
                new KeyValuePair<Type, ClaimStep>(typeof(CreditVerificationViewModel), ClaimStep.RE_CREDIT_VERIFICATION),
                new KeyValuePair<Type, ClaimStep>(typeof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense.OtherExpenseViewModel), ClaimStep.OTHER_MOVING_EXPENSE),
                new KeyValuePair<Type, ClaimStep>(typeof(RESubmitClaimViewModel), ClaimStep.RE_AGREE_SUBMIT)
            });

        /// <summary>
        /// TookLeave, DidTakeLeave and ShowModifiedTravelDates return constants here and do not
        /// depend on the draft data.
        /// </summary>
        public override string TookLeave => string.Empty;

        public override bool DidTakeLeave => false;

        public override bool ShowModifiedTravelDates => false;

        /// <summary>
        /// Builds three lines: Address, then City and ProvinceOther joined by ", ", then CountryId
        /// and PostalCode joined the same way. A null part concatenates as an empty string, so a
        /// missing City gives a middle line of ", " followed by the province.
        /// </summary>
        public string OriginAddressFormatted
        {
            get
            {
                if (UserFlowState?.details?.originAddressDetails != null)
                {
                    return UserFlowState?.details?.originAddressDetails?.Address +
                           Environment.NewLine
                           + UserFlowState?.details?.originAddressDetails?.City
                           + ", " + UserFlowState?.details?.originAddressDetails?.ProvinceOther
                           + Environment.NewLine
                           + UserFlowState?.details?.originAddressDetails?.CountryId
                           + ", " + UserFlowState?.details?.originAddressDetails?.PostalCode;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same layout as OriginAddressFormatted, but reads principalAddressDetails. It
        /// returns an empty string when those details are absent.
        /// </summary>
        public string LocationOfDependantAddressFormatted
        {
            get
            {
                if (UserFlowState?.details?.principalAddressDetails != null)
                {
                    return UserFlowState?.details?.principalAddressDetails?.Address +
                           Environment.NewLine
                           + UserFlowState?.details?.principalAddressDetails?.City
                           + ", " + UserFlowState?.details?.principalAddressDetails?.ProvinceOther
                           + Environment.NewLine
                           + UserFlowState?.details?.principalAddressDetails?.CountryId
                           + ", " + UserFlowState?.details?.principalAddressDetails?.PostalCode;
                }

                return string.Empty;
            }
        }


        /// <summary>
        /// Returns an empty string when details, start or end is null, so bindings never receive
        /// null.
        /// </summary>
        public string LeaseStartDateFormatted => UserFlowState?.details?.start?.ToLocalizedDateFormat() ?? "";
        public string LeaseEndDateFormatted => UserFlowState?.details?.end?.ToLocalizedDateFormat() ?? "";

        /// <summary>
        /// Starts from the base model and adds the rental fields. It reads UserFlowState.details
        /// directly, so details must already exist when this is called.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            var eligibilityModel = base.GetEligibilityModel();
            eligibilityModel.AddressDetails = UserFlowState.details.principalAddressDetails;
            eligibilityModel.OriginAddressDetails = UserFlowState.details.originAddressDetails;
            eligibilityModel.LeaseStartDate = UserFlowState.details.start;
            eligibilityModel.LeaseEndDate = UserFlowState.details.end;

            // IsHomeOwner is set only when typeOfOwnership is not blank; otherwise the value from
            // the base model stays. The comparison is exact, so "HO" gives false.
            if (!string.IsNullOrWhiteSpace(UserFlowState.details?.typeOfOwnership))
                eligibilityModel.IsHomeOwner = UserFlowState.details.typeOfOwnership.Equals("ho");
            
            // The intentions are copied as stored, including null.
            eligibilityModel.IntentionId = UserFlowState.details.originIntention;
            eligibilityModel.DestIntentionId = UserFlowState.details.destinationIntention;
            return eligibilityModel;
        }

        /// <summary>
        /// Writes back only the fields that are not null: a null address or ownership in the model
        /// leaves the stored value unchanged.
        /// </summary>
        public override void UpdateEligibility(EligibilityModel model)
        {
            base.UpdateEligibility(model);
            if (model.OriginAddressDetails != null)
            {
                UserFlowState.details.originAddressDetails = model.OriginAddressDetails;
            }
            if (model.AddressDetails != null)
            {
                UserFlowState.details.principalAddressDetails = model.AddressDetails;
            }
            
            // When IsHomeOwner is null, typeOfOwnership and the lease dates are left exactly as
            // they were.
            if (model.IsHomeOwner != null)
            {
                // Choosing homeowner clears both lease dates. A draft that switches from renter to
                // homeowner therefore loses its earlier dates, and GetEligibilityModel then
                // returns null for both.
                if (model.IsHomeOwner == true)
                {
                    UserFlowState.details.typeOfOwnership = "ho";
                    UserFlowState.details.start = null;
                    UserFlowState.details.end = null;
                }
                else
                {
                    // For a renter, a null date in the model keeps the date stored earlier instead
                    // of erasing it.
                    UserFlowState.details.typeOfOwnership = "re";
                    if (model.LeaseStartDate != null)
                        UserFlowState.details.start = model.LeaseStartDate;
                    if (model.LeaseEndDate != null)
                        UserFlowState.details.end = model.LeaseEndDate;
                }
            }

            // Unlike the addresses, the intentions are overwritten every time, so a null in the
            // model clears the stored value.
            UserFlowState.details.originIntention = model.IntentionId;
            UserFlowState.details.destinationIntention = model.DestIntentionId;
        }

        /// <summary>
        /// The step is moved before any data is saved, even if the overview model carries no
        /// selections.
        /// </summary>
        public override void UpdateOverview(OverviewDataModel overviewDataModel, ClaimStep? nextStep = null)
        {
            if (nextStep != null)
                UserFlowState.step = (ClaimStep) nextStep;

            // Details and both containers are created on first use so the flag assignments below
            // never hit null, whichever page saves the overview first.
            if (UserFlowState.details == null)
                UserFlowState.details = new ClaimDetails();

            if (UserFlowState.details.rentalExpenses == null)
                UserFlowState.details.rentalExpenses = new Galvifen.Freedom7.Web.Finance1Models.RentalExpenses();

            if (UserFlowState.details.tsps == null)
                UserFlowState.details.tsps = new TSPSServices();

            // Each selection flag maps one-to-one onto a rentalExpenses field. GetOverviewData
            // reads the same fields back, so the two methods must change together.
            UserFlowState.details.rentalExpenses.cd = overviewDataModel.IsCleaningAtDestinationSelected;
            UserFlowState.details.rentalExpenses.co = overviewDataModel.IsCleaningAtOriginSelected;
            UserFlowState.details.rentalExpenses.cv = overviewDataModel.IsCreditVerifactionSelected;
            UserFlowState.details.rentalExpenses.ll = overviewDataModel.IsLeaseLiabilitySelected;
            UserFlowState.details.rentalExpenses.ri = overviewDataModel.IsRentalInspectionSelected;
            UserFlowState.details.rentalExpenses.ria = overviewDataModel.IsRentalInAdvanceSelected;
            UserFlowState.details.rentalExpenses.riau = overviewDataModel.IsRentalInAdvanceParkingAndUtilitiesSelected;
            UserFlowState.details.rentalExpenses.rsaf = overviewDataModel.IsRentalSearchAssistanceFeeSelected;
            // This flag is stored on tsps and kept separate from rentalExpenses.rsaf.
            UserFlowState.details.tsps.rsaf = overviewDataModel.IsTPSPClaimingRSAF;

            if (UserFlowState.details.reDocs == null)
                UserFlowState.details.reDocs = new List<ClaimDocument>();

            // The list is cleared and then refilled, so after saving, reDocs matches
            // overviewDataModel.Documents exactly. A null Documents leaves reDocs empty, and the
            // stored list object itself is kept rather than replaced.
            UserFlowState.details.reDocs.Clear();

            if (overviewDataModel.Documents != null)
            {
                foreach (var file in overviewDataModel.Documents)
                    UserFlowState.details.reDocs.Add(file);
            }
        }

        /// <summary>
        /// When details is null, returns a newly created model with nothing copied from the draft.
        /// </summary>
        public override OverviewDataModel GetOverviewData()
        {
            OverviewDataModel overviewData = new OverviewDataModel();

            if (UserFlowState.details == null)
                return overviewData;

            // If rentalExpenses or tsps is missing, the matching flags keep the defaults from the
            // OverviewDataModel constructor.
            if (UserFlowState.details.rentalExpenses != null)
            {
                overviewData.IsCleaningAtDestinationSelected = UserFlowState.details.rentalExpenses.cd;
                overviewData.IsCleaningAtOriginSelected = UserFlowState.details.rentalExpenses.co;
                overviewData.IsCreditVerifactionSelected = UserFlowState.details.rentalExpenses.cv;
                overviewData.IsLeaseLiabilitySelected = UserFlowState.details.rentalExpenses.ll;
                overviewData.IsRentalInspectionSelected = UserFlowState.details.rentalExpenses.ri;
                overviewData.IsRentalInAdvanceSelected = UserFlowState.details.rentalExpenses.ria;
                overviewData.IsRentalInAdvanceParkingAndUtilitiesSelected = UserFlowState.details.rentalExpenses.riau;
                overviewData.IsRentalSearchAssistanceFeeSelected = UserFlowState.details.rentalExpenses.rsaf;
            }
            
            if (UserFlowState.details.tsps != null)
                overviewData.IsTPSPClaimingRSAF = UserFlowState.details.tsps.rsaf;

            // Documents gets a new list that holds the same ClaimDocument items. Adding or
            // removing entries on the returned list does not change reDocs, but editing an item
            // does.
            overviewData.Documents = new List<ClaimDocument>();
            if (UserFlowState.details.reDocs != null)
            {
                foreach (var file in UserFlowState.details.reDocs)
                    overviewData.Documents.Add(file);
            }

            return overviewData;
        }
        
        /// <summary>
        /// Receipts are hidden and documents are shown, which matches RedirectUploadToDocumentRepo
        /// returning true.
        /// </summary>
        public override bool ShowReceiptsRepo => false;

        public override bool ShowDocumentsRepo => true;

        /// <summary>
        /// Every null level counts as zero. For example, 2 reDocs, 1 reForm, and two expenses with
        /// (1 receipt, null documents) and (null receipts, 2 documents) give 2 + 1 + 1 + 2 = 6.
        /// </summary>
        public override int GetAttachmentsCount()
        {
            return (UserFlowState?.details?.reDocs?.Count() ?? 0) + (UserFlowState?.details?.reForms?.Count() ?? 0) + (UserFlowState?.expenses?.Sum(x => (x?.receipts?.Count() ?? 0) + (x?.documents?.Count() ?? 0)) ?? 0);
        }
    }
}
