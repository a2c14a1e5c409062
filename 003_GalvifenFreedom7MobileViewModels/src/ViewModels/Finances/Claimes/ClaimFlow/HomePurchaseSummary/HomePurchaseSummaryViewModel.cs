/*
 * Drives the summary step of a home-purchase claim. On refresh it rebuilds three multi-select
 * groups of third-party service options from the HP draft state, restores which ones the user
 * marked, works out which supporting documents to ask for, and reloads the files already attached.
 * OnNext and OnBack read the selections back through CreateTSPSServicesData, write them and the
 * attachments into the draft through UpdateClaimData, save, and move through the page manager. The
 * one validation rule requires an attachment whenever a document is asked for. It has effect only
 * after a refresh sets _canValidate, and collection changes are watched only while the view is
 * showing.
 */
using System;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using System.ComponentModel.DataAnnotations;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LegalAndTax;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseSummary
{
    /// <summary>
    /// Summary page of the home-purchase claim flow; the draft it works on comes from the
    /// navigation parameter and must be an HPDraftState for refresh, navigation and category
    /// building to work.
    /// </summary>
    public class HomePurchaseSummaryViewModel : ClaimBaseViewModel
    {
        private RadioGroup<MortgageAndFinancingType> _claimMortgageAndFinancingList;
        private bool _claimMortgageAndFinancingListEmpty;
        private RadioGroup<LegalAndTaxType> _claimLegalAndTaxTypeList;
        private bool _claimLegalAndTaxTypeListEmpty;
        private RadioGroup<InspectionsType> _claimInspectionsTypeList;
        private bool _claimInspectionsTypeListEmpty;
        private RadioGroup<SellingCostsType> _claimSellingCostsTypeList;
        /// <summary>
        /// These two start as true so the selling-costs and other-services sections report empty;
        /// only the other three sections are rebuilt in SetCategories.
        /// </summary>
        private bool _claimSellingCostsTypeListEmpty = true;
        private RadioGroup<OtherServicesType> _claimOthersTypeList;
        private bool _claimOthersTypeListEmpty = true;

        private string _mortgageAndFinancingtitle;
        private string _legalAndTaxTypetitle;
        private string _inspectionsTypetitle;
        private string _TPSPTitle;
        private string _attachmentsTitle;
        private string _supportingDocumentsTitle;
        private string _supportingDocumentsInstructionTitle;
        private string _supportingDocumentsInstruction2Title;

        /// <summary>
        /// Set to true on refresh as soon as any of the three service groups has a button.
        /// </summary>
        private bool _showTPSPClaim;
        private string _documentMortgageAppraisalTitle;
        private string _documentPurchaseAgreementTitle;
        private string _documentSaleAgreementTitle;
        private bool _isFormAttached;
        private bool _hasDocumentToAttach;
        private string _missingFormError;

        public RadioGroup<MortgageAndFinancingType> ClaimMortgageAndFinancingList
        {
            get => _claimMortgageAndFinancingList;
            set => SetProperty(ref _claimMortgageAndFinancingList, value);
        }

        public bool ClaimMortgageAndFinancingListEmpty
        {
            get => _claimMortgageAndFinancingListEmpty;
            set => SetProperty(ref _claimMortgageAndFinancingListEmpty, value);
        }

        public RadioGroup<LegalAndTaxType> ClaimLegalAndTaxTypeList
        {
            get => _claimLegalAndTaxTypeList;
            set => SetProperty(ref _claimLegalAndTaxTypeList, value);
        }

        public bool ClaimLegalAndTaxTypeListEmpty
        {
            get => _claimLegalAndTaxTypeListEmpty;
            set => SetProperty(ref _claimLegalAndTaxTypeListEmpty, value);
        }

        public RadioGroup<InspectionsType> ClaimInspectionsTypeTypeList
        {
            get => _claimInspectionsTypeList;
            set => SetProperty(ref _claimInspectionsTypeList, value);
        }

        public bool ClaimInspectionsTypeListEmpty
        {
            get => _claimInspectionsTypeListEmpty;
            set => SetProperty(ref _claimInspectionsTypeListEmpty, value);
        }

        public RadioGroup<SellingCostsType> ClaimSellingCostsTypeList
        {
            get => _claimSellingCostsTypeList;
            set => SetProperty(ref _claimSellingCostsTypeList, value);
        }

        public bool ClaimSellingCostsTypeListEmpty
        {
            get => _claimSellingCostsTypeListEmpty;
            set => SetProperty(ref _claimSellingCostsTypeListEmpty, value);
        }

        public RadioGroup<OtherServicesType> ClaimOthersTypeList
        {
            get => _claimOthersTypeList;
            set => SetProperty(ref _claimOthersTypeList, value);
        }

        public bool ClaimOthersTypeListEmpty
        {
            get => _claimOthersTypeListEmpty;
            set => SetProperty(ref _claimOthersTypeListEmpty, value);
        }

        public string MortgageAndFinancingtitle
        {
            get => _mortgageAndFinancingtitle; set => SetProperty(ref _mortgageAndFinancingtitle, value);
        }

        public string LegalAndTaxTypetitle
        {
            get => _legalAndTaxTypetitle; set => SetProperty(ref _legalAndTaxTypetitle, value);
        }

        public string InspectionsTypetitle
        {
            get => _inspectionsTypetitle; set => SetProperty(ref _inspectionsTypetitle, value);
        }

        public string TPSPTitle
        {
            get => _TPSPTitle; set => SetProperty(ref _TPSPTitle, value);
        }

        public string AttachmentsTitle
        {
            get => _attachmentsTitle; set => SetProperty(ref _attachmentsTitle, value);
        }

        public string SupportingDocumentsTitle
        {
            get => _supportingDocumentsTitle; set => SetProperty(ref _supportingDocumentsTitle, value);
        }

        public string SupportingDocumentsInstructionTitle
        {
            get => _supportingDocumentsInstructionTitle; set => SetProperty(ref _supportingDocumentsInstructionTitle, value);
        }

        public string SupportingDocumentsInstruction2Title
        {
            get => _supportingDocumentsInstruction2Title; set => SetProperty(ref _supportingDocumentsInstruction2Title, value);
        }

        public bool ShowTPSPClaim
        {
            get => _showTPSPClaim;
            set => SetProperty(ref _showTPSPClaim, value);
        }

        public string DocumentMortgageAppraisalTitle
        {
            get => _documentMortgageAppraisalTitle; set => SetProperty(ref _documentMortgageAppraisalTitle, value);
        }

        public string DocumentPurchaseAgreementTitle
        {
            get => _documentPurchaseAgreementTitle; set => SetProperty(ref _documentPurchaseAgreementTitle, value);
        }

        public string DocumentSaleAgreementTitle
        {
            get => _documentSaleAgreementTitle; set => SetProperty(ref _documentSaleAgreementTitle, value);
        }

        /// <summary>
        /// Setting this also refreshes PickDocumentCommand's can-execute state, so the pick button
        /// reacts whenever attachment state changes; the null check covers the command not existing
        /// yet.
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
        /// True when SetCategories lists at least one document line; the attachment rule only
        /// demands a file while this is true.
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
        /// Holds the attachment rule's message after a failed validation, and an empty string after
        /// a passing one.
        /// </summary>
        public string MissingFormError
        {
            get => _missingFormError;
            set => SetProperty(ref _missingFormError, value);
        }

        /// <summary>
        /// Null when there is no parameter or the draft is of another type; most callers
        /// dereference it without a check.
        /// </summary>
        public HPDraftState HPDraftState => _parameter?.DraftState as HPDraftState;

        /// <summary>
        /// Images, PDF, and Word, Excel and PowerPoint files in both the legacy and the Open XML
        /// formats.
        /// </summary>
        public override string[] AcceptedFileTypes()
        {
            return new string[]
            {
                "image/jpg",
                "image/jpeg",
                "image/png",
                "application/pdf",
                "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                "application/msword",
                "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                "application/vnd.ms-excel",
                "application/vnd.openxmlformats-officedocument.presentationml.presentation",
                "application/vnd.ms-powerpoint"
            };
        }

        /// <summary>
        /// The private setter keeps one instance for the page's lifetime, which the
        /// collection-change subscription depends on.
        /// </summary>
        public ExpenseReceiptModel Form { get; private set; } = new ExpenseReceiptModel();

        /// <summary>
        /// Only three groups are created here, each allowing more than one selected service per
        /// section.
        /// </summary>
        public HomePurchaseSummaryViewModel()
        {
            ClaimMortgageAndFinancingList = new RadioGroup<MortgageAndFinancingType>();
            ClaimMortgageAndFinancingList.IsMultiSelect = true;

            ClaimLegalAndTaxTypeList = new RadioGroup<LegalAndTaxType>();
            ClaimLegalAndTaxTypeList.IsMultiSelect = true;

            ClaimInspectionsTypeTypeList = new RadioGroup<InspectionsType>();
            ClaimInspectionsTypeTypeList.IsMultiSelect = true;
        }

        protected override Task OnLoad()
        {
            Title = TextSource.GetText("HOME_PURCHASE_SUMMARY_TITLE");
            // The two newlines fill the subtitle's format placeholder, splitting the instruction
            // into paragraphs.
            Instruction = string.Format(TextSource.GetText("HOME_PURCHASE_SUMMARY_SUBTITLE"), "\n\n");

            var tpspText = TextSource.GetText("TPSP_TEXT");
            PartialBoldInstruction = new Models.PartialBoldModel()
            {
                Text = Instruction,
                BoldSpans = new System.Collections.Generic.List<Models.BoldSpan>()
                {
                    new Models.BoldSpan()
                    {
                        // Bolds the TPSP phrase inside the instruction. For example, with
                        // instruction "Use a TPSP here" and phrase "TPSP", Start is 4 and End is
                        // 8. If the phrase is absent, IndexOf gives -1, so Start is -1 and End is
                        // the phrase length minus one.
                        Start = Instruction.IndexOf(tpspText),
                        End = Instruction.IndexOf(tpspText) + tpspText.ToString().Length
                    },
                }
            };

            MortgageAndFinancingtitle = TextSource.GetText("MORTGAGE_FINANCING_TITLE");
            LegalAndTaxTypetitle = TextSource.GetText("LEGAL_TAX_TITLE");
            InspectionsTypetitle = TextSource.GetText("INSPECTIONS_TITLE");
            TPSPTitle = TextSource.GetText("HOME_PURCHASE_THIRD_PARTY_PROVIDER_TITLE");
            AttachmentsTitle = TextSource.GetText("HOME_PURCHASE_ATTACHMENTS_TITLE");
            SupportingDocumentsTitle = TextSource.GetText("HOME_PURCHASE_SUPPORTING_DOCUMENTS_TITLE");
            SupportingDocumentsInstructionTitle = TextSource.GetText("HOME_PURCHASE_SUPPORTING_DOCUMENTS_TEXT_1");
            SupportingDocumentsInstruction2Title = TextSource.GetText("HOME_PURCHASE_SUPPORTING_DOCUMENTS_TEXT_2");

            // Reset here, and turned back on by OnRefresh once service buttons exist.
            ShowTPSPClaim = false;
            return base.OnLoad();
        }

        /// <summary>
        /// Subscribes before the base runs. ViewDisappearing removes the same handler, so each
        /// appear and disappear pair leaves at most one subscription.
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

        private void SetupValidationTriggers()
        {
            if (Form?.AttachedReceipts != null)
            {
                Form.AttachedReceipts.CollectionChanged += Forms_CollectionChanged;
            }
        }

        private void TeardownValidationTriggers()
        {
            if (Form?.AttachedReceipts != null)
            {
                Form.AttachedReceipts.CollectionChanged -= Forms_CollectionChanged;
            }
        }

        private void Forms_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Recomputes from the collection's current contents instead of the event arguments, so
            // adds, removes and clears all give the right value.
            IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
            ValidateEligibility(nameof(IsFormAttached));
        }

        /// <summary>
        /// Each section is cleared first so repeated refreshes don't duplicate buttons. A button is
        /// added only for a flag the draft has set, and each Empty flag is derived from the
        /// resulting button count.
        /// </summary>
        private void SetCategories()
        {
            #region MortgageAndFinancingList

            ClaimMortgageAndFinancingList.ClearButtons();

            var mortgageAndFinancing = HPDraftState.GetMortgageAndFinancing();
            // The mortgage section has a single possible option.
            if (mortgageAndFinancing.maf)
            {
                ClaimMortgageAndFinancingList.Add(
                TextSource.GetText("MORTGAGE_FINANCING_APPRAISAL_FEE_TITLE"),
                TextSource.GetText("MORTGAGE_FINANCING_APPRAISAL_FEE_SUBTITLE"),
                MortgageAndFinancingType.maf,
                false);
            }

            ClaimMortgageAndFinancingListEmpty = ClaimMortgageAndFinancingList.Buttons.Count == 0;

            #endregion MortgageAndFinancingList

            #region LegalAndTaxTypeList

            ClaimLegalAndTaxTypeList.ClearButtons();

            var legalAndTax = HPDraftState.GetLegalAndTax();

            if (legalAndTax.ldf)
            {
                ClaimLegalAndTaxTypeList.Add(
                TextSource.GetText("LEGAL_FEES_DISBURSEMENTS_TITLE"),
                TextSource.GetText("LEGAL_FEES_DISBURSEMENTS_SUBTITLE"),
                LegalAndTaxType.ldf,
                false);
            }

            if (legalAndTax.ti)
            {
                ClaimLegalAndTaxTypeList.Add(
               TextSource.GetText("LEGAL_FEES_TITLE_INSURANCE_TITLE"),
               TextSource.GetText("LEGAL_FEES_TITLE_INSURANCE_SUBTITLE"),
               LegalAndTaxType.ti,
               false);
            }

            if (legalAndTax.ltwt)
            {
                ClaimLegalAndTaxTypeList.Add(
               TextSource.GetText("LEGAL_FEES_LAND_TRANSFER_TITLE"),
               TextSource.GetText("LEGAL_FEES_LAND_TRANSFER_SUBTITLE"),
               LegalAndTaxType.ltwt,
               false);
            }

            ClaimLegalAndTaxTypeListEmpty = ClaimLegalAndTaxTypeList.Buttons.Count == 0;

            #endregion LegalAndTaxTypeList

            #region InspectionsTypeList

            ClaimInspectionsTypeTypeList.ClearButtons();

            var inspections = HPDraftState.GetInspections();

            if (inspections.hibs)
            {
                // Inspection buttons have no subtitle, so an empty string is passed.
                ClaimInspectionsTypeTypeList.Add(
                TextSource.GetText("INSPECTIONS_HOME_BUILDING_TITLE"),
                string.Empty,
                InspectionsType.hibs,
                false);
            }

            if (inspections.scl)
            {
                ClaimInspectionsTypeTypeList.Add(
               TextSource.GetText("INSPECTIONS_SURVEY_LOCATION_TITLE"),
               string.Empty,
               InspectionsType.scl,
               false);
            }

            ClaimInspectionsTypeListEmpty = ClaimInspectionsTypeTypeList.Buttons.Count == 0;

            #endregion InspectionsTypeList

            // These flags only decide which documents to request; some of them, such as smur, bfi,
            // mird, mdi, afpaf, lal and nhw, have no button on this page.
            var otherHpServices = HPDraftState.GetOtherHpServices();

            bool showDocumentMortgageAppraisal = mortgageAndFinancing.smur;
            bool showDocumentSaleAgreement = mortgageAndFinancing.bfi || mortgageAndFinancing.mird;
            bool showDocumentPurchaseAgreement = mortgageAndFinancing.mdi || mortgageAndFinancing.bfi || mortgageAndFinancing.mird ||
                legalAndTax.ldf || legalAndTax.afpaf || legalAndTax.ti || legalAndTax.ltwt ||
                inspections.scl || otherHpServices.lal || otherHpServices.nhw;

            // Only the shown titles take a number, in the order appraisal, sale, purchase. For
            // example, with smur false and bfi true, the sale agreement is "1." and the purchase
            // agreement is "2.", because bfi also turns the purchase agreement on. Hidden titles
            // are set to null.
            int docIndex = 1;

            DocumentMortgageAppraisalTitle = (showDocumentMortgageAppraisal) ? $"{docIndex++}. {TextSource.GetText("HOME_PURCHASE_DOCUMENT_MORTGAGE_APPRAISAL")}" : default;
            DocumentSaleAgreementTitle = (showDocumentSaleAgreement) ? $"{docIndex++}. {TextSource.GetText("HOME_PURCHASE_DOCUMENT_SALE_AGREEMENT")}" : default;
            DocumentPurchaseAgreementTitle = (showDocumentPurchaseAgreement) ? $"{docIndex++}. {TextSource.GetText("HOME_PURCHASE_DOCUMENT_AGREEMENT")}" : default;

            HasDocumentToAttach = showDocumentPurchaseAgreement || showDocumentSaleAgreement || showDocumentMortgageAppraisal;
        }

        /// <summary>
        /// Restores the page from the draft unless _blockRefresh is set, in which case only the
        /// base refresh runs.
        /// </summary>
        protected async override Task OnRefresh()
        {
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            // Awaited first because the folder and category ids read just below come from this
            // setup; a missing folder id becomes 0.
            await HPDraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove.MoveId);

            // Uploads from this page go into the document repository folder instead of the
            // receipts repository.
            ShowDocumentsRepo = true;
            ShowReceiptsRepo = false;
            RedirectUploadToDocumentRepo = true;
            UploadDocumentToFolderId = HPDraftState.DocumentFolderId.GetValueOrDefault();
            UploadDocumentAsFileCategoryId = HPDraftState.DocumentFileCategoryId;

            var tspsServices = HPDraftState.GetTSPSServices();

            // SetCategories must run before the loops below, which walk the buttons it creates;
            // ShowTPSPClaim ends true only if at least one button exists.
            ShowTPSPClaim = false;
            SetCategories();

            foreach (var claimMortgageAndFinancing in ClaimMortgageAndFinancingList.Buttons)
            {
                if (claimMortgageAndFinancing.Data == MortgageAndFinancingType.maf)
                {
                    // Selection is restored from the saved services. A button exists only when the
                    // draft flag asked for it, so a saved choice with no button is not shown.
                    claimMortgageAndFinancing.IsSelected = tspsServices.maf;
                    ShowTPSPClaim = true;
                }
            }

            foreach (var claimLegalAndTax in ClaimLegalAndTaxTypeList.Buttons)
            {
                switch (claimLegalAndTax.Data)
                {
                    case LegalAndTaxType.ldf:
                        claimLegalAndTax.IsSelected = tspsServices.ldf;
                        ShowTPSPClaim = true;
                        break;

                    case LegalAndTaxType.ti:
                        claimLegalAndTax.IsSelected = tspsServices.ti;
                        ShowTPSPClaim = true;
                        break;

                    case LegalAndTaxType.ltwt:
                        claimLegalAndTax.IsSelected = tspsServices.ltwt;
                        ShowTPSPClaim = true;
                        break;
                }
            }

            foreach (var claimInspections in ClaimInspectionsTypeTypeList.Buttons)
            {
                switch (claimInspections.Data)
                {
                    case InspectionsType.hibs:
                        claimInspections.IsSelected = tspsServices.hibs;
                        ShowTPSPClaim = true;
                        break;

                    case InspectionsType.scl:
                        claimInspections.IsSelected = tspsServices.scl;
                        ShowTPSPClaim = true;
                        break;
                }
            }

            // The attachment list is cleared before reloading so repeated refreshes don't
            // duplicate entries. IsFormAttached ends true only if the draft held at least one
            // document.
            var receipts = HPDraftState.GetHPDocs();

            Form.AttachedReceipts.Clear();
            IsFormAttached = false;

            foreach (var item in receipts)
            {
                Form?.AttachDocument(new DocumentItemModel()
                {
                    Filename = item.fileName,
                    ReceiptId = item.documentId
                });

                IsFormAttached = true;
            }

            // ValidateEligibility does nothing until this flag is true, so errors can only appear
            // once the page has been restored.
            _canValidate = true;
            await base.OnRefresh();
        }

        /// <summary>
        /// Writes the current selections and attachments into the draft without recording a next
        /// step.
        /// </summary>
        protected async override Task UpdateDraft()
        {
            var data = CreateTSPSServicesData();
            UpdateClaimData(data);
        }

        /// <summary>
        /// Maps each attached item to a ClaimDocument by file name and id. nextStep defaults to
        /// null, and nothing is written when there is no HP draft.
        /// </summary>
        private void UpdateClaimData(TSPSServices data, ClaimStep? nextStep = default)
        {
            var formData = Form.AttachedReceipts?
                .Select(x => new ClaimDocument()
                {
                    fileName = x.Filename,
                    documentId = x.ReceiptId
                })
                .ToList();

            HPDraftState?.UpdateHomePurchaseTSPSServices(data, formData, nextStep);
        }

        /// <summary>
        /// Checks every rule, using an empty property name, and stops on failure; the finally block
        /// clears IsBusy even on that early return.
        /// </summary>
        protected async override Task OnNext()
        {
            try
            {
                IsBusy = true;

                ValidateEligibility(string.Empty);

                if (!IsValid)
                {
                    return;
                }

                var data = CreateTSPSServicesData();

                // Rebuilds the flow so that later pages depend on the services now selected: it
                // clears the current node's pages, adds the filtered steps, drops pages after the
                // current one and re-adds the root steps. This order must hold before NextStep is
                // read.
                _pageNodeManager.ClearPagesAtCurrentPage();
                var pages = HPDraftState.GetStepsFilterByUserFlow(data);
                _pageNodeManager.AddPagesInCurrentPage(pages);
                _pageNodeManager.RemovePagesAfterCurrentPage();
                _pageNodeManager.AddPagesToRoot(HPDraftState.GetRootSteps());
                UpdateProgressModel();

                // NextStep is read after the rebuild, so the draft records the step the new flow
                // actually leads to. It is saved before navigating.
                UpdateClaimData(data, _pageNodeManager.NextStep);
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fields for services without a button stay at their default of false, so unlisted
        /// services are saved as not selected.
        /// </summary>
        private TSPSServices CreateTSPSServicesData()
        {
            var data = new TSPSServices();

            foreach (var claimMortgageAndFinancing in ClaimMortgageAndFinancingList.Buttons)
            {
                if (claimMortgageAndFinancing.Data == MortgageAndFinancingType.maf)
                {
                    data.maf = claimMortgageAndFinancing.IsSelected;
                }
            }

            foreach (var claimLegalAndTax in ClaimLegalAndTaxTypeList.Buttons)
            {
                switch (claimLegalAndTax.Data)
                {
                    case LegalAndTaxType.ldf:
                        data.ldf = claimLegalAndTax.IsSelected;
                        break;

                    case LegalAndTaxType.ti:
                        data.ti = claimLegalAndTax.IsSelected;
                        break;

                    case LegalAndTaxType.ltwt:
                        data.ltwt = claimLegalAndTax.IsSelected;
                        break;
                }
            }

            foreach (var claimInspections in ClaimInspectionsTypeTypeList.Buttons)
            {
                switch (claimInspections.Data)
                {
                    case InspectionsType.hibs:
                        data.hibs = claimInspections.IsSelected;
                        break;

                    case InspectionsType.scl:
                        data.scl = claimInspections.IsSelected;
                        break;
                }
            }

            return data;
        }

        /// <summary>
        /// Going back saves the selections without validating them, and records the previous step
        /// as the resume point.
        /// </summary>
        protected async override Task OnBack()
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

        protected override void AttachDocuments(IEnumerable<ReceiptModel> documents)
        {
            foreach (var item in documents)
            {
                // The file name comes from the receipt's first page, and is null when the receipt
                // has no pages.
                var tempReceipt = new ClaimReceipt()
                {
                    receiptId = item.ReceiptId,
                    fileName = item.Pages?.FirstOrDefault()?.FileName,
                };

                Form?.AttachReceipt(new ReceiptItemModel()
                {
                    Filename = tempReceipt.fileName,
                    ReceiptId = tempReceipt.receiptId
                });

                // Updated after each item so the error message and the Next button track the list
                // as it grows.
                IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
                ValidateEligibility(nameof(IsFormAttached));
            }
        }

        /// <summary>
        /// Files from an upload sync are stored with their FileId in the ReceiptId slot, the same
        /// shape OnRefresh rebuilds from the draft.
        /// </summary>
        protected override void AttachDocumentsByUploadSync(IEnumerable<DocumentListModel> documents)
        {
            foreach (var item in documents)
            {
                Form?.AttachDocument(new DocumentItemModel()
                {
                    ReceiptId = item.FileId,
                    Filename = item.FileName
                });

                IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
                ValidateEligibility(nameof(IsFormAttached));
            }
        }

        /// <summary>
        /// Files picked from the document repository are attached the same way as synced uploads,
        /// with FileId kept as ReceiptId.
        /// </summary>
        protected override void AttachFilesFromDocumentRepo(IEnumerable<DocumentListModel> documents)
        {
            foreach (var item in documents)
            {
                Form?.AttachDocument(new DocumentItemModel()
                {
                    Filename = item.FileName,
                    ReceiptId = item.FileId
                });

                IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
                ValidateEligibility(nameof(IsFormAttached));
            }
        }

        /// <summary>
        /// Runs the full validator each time. The message is updated only when all properties are
        /// checked, through an empty name, or the attachment property is named. The Next button's
        /// can-execute state is refreshed in every case once validation is enabled.
        /// </summary>
        protected void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                if (!Validate())
                {
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(IsFormAttached)))
                    {
                        // Picks the entry for the attachment rule; other failing rules leave the
                        // message unchanged.
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(IsFormAttached)));
                        MissingFormError = error.Value;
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
        /// The rule passes when a file is attached or no document is requested. For example, with
        /// HasDocumentToAttach false, it passes with an empty list.
        /// </summary>
        public override void AddValidationRules()
        {
            base.AddValidationRules();

            Validator.AddRule(nameof(IsFormAttached),
                () => RuleResult.Assert(IsFormAttached || !HasDocumentToAttach,
                TextSource.GetText("ATLEAST_ONE_FORM_MUST_ATTACHED")));
        }
    }
}
