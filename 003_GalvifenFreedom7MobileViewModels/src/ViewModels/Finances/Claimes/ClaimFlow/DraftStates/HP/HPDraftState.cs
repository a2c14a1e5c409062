/*
 * Sets up a draft expense claim for the home-purchase category and decides which claim screens the
 * user must pass through. The constructor writes the category identifiers, claim name and starting
 * step into the inherited ClaimDraft and UserFlowState. The property overrides supply labels,
 * upload folder settings and which repositories are shown. OrderedStepsLookup pairs each screen's
 * view model type with its ClaimStep, and the two step builders resolve view model types to steps
 * through the inherited GetClaimStep. GetStepsFilterByUserFlow returns the expense screens that
 * match the user's category selections, and GetRootSteps returns the closing screens that follow
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseMiscellaneousExpanse;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseSummary;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LegalAndTax;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP
{
    public class HPDraftState : HomeExpensesDraftState
    {
        /// <summary>
        /// Backing cache for OrderedStepsLookup, which fills it on first read and returns the same
        /// list instance on every later read.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps;
        /// <summary>
        /// Settable, with a default that equals the string UploadSyncSelectClaimCategoryId builds,
        /// so changing one does not change the other.
        /// </summary>
        public override string DocumentFileCategoryId { get; set; } = "C203";

        /// <summary>
        /// The base constructor runs first, and ClaimDraft and UserFlowState are dereferenced here
        /// without null checks, so the base type must have created both before this body runs.
        /// </summary>
        public HPDraftState(int moveId) : base(moveId)
        {
            ClaimDraft.UserFlowId = 3;
            ClaimDraft.ClaimCategory = 3;
            ClaimDraft.ClaimName = "Home Purchase";

            // Resumes the flow at the general-info screen, which comes right after the claim type
            // and claim category screens in OrderedStepsLookup.
            UserFlowState.step = ClaimStep.genInfoPriorLossHP;
            UserFlowState.type = Web.Finance1Models.ClaimType.HOME;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.HP;
            UserFlowState.name = "Home Purchase";
        }

        /// <summary>
        /// Each read builds a new binder with null arguments, so LongName gets a fresh binder every
        /// time it resolves its localized title.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        public override string ShortName => "HP";
        public override string LongName => TextSource.GetText("CLAIMS_CLAIMCATHPTITLE");
        public override int ExpenseCategoryId => 3;
        /// <summary>
        /// Maps to HomePurchaseSummaryViewModel in OrderedStepsLookup, so progress counting starts
        /// at the summary screen rather than at the selection screens before it.
        /// </summary>
        public override ClaimStep StartingPageForProgressBar => ClaimStep.additionalReceipts;
        public override string UploadSyncSelectClaimCategoryId => $"C{203}";
        public override int UploadSyncSelectFolderId => 4;

        /// <summary>
        /// Together with the next two flags, this keeps uploads in this flow and shows only the
        /// receipts repository, not the documents repository.
        /// </summary>
        public override bool RedirectUploadToDocumentRepo => false;

        public override bool ShowReceiptsRepo => true;

        public override bool ShowDocumentsRepo => false;

        public override int GetAttachmentsCount()
        {
            // Adds the hpDocs count to the sum over all expenses of their receipts plus documents,
            // and any null list, expense or parent counts as zero. For example, 2 hpDocs plus one
            // expense with 1 receipt and 1 document, plus another with 3 receipts, gives 2 + 2 + 3
            // = 7.
            return (UserFlowState?.details?.hpDocs?.Count() ?? 0) +
            (UserFlowState?.expenses?.Sum(x => (x?.receipts?.Count() ?? 0) + (x?.documents?.Count() ?? 0)) ?? 0);
        }

        /// <summary>
        /// Screens are listed in flow order: selection and general info, then the four category
        /// pickers, the summary, and the expense screens grouped as mortgage, legal and tax,
        /// inspections and other services, ending with miscellaneous and submit. The expense
        /// entries follow the same order in which GetStepsFilterByUserFlow adds them. Each type
        /// appears once.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup =>
            _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>()
            {
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel),ClaimStep.getClaimType),
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel),ClaimStep.getClaimCategory),
                new KeyValuePair<Type, ClaimStep>(typeof(HomeExpensesGeneralInfoHPViewModel),ClaimStep.genInfoPriorLossHP),
                new KeyValuePair<Type, ClaimStep>(typeof(MortgageFinancingCategoryViewModel),ClaimStep.mortgageFinancingCat),
                new KeyValuePair<Type, ClaimStep>(typeof(LegalAndTaxCategoryViewModel),ClaimStep.legalAndTaxCat),
                new KeyValuePair<Type, ClaimStep>(typeof(InspectionsCategoryViewModel),ClaimStep.hpInspectionCat),
                new KeyValuePair<Type, ClaimStep>(typeof(OtherServicesCategoryViewModel),ClaimStep.hpOtherServicesCat),
                new KeyValuePair<Type, ClaimStep>(typeof(HomePurchaseSummaryViewModel),ClaimStep.additionalReceipts),
                new KeyValuePair<Type, ClaimStep>(typeof(HPMortgageAppraisalFeeViewModel),ClaimStep.hpmortgageAppraisalFee),
                new KeyValuePair<Type, ClaimStep>(typeof(HPMortgageDefaultInsuranceViewModel),ClaimStep.hpMortgageDefaultInsurance),
                new KeyValuePair<Type, ClaimStep>(typeof(HPSecondMortgageUnsoldResidenceViewModel),ClaimStep.hp_second_mort_unsold_res),
                new KeyValuePair<Type, ClaimStep>(typeof(HPBridgeFinancingInterestViewModel),ClaimStep.hp_bridge_finance),
                new KeyValuePair<Type, ClaimStep>(typeof(HPShortTermLoanInterestViewModel),ClaimStep.hp_short_term_loan),
                new KeyValuePair<Type, ClaimStep>(typeof(HPMortgageInterestRateDifferentialViewModel),ClaimStep.hp_interest_differential),
                new KeyValuePair<Type, ClaimStep>(typeof(HPLegalTaxLegalFeeDisbursementViewModel),ClaimStep.legalFeesDisbursements),
                new KeyValuePair<Type, ClaimStep>(typeof(HPLegalTaxAttendingAttorneyFeesViewModel),ClaimStep.attendingAttorneyFees),
                new KeyValuePair<Type, ClaimStep>(typeof(HPLegalTaxTitleInsuranceViewModel),ClaimStep.titleInsurance),
                new KeyValuePair<Type, ClaimStep>(typeof(HPLegalTaxLandTransferWelcomeViewModel),ClaimStep.landTransferWelcomeFee),
                new KeyValuePair<Type, ClaimStep>(typeof(HPLegalTaxMunicipalLandTransferViewModel),ClaimStep.municipalLandTransferTax),
                new KeyValuePair<Type, ClaimStep>(typeof(HPHomeInspectionBuildingStructuralViewModel),ClaimStep.HI3),
                new KeyValuePair<Type, ClaimStep>(typeof(HPSurveyCertificateLocationViewModel),ClaimStep.survCertLocation),
                new KeyValuePair<Type, ClaimStep>(typeof(HPSpecializedInspectionViewModel),ClaimStep.hpSpecializedInspections),
                new KeyValuePair<Type, ClaimStep>(typeof(HPWellWaterPotabilityViewModel),ClaimStep.WW4),
                new KeyValuePair<Type, ClaimStep>(typeof(HPSepticSystemInspectionViewModel),ClaimStep.SS5),
                new KeyValuePair<Type, ClaimStep>(typeof(HPPyriteInspectionViewModel),ClaimStep.P6),
                new KeyValuePair<Type, ClaimStep>(typeof(HPTermiteInspectionViewModel),ClaimStep.T7),
                new KeyValuePair<Type, ClaimStep>(typeof(HPHVACViewModel),ClaimStep.H8),
                new KeyValuePair<Type, ClaimStep>(typeof(HPRadonViewModel),ClaimStep.R9),
                new KeyValuePair<Type, ClaimStep>(typeof(HPWoodBasementViewModel),ClaimStep.WB10),
                new KeyValuePair<Type, ClaimStep>(typeof(HPLabourAlteringLocksViewModel),ClaimStep.LALGS1),
                new KeyValuePair<Type, ClaimStep>(typeof(HPNewHomeWarrantyViewModel),ClaimStep.NHW2),
                new KeyValuePair<Type, ClaimStep>(typeof(HPHomeRenovationsforDisabledViewModel),ClaimStep.HRD3),
                new KeyValuePair<Type, ClaimStep>(typeof(HPCleaningatDestinationViewModel),ClaimStep.CD4),
                new KeyValuePair<Type, ClaimStep>(typeof(HPMiscellaneousExpanseViewModel),ClaimStep.misc),
                new KeyValuePair<Type, ClaimStep>(typeof(HPSubmitClaimViewModel),ClaimStep.submitClaim),
            });

        /// <summary>
        /// Gets list of claim steps filter by account user flow.
        /// </summary>
        /// <returns>List of steps to go.</returns>
        public List<ClaimStep> GetStepsFilterByUserFlow(TSPSServices TSPSServices = null)
        {
            // Steps are appended in a fixed order regardless of the order in which the user ticked
            // the selections, so the screen sequence stays stable.
            var ret = new List<ClaimStep>();
            var mortgageAndFinancing = GetMortgageAndFinancing();
            var legalAndTax = GetLegalAndTax();
            var inspections = GetInspections();
            var otherServices = GetOtherHpServices();
            // A caller-supplied TSPSServices is used as given; GetTSPSServices is called only when
            // the argument is null.
            var tspsServices = TSPSServices ?? GetTSPSServices();

            // When the same flag is also set on tspsServices, the screen is left out even though
            // the user selected it. This pairing applies only to maf, ldf, legal ti, ltwt, hibs
            // and scl. For example, legalAndTax.ti true with tspsServices.ti false adds title
            // insurance, while both true skips it.
            if (mortgageAndFinancing.maf && !tspsServices.maf)
            {
                ret.Add(GetClaimStep(typeof(HPMortgageAppraisalFeeViewModel)));
            }
            // This and the rest of the mortgage group depend on the user's selection alone, with
            // no tspsServices check.
            if (mortgageAndFinancing.mdi)
            {
                ret.Add(GetClaimStep(typeof(HPMortgageDefaultInsuranceViewModel)));
            }
            if (mortgageAndFinancing.smur)
            {
                ret.Add(GetClaimStep(typeof(HPSecondMortgageUnsoldResidenceViewModel)));
            }
            if (mortgageAndFinancing.bfi)
            {
                ret.Add(GetClaimStep(typeof(HPBridgeFinancingInterestViewModel)));
            }
            if (mortgageAndFinancing.stli)
            {
                ret.Add(GetClaimStep(typeof(HPShortTermLoanInterestViewModel)));
            }
            if (mortgageAndFinancing.mird)
            {
                ret.Add(GetClaimStep(typeof(HPMortgageInterestRateDifferentialViewModel)));
            }

            // Legal and tax screens: three of the five are also subject to the tspsServices check.
            if (legalAndTax.ldf && !tspsServices.ldf)
            {
                ret.Add(GetClaimStep(typeof(HPLegalTaxLegalFeeDisbursementViewModel)));
            }
            if (legalAndTax.afpaf)
            {
                ret.Add(GetClaimStep(typeof(HPLegalTaxAttendingAttorneyFeesViewModel)));
            }
            if (legalAndTax.ti && !tspsServices.ti)
            {
                ret.Add(GetClaimStep(typeof(HPLegalTaxTitleInsuranceViewModel)));
            }
            if (legalAndTax.ltwt && !tspsServices.ltwt)
            {
                ret.Add(GetClaimStep(typeof(HPLegalTaxLandTransferWelcomeViewModel)));
            }
            if (legalAndTax.mltt)
            {
                ret.Add(GetClaimStep(typeof(HPLegalTaxMunicipalLandTransferViewModel)));
            }

            // Inspection screens: only the building/structural and survey certificate screens are
            // also subject to the tspsServices check.
            if (inspections.hibs && !tspsServices.hibs)
            {
                ret.Add(GetClaimStep(typeof(HPHomeInspectionBuildingStructuralViewModel)));
            }
            if (inspections.scl && !tspsServices.scl)
            {
                ret.Add(GetClaimStep(typeof(HPSurveyCertificateLocationViewModel)));
            }
            if (inspections.si)
            {
                ret.Add(GetClaimStep(typeof(HPSpecializedInspectionViewModel)));
            }
            if (inspections.wwp)
            {
                ret.Add(GetClaimStep(typeof(HPWellWaterPotabilityViewModel)));
            }
            if (inspections.ssi)
            {
                ret.Add(GetClaimStep(typeof(HPSepticSystemInspectionViewModel)));
            }
            if (inspections.pi)
            {
                ret.Add(GetClaimStep(typeof(HPPyriteInspectionViewModel)));
            }
            // This ti belongs to inspections and selects the termite screen. It is a different
            // flag from legalAndTax.ti and is not checked against tspsServices.
            if (inspections.ti)
            {
                ret.Add(GetClaimStep(typeof(HPTermiteInspectionViewModel)));
            }
            if (inspections.hvac)
            {
                ret.Add(GetClaimStep(typeof(HPHVACViewModel)));
            }
            if (inspections.rd)
            {
                ret.Add(GetClaimStep(typeof(HPRadonViewModel)));
            }
            if (inspections.wb)
            {
                ret.Add(GetClaimStep(typeof(HPWoodBasementViewModel)));
            }

            // Other-services screens depend only on the user's selections.
            if (otherServices.lal)
            {
                ret.Add(GetClaimStep(typeof(HPLabourAlteringLocksViewModel)));
            }
            if (otherServices.nhw)
            {
                ret.Add(GetClaimStep(typeof(HPNewHomeWarrantyViewModel)));
            }
            if (otherServices.hrd)
            {
                ret.Add(GetClaimStep(typeof(HPHomeRenovationsforDisabledViewModel)));
            }
            if (otherServices.cd)
            {
                ret.Add(GetClaimStep(typeof(HPCleaningatDestinationViewModel)));
            }

            // The list is empty when nothing was selected, and it never contains the miscellaneous
            // or submit steps, which GetRootSteps supplies separately.
            return ret;
        }

        /// <summary>
        /// Returns a new list on each call with miscellaneous before submit, matching the last two
        /// entries of OrderedStepsLookup, so callers can append it after the filtered expense
        /// steps.
        /// </summary>
        public List<ClaimStep> GetRootSteps()
        {
            return new List<ClaimStep>()
            {
                GetClaimStep(typeof(HPMiscellaneousExpanseViewModel)),
                GetClaimStep(typeof(HPSubmitClaimViewModel)),
            };
        }
    }
}
