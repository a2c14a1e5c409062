/*
 * Runs the unaccompanied-travel eligibility step, which adds a third location to the
 * dependant-location eligibility page. The travel dates, with their time of day dropped, and
 * ThirdLocation go into the draft, and RefreshEligibilityFromDraft reads ThirdLocation back out.
 * Moving forward validates the page first. Moving in either direction updates the draft, calls
 * UpdateMoveProfileIfNeeded, saves the draft and then navigates, in that order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using MvvmCross;
using Finance1Models = Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow
{
    public class UatEligibilityViewModel : LocationOfDependantEligibilityViewModel
    {
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// This is resolved from the container on every access, not cached.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        private string _thirdLocation;

        public string ThirdLocation
        {
            get => _thirdLocation;
            set
            {
                // The change is raised on every set, even when the value is the same.
                _thirdLocation = value;
                RaisePropertyChanged(() => ThirdLocation);
            }
        }

        public UatEligibilityViewModel(IDialogService dialogService) : base(dialogService)
        {
            Title = TextSource.GetText("YOU_SELECTES_UNACCOMPANIED_TRAVEL");
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                ValidateEligibility(string.Empty);
                if (!IsValid) return;

                UpdateClaimFlowTravelDates();
                SetIsInternational();
                // This override has no await, so the draft holds the new eligibility before the
                // move profile update and the save.
                UpdateDraftEligibility(_pageNodeManager.NextStep);
                await UpdateMoveProfileIfNeeded();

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
                // Going back skips validation, so unfinished dates and an unfinished location are
                // still saved.
                UpdateDraftEligibility();
                await UpdateMoveProfileIfNeeded();

                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void ValidateEligibility(string propertyName)
        {
            // The base checks run first. Where the branches below apply, the date results they
            // write replace what the base set on TravelDates.
            base.ValidateEligibility(propertyName);
            if (!_canValidate) return;
            if (!Validate())
            {
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(TravelDates.StartDate)) || propertyName.Equals(nameof(TravelDates.EndDate)))
                {
                    var startError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(TravelDates.StartDate)));
                    TravelDates.DateRangeErrorMessage = startError.Value;
                    TravelDates.IsValid = string.IsNullOrEmpty(startError.Value);
                }
            }
            else
            {
                // On success only the date-range message and validity are reset. DateErrorMessage
                // is left as the base set it.
                TravelDates.DateRangeErrorMessage = string.Empty;
                TravelDates.IsValid = true;
            }

            NextCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// No documents are written, so this step's draft eligibility carries no attached forms.
        /// </summary>
        protected override async Task UpdateDraftEligibility(Finance1Models.ClaimStep? nextStep = default)
        {
            // Missing dates stay null and the time of day is dropped, so the draft holds date-only values
            // and keeps no date, nor a name with one, for a date left empty.
            var eligibilityInfo = new Eligibility.EligibilityModel
            {
                StartDate = TravelDates.StartDate?.Date,
                EndDate = TravelDates.EndDate?.Date,
                ThirdLocation = ThirdLocation,
                NextStep = nextStep
            };

            TravelDraftState.UpdateEligibility(eligibilityInfo);
        }

        protected override Eligibility.EligibilityModel RefreshEligibilityFromDraft()
        {
            var eligibility = base.RefreshEligibilityFromDraft();
            // If the draft has no eligibility, ThirdLocation is cleared to null.
            ThirdLocation = eligibility?.ThirdLocation;
            return eligibility;
        }
    }
}
