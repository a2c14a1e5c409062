/*
 * Builds the final summary screen of a claim flow from the draft state carried in the flow
 * parameter, and submits or saves that draft. On refresh it reads the comments, attachment count
 * and leave question from the draft and loads the province and vehicle dictionaries. When the
 * draft is a travel draft, it then fills trip details, expense summaries sorted by expense type,
 * and the selected travellers. Subclasses add attribute lists through the LoadAttributeLists hook,
 * which runs last. Submitting marks the draft Submitted, saves it and raises OnSubmitFinished, or
 * raises OnBankInfoNeeded when bank info is missing. A failed submit puts the status back to Draft
 * and both raises and shows the error. Going back stores the comments and the previous step,
 * saves, then navigates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Comparers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HHT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.TDRA;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels.Extensions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class SubmitClaimViewModel : ClaimBaseViewModel
    {
        /// <summary>
        /// These three sections start visible; a subclass's LoadAttributeLists can switch them off
        /// after refresh.
        /// </summary>
        private bool _toDestinationVisible = true;
        private bool _showOverviewCard = true;
        private bool _ShowTravelAndExpenses = true;
        private string _attachmentsCountFormatted;
        private string _postingFormatted;
        private string _extendedHht;
        private string _toDestination;
        private bool _toCarrierVisible;
        private string _toCarriersFormatted;
        private bool _onSiteVisible;
        private string _onsiteTransportationFormatted;
        private string _comments;
        private string _leaveQuestion;
        private bool _isResubmitting;

        /// <summary>
        /// Not set in this class; TDRASubmitClaimViewModel fills it before calling the base
        /// refresh.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Resolved from the IoC container on every access rather than cached in a field.
        /// </summary>
        protected IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        /// <summary>
        /// Reloaded on every refresh and passed to GetExpenseSummaries, so they must be loaded
        /// before LoadExpenses runs.
        /// </summary>
        protected List<DictionaryItem> _provinces;
        protected List<DictionaryItem> _vehicles;

        public string TripDetailsTitle => TextSource.GetText("TRIP_DETAILSTITLE");
        public string TravellersTitle => TextSource.GetText("CLAIMS_TRAVELLERSTITLE");
        public string OverviewTitle => TextSource.GetText(LocalizableStrings.OVERVIE_OVERVIEWTITLE);
        /// <summary>
        /// Plain public fields, set once in the constructor, so changing them later raises no
        /// property-changed notification.
        /// </summary>
        public string GoToClaimsButtonText;
        public event EventHandler OnSubmitFinished;
        public event EventHandler OnBankInfoNeeded;
        public event EventHandler OnLoadFinished;
        public event EventHandler<ErrorEventArgs> OnSubmitError;
        public virtual string HowDidTravel => TextSource.GetText("HOW_DID_TRAVEL_DESTINATION");
        public virtual string ExpenseDetailsTitle => TextSource.GetText("CLAIMS_TRAVELEXPENSETITLE");
        public virtual string CommentsTitle => TextSource.GetText(LocalizableStrings.ADD_COMMENTS_TITLE);
        public string HowDidYouGetToFromCarrierTitle => TextSource.GetText("CLAIMS_CARRIERTRANTITLE");
        public virtual string OnSiteQuestionTitle => TextSource.GetText("MODE_OF_TRANS_OFFSITE");
        public string AttachmentsCountFormatted
        {
            get => _attachmentsCountFormatted;
            set => SetProperty(ref _attachmentsCountFormatted, value);
        }
        public string PostingFormatted
        {
            get => _postingFormatted;
            set => SetProperty(ref _postingFormatted, value);
        }
        public string ExtendedHht
        {
            get => _extendedHht;
            set => SetProperty(ref _extendedHht, value);
        }
        public string ToDestination
        {
            get => _toDestination;
            set => SetProperty(ref _toDestination, value);
        }
        public bool ToDestinationVisible
        {
            get => _toDestinationVisible;
            set => SetProperty(ref _toDestinationVisible, value);
        }
        public bool ToCarrierVisible
        {
            get => _toCarrierVisible;
            set => SetProperty(ref _toCarrierVisible, value);
        }
        public string ToCarriersFormatted
        {
            get => _toCarriersFormatted;
            set => SetProperty(ref _toCarriersFormatted, value);
        }
        public bool OnSiteVisible
        {
            get => _onSiteVisible;
            set => SetProperty(ref _onSiteVisible, value);
        }
        public string OnSiteTransportationFormatted
        {
            get => _onsiteTransportationFormatted;
            set => SetProperty(ref _onsiteTransportationFormatted, value);
        }
        public MvxObservableCollection<IExpenseSummary> TravelAndExpenses { get; private set; } = new MvxObservableCollection<IExpenseSummary>();
        public MvxObservableCollection<TravellerSummaryModel> Travellers { get; private set; } = new MvxObservableCollection<TravellerSummaryModel>();
        public bool ShowOverviewCard
        {
            get => _showOverviewCard;
            set => SetProperty(ref _showOverviewCard, value);
        }
        public string Comments
        {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }
        public string LeaveQuestion
        {
            get => _leaveQuestion;
            set => SetProperty(ref _leaveQuestion, value);
        }
        public bool IsResubmitting
        {
            get => _isResubmitting;
            set => SetProperty(ref _isResubmitting, value);
        }
        public bool ShowTravelAndExpenses
        {
            get => _ShowTravelAndExpenses;
            set => SetProperty(ref _ShowTravelAndExpenses, value);
        }
        public MvxObservableCollection<AttributeListModel> AttributeLists { get; private set; } = new MvxObservableCollection<AttributeListModel>();
        public string SubmitSuccessTitle;
        public string SubmitSuccessMessage;

        public IMvxAsyncCommand SubmitCommand { get; private set; }
        public IMvxAsyncCommand GoToClaimsCommand { get; private set; }

        /// <summary>
        /// The commands and the fixed texts are built once here; nothing is read from the draft
        /// until Prepare and OnRefresh run.
        /// </summary>
        public SubmitClaimViewModel()
        {
            SetupCommands();
            GoToClaimsButtonText = TextSource.GetText(LocalizableStrings.BACK_TO_CLAIMS);
            SubmitSuccessTitle = TextSource.GetText("CLAIMS_SUBMIT_SUCCESS_TITLE");
            SubmitSuccessMessage = TextSource.GetText("CLAIMS_SUBMIT_SUCCESS_MESSAGE");
        }

        private void SetupCommands()
        {
            // The app-rater prompt runs after SubmitClaim returns, even when the submit failed or
            // bank info was needed, because SubmitClaim catches its own exceptions.
            SubmitCommand = new MvxAsyncCommand(async () =>
            {
                await SubmitClaim();
                await Mvx.IoCProvider.Resolve<IDialogService>().AppRaterAsync();
            });

            // Passes false to RefreshClaimsAndCloseModal when leaving the summary for the claims
            // list.
            GoToClaimsCommand = new MvxAsyncCommand(async () => await RefreshClaimsAndCloseModal(false));
        }

        protected override Task UpdateDraft()
        {
            // Copies the current comment text into the draft before the base save, so text typed
            // on this page is kept when the draft is saved from elsewhere.
            _parameter.DraftState.UpdateSubmitClaim(Comments);
            return base.UpdateDraft();
        }

        public async Task SubmitClaim()
        {
            try
            {
                // A null parameter counts the same as missing bank info and takes the
                // OnBankInfoNeeded branch, so nothing is saved.
                if (_parameter?.HasBankInfo ?? false)
                {
                    IsBusy = true;
                    // The numeric ClaimDraft status and the user-flow status string are set
                    // together before saving, so the stored draft carries Submitted in both
                    // places.
                    _parameter.DraftState.ClaimDraft.Status = (int)Services.DTO.Finance.Claims.ClaimStatus.Submitted;
                    _parameter.DraftState.UserFlowState.status = "Submitted";
                    _parameter.DraftState.UpdateSubmitClaim(Comments);
                    _parameter.DraftState.UpdateUserFlowStateAmount();
                    // Listeners are notified only after the save completes; if the save throws,
                    // the catch block runs instead.
                    await SaveDraft();
                    OnSubmitFinished.Invoke(this, null);

                }
                else
                {
                    OnBankInfoNeeded?.Invoke(null, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                string message;
                // Cuts the message at the first "InnerException" marker, for example "Save failed
                // InnerException: timeout" becomes "Save failed ".
                if (e.Message.Contains("InnerException"))
                {
                    message = e.Message.Substring(0, e.Message.IndexOf("InnerException"));
                }
                else
                {
                    message = e.Message;
                }
                OnSubmitError?.Invoke(this, new ErrorEventArgs { Message = message });
                // Both status fields are reset to Draft so the in-memory draft no longer claims to
                // be submitted and a retry starts again from Draft.
                _parameter.DraftState.ClaimDraft.Status = (int)Services.DTO.Finance.Claims.ClaimStatus.Draft;
                _parameter.DraftState.UserFlowState.status = "Draft";
                ShowAlertDialog(TextSource.GetText("TITLE_SOMETHIG_WRONG"), message,
                        TextSource.GetText("MOVEPROFILE_OKBTN"), null);

            }
            finally
            {
                // Runs on every path, including the bank-info branch where IsBusy was never set to
                // true.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Does nothing when no IClaimFlowController is registered, because TryResolve leaves the
        /// controller null.
        /// </summary>
        public async Task CloseClaim()
        {
            Mvx.IoCProvider.TryResolve(out IClaimFlowController controller);
            if (controller != null)
            {
                await controller.Close();
            }
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            base.Prepare(parameter);
            // Uses the draft's long name; when the parameter or draft is null, the argument is
            // null and string.Format leaves that placeholder empty.
            Title = string.Format(TextSource.GetText("DYN_TITLE_CLAIM_SUMMARY"), _parameter?.DraftState?.LongName);

        }

        protected override async Task OnRefresh()
        {
            try
            {
                InitBusyOwner();
                IsBusy = true;
                // When refresh is blocked or there is no draft, all loading is skipped, but
                // base.OnRefresh below still runs.
                if (!_blockRefresh && _parameter?.DraftState != null)
                {
                    IsResubmitting = _parameter?.IsResubmittingClaim ?? false;
                    var comments = _parameter?.DraftState?.GetSubmitClaimComment();
                    Comments = comments;
                    var attachments = _parameter?.DraftState?.GetAttachmentsCount();
                    AttachmentsCountFormatted = string.Format(TextSource.GetText("DYN_ATTACHMENTS"), attachments);
                    LeaveQuestion = string.Format(TextSource.GetText("DID_YOU_TAKE_LEAVE"), _parameter?.DraftState?.ShortName.ShortNameToLocalizedString(TextSource));

                    // Provinces are requested with the "CAN" argument; both lists are awaited
                    // before LoadExpenses, which formats expenses with them.
                    _provinces = await _dictionaryService.Get("provinces", "CAN");
                    _vehicles = await _dictionaryService.Get("vehicletypes");
                    // For a non-travel draft, trip details, expenses and travellers keep their
                    // earlier values, but LoadAttributeLists and OnLoadFinished still run.
                    if (TravelDraftState != null)
                    {
                        LoadTripDetails(TravelDraftState);
                        LoadExpenses(TravelDraftState);
                        // Cleared first so that repeated refreshes do not duplicate rows.
                        Travellers.Clear();
                        Travellers.AddRange(GetTravellerSummaries());
                    }
                    // Runs after LoadExpenses, so an override can replace visibility flags that
                    // LoadExpenses just set, such as ToCarrierVisible.
                    LoadAttributeLists();
                    OnLoadFinished?.Invoke(this, EventArgs.Empty);
                }
                await base.OnRefresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // The previous step is saved together with the comments before navigating, so the
                // stored draft records the step being returned to.
                _parameter.DraftState.UpdateSubmitClaim(Comments, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Empty hook that subclasses override to fill AttributeLists and adjust section
        /// visibility.
        /// </summary>
        protected virtual void LoadAttributeLists()
        {
        }

        private void LoadTripDetails(TravelDraftState travelDraft)
        {
            if (travelDraft == null)
            {
                return;
            }
            // ExtendedHht only has a value for HHT drafts; for any other travel draft it becomes
            // null.
            var hhtDraft = travelDraft as HHTDraftState;
            ExtendedHht = hhtDraft?.ExtendedHht;
            PostingFormatted = travelDraft.PostingFormatted;
        }

        private void LoadExpenses(TravelDraftState draft)
        {
            if (draft == null)
            {
                return;
            }
            ToDestination = draft.ToDestinationFormatted;

            // Visibility and text come from the same check: with carriers "Taxi" and "Bus" the row
            // shows two lines, and with none it is hidden and empty.
            bool toCarriersHasValue = draft?.ToCarriers?.Any() ?? false;
            ToCarrierVisible = toCarriersHasValue;
            ToCarriersFormatted = toCarriersHasValue ? string.Join(Environment.NewLine, draft.ToCarriers) : string.Empty;

            bool onSiteTransportationHasValue = draft?.OnSiteTransportation?.Any() ?? false;
            OnSiteTransportationFormatted = onSiteTransportationHasValue ? string.Join(Environment.NewLine, draft.OnSiteTransportation) : string.Empty;
            OnSiteVisible = onSiteTransportationHasValue;

            TravelAndExpenses?.Clear();
            // Summaries are sorted by expense type with ExpenseTypeComparer and materialized
            // before the collection is changed.
            foreach (var expense in draft.GetExpenseSummaries(_provinces, _vehicles).OrderBy(x => x.ExpenseType, new ExpenseTypeComparer()).ToList())
            {
                TravelAndExpenses?.Add(expense);
            }
        }

        public IEnumerable<TravellerSummaryModel> GetTravellerSummaries()
        {
            // A draft that is not a travel draft yields an empty sequence.
            if (!(_parameter?.DraftState is TravelDraftState draftState))
            {
                return Enumerable.Empty<TravellerSummaryModel>();
            }
            // Keeps only travellers whose selected flag is true; the header is the localized
            // person type, and a null name becomes an empty string.
            return draftState.GetTravellers()?
                .Where(x => x.selected == true)
                .Select(x => new TravellerSummaryModel
                {
                    Header = ((Fin1PersonDataType)x.Type).ToFormatted(s => TextSource.GetText(s)),
                    TravellerFormatted = x.Name ?? "",
                })
                .ToList();
        }
    }

    /// <summary>
    /// One row of the travellers list: a type header above the traveller's name.
    /// </summary>
    public class TravellerSummaryModel : MvxViewModel
    {
        public string Header { get; set; }
        public string TravellerFormatted { get; set; }
    }

    /// <summary>
    /// Carries the error text for OnSubmitError, already cut at any "InnerException" marker.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
