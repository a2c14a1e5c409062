/*
 * Defines the home-sale form of a home-expenses claim draft: it fixes the draft's identifiers,
 * upload category and repository switches, and describes which pages the claim wizard may visit.
 * OrderedStepsLookup pairs each wizard view model type with its ClaimStep in display order and is
 * built once per instance. GetStepsFilterByUserFlow reads the selections made on the category
 * pages, together with the TSPS service selection, and returns only the detail steps that apply.
 * GetRootSteps supplies the miscellaneous-expense and submit steps that come after them.
 * GetAttachmentsCount totals the files held on the flow state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseMiscellaneousExpanse;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomeSaleSummary;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LegalAndTax;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS
{
    /// <summary>
    /// Takes its draft and flow state from HomeExpensesDraftState; the overrides here only supply
    /// home-sale values.
    /// </summary>
    public class HSDraftState : HomeExpensesDraftState
    {
        /// <summary>
        /// The base constructor runs first with moveId, so ClaimDraft and UserFlowState exist
        /// before these assignments write the home-sale identity into both.
        /// </summary>
        public HSDraftState(int moveId) : base(moveId)
        {
            ClaimDraft.UserFlowId = 4;
            ClaimDraft.ClaimCategory = 4;
            ClaimDraft.ClaimName = "Home Sale";
            // The flow begins on the home-sale general info page, which OrderedStepsLookup maps to
            // HomeExpensesGeneralInfoHSViewModel.
            UserFlowState.step = ClaimStep.GeneralCategoryHSViewModel;
            UserFlowState.type = Web.Finance1Models.ClaimType.HOME;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.HS;
            UserFlowState.name = "Home Sale";
        }

        /// <summary>
        /// Unlike the other overrides this one is settable; its initial value matches
        /// UploadSyncSelectClaimCategoryId.
        /// </summary>
        public override string DocumentFileCategoryId { get; set; } = "C201";
        /// <summary>
        /// Each read builds a new binder with a null namespace and a null type name, and LongName
        /// reads it on every access, so the title text is looked up again each time.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);
        public override string ShortName => "HS";
        public override string LongName => TextSource.GetText("CLAIMS_CLAIMCATHSTITLE");
        public override int ExpenseCategoryId => 4;
        /// <summary>
        /// The progress bar starts at the step that OrderedStepsLookup registers for
        /// HomeSaleSummaryViewModel, not at the general info page set in the constructor.
        /// </summary>
        public override ClaimStep StartingPageForProgressBar => ClaimStep.ExpensesCategoryHSViewModel;
        public override string UploadSyncSelectClaimCategoryId => "C201";
        public override int UploadSyncSelectFolderId => 4;
        /// <summary>
        /// Uploads are not redirected to the document repository, and of the two repositories only
        /// the receipts one is shown.
        /// </summary>
        public override bool RedirectUploadToDocumentRepo => false;
        public override bool ShowReceiptsRepo => true;
        public override bool ShowDocumentsRepo => false;

        public override int GetAttachmentsCount()
        {
            // A missing state, details or hsDocs list counts as zero.
            var hsDocsCount = UserFlowState?.details?.hsDocs?.Count() ?? 0;
            // For each expense, the receipt count plus the document count is an int?, and it is
            // null if either list is null; Sum skips nulls. For example, one expense with 2
            // receipts and 1 document and another with 3 receipts and null documents give 3, so
            // with 2 hsDocs the method returns 5. An empty expense list sums to 0, while a null
            // list yields null.
            var expenseAttachmentsCount = UserFlowState?.expenses?.Sum(x => x?.receipts?.Count() + x?.documents?.Count());
            // The + binds before ??, so if expenseAttachmentsCount is null the whole sum falls back to 0.
            return hsDocsCount + expenseAttachmentsCount ?? 0;
        }

        /// <summary>
        /// Backing cache for OrderedStepsLookup; it stays null until the first read.
        /// </summary>
        private List<KeyValuePair<Type, ClaimStep>> _steps;
        
        /// <summary>
        /// Built on the first read and reused after that, so every read returns the same list
        /// instance. The order is: the type and category pages, the six category pages, the
        /// summary, then the detail pages grouped in the same category order that
        /// GetStepsFilterByUserFlow adds them, and last the miscellaneous and submit pages. The
        /// summary is registered under ExpensesCategoryHSViewModel and the miscellaneous page under
        /// MiscellaneousExpansesCategoryViewModel, not under steps named after their types.
        /// </summary>
        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup =>
            _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>
            {
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel), ClaimStep.ClaimTypeViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel), ClaimStep.ClaimCategoryViewModel),
                
                new KeyValuePair<Type, ClaimStep>(typeof(HomeExpensesGeneralInfoHSViewModel), ClaimStep.GeneralCategoryHSViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(MortgageFinancingCategoryViewModel), ClaimStep.MortgageFinancingCategoryViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(LegalAndTaxCategoryViewModel), ClaimStep.LegalAndTaxCategoryViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(InspectionsCategoryViewModel), ClaimStep.InspectionsCateogoryViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(SellingCostsCategoryViewModel), ClaimStep.SellingCostsCategoryViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(OtherServicesCategoryViewModel), ClaimStep.OtherServicesCategoryViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HomeSaleSummaryViewModel), ClaimStep.ExpensesCategoryHSViewModel),

                new KeyValuePair<Type, ClaimStep>(typeof(HPMortgageAppraisalFeeViewModel), ClaimStep.HPMortgageAppraisalFeeViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HSHomeEquityAssistanceViewModel), ClaimStep.HSHomeEquityAssistanceViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HSMortgageDischargeFeeViewModel), ClaimStep.HSMortgageDischargeFeeViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HSMortgageEarlyRepaymentPenaltyViewModel), ClaimStep.HSMortgageEarlyRepaymentPenaltyViewModel),
                
                new KeyValuePair<Type, ClaimStep>(typeof(HSLegalTaxLandTitlesConversionViewModel), ClaimStep.HSLegalTaxLandTitlesConversionViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPLegalTaxLegalFeeDisbursementViewModel), ClaimStep.HPLegalTaxLegalFeeDisbursementViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPLegalTaxAttendingAttorneyFeesViewModel), ClaimStep.HPLegalTaxAttendingAttorneyFeesViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HSLegalTaxCourierServiceViewModel), ClaimStep.HSLegalTaxCourierServiceViewModel),
                
                new KeyValuePair<Type, ClaimStep>(typeof(HPHomeInspectionBuildingStructuralViewModel), ClaimStep.HPHomeInspectionBuildingStructuralViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPSurveyCertificateLocationViewModel), ClaimStep.HPSurveyCertificateLocationViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPWoodEnergyTechnologyTransferViewModel), ClaimStep.HPWoodEnergyTechnologyTransferViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPWellWaterPotabilityViewModel), ClaimStep.HPWellWaterPotabilityViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPSepticSystemInspectionViewModel), ClaimStep.HPSepticSystemInspectionViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPPyriteInspectionViewModel), ClaimStep.HPPyriteInspectionViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPTermiteInspectionViewModel), ClaimStep.HPTermiteInspectionViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPHVACViewModel), ClaimStep.HPHVACViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPRadonViewModel), ClaimStep.HPRadonViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPWoodBasementViewModel), ClaimStep.HPWoodBasementViewModel),
                
                new KeyValuePair<Type, ClaimStep>(typeof(HSPrivateSellingExpensesViewModel), ClaimStep.HSPrivateSellingExpensesViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HSRealEstateCommissionsViewModel), ClaimStep.HSRealEstateCommissionsViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HSMarketingIncentiveViewModel), ClaimStep.HSMarketingIncentiveViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HSHomeStagingViewModel), ClaimStep.HSHomeStagingViewModel),
                
                new KeyValuePair<Type, ClaimStep>(typeof(HSCleaningAtOriginViewModel), ClaimStep.HSCleaningAtOriginViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HSAppraisalIncomeAcreageViewModel), ClaimStep.HSAppraisalIncomeAcreageViewModel),
                new KeyValuePair<Type, ClaimStep>(typeof(HPMiscellaneousExpanseViewModel), ClaimStep.MiscellaneousExpansesCategoryViewModel),
                
                new KeyValuePair<Type, ClaimStep>(typeof(HSSubmitClaimViewModel), ClaimStep.HSSubmitClaimViewModel)
                });

        /// <summary>
        /// Builds the list of detail steps from the category-page selections, in the same order as
        /// the lookup. A caller may pass a TSPSServices selection; otherwise the stored one is
        /// read. The result never includes the miscellaneous or submit steps, and it is empty when
        /// no flag is set.
        /// </summary>
        public List<ClaimStep> GetStepsFilterByUserFlow(TSPSServices TSPSServices = null)
        {
            var finalSteps = new List<ClaimStep>();

            // There is one flag object per category page; the boolean fields tested below come
            // from these.
            var mortgageAndFinancing = GetMortgageAndFinancing();
            var legalAndTax = GetLegalAndTax();
            var inspections = GetInspections();
            var otherHsServices = GetOtherHsServices();
            var SellingCosts = GetSellingCosts();

            // A non-null argument replaces the stored TSPS selection for this call only.
            var TSPSServicesSelectedByUser = TSPSServices ?? GetTSPSServices();

            // When a flag is paired with the TSPS flag of the same name, the page is added only if
            // the expense is selected and the same item is not selected as a TSPS service. For
            // example, maf true with TSPS maf true skips the appraisal fee page, and maf true with
            // TSPS maf false adds it.
            if (mortgageAndFinancing.maf && !TSPSServicesSelectedByUser.maf)
                finalSteps.Add(GetClaimStep(typeof(HPMortgageAppraisalFeeViewModel)));
            // hea has no TSPS check, so its page depends only on the mortgage selection.
            if (mortgageAndFinancing.hea)
                finalSteps.Add(GetClaimStep(typeof(HSHomeEquityAssistanceViewModel)));
            if (mortgageAndFinancing.merp && !TSPSServicesSelectedByUser.merp)
                finalSteps.Add(GetClaimStep(typeof(HSMortgageEarlyRepaymentPenaltyViewModel)));

            // In this group ltc, ldf and cs are checked against the TSPS selection; afpaf is not.
            if (legalAndTax.ltc && !TSPSServicesSelectedByUser.ltc)
                finalSteps.Add(GetClaimStep(typeof(HSLegalTaxLandTitlesConversionViewModel)));
            if (legalAndTax.ldf && !TSPSServicesSelectedByUser.ldf)
                finalSteps.Add(GetClaimStep(typeof(HPLegalTaxLegalFeeDisbursementViewModel)));
            if (legalAndTax.afpaf)
                finalSteps.Add(GetClaimStep(typeof(HPLegalTaxAttendingAttorneyFeesViewModel)));
            if (legalAndTax.cs && !TSPSServicesSelectedByUser.cs)
                finalSteps.Add(GetClaimStep(typeof(HSLegalTaxCourierServiceViewModel)));
            
            // Only hibs is checked against the TSPS selection; the other nine inspection pages
            // depend only on their own flags.
            if (inspections.hibs && !TSPSServicesSelectedByUser.hibs)
                finalSteps.Add(GetClaimStep(typeof(HPHomeInspectionBuildingStructuralViewModel)));
            if (inspections.scl)
                finalSteps.Add(GetClaimStep(typeof(HPSurveyCertificateLocationViewModel)));
            if (inspections.wett)
                finalSteps.Add(GetClaimStep(typeof(HPWoodEnergyTechnologyTransferViewModel)));
            if (inspections.wwp)
                finalSteps.Add(GetClaimStep(typeof(HPWellWaterPotabilityViewModel)));
            if (inspections.ssi)
                finalSteps.Add(GetClaimStep(typeof(HPSepticSystemInspectionViewModel)));
            if (inspections.pi)
                finalSteps.Add(GetClaimStep(typeof(HPPyriteInspectionViewModel)));
            if (inspections.ti)
                finalSteps.Add(GetClaimStep(typeof(HPTermiteInspectionViewModel)));
            if (inspections.hvac)
                finalSteps.Add(GetClaimStep(typeof(HPHVACViewModel)));
            if (inspections.rd)
                finalSteps.Add(GetClaimStep(typeof(HPRadonViewModel)));
            if (inspections.wb)
                finalSteps.Add(GetClaimStep(typeof(HPWoodBasementViewModel)));

            // In this group rec and mi are checked against the TSPS selection; pse and hs are not.
            if (SellingCosts.pse)
                finalSteps.Add(GetClaimStep(typeof(HSPrivateSellingExpensesViewModel)));
            if (SellingCosts.rec && !TSPSServicesSelectedByUser.rec)
                finalSteps.Add(GetClaimStep(typeof(HSRealEstateCommissionsViewModel)));
            if (SellingCosts.mi && !TSPSServicesSelectedByUser.mi)
                finalSteps.Add(GetClaimStep(typeof(HSMarketingIncentiveViewModel)));
            if (SellingCosts.hs)
                finalSteps.Add(GetClaimStep(typeof(HSHomeStagingViewModel)));
            
            // Here aia is checked against the TSPS selection; co is not.
            if (otherHsServices.co)
                finalSteps.Add(GetClaimStep(typeof(HSCleaningAtOriginViewModel)));
            if (otherHsServices.aia && !TSPSServicesSelectedByUser.aia)
                finalSteps.Add(GetClaimStep(typeof(HSAppraisalIncomeAcreageViewModel)));

            // The list holds steps in the order the checks ran, with no duplicates, because each
            // check adds a different page.
            return finalSteps;
        }

        /// <summary>
        /// Returns the same two steps in the same order on every call, whatever the selections:
        /// miscellaneous expenses, then submit, matching their places at the end of
        /// OrderedStepsLookup.
        /// </summary>
        public List<ClaimStep> GetRootSteps()
        {
            return new List<ClaimStep>
            {
                GetClaimStep(typeof(HPMiscellaneousExpanseViewModel)),
                GetClaimStep(typeof(HSSubmitClaimViewModel))
            };
        }
    }
}
