/*
 * Drives the home sale summary step of a claim: it shows the service categories saved in the home
 * sale draft as five multi-select groups, lists the supporting documents those services need, and
 * collects attached files. OnRefresh reads category flags, saved selections and saved documents
 * from HSDraftState. SetCategories rebuilds the buttons and numbered document titles before
 * OnRefresh restores the saved selections onto them. CreateTSPSServicesData turns the current
 * selections back into a TSPSServices object, and UpdateClaimData writes it into the draft with
 * the attached files and an optional step. OnNext validates, rebuilds the page path from the
 * selections, saves and moves on; OnBack saves and goes back without validating, and every attach
 * path re-runs the single attachment rule through ValidateEligibility.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomeSaleSummary
{
    /// <summary>
    /// Each category has a RadioGroup holding its buttons and a matching Empty flag, which
    /// SetCategories sets when the group ends up with no buttons so the view can treat that section
    /// as empty.
    /// </summary>
    public class HomeSaleSummaryViewModel : ClaimBaseViewModel
    {
        /// <summary>
        /// The group's button Data values are the enum members that OnRefresh and
        /// CreateTSPSServicesData match on when reading and writing the draft flags.
        /// </summary>
        private RadioGroup<ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType> _claimMortgageAndFinancingList;
        private bool _claimMortgageAndFinancingListEmpty;
        public RadioGroup<ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType> ClaimMortgageAndFinancingList
        {
            get => _claimMortgageAndFinancingList;
            set => SetProperty(ref _claimMortgageAndFinancingList, value);
        }

        public bool ClaimMortgageAndFinancingListEmpty
        {
            get => _claimMortgageAndFinancingListEmpty;
            set => SetProperty(ref _claimMortgageAndFinancingListEmpty, value);
        }

        private RadioGroup<ClaimFlow.LegalAndTax.LegalAndTaxType> _claimLegalAndTaxTypeList;
        private bool _claimLegalAndTaxTypeListEmpty;
        public RadioGroup<ClaimFlow.LegalAndTax.LegalAndTaxType> ClaimLegalAndTaxTypeList
        {
            get => _claimLegalAndTaxTypeList;
            set => SetProperty(ref _claimLegalAndTaxTypeList, value);
        }

        public bool ClaimLegalAndTaxTypeListEmpty
        {
            get => _claimLegalAndTaxTypeListEmpty;
            set => SetProperty(ref _claimLegalAndTaxTypeListEmpty, value);
        }

        private RadioGroup<ClaimFlow.Inspecetions.InspectionsType> _claimInspectionsTypeList;
        private bool _claimInspectionsTypeListEmpty;
        public RadioGroup<ClaimFlow.Inspecetions.InspectionsType> ClaimInspectionsTypeTypeList
        {
            get => _claimInspectionsTypeList;
            set => SetProperty(ref _claimInspectionsTypeList, value);
        }

        public bool ClaimInspectionsTypeListEmpty
        {
            get => _claimInspectionsTypeListEmpty;
            set => SetProperty(ref _claimInspectionsTypeListEmpty, value);
        }

        private RadioGroup<ClaimFlow.SellingCosts.SellingCostsType> _claimSellingCostsTypeList;
        private bool _claimSellingCostsTypeListEmpty;
        public RadioGroup<ClaimFlow.SellingCosts.SellingCostsType> ClaimSellingCostsTypeList
        {
            get => _claimSellingCostsTypeList;
            set => SetProperty(ref _claimSellingCostsTypeList, value);
        }

        public bool ClaimSellingCostsTypeListEmpty
        {
            get => _claimSellingCostsTypeListEmpty;
            set => SetProperty(ref _claimSellingCostsTypeListEmpty, value);
        }

        private RadioGroup<ClaimFlow.OtherServices.OtherServicesType> _claimOthersTypeList;
        private bool _claimOthersTypeListEmpty;
        public RadioGroup<ClaimFlow.OtherServices.OtherServicesType> ClaimOthersTypeList
        {
            get => _claimOthersTypeList;
            set => SetProperty(ref _claimOthersTypeList, value);
        }

        public bool ClaimOthersTypeListEmpty
        {
            get => _claimOthersTypeListEmpty;
            set => SetProperty(ref _claimOthersTypeListEmpty, value);
        }

        /// <summary>
        /// Headings filled in OnLoad; the three document titles are instead set by SetCategories,
        /// numbered, or null when that document is not required.
        /// </summary>
        private string _mortgageAndFinancingtitle;
        private string _legalAndTaxTypetitle;
        private string _inspectionsTypetitle;
        private string _sellingCostsTypetitle;
        private string _othersTypetitle;
        private string _TPSPTitle;
        private string _attachmentsTitle;
        private string _supportingDocumentsTitle;
        private string _supportingDocumentsInstructionTitle;
        private string _supportingDocumentsInstruction2Title;
        private string _documentMortgageAppraisalTitle;
        private string _documentPurchaseAgreementTitle;
        private string _documentSaleAgreementTitle;
        /// <summary>
        /// _isFormAttached mirrors whether Form.AttachedReceipts holds any item, and
        /// _hasDocumentToAttach is computed by SetCategories; together they decide the
        /// IsFormAttached validation rule.
        /// </summary>
        private bool _isFormAttached;
        private bool _hasDocumentToAttach;
        private bool _showTPSPClaim;
        private string _missingFormError;


        public string MortgageAndFinancingtitle
        {
            get => _mortgageAndFinancingtitle;
            set => SetProperty(ref _mortgageAndFinancingtitle, value);
        }

        public string LegalAndTaxTypetitle
        {
            get => _legalAndTaxTypetitle;
            set => SetProperty(ref _legalAndTaxTypetitle, value);
        }

        public string InspectionsTypetitle
        {
            get => _inspectionsTypetitle;
            set => SetProperty(ref _inspectionsTypetitle, value);
        }

        public string SellingCostsTypetitle
        {
            get => _sellingCostsTypetitle;
            set => SetProperty(ref _sellingCostsTypetitle, value);
        }

        public string OthersTypetitle
        {
            get => _othersTypetitle;
            set => SetProperty(ref _othersTypetitle, value);
        }

        public string TPSPTitle
        {
            get => _TPSPTitle;
            set => SetProperty(ref _TPSPTitle, value);
        }

        public string AttachmentsTitle
        {
            get => _attachmentsTitle;
            set => SetProperty(ref _attachmentsTitle, value);
        }

        public string SupportingDocumentsTitle
        {
            get => _supportingDocumentsTitle;
            set => SetProperty(ref _supportingDocumentsTitle, value);
        }

        public string SupportingDocumentsInstructionTitle
        {
            get => _supportingDocumentsInstructionTitle;
            set => SetProperty(ref _supportingDocumentsInstructionTitle, value);
        }

        public string SupportingDocumentsInstruction2Title
        {
            get => _supportingDocumentsInstruction2Title;
            set => SetProperty(ref _supportingDocumentsInstruction2Title, value);
        }

        public string DocumentMortgageAppraisalTitle
        {
            get => _documentMortgageAppraisalTitle;
            set => SetProperty(ref _documentMortgageAppraisalTitle, value);
        }

        public string DocumentPurchaseAgreementTitle
        {
            get => _documentPurchaseAgreementTitle;
            set => SetProperty(ref _documentPurchaseAgreementTitle, value);
        }

        public string DocumentSaleAgreementTitle
        {
            get => _documentSaleAgreementTitle;
            set => SetProperty(ref _documentSaleAgreementTitle, value);
        }

        /// <summary>
        /// The setter also makes PickDocumentCommand re-query CanExecute after the change; the
        /// null-conditional call skips this while the command is still null.
        /// </summary>
        public bool IsFormAttached
        {
            get => _isFormAttached;
            set
            {
                SetProperty(ref _isFormAttached, value);
                PickDocumentCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Same CanExecute re-query as IsFormAttached; written at the end of each SetCategories
        /// run.
        /// </summary>
        public bool HasDocumentToAttach
        {
            get => _hasDocumentToAttach;
            set
            {
                SetProperty(ref _hasDocumentToAttach, value);
                PickDocumentCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Reset to false in OnLoad and at the start of each refresh, then set true by OnRefresh
        /// when any category button is restored.
        /// </summary>
        public bool ShowTPSPClaim
        {
            get => _showTPSPClaim;
            set => SetProperty(ref _showTPSPClaim, value);
        }

        /// <summary>
        /// Holds the IsFormAttached validation message, or an empty string once validation passes;
        /// written only by ValidateEligibility.
        /// </summary>
        public string MissingFormError
        {
            get => _missingFormError;
            set => SetProperty(ref _missingFormError, value);
        }

        /// <summary>
        /// Null when there is no parameter or its draft state is not an HSDraftState; SetCategories
        /// and OnRefresh dereference it directly, so this screen expects the flow to pass a home
        /// sale draft.
        /// </summary>
        public ClaimFlow.DraftStates.HS.HSDraftState HSDraftState => _parameter?.DraftState as ClaimFlow.DraftStates.HS.HSDraftState;

        /// <summary>
        /// MIME types the file picker may offer, ten entries: JPEG and PNG images, PDF, and both
        /// the Open XML and the older binary formats for Word, Excel and PowerPoint.
        /// </summary>
        public override string[] AcceptedFileTypes()
        {
            return new string[]
            {
                        // images
				        "image/jpg",
                "image/jpeg",
                "image/png",
                // pdf
				        "application/pdf",
						// word docx
						"application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                // word old one
						"application/msword",
                // excel xlsx new one
						"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                // excel xls older than strict - docs
						"application/vnd.ms-excel",
                // powerpoint new one
						"application/vnd.openxmlformats-officedocument.presentationml.presentation",
                // powerpoint - older than strict - docs
						"application/vnd.ms-powerpoint"
            };
        }

        /// <summary>
        /// Collects the attached files for this step; its AttachedReceipts collection is what the
        /// change handler watches and what UpdateClaimData copies into the draft.
        /// </summary>
        public ExpenseReceiptModel Form { get; private set; } = new ExpenseReceiptModel();

        /// <summary>
        /// Every group is made multi-select so several services can be ticked within one category;
        /// the buttons themselves are added later by SetCategories.
        /// </summary>
        public HomeSaleSummaryViewModel()
        {
            ClaimMortgageAndFinancingList = new RadioGroup<ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType>();
            ClaimMortgageAndFinancingList.IsMultiSelect = true;

            ClaimLegalAndTaxTypeList = new RadioGroup<ClaimFlow.LegalAndTax.LegalAndTaxType>();
            ClaimLegalAndTaxTypeList.IsMultiSelect = true;

            ClaimInspectionsTypeTypeList = new RadioGroup<ClaimFlow.Inspecetions.InspectionsType>();
            ClaimInspectionsTypeTypeList.IsMultiSelect = true;

            ClaimSellingCostsTypeList = new RadioGroup<ClaimFlow.SellingCosts.SellingCostsType>();
            ClaimSellingCostsTypeList.IsMultiSelect = true;

            ClaimOthersTypeList = new RadioGroup<ClaimFlow.OtherServices.OtherServicesType>();
            ClaimOthersTypeList.IsMultiSelect = true;
        }

        /// <summary>
        /// Fills fixed texts only; the category buttons and document titles depend on the draft and
        /// are built during OnRefresh.
        /// </summary>
        protected override Task OnLoad()
        {
            Title = TextSource.GetText("HOME_SALE_SUMMARY_TITLE");
            // Any {0} placeholder in the subtitle resource is replaced by two line breaks,
            // splitting the instruction into paragraphs.
            Instruction = string.Format(TextSource.GetText("HOME_SALE_SUMMARY_SUBTITLE"), "\n\n");

            var tpsp_text = TextSource.GetText("TPSP_TEXT");
            // Bolds the first occurrence of the TPSP text inside the formatted instruction: Start
            // is its index and End is Start plus its length, so text found at 40 with length 12
            // gives the span 40 to 52.
            PartialBoldInstruction = new PartialBoldModel()
            {
                Text = Instruction,
                BoldSpans = new List<BoldSpan>
                {
                    new BoldSpan
                    {
                        Start = Instruction.IndexOf(tpsp_text),
                        End = Instruction.IndexOf(tpsp_text) + tpsp_text.ToString().Length
                    }
                }
            };

            MortgageAndFinancingtitle = TextSource.GetText("MORTGAGE_FINANCING_TITLE");
            LegalAndTaxTypetitle = TextSource.GetText("LEGAL_TAX_TITLE");
            InspectionsTypetitle = TextSource.GetText("INSPECTIONS_TITLE");
            SellingCostsTypetitle = TextSource.GetText("SELLING_COSTS_TITLE");
            OthersTypetitle = TextSource.GetText("OTHER_SERVICES_TITLE");
            TPSPTitle = TextSource.GetText("HOME_PURCHASE_THIRD_PARTY_PROVIDER_TITLE");
            AttachmentsTitle = TextSource.GetText("HOME_PURCHASE_ATTACHMENTS_TITLE");
            SupportingDocumentsTitle = TextSource.GetText("HOME_PURCHASE_SUPPORTING_DOCUMENTS_TITLE");
            SupportingDocumentsInstructionTitle = TextSource.GetText("HOME_PURCHASE_SUPPORTING_DOCUMENTS_TEXT_1");
            SupportingDocumentsInstruction2Title = TextSource.GetText("HOME_PURCHASE_SUPPORTING_DOCUMENTS_TEXT_2");
            // Kept hidden until OnRefresh finds category buttons to show.
            ShowTPSPClaim = false;

            return base.OnLoad();
        }

        /// <summary>
        /// The handler is attached when the view appears and detached when it disappears, so
        /// attachment changes trigger validation only while this page is visible.
        /// </summary>
        public override void ViewAppearing()
        {
            SetupValidationTriggers();
            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            TeardownValidationTriggers();
            base.ViewDisappearing();
        }

        /// <summary>
        /// Setup and teardown both skip without error when Form or its AttachedReceipts is null.
        /// </summary>
        private void SetupValidationTriggers()
        {
            if (Form?.AttachedReceipts != null) Form.AttachedReceipts.CollectionChanged += Forms_CollectionChanged;
        }

        private void TeardownValidationTriggers()
        {
            if (Form?.AttachedReceipts != null) Form.AttachedReceipts.CollectionChanged -= Forms_CollectionChanged;
        }

        /// <summary>
        /// Runs for any add, remove or clear on the attachments, including the clear and re-attach
        /// in OnRefresh while the view is visible; the flag is recomputed from the collection
        /// itself, not from the event arguments.
        /// </summary>
        private void Forms_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
            ValidateEligibility(nameof(IsFormAttached));
        }

        /// <summary>
        /// Rebuilds all five groups from the draft's category flags, then works out which
        /// supporting documents are needed. Each group is cleared first, so repeated refreshes do
        /// not duplicate buttons; selection state is not touched here and is restored by OnRefresh
        /// afterwards.
        /// </summary>
        void SetCategories()
        {
            ClaimMortgageAndFinancingList.ClearButtons();
            var mortgageAndFinancing = HSDraftState.GetMortgageAndFinancing();
            if (mortgageAndFinancing.maf)
            {
                ClaimMortgageAndFinancingList.Add(TextSource.GetText("HOME_APPRAISAL_FEE_TITLE"), TextSource.GetText("MORTGAGE_FINANCING_APPRAISAL_FEE_SUBTITLE"), ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType.maf);
            }

            if (mortgageAndFinancing.merp)
            {
                ClaimMortgageAndFinancingList.Add(TextSource.GetText("MORTGAGE_FINANCING_EARLY_REPAYMENT_PENALTY_TITLE"), TextSource.GetText("MORTGAGE_FINANCING_EARLY_REPAYMENT_PENALTY_SUBTITLE"), ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType.merp);
            }

            // Computed after the adds so the view can show an empty state for a category with no
            // enabled service; the other four groups follow the same pattern.
            ClaimMortgageAndFinancingListEmpty = ClaimMortgageAndFinancingList.Buttons.Count == 0;

            ClaimLegalAndTaxTypeList.ClearButtons();
            var legalAndTax = HSDraftState.GetLegalAndTax();
            if (legalAndTax.ltc)
            {
                ClaimLegalAndTaxTypeList.Add(TextSource.GetText("LEGAL_FEES_DISCHARGE_LAND_TITLES_CONVERSION_TITLE"), TextSource.GetText("LEGAL_FEES_DISCHARGE_LAND_TITLES_CONVERSION_SUBTITLE"), ClaimFlow.LegalAndTax.LegalAndTaxType.ltc);
            }

            if (legalAndTax.ldf)
            {
                ClaimLegalAndTaxTypeList.Add(TextSource.GetText("LEGAL_FEES_DISBURSEMENTS_TITLE"), TextSource.GetText("LEGAL_FEES_DISBURSEMENTS_SUBTITLE"), ClaimFlow.LegalAndTax.LegalAndTaxType.ldf);
            }

            if (legalAndTax.cs)
            {
                ClaimLegalAndTaxTypeList.Add(TextSource.GetText("LEGAL_FEES_COURIER_SERVICE_TITLE"), TextSource.GetText("LEGAL_FEES_COURIER_SERVICE_SUBTITLE"), ClaimFlow.LegalAndTax.LegalAndTaxType.cs);
            }

            ClaimLegalAndTaxTypeListEmpty = ClaimLegalAndTaxTypeList.Buttons.Count == 0;

            ClaimInspectionsTypeTypeList.ClearButtons();
            var inspections = HSDraftState.GetInspections();
            if (inspections.hibs)
            {
                // Inspections, selling costs and other services buttons carry no subtitle.
                ClaimInspectionsTypeTypeList.Add(TextSource.GetText("INSPECTIONS_HOME_BUILDING_TITLE"), string.Empty, ClaimFlow.Inspecetions.InspectionsType.hibs);
            }
            ClaimInspectionsTypeListEmpty = ClaimInspectionsTypeTypeList.Buttons.Count == 0;

            ClaimSellingCostsTypeList.ClearButtons();
            var sellingCosts = HSDraftState.GetSellingCosts();
            if (sellingCosts.rec)
            {
                ClaimSellingCostsTypeList.Add(TextSource.GetText("SELLING_COSTS_REAL_ESTATE_COMMISSIONS_TITLE"), string.Empty, ClaimFlow.SellingCosts.SellingCostsType.rec);
            }

            if (sellingCosts.mi)
            {
                ClaimSellingCostsTypeList.Add(TextSource.GetText("SELLING_COSTS_MARKETING_INCENTIVE_TITLE"), string.Empty, ClaimFlow.SellingCosts.SellingCostsType.mi);
            }
            ClaimSellingCostsTypeListEmpty = ClaimSellingCostsTypeList.Buttons.Count == 0;

            ClaimOthersTypeList.ClearButtons();
            var otherHsServices = HSDraftState.GetOtherHsServices();
            if (otherHsServices.aia)
            {
                ClaimOthersTypeList.Add(TextSource.GetText("OTHER_SERVICES_APPRAISAL_INCOME_ACREAGE_TITLE"), string.Empty, ClaimFlow.OtherServices.OtherServicesType.aia);
            }
            ClaimOthersTypeListEmpty = ClaimOthersTypeList.Buttons.Count == 0;

            //Calculate if we have documents to attach
            bool appraiseDocumentRequired = mortgageAndFinancing.maf || sellingCosts.pse || sellingCosts.mi || otherHsServices.aia;
            // Some flags read here, such as hea, pse and afpaf, have no button in these groups but
            // still decide which documents are required.
            bool saleDocumentRequired = mortgageAndFinancing.hea || mortgageAndFinancing.merp || legalAndTax.ltc || legalAndTax.ldf || legalAndTax.afpaf || legalAndTax.cs || sellingCosts.pse || sellingCosts.rec || sellingCosts.mi;
            bool purchaseDocumentRequired = mortgageAndFinancing.hea;
            // Titles are numbered across the required documents only, in the order appraisal, sale
            // agreement, purchase agreement. With maf and hea set, appraisal is 1, sale is 2 (hea
            // makes it required) and purchase is 3; with only rec set, the sale agreement alone is
            // 1 and the other two titles are null.
            int documentIndex = 1;
            if (appraiseDocumentRequired)
            {
                DocumentMortgageAppraisalTitle = $"{documentIndex}. {TextSource.GetText("HOME_SALE_DOCUMENT_HOME_APPRAISAL")}";
                documentIndex += 1;
            }
            else
            {
                // A document that is not required gets a null title, so no title is kept from an
                // earlier refresh.
                DocumentMortgageAppraisalTitle = null;
            }
            if (saleDocumentRequired)
            {
                DocumentSaleAgreementTitle = $"{documentIndex}. {TextSource.GetText("HOME_PURCHASE_DOCUMENT_SALE_AGREEMENT")}";
                documentIndex += 1;
            }
            else
            {
                DocumentSaleAgreementTitle = null;
            }
            if (purchaseDocumentRequired)
            {
                DocumentPurchaseAgreementTitle = $"{documentIndex}. {TextSource.GetText("HOME_PURCHASE_DOCUMENT_AGREEMENT")}";
                documentIndex += 1;
            }
            else
            {
                DocumentPurchaseAgreementTitle = null;
            }
            // Feeds the validation rule: when no document is required, the step passes without any
            // attachment.
            HasDocumentToAttach = purchaseDocumentRequired || saleDocumentRequired || appraiseDocumentRequired;
        }

        /// <summary>
        /// While _blockRefresh is set, nothing here runs except base.OnRefresh. Otherwise the
        /// screen is restored from the draft in this order: upload target, category buttons, saved
        /// selections, saved attachments.
        /// </summary>
        protected override async Task OnRefresh()
        {
            if (!_blockRefresh)
            {
                // Prepares the draft's document folder for the current move; MoveId is passed as
                // null when there is no current move.
                await HSDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                // Uploads from this step go to the document repository, not the receipts
                // repository, into the draft's folder (0 when it has none) and under the draft's
                // file category.
                ShowDocumentsRepo = true;
                ShowReceiptsRepo = false;
                RedirectUploadToDocumentRepo = true;
                UploadDocumentToFolderId = HSDraftState.DocumentFolderId ?? 0;
                UploadDocumentAsFileCategoryId = HSDraftState.DocumentFileCategoryId;

                // Saved selections from the last UpdateClaimData; they are read before
                // SetCategories but applied after it, because the buttons must exist before they
                // can take IsSelected values.
                var uploadedForms = HSDraftState.GetTSPSServices();
                ShowTPSPClaim = false;
                SetCategories();

                // Each matched button gets its saved state and turns ShowTPSPClaim on, so the
                // section shows whenever at least one matching button exists, even if none is
                // selected.
                foreach (var item in ClaimMortgageAndFinancingList.Buttons)
                {
                    switch (item.Data)
                    {
                        case ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType.maf:
                            item.IsSelected = uploadedForms.maf;
                            ShowTPSPClaim = true;
                            break;
                        case ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType.mdf:
                            item.IsSelected = uploadedForms.mdf;
                            ShowTPSPClaim = true;
                            break;
                        case ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType.merp:
                            item.IsSelected = uploadedForms.merp;
                            ShowTPSPClaim = true;
                            break;
                    }
                }
                foreach (var item in ClaimLegalAndTaxTypeList.Buttons)
                {
                    switch (item.Data)
                    {
                        case ClaimFlow.LegalAndTax.LegalAndTaxType.ltc:
                            item.IsSelected = uploadedForms.ltc;
                            ShowTPSPClaim = true;
                            break;
                        case ClaimFlow.LegalAndTax.LegalAndTaxType.ldf:
                            item.IsSelected = uploadedForms.ldf;
                            ShowTPSPClaim = true;
                            break;
                        case ClaimFlow.LegalAndTax.LegalAndTaxType.cs:
                            item.IsSelected = uploadedForms.cs;
                            ShowTPSPClaim = true;
                            break;
                    }
                }
                foreach (var item in ClaimInspectionsTypeTypeList.Buttons)
                {
                    switch (item.Data)
                    {
                        case ClaimFlow.Inspecetions.InspectionsType.hibs:
                            item.IsSelected = uploadedForms.hibs;
                            ShowTPSPClaim = true;
                            break;
                    }
                }
                foreach (var item in ClaimSellingCostsTypeList.Buttons)
                {
                    switch (item.Data)
                    {
                        case ClaimFlow.SellingCosts.SellingCostsType.rec:
                            item.IsSelected = uploadedForms.rec;
                            ShowTPSPClaim = true;
                            break;
                        case ClaimFlow.SellingCosts.SellingCostsType.mi:
                            item.IsSelected = uploadedForms.mi;
                            ShowTPSPClaim = true;
                            break;
                    }
                }
                foreach (var item in ClaimOthersTypeList.Buttons)
                {
                    switch (item.Data)
                    {
                        case ClaimFlow.OtherServices.OtherServicesType.aia:
                            item.IsSelected = uploadedForms.aia;
                            ShowTPSPClaim = true;
                            break;
                    }
                }

                // Saved attachments replace the current ones: the list is cleared, IsFormAttached
                // is reset, and each saved document is reattached, setting IsFormAttached true if
                // there was at least one.
                var docs = HSDraftState.GetHSDocs();
                Form?.AttachedReceipts.Clear();
                IsFormAttached = false;
                foreach (var doc in docs)
                {
                    Form?.AttachDocument(
                       new DocumentItemModel()
                       {
                           Filename = doc.fileName,
                           ReceiptId = doc.documentId,
                       }
               );

                    IsFormAttached = true;
                }
                // Validation is enabled here, after selections and attachments have been restored.
                _canValidate = true;
            }

            await base.OnRefresh();
        }

        /// <summary>
        /// Stores the current selections and attachments in the draft without passing a next step.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            var document = CreateTSPSServicesData();
            UpdateClaimData(document);
        }

        /// <summary>
        /// Validates first and returns without saving on failure; the finally block clears IsBusy
        /// on every exit, including that early return.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // An empty property name makes ValidateEligibility refresh MissingFormError just
                // as it does for IsFormAttached.
                ValidateEligibility(string.Empty);

                if (!IsValid) { return; }

                var document = CreateTSPSServicesData();

                // Rebuilds the remaining page path from the selections: pages are cleared at the
                // current position, steps filtered by the chosen services are inserted, later
                // pages are removed and root steps are appended. UpdateClaimData comes after this
                // so NextStep reflects the new path.
                _pageNodeManager.ClearPagesAtCurrentPage();

                var steps = HSDraftState.GetStepsFilterByUserFlow(document);
                _pageNodeManager.AddPagesInCurrentPage(steps);
                _pageNodeManager.RemovePagesAfterCurrentPage();
                _pageNodeManager.AddPagesToRoot(HSDraftState.GetRootSteps());
                UpdateProgressModel();
                UpdateClaimData(document, _pageNodeManager.NextStep);

                // Saved before navigating, so the draft already holds the step the user is being
                // sent to.
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Maps each button's Data to the flag of the same name in a new TSPSServices and copies
        /// IsSelected; flags with no button in the groups keep whatever value the new object starts
        /// with.
        /// </summary>
        Galvifen.Freedom7.Web.Finance1Models.TSPSServices CreateTSPSServicesData()
        {
            var data = new Galvifen.Freedom7.Web.Finance1Models.TSPSServices();
            foreach (var item in ClaimMortgageAndFinancingList.Buttons)
            {
                switch (item.Data)
                {
                    case ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType.maf:
                        data.maf = item.IsSelected;
                        break;
                    case ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType.mdf:
                        data.mdf = item.IsSelected;
                        break;
                    case ClaimFlow.MortgageAndFinancing.MortgageAndFinancingType.merp:
                        data.merp = item.IsSelected;
                        break;
                }
            }

            foreach (var item in ClaimLegalAndTaxTypeList.Buttons)
            {
                switch (item.Data)
                {
                    case ClaimFlow.LegalAndTax.LegalAndTaxType.ltc:
                        data.ltc = item.IsSelected;
                        break;
                    case ClaimFlow.LegalAndTax.LegalAndTaxType.ldf:
                        data.ldf = item.IsSelected;
                        break;
                    case ClaimFlow.LegalAndTax.LegalAndTaxType.cs:
                        data.cs = item.IsSelected;
                        break;
                }
            }
            foreach (var item in ClaimInspectionsTypeTypeList.Buttons)
            {
                switch (item.Data)
                {
                    case ClaimFlow.Inspecetions.InspectionsType.hibs:
                        data.hibs = item.IsSelected;
                        break;
                }
            }
            foreach (var item in ClaimSellingCostsTypeList.Buttons)
            {
                switch (item.Data)
                {
                    case ClaimFlow.SellingCosts.SellingCostsType.rec:
                        data.rec = item.IsSelected;
                        break;
                    case ClaimFlow.SellingCosts.SellingCostsType.mi:
                        data.mi = item.IsSelected;
                        break;
                }
            }
            foreach (var item in ClaimOthersTypeList.Buttons)
            {
                switch (item.Data)
                {
                    case ClaimFlow.OtherServices.OtherServicesType.aia:
                        data.aia = item.IsSelected;
                        break;
                }
            }


            return data;
        }

        /// <summary>
        /// Unlike OnNext, this runs no validation, so the user can go back with choices and
        /// attachments that would fail the rule; they are still saved, with PreviousStep as the
        /// step.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                var data = CreateTSPSServicesData();
                UpdateClaimData(data, _pageNodeManager.PreviousStep);

                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies each attached item's file name and id into a ClaimDocument and hands selections,
        /// documents and step to the draft. documents is null when AttachedReceipts is null, and
        /// the whole update is skipped when HSDraftState is null.
        /// </summary>
        void UpdateClaimData(Galvifen.Freedom7.Web.Finance1Models.TSPSServices data, Galvifen.Freedom7.Web.Finance1Models.ClaimStep? nextStep = null)
        {
            var documents = Form.AttachedReceipts?.Select(x => new Galvifen.Freedom7.Web.Finance1Models.ClaimDocument()
            {
                fileName = x.Filename,
                documentId = x.ReceiptId
            }).ToList();
            HSDraftState?.UpdateHomeSaleTSPSServices(data, documents, nextStep);
        }

        /// <summary>
        /// Attaches picked receipts, taking the file name from the first page or null when there
        /// are no pages. IsFormAttached is recomputed and validated after each item, not once at
        /// the end.
        /// </summary>
        protected override void AttachDocuments(IEnumerable<ReceiptModel> documents)
        {
            foreach (var receipt in documents)
            {

                var claimReceipt = new Galvifen.Freedom7.Web.Finance1Models.ClaimReceipt()
                {
                    receiptId = receipt.ReceiptId,
                    fileName = receipt.Pages?.FirstOrDefault()?.FileName
                };
                Form?.AttachReceipt(
                      new ReceiptItemModel()
                      {
                          Filename = claimReceipt.fileName,
                          ReceiptId = claimReceipt.receiptId,
                      }
              );

                IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
                ValidateEligibility(nameof(IsFormAttached));
            }
        }

        /// <summary>
        /// Works like AttachFilesFromDocumentRepo: each listed document is attached by FileId and
        /// FileName, then the flag is recomputed and validated.
        /// </summary>
        protected override void AttachDocumentsByUploadSync(IEnumerable<Galvifen.Freedom7.Mobile.Services.DTO.Documents.DocumentListModel> documents)
        {
            foreach (var doc in documents)
            {
                Form?.AttachDocument(
                        new DocumentItemModel()
                        {
                            ReceiptId = doc.FileId,
                            Filename = doc.FileName,
                        }
                );

                IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
                ValidateEligibility(nameof(IsFormAttached));
            }
        }

        /// <summary>
        /// Attaches documents chosen from the document repository, which OnRefresh makes the upload
        /// target for this step.
        /// </summary>
        protected override void AttachFilesFromDocumentRepo(IEnumerable<Galvifen.Freedom7.Mobile.Services.DTO.Documents.DocumentListModel> documents)
        {
            foreach (var doc in documents)
            {
                Form?.AttachDocument(
                    new DocumentItemModel()
                    {
                        Filename = doc.FileName,
                        ReceiptId = doc.FileId,
                    }
                );

                IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
                ValidateEligibility(nameof(IsFormAttached));
            }
        }

        /// <summary>
        /// Does nothing while _canValidate is false. Otherwise it runs the validator and, on
        /// failure, updates MissingFormError only for IsFormAttached or a full check (empty name).
        /// NextCommand is re-queried either way, so the Next button follows the result.
        /// </summary>
        protected void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                if (!Validate())
                {
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(IsFormAttached)))
                    {
                        // If the failure came from another rule, there is no IsFormAttached entry;
                        // FirstOrDefault then returns a default pair and MissingFormError becomes
                        // null.
                        var keyValuePair = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(IsFormAttached)));
                        MissingFormError = keyValuePair.Value;
                    }
                }
                else
                {
                    MissingFormError = string.Empty;
                }

                NextCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Adds one rule to the base rules: it passes when a form is attached or no document is
        /// required. With HasDocumentToAttach false and no attachments it passes; with
        /// HasDocumentToAttach true and no attachments it fails with the
        /// ATLEAST_ONE_FORM_MUST_ATTACHED text.
        /// </summary>
        public override void AddValidationRules()
        {
            base.AddValidationRules();

            Validator.AddRule(nameof(IsFormAttached), () =>
            {
                return MvvmValidation.RuleResult.Assert(IsFormAttached || !HasDocumentToAttach, TextSource.GetText("ATLEAST_ONE_FORM_MUST_ATTACHED"));
            });
        }
    }
}
