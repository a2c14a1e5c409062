/*
 * Runs the eligibility step of a claim flow, where the user gives travel dates and attaches a
 * signed form. Prepare keeps the parameter and builds the localized text. OnRefresh fills in the
 * origin and destination from the current move and reloads eligibility from the draft. OnNext
 * validates the page, records the dates, the international flag and the next step in the draft,
 * saves it and moves forward. OnBack saves the page as it is and goes back without validating.
 * ViewAppeared marks the flow controller as needing a save, so closing the flow saves the draft
 * first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.DIT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using MvvmCross;
using MvvmValidation;
using Finance1Models = Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow
{
    public class EligibilityViewModel : BaseTravelEligibilityViewModel, IDocumentPickerViewModel
    {
        private Services.Contracts.IReceiptService _receiptService;
        /// <summary>
        /// If the constructor was given null, the service is resolved from the container the first
        /// time it is used and then kept.
        /// </summary>
        public Services.Contracts.IReceiptService ReceiptService => _receiptService ?? (_receiptService = Mvx.IoCProvider.Resolve<Services.Contracts.IReceiptService>());


        private string _originLocation;

        public string OriginLocation
        {
            get => _originLocation;
            set => SetProperty(ref _originLocation, value);
        }

        private string _destinationLocation;

        public string DestinationLocation
        {
            get => _destinationLocation;
            set => SetProperty(ref _destinationLocation, value);
        }

        private bool _originEnabled;

        public bool OriginEnabled
        {
            get => _originEnabled;
            set => SetProperty(ref _originEnabled, value);
        }

        private bool _destinationEnabled;

        public bool DestinationEnabled
        {
            get => _destinationEnabled;
            set => SetProperty(ref _destinationEnabled, value);
        }

        public EligibilityViewModel(IDialogService dialogService, Services.Contracts.IReceiptService receiptService)
            : base(dialogService)
        {
            OriginEnabled = false;
            DestinationEnabled = false;
            _receiptService = receiptService;
        }

        protected override Task OnRefresh()
        {
            // While a refresh is blocked, the fields and draft data stay as they are, and
            // _canValidate is not turned on.
            if (_blockRefresh) return base.OnRefresh();
            if (AppSettings.CurrentMove != null)
            {
                // This joins city and province with a comma, so "Halifax" and "NS" give "Halifax,
                // NS". A missing city becomes an empty string, which leaves ", NS".
                OriginLocation = AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince;
                DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince;
            }

            RefreshEligibilityFromDraft();
            // ValidateEligibility returns at once until this is set, so it does nothing before the
            // first refresh has loaded the draft.
            _canValidate = true;

            return base.OnRefresh();
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // An empty property name makes validation refresh both the date errors and the
                // form error.
                ValidateEligibility(string.Empty);
                // When the page is invalid, nothing is saved and navigation does not happen, but
                // the finally block still clears IsBusy.
                if (!IsValid) return;

                UpdateClaimFlowTravelDates();
                SetIsInternational();
                // The override has no await, so the draft is changed before SaveDraft runs even
                // though the call is not awaited. Passing NextStep lets the saved draft record
                // where the flow resumes.
                UpdateDraftEligibility(_pageNodeManager.NextStep);

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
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
                // This passes no step, so NextStep is saved as null. Input that would fail
                // validation is still written to the draft.
                UpdateDraftEligibility();
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task UpdateDraftEligibility(Finance1Models.ClaimStep? nextStep = default)
        {
            // If no receipts are attached, documents stays null instead of becoming an empty list.
            // Each receipt keeps its file name and receipt id as a ClaimDocument.
            var eligibilityInfo = new EligibilityModel
            {
                StartDate = TravelDates.StartDate,
                EndDate = TravelDates.EndDate,
                NextStep = nextStep,
                documents = Form.AttachedReceipts?.Select(x => new Finance1Models.ClaimDocument
                {
                    fileName = x.Filename,
                    documentId = x.ReceiptId
                }).ToList()
            };

            TravelDraftState.UpdateEligibility(eligibilityInfo);
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
            // A DIT draft uses only the DIT short name. Any other draft, or a missing parameter,
            // gets the HHT and DIT short names joined as "HHT/DIT".
            var claimDraftName = (_parameter?.DraftState is DITDraftState)
                ? TextSource.GetText("DIT_SHORT_NAME")
                : $"{TextSource.GetText("HHT_SHORT_NAME")}/{TextSource.GetText("DIT_SHORT_NAME")}";
            Title = string.Format(TextSource.GetText("DYNAMIC_GREAT_YOU_WENT"), _parameter?.DraftState?.LongName);
            Instruction = string.Format(TextSource.GetText("DYNAMIC_WE_NEED_YOUR_SIGN"), claimDraftName);
            FormHeader =
                string.Format(TextSource.GetText("DYNAMIC_TEXT_FORM"),
                    ClaimDraftShortName.ShortNameToLocalizedString(TextSource));
            FormInstructions = string.Format(TextSource.GetText("DYNAMIC_PLEASE_ATTACHA_SIGNED_FORM"),
                ClaimDraftShortName.ShortNameToLocalizedString(TextSource));
        }

        protected override Task OnLoad()
        {
            return base.OnLoad();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // If no controller is registered, this step is skipped. MainClaimFlowViewModel
            // registers itself as the controller.
            Mvx.IoCProvider.TryResolve(out IClaimFlowController controller);
            if (controller != null) controller.IsSaveRequired = true;
        }

        protected override void ValidateEligibility(string propertyName)
        {
            // The early return also skips RaiseCanExecuteChanged, so the Next button keeps its
            // state until validation is enabled.
            if (!_canValidate) return;
            if (!Validate())
            {
                // Date errors are rebuilt only when all fields are checked or when a date changed,
                // so a change to the form leaves the date messages alone.
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(TravelDates.StartDate)) || propertyName.Equals(nameof(TravelDates.EndDate)))
                {
                    // Errors for either date are read only under the StartDate key, and the page's
                    // date-range validity follows that one entry.
                    var startError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(TravelDates.StartDate)));
                    TravelDates.DateRangeErrorMessage = startError.Value;
                    TravelDates.IsValid = string.IsNullOrEmpty(startError.Value);
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(IsFormAttached)))
                {
                    // This key matches the rule added in AddValidationRules, so its message
                    // becomes MissingFormError.
                    var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(IsFormAttached)));
                    MissingFormError = error.Value;
                }
            }
            else
            {
                // When validation passes, both date messages and the form error are cleared
                // together.
                TravelDates.DateErrorMessage = TravelDates.DateRangeErrorMessage = string.Empty;
                TravelDates.IsValid = true;
                MissingFormError = string.Empty;
            }

            // Next is re-checked after every validation, so the button follows IsValid.
            NextCommand?.RaiseCanExecuteChanged();
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();
            // Without at least one attached form, validation fails and OnNext stops before saving.
            Validator.AddRule(nameof(IsFormAttached), () =>
                RuleResult.Assert(IsFormAttached, TextSource.GetText("ATLEAST_ONE_FORM_MUST_ATTACHED")));
        }

        protected override async Task UpdateDraft()
        {
            // This saves the current step, not the next one, so the draft reopens on this page.
            UpdateDraftEligibility(_pageNodeManager.CurrentStep);
        }

        public async Task UploadReceipt(DocumentForUploadListModel item)
        {
            // The file extension is stored as ContentType. ReceiptPageId 0 is used for a page that
            // has not been uploaded yet. The file's data is read here, before the upload starts.
            var receipt = new ReceiptPageModel()
            {
                RawData = item.ReadData(),
                FileName = item.FileName,
                Size = item.Size,
                ContentType = item.Extension,
                ReceiptPageId = 0
            };
            // The single file goes into a one-item array, and "single" is passed as the upload's
            // label.
            await UploadFiles("single", new[] { receipt });
        }
    }
}
