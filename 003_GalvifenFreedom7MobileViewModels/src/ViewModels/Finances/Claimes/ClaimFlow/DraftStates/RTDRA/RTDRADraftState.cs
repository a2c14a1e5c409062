/*
 * Holds the claim draft for the RTDRA flow as a TravelDraftState subclass. It fixes the flow's
 * identifiers and lists its pages in order, each paired with a ClaimStep. It copies data both ways
 * between screen models and the shared UserFlowState.details. Eligibility edits store dates,
 * destination address and form receipts. Overview edits store six cost-selection flags that
 * GetOverviewData reads back. UpdateEligibility and GetEligibilityModel read UserFlowState.details
 * without a null check, while UpdateOverview creates it when missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TDRAExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTDRA
{
    public class RTDRADraftState : TravelDraftState
    {
        public override string ShortName => "RTDRA";
        
        public override string LongName => TextSource.GetText("CLAIMS_CLAIMCATRTDRATITLE");
        
        /// <summary>
        /// The same value 21 is written to ClaimDraft.UserFlowId and ClaimDraft.ClaimCategory in
        /// the constructor, so changing one without the others splits the draft's identifiers.
        /// </summary>
        public override int ExpenseCategoryId => 21;
        
        public override ClaimStep StartingPageForProgressBar => ClaimStep.rtdraEligibilityState;
        
        /// <summary>
        /// Built on first read and cached, so every later read returns the same list instance and
        /// any change a caller makes to it persists. The six expense pages between overview and
        /// other-expense follow the same order as the six draServices flags set in UpdateOverview:
        /// mi, pi, rmp, tps, ut, pm.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps;
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup =>
            _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
            {
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.typeState),
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel), ClaimStep.claimCategory),
                new KeyValuePair<Type, ClaimStep>(typeof(RTDRAEligibilityViewModel), ClaimStep.rtdraEligibilityState),
                new KeyValuePair<Type, ClaimStep>(typeof(RTDRAOverviewViewModel), ClaimStep.rtdraOverviewState),
                new KeyValuePair<Type, ClaimStep>(typeof(MortgageInterestViewModel), ClaimStep.rtdraMortgageInterestState),
                new KeyValuePair<Type, ClaimStep>(typeof(PropertyInsuranceViewModel), ClaimStep.rtdraPropertyInsuranceState),
                new KeyValuePair<Type, ClaimStep>(typeof(RentalMobilePadViewModel), ClaimStep.rtdraRentalMobilePadInsuranceState),
                new KeyValuePair<Type, ClaimStep>(typeof(TaxesPropertySchoolViewModel), ClaimStep.rtdraTaxesPropertySchoolState),
                new KeyValuePair<Type, ClaimStep>(typeof(UtilitiesViewModel), ClaimStep.rtdraUtilitiesState),
                new KeyValuePair<Type, ClaimStep>(typeof(PropertyMaintenanceViewModel), ClaimStep.rtdraPropertyMaintenanceState),
                new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel), ClaimStep.otherExpenseState),
                new KeyValuePair<Type, ClaimStep>(typeof(RTDRASubmitClaimViewModel), ClaimStep.rtdraSubmittalState)
            });
        
        /// <summary>
        /// This flow reports no leave taken and hides modified travel dates, whatever the base
        /// class would compute.
        /// </summary>
        public override string TookLeave => string.Empty;
        public override bool DidTakeLeave => false;
        public override bool ShowModifiedTravelDates => false;
        /// <summary>
        /// Produces three lines: address; city and ProvinceOther; CountryId and PostalCode. Only
        /// the address object itself is null-checked. A null part concatenates as empty, so a
        /// missing city yields a line starting with ", ".
        /// </summary>
        public string DestinationAddressDetailsFormatted =>
            UserFlowState?.details?.destinationAddress != null
                ? UserFlowState?.details?.destinationAddress?.Address + Environment.NewLine +
                  UserFlowState?.details?.destinationAddress?.City + ", " +
                  UserFlowState?.details?.destinationAddress?.ProvinceOther + Environment.NewLine +
                  UserFlowState?.details?.destinationAddress?.CountryId + ", " +
                  UserFlowState?.details?.destinationAddress?.PostalCode
                : string.Empty;
        /// <summary>
        /// Each formatted date falls back to an empty string when UserFlowState, details or that
        /// date is null.
        /// </summary>
        public string PossessionDateFormatted => UserFlowState?.details?.possessionDate?.ToLocalizedDateFormat() ?? "";
        public string ClosingDateFormatted => UserFlowState?.details?.closingDate?.ToLocalizedDateFormat() ?? "";
        public string LoadDateFormatted => UserFlowState?.details?.loadDate?.ToLocalizedDateFormat() ?? "";
        public string CleanDateFormatted => UserFlowState?.details?.cleanDate?.ToLocalizedDateFormat() ?? "";
        public string PackDateFormatted => UserFlowState?.details?.packDate?.ToLocalizedDateFormat() ?? "";
        public string COSDateFormatted => UserFlowState?.details?.cosDate?.ToLocalizedDateFormat() ?? "";
        /// <summary>
        /// The base constructor runs first and must leave ClaimDraft, UserFlowState and
        /// UserFlowState.details usable, since they are written here and read later without null
        /// checks. The starting step matches StartingPageForProgressBar.
        /// </summary>
        public RTDRADraftState(int moveId) : base(moveId)
        {
            ClaimDraft.UserFlowId = 21;
            ClaimDraft.ClaimCategory = 21;
            UserFlowState.step = ClaimStep.rtdraEligibilityState;
            UserFlowState.type = Web.Finance1Models.ClaimType.HOME;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.RTDRA;
            UserFlowState.name = "Reverse Temporary Dual Residence Assistance";
        }

        public override void UpdateEligibility(EligibilityModel model)
        {
            base.UpdateEligibility(model);
            // A date overwrites the stored one only when it has a value whose date part is not
            // 0001-01-01. For example, a PackDate of default(DateTime) or null keeps whatever pack
            // date was saved earlier.
            if (model.PosessionDate.HasValue && model.PosessionDate.Value.Date != new DateTime(1, 1, 1))
                UserFlowState.details.possessionDate = model.PosessionDate;
            
            if (model.ClosingDate.HasValue && model.ClosingDate.Value.Date != new DateTime(1, 1, 1))
                UserFlowState.details.closingDate = model.ClosingDate;
            
            if (model.LoadDate.HasValue && model.LoadDate.Value.Date != new DateTime(1, 1, 1))
                UserFlowState.details.loadDate = model.LoadDate;
            
            if (model.PackDate.HasValue && model.PackDate.Value.Date != new DateTime(1, 1, 1))
                UserFlowState.details.packDate = model.PackDate;
            
            if (model.CleanDate.HasValue && model.CleanDate.Value.Date != new DateTime(1, 1, 1))
                UserFlowState.details.cleanDate = model.CleanDate;
            
            if (model.COSDate.HasValue && model.COSDate.Value.Date != new DateTime(1, 1, 1))
                UserFlowState.details.cosDate = model.COSDate;

            // Guarantees the list exists so the Clear below cannot throw on a fresh draft.
            UserFlowState.details.rtdraForms = UserFlowState.details.rtdraForms ?? (UserFlowState.details.rtdraForms = new List<ClaimReceipt>());
            // Unlike the dates, the address is assigned unconditionally, so a null address in the
            // model erases the stored one.
            UserFlowState.details.destinationAddress = model.DestinationAddressDetails;
            // Receipts are replaced, not merged. If the model holds three receipts and the draft
            // held five, the draft ends with exactly those three. If model.Receipts is null, the
            // draft ends with an empty list.
            UserFlowState.details.rtdraForms.Clear();
            if (model.Receipts != null)
            {
                foreach (var item in model.Receipts)
                {
                    UserFlowState.details.rtdraForms.Add(item);
                }
            }
        }

        /// <summary>
        /// The base fills common fields first, then the RTDRA details overlay it. The dates are
        /// copied as stored, so unset ones come back null.
        /// </summary>
        public override EligibilityModel GetEligibilityModel()
        {
            var returnValue = base.GetEligibilityModel();
            returnValue.DestinationAddressDetails = UserFlowState.details.destinationAddress;
            returnValue.COSDate = UserFlowState.details.cosDate;
            returnValue.PosessionDate = UserFlowState.details.possessionDate;
            returnValue.ClosingDate = UserFlowState.details.closingDate;
            returnValue.LoadDate = UserFlowState.details.loadDate;
            returnValue.CleanDate = UserFlowState.details.cleanDate;
            returnValue.PackDate = UserFlowState.details.packDate;
            // A new list holds the same receipt objects. Adding to or removing from it does not
            // change rtdraForms until UpdateEligibility copies it back.
            returnValue.Receipts = new List<ClaimReceipt>();
            
            if (UserFlowState.details.rtdraForms != null)
            {
                foreach (var item in UserFlowState.details.rtdraForms)
                {
                    returnValue.Receipts.Add(item);
                }
            }
            
            return returnValue;
        }
        public override int GetAttachmentsCount()
        {
            // Sums form receipts and receipts across all expenses. Sum over nullable ints skips
            // null receipt lists. For example, 2 forms plus expenses holding 3 receipts and null
            // receipts gives 2 + 3 = 5. The final ?? 0 matters only when expenses itself is null.
            return (UserFlowState?.details?.rtdraForms?.Count() ?? 0) + (UserFlowState?.expenses?.Sum(x => x.receipts?.Count()) ?? 0);
        }

        public override void UpdateOverview(OverviewDataModel overviewDataModel,
            ClaimStep? nextStep = null)
        {
            // The step moves before the flags are written, so a caller can save the selection and
            // advance in one call. Omitting nextStep keeps the current step.
            if (nextStep.HasValue)
                UserFlowState.step = nextStep.Value;
            
            // Missing details and selection object are created here, so every overview save leaves
            // all six flags set from the model, including false for unselected costs.
            UserFlowState.details = UserFlowState.details ?? new ClaimDetails();
            UserFlowState.details.draServices = UserFlowState.details.draServices ?? new DRAServices();
           
            UserFlowState.details.draServices.mi = overviewDataModel.IsMortgageInterestSelected;
            UserFlowState.details.draServices.pi = overviewDataModel.IsPropertyInsuranceSelected;
            UserFlowState.details.draServices.rmp = overviewDataModel.IsRentalMobilePadSelected;
            UserFlowState.details.draServices.tps = overviewDataModel.IsTaxesPropertySchoolSelected;
            UserFlowState.details.draServices.ut = overviewDataModel.IsUtilitiesSelected;
            UserFlowState.details.draServices.pm = overviewDataModel.IsPropertyMaintenanceSelected;
        }

        /// <summary>
        /// Reads back the flags written by UpdateOverview.
        /// </summary>
        public override OverviewDataModel GetOverviewData()
        {
            var returnValue = new OverviewDataModel();

            // With no details or no draServices, the newly constructed model is returned
            // unchanged, so its flags keep whatever defaults OverviewDataModel gives them.
            if (UserFlowState.details == null)
                return returnValue;

            if (UserFlowState.details.draServices != null)
            {
                returnValue.IsMortgageInterestSelected = UserFlowState.details.draServices.mi;
                returnValue.IsPropertyInsuranceSelected = UserFlowState.details.draServices.pi;
                returnValue.IsRentalMobilePadSelected = UserFlowState.details.draServices.rmp;
                returnValue.IsTaxesPropertySchoolSelected = UserFlowState.details.draServices.tps;
                returnValue.IsUtilitiesSelected = UserFlowState.details.draServices.ut;
                returnValue.IsPropertyMaintenanceSelected = UserFlowState.details.draServices.pm;
            }

            return returnValue;
        }


    }
}
