/*
 * Keeps a draft of a dual-residence claim and supplies the claim-flow pages with its steps,
 * display strings and eligibility and overview data. It builds on TravelDraftState and reads and
 * writes the shared UserFlowState.details object. UpdateEligibility and GetEligibilityModel copy
 * the same fields in opposite directions, and UpdateOverview and GetOverviewData do the same for
 * six expense-category flags. The constructor and most members dereference ClaimDraft,
 * UserFlowState and details without null checks, so these must already exist.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TDRAExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.TDRA
{
    public class TDRADraftState : TravelDraftState
    {
        /// <summary>
        /// Cache for OrderedStepsLookup; it stays null until the first read builds the list.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps = null;

        public override string ShortName => "TDRA";

        public override string LongName => TextSource.GetText("CLAIMS_CLAIMCATTDRATITLE");

        public override int ExpenseCategoryId => 7;

        public override ClaimStep StartingPageForProgressBar => ClaimStep.TDRAEligibility;

        /// <summary>
        /// Built on first access and reused afterwards, so every caller gets the same list instance
        /// and any change made to it shows up in later reads. The list maps each page view model to
        /// its step: four entry pages, then six expense pages (one for each flag set in
        /// UpdateOverview), then other expense and submit.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup =>
            _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
            {
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel),               ClaimStep.ClaimType),
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel),           ClaimStep.ClaimCategory),
                new KeyValuePair<Type, ClaimStep>(typeof(TDRAEligibilityViewModel),         ClaimStep.TDRAEligibility),
                new KeyValuePair<Type, ClaimStep>(typeof(TDRAOverviewViewModel),            ClaimStep.TDRAOverview),

                new KeyValuePair<Type, ClaimStep>(typeof(MortgageInterestViewModel),        ClaimStep.MortgageInterest),
                new KeyValuePair<Type, ClaimStep>(typeof(PropertyInsuranceViewModel),       ClaimStep.PropertyInsurance),
                new KeyValuePair<Type, ClaimStep>(typeof(RentalMobilePadViewModel),         ClaimStep.RentalMobilePad),
                new KeyValuePair<Type, ClaimStep>(typeof(TaxesPropertySchoolViewModel),     ClaimStep.TaxesAndSchool),
                new KeyValuePair<Type, ClaimStep>(typeof(UtilitiesViewModel),               ClaimStep.Utilities),
                new KeyValuePair<Type, ClaimStep>(typeof(PropertyMaintenanceViewModel),     ClaimStep.PropertyMaintenance),

                new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel),            ClaimStep.OtherExpense),
                new KeyValuePair<Type, ClaimStep>(typeof(TDRASubmitClaimViewModel),         ClaimStep.TDRASubmitClaim)
            });

        /// <summary>
        /// These fix the leave and modified-travel-date values from the travel base to empty or
        /// false for this claim kind.
        /// </summary>
        public override string TookLeave => string.Empty;
        public override bool DidTakeLeave => false;
        public override bool ShowModifiedTravelDates => false;
        /// <summary>
        /// Builds three lines: the address, then city and province, then country id and postal
        /// code. String concatenation turns null parts into empty text, so an address with only
        /// Address set still yields "Address\n, \n, ".
        /// </summary>
        public string OriginAddressDetailsFormatted =>
            UserFlowState?.details?.originAddress != null
            ? UserFlowState?.details?.originAddress?.Address + Environment.NewLine +
              UserFlowState?.details?.originAddress?.City + ", " +
              UserFlowState?.details?.originAddress?.ProvinceOther + Environment.NewLine +
              UserFlowState?.details?.originAddress?.CountryId + ", " +
              UserFlowState?.details?.originAddress?.PostalCode
            : string.Empty;
        public string LoDAddressDetailsFormatted =>
            UserFlowState?.details?.depHgeAddress != null
            ? UserFlowState?.details?.depHgeAddress?.Address + Environment.NewLine +
              UserFlowState?.details?.depHgeAddress?.City + ", " +
              UserFlowState?.details?.depHgeAddress?.ProvinceOther + Environment.NewLine +
              UserFlowState?.details?.depHgeAddress?.CountryId + ", " +
              UserFlowState?.details?.depHgeAddress?.PostalCode
            : string.Empty;
        /// <summary>
        /// Each date string is empty when details or the date is missing; otherwise it is the date
        /// in the localized format.
        /// </summary>
        public string PossessionDateFormatted => UserFlowState?.details?.possessionDate?.ToLocalizedDateFormat() ?? "";
        public string ListAgreementDateFormatted => UserFlowState?.details?.amendmentDate?.ToLocalizedDateFormat() ?? "";
        public string LoadDateFormatted => UserFlowState?.details?.loadDate?.ToLocalizedDateFormat() ?? "";
        public string CleanDateFormatted => UserFlowState?.details?.cleanDate?.ToLocalizedDateFormat() ?? "";
        public string PackDateFormatted => UserFlowState?.details?.packDate?.ToLocalizedDateFormat() ?? "";
        public string AppraisalDateFormatted => UserFlowState?.details?.appraisalDate?.ToLocalizedDateFormat() ?? "";
        /// <summary>
        /// The "$" prefix is added whenever details exists, even if no appraisal was entered. The
        /// number comes straight from ToString, so no currency grouping is added here.
        /// </summary>
        public string AppraisedValueFormatted => UserFlowState?.details != null ? "$"+UserFlowState?.details.appraisalValue.ToString() : string.Empty;

        /// <summary>
        /// The base constructor must create ClaimDraft and UserFlowState, because both are written
        /// here right away. A new draft starts on the eligibility step, the same step
        /// StartingPageForProgressBar reports.
        /// </summary>
        public TDRADraftState(int moveId) : base(moveId)
        {
            ClaimDraft.UserFlowId = 7;
            ClaimDraft.ClaimCategory = 7;
            UserFlowState.step = ClaimStep.TDRAEligibility;
            UserFlowState.type = Web.Finance1Models.ClaimType.HOME;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.TDRA;
            UserFlowState.name = "Temporary Dual Residence Assistance";
        }

        public override void UpdateEligibility(EligibilityModel model)
        {
            // The base copy runs first, and the lines below then add the dual-residence fields on
            // top of it. They assume details is non-null by the time the base call returns.
            base.UpdateEligibility(model);
            // A date is copied only when it has a value and its date part is not the default
            // DateTime (1 January 0001). An empty or cleared date in the model therefore leaves
            // the stored date unchanged rather than erasing it.
            if (model.PosessionDate != null && model.PosessionDate.HasValue && model.PosessionDate.Value.Date != new DateTime())
                UserFlowState.details.possessionDate = model.PosessionDate;
            if (model.ListAgreementDate != null && model.ListAgreementDate.HasValue && model.ListAgreementDate.Value.Date != new DateTime())
                UserFlowState.details.amendmentDate = model.ListAgreementDate;
            if (model.LoadDate != null && model.LoadDate.HasValue && model.LoadDate.Value.Date != new DateTime())
                UserFlowState.details.loadDate = model.LoadDate;
            if (model.PackDate != null && model.PackDate.HasValue && model.PackDate.Value.Date != new DateTime())
                UserFlowState.details.packDate = model.PackDate;
            if (model.CleanDate != null && model.CleanDate.HasValue && model.CleanDate.Value.Date != new DateTime())
                UserFlowState.details.cleanDate = model.CleanDate;
            if (model.AppraisalDate != null && model.AppraisalDate.HasValue && model.AppraisalDate.Value.Date != new DateTime())
                UserFlowState.details.appraisalDate = model.AppraisalDate;
            // A zero appraised value is skipped in the same way, so a stored value can't be set
            // back to zero through this method.
            if (model.AppraisedValue != decimal.Zero)
                UserFlowState.details.appraisalValue = model.AppraisedValue;
            if (UserFlowState.details.tdraForms == null)
                UserFlowState.details.tdraForms = new List<ClaimReceipt>();
            // The second address is stored, and isDepHge set to true, only when its Address text
            // is non-empty. Nothing here sets isDepHge back to false.
            if(model.AddressDetails != null && !string.IsNullOrEmpty(model.AddressDetails.Address))
            {
                UserFlowState.details.isDepHge = true;
                UserFlowState.details.depHgeAddress = model.AddressDetails;
            }
            // The origin address is written unconditionally, so a null in the model clears the
            // stored origin.
            UserFlowState.details.originAddress = model.OriginAddressDetails;
            // The receipt list is cleared and refilled, so the draft's forms become exactly the
            // model's receipts. A null Receipts leaves the list empty.
            UserFlowState.details.tdraForms.Clear();
            if (model.Receipts != null)
                foreach (var receipt in model.Receipts)
                    UserFlowState.details.tdraForms.Add(receipt);
        }

        public override EligibilityModel GetEligibilityModel()
        {
            // Needs details to be non-null, because it is read without checks. The fields here are
            // the reverse of those written by UpdateEligibility.
            var EligibilityModel = base.GetEligibilityModel();
            EligibilityModel.AddressDetails = UserFlowState.details.depHgeAddress;
            EligibilityModel.OriginAddressDetails = UserFlowState.details.originAddress;
            EligibilityModel.AppraisalDate = UserFlowState.details.appraisalDate;
            EligibilityModel.AppraisedValue = UserFlowState.details.appraisalValue;
            EligibilityModel.PosessionDate = UserFlowState.details.possessionDate;
            EligibilityModel.ListAgreementDate = UserFlowState.details.amendmentDate;
            EligibilityModel.LoadDate = UserFlowState.details.loadDate;
            EligibilityModel.CleanDate = UserFlowState.details.cleanDate;
            EligibilityModel.PackDate = UserFlowState.details.packDate;
            // A new list is built so that adding or removing items in the model does not change
            // tdraForms. The receipt objects themselves are shared, not copied.
            EligibilityModel.Receipts = new List<ClaimReceipt>();
            if (UserFlowState.details.tdraForms != null)
                foreach (var receipt in UserFlowState.details.tdraForms)
                    EligibilityModel.Receipts.Add(receipt);
            return EligibilityModel;
        }

        /// <summary>
        /// Adds the eligibility forms to the receipts of every expense. Sum over nullable counts
        /// skips nulls, so two forms plus expenses holding 3 receipts and null receipts give 2 + 3
        /// = 5. A missing state or list counts as 0.
        /// </summary>
        public override int GetAttachmentsCount() =>
            (UserFlowState?.details?.tdraForms?.Count() ?? 0) +
            (UserFlowState?.expenses?.Sum(x => x?.receipts?.Count()) ?? 0);

        /// <summary>
        /// nextStep is optional; when it is omitted, the current step stays as it was. Missing
        /// details are created here, as GetOverviewData allows them to be null.
        /// </summary>
        public override void UpdateOverview(OverviewDataModel overviewDataModel, ClaimStep? nextStep = null)
        {
            if (nextStep != null)
                UserFlowState.step = nextStep.Value;

            // Details and the services object are created lazily, so the first save on the
            // overview page works on a draft that has never had categories chosen.
            if (UserFlowState.details == null)
                UserFlowState.details = new ClaimDetails();

            if (UserFlowState.details.draServices == null)
                UserFlowState.details.draServices = new DRAServices();

            // Each selected flag on the overview page is stored as one short field of draServices.
            // GetOverviewData reads these same six fields back.
            UserFlowState.details.draServices.mi = overviewDataModel.IsMortgageInterestSelected;
            UserFlowState.details.draServices.pi = overviewDataModel.IsPropertyInsuranceSelected;
            UserFlowState.details.draServices.rmp = overviewDataModel.IsRentalMobilePadSelected;
            UserFlowState.details.draServices.tps = overviewDataModel.IsTaxesPropertySchoolSelected;
            UserFlowState.details.draServices.ut = overviewDataModel.IsUtilitiesSelected;
            UserFlowState.details.draServices.pm = overviewDataModel.IsPropertyMaintenanceSelected;
        }

        public override OverviewDataModel GetOverviewData()
        {
            // When details or draServices is missing, the freshly constructed model is returned
            // unchanged. This lets the overview page open on a draft whose categories were never
            // saved.
            OverviewDataModel overviewDataModel = new OverviewDataModel();
            if (UserFlowState.details == null)
                return overviewDataModel;
            if (UserFlowState.details.draServices != null)
            {
                overviewDataModel.IsMortgageInterestSelected = UserFlowState.details.draServices.mi;
                overviewDataModel.IsPropertyInsuranceSelected = UserFlowState.details.draServices.pi;
                overviewDataModel.IsRentalMobilePadSelected = UserFlowState.details.draServices.rmp;
                overviewDataModel.IsTaxesPropertySchoolSelected = UserFlowState.details.draServices.tps;
                overviewDataModel.IsUtilitiesSelected = UserFlowState.details.draServices.ut;
                overviewDataModel.IsPropertyMaintenanceSelected = UserFlowState.details.draServices.pm;
            }
            return overviewDataModel;
        }
    }
}
