/*
 * Eligibility step that shows the dependant's location as a destination address and computes the
 * international flag both on load and before moving on. Next validates the step, writes the
 * address into the draft's eligibility, updates the move profile, saves the draft and navigates
 * forward. Back does the same saving without validating. AddValidationRules is overridden without
 * calling base, so the date rules from the base class are not registered here.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class FCEligibilityViewModel : LocationOfDependantEligibilityViewModel
    {
        public FCEligibilityViewModel(IDialogService dialogService) : base(dialogService)
        {
            ShowLocationOfDependant = true;
            IsDestinationAddress = true;

        }

        protected override Task OnLoad()
        {
            SetIsInternational();
            return base.OnLoad();
        }

        /// <summary>
        /// Builds a fresh model holding only the address, so every other eligibility field is sent
        /// as null or default. The province goes in both as its display title (ProvinceOther) and
        /// as its id.
        /// </summary>
        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {
            var updatedEligibility = new EligibilityModel();
            updatedEligibility.AddressDetails = new AddressDetails
            {
                Address = LocationOfDependant.PrincipalAddress,
                City = LocationOfDependant.City,
                PostalCode = LocationOfDependant.PostalCode,
                ProvinceOther = LocationOfDependant.SelectedProvince?.Title,
                CountryId = LocationOfDependant.SelectedCountry?.Id,
                ProvinceId = LocationOfDependant.SelectedProvince?.Id
            };
            TravelDraftState.UpdateEligibility(updatedEligibility);

            await UpdateMoveProfileIfNeeded();
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            // Base Prepare is not called, so the form header and instructions text is never set
            // for this step.
            _parameter = parameter;
            
            Title = _parameter?.DraftState?.LongName;
        }

        protected override async Task OnNext()
        {    
            try
            {
                IsBusy = true;

                // An empty property name validates everything, and an invalid result stops before
                // anything is saved. The finally block still clears IsBusy on that early return or
                // on an exception.
                ValidateEligibility(String.Empty);
                if (!IsValid)
                {
                    return;
                }

                SetIsInternational();
                await UpdateDraftEligibility(nextStep: _pageNodeManager.NextStep);
                await UpdateMoveProfileIfNeeded();

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void AddValidationRules()
        {
        }

        protected override async Task OnBack()
        {

            // No validation runs here, so partial input is still saved before going back.
            try
            {
                IsBusy = true;

                await UpdateDraftEligibility();
                await UpdateMoveProfileIfNeeded();

                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
