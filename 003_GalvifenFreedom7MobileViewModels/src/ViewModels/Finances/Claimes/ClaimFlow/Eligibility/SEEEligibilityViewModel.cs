/*
 * Runs the claim-flow eligibility step that collects the spouse's first name, last name, date of
 * birth and a location. OnRefresh loads the move profile, sets the draft's move type and pre-fills
 * the spouse details from the profile, then lets values stored in the draft override them. Name
 * setters, and change events raised inside the date and location models, feed ValidateEligibility,
 * which shows the four required-field messages once _canValidate is set. Next and Back write the
 * answers into the draft, copy the name and birth date into the profile's spouse record, save the
 * profile and the draft, then navigate.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels;
using MvvmCross.IoC;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class SEEEligibilityViewModel : BaseTravelEligibilityViewModel
    {
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        private string _firstName;
        /// <summary>
        /// Public backing fields. Only assignments made through the matching properties also update
        /// FirstNameIsValid and LastNameIsValid.
        /// </summary>
        public string __firstNameErrorMessage;
        private bool _firstNameIsValid;
        private string _lastName;
        public string __lastNameErrorMessage;
        private bool _lastNameIsValid;
        private DateModel _dateOfBirth;
        private ValidLocation _location;
        /// <summary>
        /// Resolved from the MvvmCross container on every access.
        /// </summary>
        private IMoveProfileService _moveProfileService => MvvmCross.Mvx.IoCProvider.Resolve<IMoveProfileService>();

        /// <summary>
        /// Each assignment revalidates at once. During a first refresh _canValidate is still false,
        /// so pre-filling the name shows no error.
        /// </summary>
        public string FirstName
        {
            get => _firstName;
            set
            {
                SetProperty(ref _firstName, value);
                ValidateEligibility(nameof(FirstName));
            }
        }

        /// <summary>
        /// A null or empty message marks the first name valid, and any text marks it invalid.
        /// </summary>
        public string FirstNameErrorMessage
        {
            get => __firstNameErrorMessage;
            set
            {
                SetProperty(ref __firstNameErrorMessage, value);
                FirstNameIsValid = string.IsNullOrEmpty(FirstNameErrorMessage);
            }
        }

        public bool FirstNameIsValid
        {
            get => _firstNameIsValid;
            set => SetProperty(ref _firstNameIsValid, value);
        }

        public string LastName
        {
            get => _lastName;
            set
            {
                SetProperty(ref _lastName, value);
                ValidateEligibility(nameof(LastName));
            }
        }

        /// <summary>
        /// Mirrors FirstNameErrorMessage: an empty message sets LastNameIsValid to true.
        /// </summary>
        public string LastNameErrorMessage
        {
            get => __lastNameErrorMessage;
            set
            {
                SetProperty(ref __lastNameErrorMessage, value);
                LastNameIsValid = string.IsNullOrEmpty(LastNameErrorMessage);
            }
        }

        public bool LastNameIsValid
        {
            get => _lastNameIsValid;
            set => SetProperty(ref _lastNameIsValid, value);
        }

        public DateModel DateOfBirth
        {
            get => _dateOfBirth;
            set => SetProperty(ref _dateOfBirth, value);
        }

        public ValidLocation Location
        {
            get => _location;
            set => SetProperty(ref _location, value);
        }

        /// <summary>
        /// Every field starts marked valid, so no error shows before the first validation. The two
        /// handlers pass any property change inside the date or location model on to
        /// ValidateEligibility.
        /// </summary>
        public SEEEligibilityViewModel(IDialogService dialogService)
            : base(dialogService)
        {
            DateOfBirth = new DateModel(dialogService) { IsValid = true };
            Location = new ValidLocation();

            FirstNameIsValid = LastNameIsValid = true;

            DateOfBirth.PropertyChanged += OnPropertyChanged;
            Location.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// The child's own property name is passed through. A name that matches none of the four
        /// rule keys still reruns validation and refreshes Next, but updates no message.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(e.PropertyName);
        }

        protected override async Task OnRefresh()
        {
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                IsBusy = true;

                if (AppSettings.CurrentMove != null)
                {
                    // Unlike the travel step, the profile is fetched again on every unblocked
                    // refresh.
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

                    TravelDraftState.SetMoveTypeByName(_moveProfile?.BasicInfo?.MoveType);
                    FirstName = _moveProfile?.FamilyDetails?.Spouse?.FirstName;
                    LastName = _moveProfile?.FamilyDetails?.Spouse?.LastName;
                    // Through the profile-change handler this can trigger validation, but on a
                    // first refresh that does nothing because _canValidate is still false.
                    DateOfBirth.Date = _moveProfile?.FamilyDetails?.Spouse?.DateOfBirth;
                }
            }
            finally
            {
                IsBusy = false;
            }

            // Draft values are applied after the profile's, so they win wherever the draft has
            // them.
            RefreshEligibilityFromDraft();
            _canValidate = true;
            await base.OnRefresh();
        }

        /// <summary>
        /// An empty propertyName refreshes all four messages. A matching name refreshes only that
        /// field's message.
        /// </summary>
        protected override void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                if (!Validate())
                {
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(FirstName)))
                    {
                        var firstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(FirstName)));
                        FirstNameErrorMessage = firstNameError.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LastName)))
                    {
                        var lastNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LastName)));
                        LastNameErrorMessage = lastNameError.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DateOfBirth)))
                    {
                        var dateOfBirthError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DateOfBirth)));
                        DateOfBirth.DateErrorMessage = dateOfBirthError.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Location)))
                    {
                        var locationError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Location)));
                        Location.ErrorMessage = locationError.Value;
                    }
                }
                else
                {
                    // Clearing the name messages through their properties also resets both name
                    // flags to valid.
                    DateOfBirth.DateErrorMessage = Location.ErrorMessage = FirstNameErrorMessage = LastNameErrorMessage = string.Empty;
                    DateOfBirth.IsValid = true;
                }

                NextCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Unlike the travel step, this override doesn't call the base method. Each rule fails on a
        /// null or empty value and returns its localized prompt.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRule(nameof(FirstName), () => MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(FirstName), TextSource.GetText("ENTER_SPOUSE_FIRST_NAME")));
            Validator.AddRule(nameof(LastName), () => MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(LastName), TextSource.GetText("ENTER_SPOUSE_LAST_NAME")));
            Validator.AddRule(nameof(DateOfBirth), () => MvvmValidation.RuleResult.Assert(DateOfBirth.Date.HasValue, TextSource.GetText("ENTER_DATE_BIRTH")));
            Validator.AddRule(nameof(Location), () => MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(Location.Location), TextSource.GetText("PLEASE_ENTER_LOCATION")));
        }

        /// <summary>
        /// Changes the profile only when FamilyDetails exists, creating the spouse record if
        /// needed. The birth date is always overwritten, even with null, while a blank name leaves
        /// the stored name untouched. The location is never put into the profile. The save request
        /// is sent in every case.
        /// </summary>
        protected async Task<bool> UpdateMoveProfileIfNeeded()
        {
            if (_moveProfile?.FamilyDetails != null)
            {
                if (_moveProfile.FamilyDetails.Spouse == null)
                {
                    _moveProfile.FamilyDetails.Spouse = new PersonData();
                }
                _moveProfile.FamilyDetails.Spouse.DateOfBirth = DateOfBirth.Date;
                if (!string.IsNullOrEmpty(FirstName))
                {
                    _moveProfile.FamilyDetails.Spouse.FirstName = FirstName;
                }
                if (!string.IsNullOrEmpty(LastName))
                {
                    _moveProfile.FamilyDetails.Spouse.LastName = LastName;
                }
            }
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
            return ServiceSucceeded;
        }

        /// <summary>
        /// Each draft value replaces the profile-derived one only when the draft actually holds it.
        /// </summary>
        protected override EligibilityModel RefreshEligibilityFromDraft()
        {
            var eligibility = base.RefreshEligibilityFromDraft();

            if (eligibility.SpouseDateOfBirth != null)
            {
                DateOfBirth.Date = eligibility.SpouseDateOfBirth;
            }

            if (!string.IsNullOrEmpty(eligibility.SpouseFirstName))
            {
                FirstName = eligibility.SpouseFirstName;
            }

            if (!string.IsNullOrEmpty(eligibility.SpouseLastName))
            {
                LastName = eligibility.SpouseLastName;
            }

            if (!string.IsNullOrEmpty(eligibility.SpouseLocation))
            {
                Location.Location = eligibility.SpouseLocation;
            }
            return eligibility;
        }

        /// <summary>
        /// A missing birth date is stored as DateTimeOffset.MinValue rather than null. A later
        /// RefreshEligibilityFromDraft then sees a non-null value and restores MinValue.
        /// </summary>
        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {
            EligibilityModel eligibility = new EligibilityModel
            {
                SpouseFirstName = FirstName,
                SpouseLastName = LastName,
                SpouseDateOfBirth = DateOfBirth?.Date ?? DateTimeOffset.MinValue,
                SpouseLocation = Location.Location
            };
            TravelDraftState.UpdateEligibility(eligibility);
            await UpdateMoveProfileIfNeeded();
        }

        /// <summary>
        /// Sets only the title, taken directly from the draft's long name.
        /// </summary>
        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
            Title = _parameter?.DraftState?.LongName;
        }

        /// <summary>
        /// Empty-name validation covers every field. Unlike the travel step, no travel dates are
        /// copied into the flow here; only the international flag is set.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                ValidateEligibility(string.Empty);
                if (!IsValid)
                {
                    return;
                }
                SetIsInternational();
                // It already saves the profile; the next line saves it again.
                await UpdateDraftEligibility(_pageNodeManager.NextStep);
                await UpdateMoveProfileIfNeeded();

                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Back skips validation and passes no next step, so partial answers are still stored and
        /// saved before leaving.
        /// </summary>
        protected override async Task OnBack()
        {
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
