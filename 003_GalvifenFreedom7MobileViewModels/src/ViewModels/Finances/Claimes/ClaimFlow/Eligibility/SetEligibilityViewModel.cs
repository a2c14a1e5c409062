/*
 * Collects a claim's travel start and end dates and destination, checks them, and writes them into
 * a travel draft before moving forward or back through the claim pages. OnRefresh loads the draft
 * into the fields and then turns validation on. OnNext validates, updates travel dates and the
 * international flag, records the eligibility with the next step, saves the draft and navigates.
 * OnBack records the eligibility with no next step, saves and goes back. Validation results are
 * copied onto the TravelDates error fields, and the Next command is asked to re-check whether it
 * can run.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmValidation;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    /// <summary>
    /// Travel dates input ViewModel
    /// </summary>
    public class SetEligibilityViewModel : BaseTravelEligibilityViewModel
    {
        #region private string _destinationLocation;
        private string _destinationLocation;
        #endregion

        #region public string DestinationLocation
        /// <summary>
        /// Gets or sets the destinationLocation
        /// </summary>
        public string DestinationLocation
        {
            get { return _destinationLocation; }
            set { SetProperty(ref _destinationLocation, value);}
        }
        #endregion

        #region public SetEligibilityViewModel(IDialogService dialogService) : base(dialogService)
        public SetEligibilityViewModel(IDialogService dialogService) : base(dialogService)
        {

        }
        #endregion

        #region protected override Task OnRefresh()
        protected override Task OnRefresh()
        {
            // While _blockRefresh is set, the draft is not reloaded, so the values already entered
            // stay, and _canValidate keeps its current value.
            if (_blockRefresh)
            {
                return base.OnRefresh();
            }
            RefreshEligibilityFromDraft();

            // Validation is switched on only after the fields have been filled from the draft.
            // Until then, ValidateEligibility returns without changing anything.
            _canValidate = true;
            return base.OnRefresh();
        }
        #endregion

        #region protected override async Task OnNext()
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                // An empty property name makes ValidateEligibility refresh the date error message,
                // whichever field changed.
                ValidateEligibility(string.Empty);
                // When the dates are invalid, nothing is saved and no navigation happens; the
                // finally block still clears IsBusy.
                if (!IsValid)
                {
                    return;
                }

                UpdateClaimFlowTravelDates();

                SetIsInternational();

                // The next step is stored with the eligibility so the draft records where the flow
                // goes on.
                UpdateDraftEligibility(_pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);

            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region protected override async Task OnBack()
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Going back stores the eligibility with no next step.
                UpdateDraftEligibility(null);

                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region public override void Prepare(ClaimFlowParameter parameter)
        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
            // A null parameter or draft state gives a null format argument, which string.Format
            // writes as empty text.
            Title = string.Format(TextSource.GetText("DYNAMIC_YOU_SELECTED"), _parameter?.DraftState?.LongName);
        }
        #endregion

        #region public override void AddValidationRules()
        public override void AddValidationRules()
        {
            // Both rules register under StartDate and EndDate, so each failure is listed once per
            // property. Missing dates fail both rules.
            Validator.AddRule(nameof(TravelDates.StartDate), nameof(TravelDates.EndDate),
              () =>
              RuleResult.Assert(TravelDates.StartDate != null && TravelDates.EndDate != null, "Please enter/select your dates."));

            // The dates are compared by their UTC calendar day, and start must fall no more than
            // three days before end and not after it. For example, if end is day 10, start may be
            // day 7, 8, 9 or 10; day 6 or day 11 fails.
            Validator.AddRule(nameof(TravelDates.StartDate), nameof(TravelDates.EndDate),
             () =>
             RuleResult.Assert((TravelDates.StartDate != null && TravelDates.EndDate != null)
             && (TravelDates.StartDate.Value.UtcDateTime.Date >= TravelDates.EndDate.Value.UtcDateTime.Date.AddDays(-3)
             && TravelDates.StartDate.Value.UtcDateTime.Date <= TravelDates.EndDate.Value.UtcDateTime.Date), TextSource.GetText("TRAVEL_START_DATE_3_DAYS_LESS")));

        }
        #endregion

        #region protected override void ValidateEligibility(string propertyName)
        protected override void ValidateEligibility(string propertyName)
        {
            if (!_canValidate)
            {
                return;
            }

            var result = Validator.ValidateAll();
            // Distinct drops repeated target and message pairs.
            var errors = result.ErrorList.Select(x => new { Target = x.Target, ErrorText = x.ErrorText }).Distinct();

            IsValid = result.IsValid;
            if (!IsValid)
            {
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(TravelDates.StartDate)) || propertyName.Equals(nameof(TravelDates.EndDate)))
                {
                    // Only the StartDate entry is shown. Because every rule also reports under
                    // StartDate, this entry carries the message for either rule.
                    var error = errors.FirstOrDefault(x => x.Target.Equals(nameof(TravelDates.StartDate)));
                    TravelDates.DateRangeErrorMessage = error.ErrorText;
                    TravelDates.IsValid = string.IsNullOrEmpty(error.ErrorText);
                }
            }
            else
            {
                // A valid result clears both the single-date message and the range message.
                TravelDates.DateErrorMessage = TravelDates.DateRangeErrorMessage = string.Empty;
                TravelDates.IsValid = true;
            }

            // Re-checks Next so the button's enabled state follows the latest result.
            NextCommand?.RaiseCanExecuteChanged();
        }
        #endregion

        #region protected override EligibilityModel RefreshEligibilityFromDraft()
        protected override EligibilityModel RefreshEligibilityFromDraft()
        {
            var result = base.RefreshEligibilityFromDraft();
            DestinationLocation = result.Destination;

            // If the draft has no destination, "City, Province" from the current move is used
            // instead.
            if (AppSettings.CurrentMove != null && string.IsNullOrEmpty(DestinationLocation))
            {
                DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince;
            }

            return result;
        }
        #endregion

        #region protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {
            // The same fallback is applied here, so a draft saved before any refresh still gets a
            // destination.
            if (AppSettings.CurrentMove != null && string.IsNullOrEmpty(DestinationLocation))
            {
                DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince;
            }

            // Only the date part of each travel date is stored. The offset's own date is used
            // here, while validation compares UTC dates.
            EligibilityModel eligibility = new EligibilityModel
            {
                StartDate = TravelDates.StartDate?.Date,
                EndDate = TravelDates.EndDate?.Date,
                Destination = DestinationLocation,
                NextStep = nextStep,
            };

            // Updates the in-memory draft; the callers then save it with SaveDraft.
            TravelDraftState.UpdateEligibility(eligibility);
        }
        #endregion
    }
}
