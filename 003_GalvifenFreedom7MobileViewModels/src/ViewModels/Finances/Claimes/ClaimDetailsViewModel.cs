/*
 * Shows the details of one relocation expense claim and lets the user download its report or
 * receipts, or resubmit it when it was rejected. Prepare copies the move id, claim id, status and
 * title from the navigation parameter into fields. Every later service call reads those fields, so
 * Prepare must run before the view appears. Each ViewAppearing starts RefreshData, which queries
 * the claim service, fills the bound properties and builds the grouped expense lists. Receipts are
 * wired to handlers that raise events for the view. Resubmit turns the claim back into a draft and
 * hands it to the page node manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimDetailsViewModel : DocumentPresenterViewModel<ClaimFlowParameter>
    {
        /// <summary>
        /// Length in seconds of the window after submission during which the pending message stays
        /// visible. WaitForPendingTime subtracts the time already elapsed from it.
        /// </summary>
        private const int PendingSecondsAfterClaimSubmitted = 300;
        private int _moveId;
        private int _claimId;
        private string _title;
        private string _submittedDateFormatted;
        private string _processedBy;
        private string _claimStatusFormatted;
        private decimal _amountRequested;
        private decimal _amountApproved;
        private bool _anyComments;
        private bool _showResubmitButton;
        private bool _isSubmittedStatus;
        private string _commentsFormatted;

        /// <summary>
        /// Raised with a null sender by both the report download and each receipt download. It
        /// carries a URL, a file name, a service token and a MIME type.
        /// </summary>
        public event EventHandler<DownloadFile> StartDownload;
        public event EventHandler<ExpenseDetail> ShowReceiptPicker;
        /// <summary>
        /// Raised in RefreshData's finally block, so it fires after every refresh, including ones
        /// that returned early or threw.
        /// </summary>
        public event EventHandler DataFetchComplete;

        /// <summary>
        /// Set in Prepare. It decides which service calls RefreshData makes and which expense
        /// grouping it builds.
        /// </summary>
        public ClaimStatus Status { get; set; }
        /// <summary>
        /// The navigation service and the page node manager are looked up from the container on
        /// every access. The claim and user profile services are resolved once, when the object is
        /// constructed.
        /// </summary>
        private IMvxNavigationService _navigator => Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        IClaimService _claimService = Mvx.IoCProvider.Resolve<IClaimService>();
        public IUserProfileService _userService = Mvx.IoCProvider.Resolve<IUserProfileService>();
        private IPageNodeManager _pageNodeManager => Mvx.IoCProvider.Resolve<IPageNodeManager>();

        /// <summary>
        /// These texts are read from TextSource each time the property is read, so they are never
        /// cached here.
        /// </summary>
        public string AmountRequestedHeader => TextSource.GetText("CLAIMS_AMOUNTREQUESTEDTITLE");
        public string AmountApprovedHeader => TextSource.GetText("ADVANCES_COLUMNAPPRAMOUNT");
        public string CommentsHeader => TextSource.GetText("CLAIMS_GENERALCOMMENTSLABEL");
        public string ViewClaimHeader => TextSource.GetText("WNIMQPVHLEDLRSKE");
        public string ClaimReportFileName => TextSource.GetText("QQSQAAWBBUTMXOAM");
        public string Pending => TextSource.GetText("IWROYEIUKXYYPYWA");
        public string NA => TextSource.GetText("SOMRJBRVAVGTYTFO");
        public string ResubmitLabel => TextSource.GetText("ETUBSGGOIADOOCCP");
        public string ExpenseByStatusHeader => TextSource.GetText("CLAIMS_EXPENSETITLE");

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public string SubmittedDateFormatted
        {
            get => _submittedDateFormatted;
            set => SetProperty(ref _submittedDateFormatted, value);
        }

        public string ProcessedBy
        {
            get { return _processedBy; }
            set { SetProperty(ref _processedBy, value); }
        }

        public string ClaimStatusFormatted
        {
            get => _claimStatusFormatted;
            set => SetProperty(ref _claimStatusFormatted, value);
        }

        public decimal AmountRequested
        {
            get => _amountRequested;
            set => SetProperty(ref _amountRequested, value);
        }

        public decimal AmountApproved
        {
            get => _amountApproved;
            set => SetProperty(ref _amountApproved, value);
        }

        /// <summary>
        /// Cleared and refilled on each refresh with one "date: text" line per comment, and then
        /// joined into CommentsFormatted.
        /// </summary>
        public MvxObservableCollection<string> Comments { get; set; } = new MvxObservableCollection<string>();

        public MvxObservableCollection<ExpenseByStatus> ExpensesByStatus { get; set; } = new MvxObservableCollection<ExpenseByStatus>();

        public bool AnyComments
        {
            get => _anyComments;
            set => SetProperty(ref _anyComments, value);
        }

        /// <summary>
        /// Starts true so the pending message shows until WaitForPendingTime clears it.
        /// </summary>
        private bool _showPendingMessage = true;

        public bool ShowPendingMessage
        {
            get => _showPendingMessage;
            set => SetProperty(ref _showPendingMessage, value);
        }

        public bool ShowResubmitButton
        {
            get => _showResubmitButton;
            set => SetProperty(ref _showResubmitButton, value);
        }

        public bool IsSubmittedStatus
        {
            get => _isSubmittedStatus;
            set => SetProperty(ref _isSubmittedStatus, value);
        }

        public string CommentsFormatted
        {
            get { return _commentsFormatted; }
            set { SetProperty(ref _commentsFormatted, value); }
        }

        public IMvxAsyncCommand DownloadReportCommand { get; set; }
        public IMvxAsyncCommand ResubmitCommand { get; set; }
        public IMvxCommand BackCommand { get; set; }

        /// <summary>
        /// Raised by Resubmit when the user profile service does not report "yes" for bank
        /// information. The claim is then left untouched.
        /// </summary>
        public event EventHandler OnBankInfoNeeded;

        /// <summary>
        /// Binds each command to its private handler. All three handlers are asynchronous,
        /// including the one behind BackCommand.
        /// </summary>
        public ClaimDetailsViewModel()
        {
            DownloadReportCommand = new MvxAsyncCommand(DownloadReport);
            ResubmitCommand = new MvxAsyncCommand(Resubmit);
            BackCommand = new MvxAsyncCommand(OnBack);
        }

        /// <summary>
        /// Runs before the view appears and stores the claim identity that every later service call
        /// uses.
        /// </summary>
        public override void Prepare(ClaimFlowParameter parameter)
        {
            _moveId = parameter.MoveId;
            _claimId = parameter.ClaimId;
            Status = parameter.ClaimStatus;
            Title = parameter.Title;
            ClaimStatusFormatted = Status.ToLocalizedStatusString(TextSource);
            // Resubmission is offered only for rejected claims.
            ShowResubmitButton = parameter.ClaimStatus == ClaimStatus.Rejected;

            // The localized status text is compared with the enum member's name. Only when they
            // match is it replaced by the formatted text, which gets a line break through the {0}
            // placeholder.
            if (ClaimStatusFormatted == ClaimStatus.PartiallyApproved.ToString())
            {
                ClaimStatusFormatted = string.Format(TextSource.GetText("CLAIMS_PARTIALLY_APPROVED_FORMATTED"), Environment.NewLine);
            }
        }

        /// <summary>
        /// Runs on every appearance, so the claim data is fetched again each time the view is
        /// shown.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // The claim flow controller is optional. When one is registered, this read-only screen
            // turns off its save prompt and its navigation.
            if (Mvx.IoCProvider.TryResolve<IClaimFlowController>(out var controller))
            {
                controller.IsSaveRequired = false;
                controller.ShowNavigation = false;
            }

            // RefreshData is started without being awaited. ViewAppearing returns right away, and
            // the view learns of completion through DataFetchComplete.
            RefreshData();
        }

        /// <summary>
        /// Loads the claim and rebuilds every bound value. IsBusy is true for the whole fetch. Any
        /// exception is caught and discarded, and the finally block still clears IsBusy and raises
        /// DataFetchComplete.
        /// </summary>
        private async Task RefreshData()
        {
            try
            {
                IsBusy = true;
                IsSubmittedStatus = Status == ClaimStatus.Submitted;

                // The summary list is always requested. Only its first entry is used below.
                List<ClaimReadonlyModel> claimDetails = await _claimService.GetClaimDetails(_moveId, _claimId);
                ClaimReadonlyModel claimExpenses = null;
                ClaimReadonlyModel claimComments = null;

                // The separate expense list is fetched only for submitted claims. The other
                // statuses take their expenses from the read-only claim.
                if (Status == ClaimStatus.Submitted)
                {
                    claimExpenses = await _claimService.GetClaimDetailExpenses(_moveId, _claimId);
                }

                // A failure here leaves claimComments null and the refresh goes on. Comments, the
                // processed-by fallback and the non-submitted expense lists then depend on that
                // null.
                try
                {
                    claimComments = await _claimService.GetReadOnlyClaim(_moveId, _claimId);
                }
                catch (Exception)
                {
                    // Intentionally left blank - do not report unknown exception to user
                }

                var claimDetail = claimDetails?.FirstOrDefault();

                // Stops with nothing displayed when no summary entry came back, or when a
                // submitted claim has no expense list. The finally block still runs.
                if (claimDetail == null || (Status == ClaimStatus.Submitted && claimExpenses == null))
                {
                    return;
                }

                // Not awaited. The delay runs on its own while the rest of the fields are filled
                // in.
                WaitForPendingTime(claimDetail.SubmittedDate);

                Title = claimDetail.ExpenseCategoryName;
                if (claimDetail.SubmittedDate.HasValue)
                {
                    // Formats the offset's DateTime part with the pattern "MMMM dd, yyyy HH:mm".
                    // The culture is built from the current culture's name. The processed-by line
                    // is set only when a submitted date exists.
                    SubmittedDateFormatted = TextSource.GetText("JDMGMGKXOWVRADOH") + claimDetail.SubmittedDate?.DateTime.ToString("MMMM dd, yyyy HH:mm", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name));
                    // Prefers the read-only claim's ProcessedBy. The summary's value is used when
                    // that one is null or empty.
                    ProcessedBy = string.Concat(TextSource.GetText("PROCESSED_BY"), string.IsNullOrEmpty(claimComments?.ProcessedBy) ? claimDetail.ProcessedBy : claimComments?.ProcessedBy);
                }

                AmountRequested = claimDetail.Amount;
                // A missing eligible amount shows as 0.
                AmountApproved = claimDetail.EligibleAmount ?? 0;

                Comments.Clear();

                // When the read-only claim failed to load or has no comments, the list stays empty
                // and AnyComments becomes false.
                if (claimComments?.Comments != null)
                {
                    foreach (var comment in claimComments.Comments)
                    {
                        Comments.Add(comment.CreatedDate.ToString("MMMM dd, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)) + ": " + comment.Comments);
                    }
                }

                // For example, two comments become one string with a blank line between them.
                CommentsFormatted = string.Join(Environment.NewLine + Environment.NewLine, Comments);

                AnyComments = Comments.Any();

                // Rebuilt from scratch. The view sees either one group built from the claim's own
                // status, or up to three groups built from each expense's status.
                ExpensesByStatus.Clear();
                if (Status == ClaimStatus.Submitted || Status == ClaimStatus.Rejected || Status == ClaimStatus.Approved)
                {
                    // Single group, labelled with the claim's localized status.
                    ExpenseByStatus result = new ExpenseByStatus();
                    result.Expenses = new List<ExpenseDetail>();
                    result.Status = Status.ToLocalizedStatusString(TextSource);

                    // Local numbers compared with the integer value of Status in the branch
                    // conditions below.
                    int rejectedExpenseStatusNumber = 5;
                    int partiallyApprovedExpenseStatusNumber = 6;
                    int approvedExpenseStatusNumber = 4;

                    if (Status == ClaimStatus.Submitted)
                    {
                        // For a submitted claim, expenses come from the separately fetched expense
                        // list, and no agent comment is copied.
                        foreach (var expense in claimExpenses.Expenses)
                        {
                            ExpenseDetail detail = new ExpenseDetail
                            {
                                Name = expense.ExpenseSubTypeName,
                                DateOfExpense = expense.ExpenseDate?.ToString("dd MMMM, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)),
                                RequestedAmount = expense.Amount,
                                ApprovedAmount = (Status == ClaimStatus.Approved) ? expense.Amount : expense.EligibleAmount,
                                Receipts = expense.Receipts
                            };

                            // Sets the receipt labels and subscribes the download or picker
                            // handlers before the detail is added.
                            SetupReceipts(detail);

                            result.Expenses.Add(detail);

                            // In this branch the status checked here is Submitted, so the "N/A"
                            // text is chosen.
                            if (Status == ClaimStatus.Submitted)
                            {
                                detail.ApprovedAmountFormatted = "N/A";
                            }
                            else if (Status == ClaimStatus.Approved)
                            {
                                detail.ApprovedAmountFormatted = expense.Amount.ToString("C2");
                            }
                            else
                            {
                                detail.ApprovedAmountFormatted = expense.EligibleAmount.ToString("C2");
                            }
                        }
                    }
                    else if (Status == ClaimStatus.Rejected || (int)Status == partiallyApprovedExpenseStatusNumber || (int)Status == approvedExpenseStatusNumber || (int)Status == rejectedExpenseStatusNumber)
                    {
                        // Rejected claims, and statuses whose number matches one of the local
                        // values, read expenses from the read-only claim. This loop expects
                        // claimComments to be non-null; if it is null, the exception is caught by
                        // the outer handler.
                        foreach (var expense in claimComments.Expenses)
                        {
                            ExpenseDetail detail = new ExpenseDetail
                            {
                                Name = expense.ExpenseSubTypeName,
                                DateOfExpense = expense.ExpenseDate?.ToString("dd MMMM, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)),
                                RequestedAmount = expense.RequestedAmount,
                                ApprovedAmount = expense.EligibleAmount,
                                AgentComment = expense.Comment,
                                Receipts = expense.Receipts
                            };

                            // When an expense has no comment of its own, the first read-only
                            // expense is used that has the same non-zero ExpenseId or the same
                            // sub-type name.
                            if (string.IsNullOrEmpty(detail.AgentComment))
                            {
                                var commentExpense = claimComments?.Expenses?.FirstOrDefault(x => (x.ExpenseId == expense.ExpenseId && x.ExpenseId != 0 && null != x.ExpenseId) || x.ExpenseSubTypeName == expense.ExpenseSubTypeName);
                                if (commentExpense != null)
                                {
                                    detail.AgentComment = commentExpense.Comment;
                                }
                            }

                            SetupReceipts(detail);

                            result.Expenses.Add(detail);

                            if (Status == ClaimStatus.Submitted)
                            {
                                detail.ApprovedAmountFormatted = "N/A";
                            }
                            else if (Status == ClaimStatus.Approved)
                            {
                                detail.ApprovedAmountFormatted = expense.Amount.ToString("C2");
                            }
                            else
                            {
                                detail.ApprovedAmountFormatted = expense.EligibleAmount.ToString("C2");
                            }
                        }
                    }
                    else
                    {
                        // Remaining statuses in this group use the read-only claim too, but are
                        // skipped when it failed to load. The group is then added empty.
                        if (claimComments != null)
                        {
                            foreach (var expense in claimComments.Expenses)
                            {
                                ExpenseDetail detail = new ExpenseDetail
                                {
                                    Name = expense.ExpenseSubTypeName,
                                    DateOfExpense = expense.ExpenseDate?.ToString("dd MMMM, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)),
                                    RequestedAmount = expense.RequestedAmount,
                                    ApprovedAmount = expense.EligibleAmount,
                                    Receipts = expense.Receipts
                                };

                                SetupReceipts(detail);

                                result.Expenses.Add(detail);

                                if (Status == ClaimStatus.Submitted)
                                {
                                    detail.ApprovedAmountFormatted = "N/A";
                                }
                                else if (Status == ClaimStatus.Approved)
                                {
                                    detail.ApprovedAmountFormatted = expense.Amount.ToString("C2");
                                }
                                else
                                {
                                    detail.ApprovedAmountFormatted = expense.EligibleAmount.ToString("C2");
                                }
                            }
                        }
                    }

                    ExpensesByStatus.Add(result);
                }
                else
                {
                    //  split out by status
                    ExpenseByStatus rejectedByStatus = new ExpenseByStatus();
                    // The status labels come from TextSource. The three groups are filled from the
                    // read-only claim's per-expense statuses.
                    rejectedByStatus.Status = TextSource.GetText("ADVANCES_REJECTEDST");
                    rejectedByStatus.Expenses = new List<ExpenseDetail>();
                    ExpenseByStatus partialByStatus = new ExpenseByStatus();
                    partialByStatus.Status = TextSource.GetText("GQULVEXEXAKTFTNG");
                    partialByStatus.Expenses = new List<ExpenseDetail>();
                    ExpenseByStatus approvedByStatus = new ExpenseByStatus();
                    approvedByStatus.Status = TextSource.GetText("ADVANCES_APPROVEDST");
                    approvedByStatus.Expenses = new List<ExpenseDetail>();

                    int approvedExpenseStatusNumber = 4;
                    int rejectedExpenseStatusNumber = 5;
                    int partiallyApprovedExpenseStatusNumber = 6;

                    // Each of the three loops keeps only the expenses whose ExpenseStatus equals
                    // one local value.
                    foreach (var expense in claimComments.Expenses.Where(x => x.ExpenseStatus == rejectedExpenseStatusNumber))
                    {
                        ExpenseDetail detail = new ExpenseDetail
                        {
                            Name = expense.ExpenseSubTypeName,
                            DateOfExpense = expense.ExpenseDate?.ToString("dd MMMM, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)),
                            RequestedAmount = expense.RequestedAmount,
                            ApprovedAmount = expense.EligibleAmount,
                            ApprovedAmountFormatted = expense.EligibleAmount.ToString("C2"),
                            AgentComment = expense.Comment,
                            Receipts = expense.Receipts
                        };

                        SetupReceipts(detail);

                        rejectedByStatus.Expenses.Add(detail);
                    }

                    // Expenses with status 0 join this group. An expense whose status matches none
                    // of the three values appears in no group.
                    foreach (var expense in claimComments.Expenses.Where(x => x.ExpenseStatus == partiallyApprovedExpenseStatusNumber || x.ExpenseStatus == 0))
                    {
                        ExpenseDetail detail = new ExpenseDetail
                        {
                            Name = expense.ExpenseSubTypeName,
                            DateOfExpense = expense.ExpenseDate?.ToString("dd MMMM, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)),
                            RequestedAmount = expense.RequestedAmount,
                            ApprovedAmount = expense.EligibleAmount,
                            ApprovedAmountFormatted = expense.EligibleAmount.ToString("C2"),
                            AgentComment = expense.Comment,
                            Receipts = expense.Receipts
                        };

                        SetupReceipts(detail);

                        partialByStatus.Expenses.Add(detail);
                    }

                    foreach (var expense in claimComments.Expenses.Where(x => x.ExpenseStatus == approvedExpenseStatusNumber))
                    {
                        ExpenseDetail detail = new ExpenseDetail
                        {
                            Name = expense.ExpenseSubTypeName,
                            DateOfExpense = expense.ExpenseDate?.ToString("dd MMMM, yyyy", new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name)),
                            RequestedAmount = expense.RequestedAmount,
                            ApprovedAmount = expense.EligibleAmount,
                            ApprovedAmountFormatted = expense.EligibleAmount.ToString("C2"),
                            AgentComment = expense.Comment,
                            Receipts = expense.Receipts
                        };

                        SetupReceipts(detail);

                        approvedByStatus.Expenses.Add(detail);
                    }

                    //  add if there are claims in the appropriate status
                    if (rejectedByStatus.Expenses.Any())
                    {
                        // Only non-empty groups are shown, always in this order: rejected, then
                        // partial, then approved.
                        ExpensesByStatus.Add(rejectedByStatus);
                    }

                    if (partialByStatus.Expenses.Any())
                    {
                        ExpensesByStatus.Add(partialByStatus);
                    }

                    if (approvedByStatus.Expenses.Any())
                    {
                        ExpensesByStatus.Add(approvedByStatus);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                // A fresh EventArgs is passed, and the view model itself is the sender.
                DataFetchComplete?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Handler for both the single-receipt label and each receipt's own click. It acts only
        /// when the sender is a ClaimExpenseReceipt whose ReceiptID parses as an integer. For
        /// example, "42" downloads document 42, while a non-numeric id does nothing.
        /// </summary>
        private async void DownloadReceipt(object sender, EventArgs e)
        {
            if (sender is ClaimExpenseReceipt receipt && int.TryParse(receipt.ReceiptID, out int docId))
            {
                var token = await _claimService.GetToken();
                // The URL points at the move's document with the parsed id. The receipt's own file
                // name and type are passed through.
                StartDownload?.Invoke(null, new DownloadFile { Url = UrlConstants.DownloadDocument(_moveId, docId, false), FileName = receipt.FileName, Token = token, MimeType = receipt.FileType });
            }
        }

        /// <summary>
        /// Forwards a multi-receipt expense to the view so it can show the receipt picker. Senders
        /// that are not an ExpenseDetail are ignored.
        /// </summary>
        private void OnReceiptPickerClick(object sender, EventArgs e)
        {
            if (sender is ExpenseDetail expense)
            {
                ShowReceiptPicker?.Invoke(null, expense);
            }
        }

        /// <summary>
        /// Fetches a token and asks the view to download the claim's PDF report. For claim 17, the
        /// file name is "ClaimReport-17.pdf".
        /// </summary>
        private async Task DownloadReport()
        {
            var token = await _claimService.GetToken();
            StartDownload?.Invoke(null, new DownloadFile { Url = UrlConstants.GetClaimReport(_moveId, _claimId), FileName = $"ClaimReport-{_claimId}.pdf", Token = token, MimeType = "application/pdf" });
        }

        /// <summary>
        /// Resubmission needs bank information. Without it, only OnBankInfoNeeded is raised. Any
        /// failure is swallowed, and IsBusy is cleared in finally.
        /// </summary>
        private async Task Resubmit()
        {
            try
            {
                IsBusy = true;

                var hasInfo = await _userService.UserHasBankInfo(_moveId);
                // The reply is compared after removing double quotes and lowercasing. For example,
                // "\"Yes\"" becomes "yes" and passes.
                if (hasInfo.Replace("\"", "").ToLower() == "yes")
                {
                    // Turns the submitted claim back into a draft. The draft's stored flow-state
                    // JSON gives the category that picks the draft state type.
                    var draft = await _claimService.UnsubmitDraft(_moveId, _claimId);
                    // The state is first refreshed from the draft and then from its expenses,
                    // before it is placed in the flow parameter.
                    var draftState = ClaimFlowHelper.GetDraftState(JsonConvert.DeserializeObject<Services.DTO.Finance.Claims.ClaimDraftUserFlowState>(draft.UserFlowStateJson).category, draft.MoveId);
                    draftState.RefreshUserFlowState(draft);
                    draftState.RefreshFlowExpenses();
                    var p = new ClaimFlowParameter
                    {
                        MoveId = _moveId,
                        DraftState = draftState,
                        IsResubmittingClaim = true,
                        HasBankInfo = true,
                    };

                    // Travel dates are copied only when both start and end are present. Otherwise
                    // the parameter keeps its defaults.
                    if (draftState.TravelStart != null && draftState.TravelEnd != null)
                    {
                        p.StartDate = draftState.TravelStart.Value;
                        p.EndDate = draftState.TravelEnd.Value;
                    }

                    // The draft and parameter go to the page node manager with true as the second
                    // argument.
                    await _pageNodeManager.LoadDraft(draft, true, p);
                }
                else
                {
                    OnBankInfoNeeded?.Invoke(null, EventArgs.Empty);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sets the receipt labels and click wiring on one expense. A null receipt list behaves
        /// like an empty one: null != 1 is true and null &gt; 1 is false, so it reaches the
        /// no-receipts case.
        /// </summary>
        private void SetupReceipts(ExpenseDetail e)
        {
            // Has no receipts or has more than one
            if (e.Receipts?.Count != 1)
            {
                // Has more than one receipt
                if (e.Receipts?.Count > 1)
                {
                    // For three receipts this gives the count 3 followed by the attachments text,
                    // underlined. A click opens the picker instead of downloading.
                    e.ReceiptAttachmentLabel = $"<u>{e.Receipts?.Count} {TextSource.GetText("HOME_PURCHASE_ATTACHMENTS")}</u>";
                    e.ReceiptAttachmentLabelNoAttributes = $"{e.Receipts?.Count} {TextSource.GetText("HOME_PURCHASE_ATTACHMENTS")}";
                    e.ReceiptPickerTitle = TextSource.GetText("_MOBILE_RECEIPTS");
                    e.ShowReceiptPickerClicked += OnReceiptPickerClick;
                    e.HideReceiptList = true;
                }
                // Has no receipts
                else
                {
                    // A null lookup result is replaced by an empty string, so the view never binds
                    // null here.
                    e.NoReceiptsLabel = TextSource.GetText("NO_RECEIPTS_ATTACHED") ?? "";
                    e.ReceiptAttachmentLabel = TextSource.GetText("NO_RECEIPTS_ATTACHED") ?? "";
                    e.HideReceiptList = true;
                }
            }
            // Has one receipt
            else if (e.Receipts?.Count == 1)
            {
                // With a single receipt, its file name is the label, and a click on the expense
                // downloads that file directly.
                e.ReceiptAttachmentLabel = "<u>" + e.Receipts[0].FileName + "</u>";
                e.ReceiptAttachmentLabelNoAttributes = e.Receipts[0].FileName;
                e.ReceiptPickerTitle = TextSource.GetText("_MOBILE_RECEIPTS");
                e.HideReceiptList = true;
                e.DownloadReceiptClicked += DownloadReceipt;
            }

            // This is used in the expense details invoked by the expense receipt picker
            if (e.Receipts != null)
            {
                // Every receipt, whatever the count, also downloads itself when clicked.
                foreach (var receipt in e.Receipts)
                {
                    receipt.Clicked += DownloadReceipt;
                }
            }
        }

        /// <summary>
        /// Keeps ShowPendingMessage on until the pending window since submission has passed. The
        /// finally block clears it in every case, including a missing date or a failure.
        /// </summary>
        private async Task WaitForPendingTime(DateTimeOffset? claimSubmittedDate)
        {
            try
            {
                var pausePendingMessageForSeconds = 0;
                if (claimSubmittedDate.HasValue)
                {
                    // Whole seconds since submission, measured in UTC.
                    var secondsFromSubmit = (int)(DateTimeOffset.UtcNow - claimSubmittedDate.Value).TotalSeconds;
                    if (secondsFromSubmit < PendingSecondsAfterClaimSubmitted)
                    {
                        // For example, 120 seconds after submission this waits 180 more seconds.
                        // At 400 seconds there is no wait, and the message is hidden at once.
                        pausePendingMessageForSeconds = PendingSecondsAfterClaimSubmitted - secondsFromSubmit;
                    }
                }

                if (pausePendingMessageForSeconds > 0)
                {
                    // Converts seconds to the milliseconds that Task.Delay expects.
                    await Task.Delay(pausePendingMessageForSeconds * 1000);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                ShowPendingMessage = false;
            }
        }

        /// <summary>
        /// Closes this screen first and then, when one is registered, the surrounding claim flow
        /// controller.
        /// </summary>
        private async Task OnBack()
        {
            await _navigator.Close(this);

            if (Mvx.IoCProvider.TryResolve<IClaimFlowController>(out var controller))
            {
                await controller.Close();
            }
        }

        /// <summary>
        /// Closes only the claim flow controller, when one is registered. This screen is not closed
        /// here.
        /// </summary>
        public async Task Close()
        {
            if (Mvx.IoCProvider.TryResolve<IClaimFlowController>(out var controller))
            {
                await controller.Close();
            }
        }
    }
}
