/*
 * Drives a claim overview page that collects attached documents and builds a numbered list of
 * required supporting documents from the expense types already chosen in the draft. It blocks
 * moving on until something is attached whenever any supporting document is required. OnRefresh
 * reads the overview data from the draft state, sets up the upload folder, rebuilds the document
 * labels and reloads stored attachments into Form. The attach overrides and the collection-change
 * handler keep IsFormAttached in step with Form.AttachedReceipts and re-run ValidateOverview,
 * which does nothing while _canValidate is false during a refresh. CreateOverviewDataModel writes
 * the attachments and the TPSP yes/no choice back, and GetPageSteps lists the expense steps that
 * apply.
 */
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using System.Collections.Specialized;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class TPSPViewModel : OverviewViewModel
    {
        #region Private Variables
        /// <summary>
        /// Loaded in OnRefresh; CreateOverviewDataModel reuses and overwrites it, or creates a new
        /// one if no refresh has loaded it.
        /// </summary>
        private OverviewDataModel overviewDataModel;
        private bool _isFormAttached;
        private string _missingFormError;
        private string _supportingDocumentOriginLease;
        private string _supportingDocumentHGEReport;
        private string _supportingDocumentDestinationLease;
        private bool _hasSupportingDocuments;
        /// <summary>
        /// The setter also re-queries PickDocumentCommand, so that command's enabled state follows
        /// the attachment state.
        /// </summary>
        public bool IsFormAttached
        {
            get
            {
                return _isFormAttached;
            }
            set
            {
                SetProperty(ref _isFormAttached, value);
                this.PickDocumentCommand?.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// ValidateOverview sets this from the validator's error for IsFormAttached, or clears it
        /// to empty once validation passes.
        /// </summary>
        public string MissingFormError
        {
            get
            {
                return _missingFormError;
            }
            set
            {
                SetProperty(ref _missingFormError, value);
            }
        }

        /// <summary>
        /// Each of the three label properties holds a numbered line such as "1 &lt;text&gt;", or
        /// null when that document is not required; OnRefresh numbers them in the order HGE report,
        /// origin lease, destination lease.
        /// </summary>
        public string SupportingDocumentOriginLease
        {
            get
            {
                return _supportingDocumentOriginLease;
            }
            set
            {
                SetProperty(ref _supportingDocumentOriginLease, value);
            }
        }

        public string SupportingDocumentHGEReport
        {
            get
            {
                return _supportingDocumentHGEReport;
            }
            set
            {
                SetProperty(ref _supportingDocumentHGEReport, value);
            }
        }

        public string SupportingDocumentDestinationLease
        {
            get
            {
                return _supportingDocumentDestinationLease;
            }
            set
            {
                SetProperty(ref _supportingDocumentDestinationLease, value);
            }
        }

        /// <summary>
        /// True when at least one of the three labels is set; when false, the attachment rule
        /// passes with nothing attached.
        /// </summary>
        public bool HasSupportingDocuments
        {
            get
            {
                return _hasSupportingDocuments;
            }
            set
            {
                SetProperty(ref _hasSupportingDocuments, value);
            }
        }
        #endregion

        /// <summary>
        /// MIME types the document picker accepts: JPEG, PNG and PDF, plus Word, Excel and
        /// PowerPoint in both their older and Open XML formats.
        /// </summary>
        public override string[] AcceptedFileTypes()
        {
            return new string[] {
                "image/jpg", "image/jpeg", "image/png", "application/pdf",
                "application/vnd.openxmlformats-officedocument.wordprocessingml.document","application/msword",                   // .doc .docx
                "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet","application/vnd.ms-excel",                         //excel
                "application/vnd.openxmlformats-officedocument.presentationml.presentation","application/vnd.ms-powerpoint" }; //ppt
        }


        #region Public Properties
        /// <summary>
        /// Initialized inline so the constructor can subscribe to its attachment collection before
        /// any data loads.
        /// </summary>
        public ExpenseReceiptModel Form { get; private set; } = new ExpenseReceiptModel();
        #endregion

        #region Constructor

        public TPSPViewModel()
            : base()
        {
            SubmitClaimViewModelType = typeof(Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim.RESubmitClaimViewModel);

            // Defaults the TPSP question to No before any data is loaded; OnRefresh may switch it
            // to Yes later.
            TPSPClaim.NoSelectedCommand.Execute();

            //Listen to collection change
            if (Form?.AttachedReceipts != null)
            {
                // Every add, remove or Clear on the attachments, including the Clear in OnRefresh,
                // runs the handler below.
                Form.AttachedReceipts.CollectionChanged += AttachedReceipts_CollectionChanged;
            }
        }

        private void AttachedReceipts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Recomputed from the collection, so removing the last attachment turns this back to
            // false.
            IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
            ValidateOverview(nameof(IsFormAttached));
        }
        #endregion

        #region Protected Methods
        protected override async Task OnLoad()
        {
            // The placeholder is filled with the draft state's long name, or with nothing if the
            // parameter or draft state is null.
            Title = string.Format(TextSource.GetText("DYN_TITLE_SUMMARY"), _parameter?.DraftState?.LongName);

            // "\n\n" is the format argument, which puts a blank line into the subtitle.
            Instruction = string.Format(TextSource.GetText("HOME_PURCHASE_SUMMARY_SUBTITLE"), "\n\n");

            var requestTPSPClaimForm = TextSource.GetText("TPSP_TEXT");
            PartialBoldInstruction = new Models.PartialBoldModel
            {
                Text = Instruction,
                BoldSpans = new List<BoldSpan>
                {
                    new BoldSpan
                    {
                        // The span covers the first occurrence of the TPSP text; for "Send the
                        // TPSP form now" and "TPSP form", Start is 9 and End is 9 + 9 = 18.
                        Start = Instruction.IndexOf(requestTPSPClaimForm),
                        End = Instruction.IndexOf(requestTPSPClaimForm) + requestTPSPClaimForm.ToString().Length
                    }
                }
            };

            // Hides sections of the shared overview layout that do not apply here; the TPSP
            // question stays hidden until OnRefresh finds the rental search assistance fee
            // selected.
            ShowTransportationModes = false;
            ShowTravelModes = false;
            ShowForeignCostsExpenses = false;

            ShowTPSPClaim = false;
        }

        protected override async Task OnRefresh()
        {
            // With refresh blocked, only the base refresh runs, and the draft data and attachments
            // are left as they are.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                IsBusy = true;
                // Validation is switched off while the form is rebuilt, so the collection changes
                // below do not validate a half-loaded state; finally turns it back on even if a
                // step throws.
                _canValidate = false;

                // The folder must be set up before DocumentFolderId is read; uploads then go to
                // the document repository rather than to receipts, and a null folder id becomes 0.
                await _parameter.DraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                ShowDocumentsRepo = true;
                ShowReceiptsRepo = false;
                RedirectUploadToDocumentRepo = true;
                UploadDocumentToFolderId = _parameter.DraftState.DocumentFolderId ?? 0;
                UploadDocumentAsFileCategoryId = _parameter.DraftState.DocumentFileCategoryId;

                overviewDataModel = _parameter.DraftState.GetOverviewData();

                // Order matters: when the fee is selected, the question is shown and reset to No,
                // and only then can a stored Yes override it.
                if (overviewDataModel?.IsRentalSearchAssistanceFeeSelected ?? false)
                {
                    ShowTPSPClaim = true;
                    TPSPClaim.NoSelectedCommand.Execute();
                }
                if (overviewDataModel?.IsTPSPClaimingRSAF ?? false)
                {
                    TPSPClaim.YesSelectedCommand.Execute();

                }

                var hasForeignCostExpense = overviewDataModel.IsLeaseLiabilitySelected ||
                                                overviewDataModel.IsRentalInAdvanceSelected ||
                                                overviewDataModel.IsRentalInAdvanceParkingAndUtilitiesSelected;

                var hasHomeReport = overviewDataModel.IsRentalInAdvanceSelected ||
                                     overviewDataModel.IsRentalInAdvanceParkingAndUtilitiesSelected ||
                                        overviewDataModel.IsRentalSearchAssistanceFeeSelected;

                //Rental Matrix (unsuccessful/successful/partially successful)

                var forSupportingDocumentsREAT3 = overviewDataModel.IsLeaseLiabilitySelected ||
                                     overviewDataModel.IsRentalInAdvanceSelected ||
                                     overviewDataModel.IsRentalInAdvanceParkingAndUtilitiesSelected;

                // Positions advance only for required documents. With only lease liability
                // selected, the HGE report is "1 ...", the origin lease is "2 ..." and the
                // destination lease is null. With only the search assistance fee, the destination
                // lease alone is "1 ...".
                var position = 1;

                if (forSupportingDocumentsREAT3)
                {
                    this.SupportingDocumentHGEReport = $"{position++} {TextSource.GetText("RENTAL_EXPENSE_SUMMARY_HGE_REPORT")}";
                }
                else
                {
                    this.SupportingDocumentHGEReport = null;
                }

                if (hasForeignCostExpense)
                {
                    this.SupportingDocumentOriginLease = $"{position++} {TextSource.GetText("RENTAL_EXPENSE_SUMMARY_ORIGIN_LEASE")}";
                }
                else
                {
                    this.SupportingDocumentOriginLease = null;
                }
                if (hasHomeReport)
                {
                    this.SupportingDocumentDestinationLease = $"{position++} {TextSource.GetText("RENTAL_EXPENSE_SUMMARY_DESTINATION_LEASE")}";
                }
                else
                {
                    this.SupportingDocumentDestinationLease = null;
                }
                this.HasSupportingDocuments = forSupportingDocumentsREAT3 || hasForeignCostExpense || hasHomeReport;


                // Replaces the attachments with those stored in the draft rather than adding to
                // them; Clear makes the handler set IsFormAttached to false, and each stored
                // document sets it back to true.
                if (overviewDataModel.Documents != null)
                {
                    Form.AttachedReceipts.Clear();

                    foreach (var attached in overviewDataModel.Documents)
                    {
                        Form?.AttachDocument(new DocumentItemModel
                        {
                            Filename = attached.fileName,
                            ReceiptId = attached.documentId
                        });
                        this.IsFormAttached = true;
                    }
                }

                // Set directly because ValidateOverview is suppressed here; it uses the same
                // condition as the validator rule.
                IsValid = IsFormAttached || !HasSupportingDocuments;
                SetSaveBeforeClose();
            }
            finally
            {
                _canValidate = true;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Receipts take their file name from the first page, or null when there are no pages; the
        /// attachment flag and validation are refreshed after each one.
        /// </summary>
        protected override void AttachDocuments(IEnumerable<ReceiptModel> documents)
        {
            foreach (var doc in documents)
            {
                var attached = new ClaimReceipt
                {
                    receiptId = doc.ReceiptId,
                    fileName = doc.Pages?.FirstOrDefault()?.FileName
                };
                Form?.AttachReceipt(new ReceiptItemModel
                {
                    Filename = attached.fileName,
                    ReceiptId = attached.receiptId
                });

                this.IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
                ValidateOverview(nameof(this.IsFormAttached));
            }
        }

        /// <summary>
        /// Uploaded files are attached as document items, with FileId used as the attachment id.
        /// </summary>
        protected override void AttachDocumentsByUploadSync(IEnumerable<DocumentListModel> documents)
        {
            foreach (var doc in documents)
            {
                Form?.AttachDocument(new DocumentItemModel
                {
                    ReceiptId = doc.FileId,
                    Filename = doc.FileName
                });

                this.IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
                ValidateOverview(nameof(this.IsFormAttached));
            }
        }

        /// <summary>
        /// Same handling as uploads, for files picked from the document repository.
        /// </summary>
        protected override void AttachFilesFromDocumentRepo(IEnumerable<DocumentListModel> documents)
        {
            foreach (var doc in documents)
            {
                Form?.AttachDocument(new DocumentItemModel()
                {
                    Filename = doc.FileName,
                    ReceiptId = doc.FileId
                });
                this.IsFormAttached = Form?.AttachedReceipts?.Any() ?? false;
                ValidateOverview(nameof(this.IsFormAttached));
            }
        }
        #endregion

        #region Validation
        public override void AddValidationRules()
        {
            // Passes when something is attached or when no supporting document is required.
            this.Validator.AddRule(nameof(this.IsFormAttached), () =>
            {
                return RuleResult.Assert(this.IsFormAttached || !this.HasSupportingDocuments, TextSource.GetText("ATLEAST_ONE_FORM_MUST_ATTACHED"));
            });
        }

        protected void ValidateOverview(string propertyName)
        {
            // Outside a refresh only; during one, IsValid, the error text and NextCommand are left
            // untouched.
            if (_canValidate)
            {
                // Call global validator
                this.IsValid = Validate();
                if (!this.IsValid)
                {
                    // An empty name, as OnNext passes, also refreshes the missing-form message.
                    if (String.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(this.IsFormAttached)))
                    {
                        var missingFormErr = this.ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(this.IsFormAttached)));
                        this.MissingFormError = missingFormErr.Value;
                    }
                }
                else
                {
                    this.MissingFormError = string.Empty;
                }

                // Re-queried so the Next button follows the new validity.
                this.NextCommand?.RaiseCanExecuteChanged();
            }
        }
        #endregion

        /// <summary>
        /// The Documents list is emptied and rebuilt from Form, so attachments removed on this page
        /// are dropped from the saved data.
        /// </summary>
        protected override OverviewDataModel CreateOverviewDataModel()
        {
            if (overviewDataModel == null)
            {
                overviewDataModel = new OverviewDataModel();
            }

            if (overviewDataModel.Documents == null)
            {
                overviewDataModel.Documents = new List<ClaimDocument>();
            }
            overviewDataModel.Documents.Clear();

            overviewDataModel.IsTPSPClaimingRSAF = this.TPSPClaim.IsYesSelected;

            foreach (var attached in Form.AttachedReceipts)
            {
                overviewDataModel.Documents.Add(new ClaimDocument
                {
                    documentId = attached.ReceiptId,
                    fileName = attached.Filename
                });
            }

            return overviewDataModel;
        }

        /// <summary>
        /// Rental expense steps come first, then the other expense steps, each in a fixed order.
        /// </summary>
        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            var steps = new List<ClaimStep>();
            AddStepsForRERental(overviewDataModel, steps);
            AddStepsForREOthers(overviewDataModel, steps);

            return steps;
        }

        private void AddStepsForRERental(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsLeaseLiabilitySelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(LeaseLiabilityExpenseViewModel)));
            }

            if (overviewDataModel.IsRentalInAdvanceSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentAdvanceExpenseViewModel)));
            }

            if (overviewDataModel.IsRentalInAdvanceParkingAndUtilitiesSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(ParkingUtilitiesExpenseViewModel)));
            }

            // The search assistance step is left out when TPSP is claiming that fee.
            if (overviewDataModel.IsRentalSearchAssistanceFeeSelected && !overviewDataModel.IsTPSPClaimingRSAF)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalSearchAssistanceViewModel)));
            }
        }

        private void AddStepsForREOthers(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsCleaningAtDestinationSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CleaningDestinationViewModel)));
            }

            if (overviewDataModel.IsCleaningAtOriginSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CleaningOriginViewModel)));
            }

            if (overviewDataModel.IsCreditVerifactionSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CreditVerificationViewModel)));
            }

            if (overviewDataModel.IsRentalInspectionSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalInspectionViewModel)));
            }
        }

        protected override async Task OnNext()
        {
            // Passing an empty name validates every rule and updates MissingFormError before the
            // base navigation is allowed.
            ValidateOverview(string.Empty);

            if (!IsValid)
            {
                return;
            }

            await base.OnNext();
        }
    }
}
