/*
 * Runs a claim-flow expense step that, besides the base expense handling, asks for a vehicle type
 * and a province of registration and writes them back into the current move's profile. OnRefresh
 * loads the move profile and two dictionaries, builds the selectable lists, preselects them from
 * the profile's first vehicle, and subscribes to their changes so each new selection re-runs
 * validation. The _canValidate flag stays false while the lists are rebuilt. OnNext and OnBack
 * both try to save the chosen vehicle to the profile, and OnNext does so only when the page is
 * valid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MvvmCross.Commands;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    public class PmvBaseExpenseViewModel : BaseExpenseViewModel<PmvExpenseDetailsModel>
    {
        /// <summary>
        /// Resolved from the IoC container on every access instead of being kept in a field.
        /// </summary>
        protected IMoveProfileService _moveProfileService => MvvmCross.Mvx.IoCProvider.Resolve<IMoveProfileService>();
        /// <summary>
        /// Set by OnRefresh and then edited and sent back by UpdateMoveProfileVehicle, which saves
        /// nothing while this is null.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Null when the profile has no vehicles, in which case a save creates a new vehicle and
        /// makes it the profile's only vehicle.
        /// </summary>
        protected VehicleInfo _firstVehicleFromMoveProfile;
        string _moveProfileTitle;
        string _provincesErrorMessage;
        string _typeOfVehicleErrorMessage;
        SelectableList _provinces;
        SelectableList _typeOfVehicles;

        public string MoveProfileTitle
        {
            get => _moveProfileTitle;
            set => SetProperty(ref _moveProfileTitle, value);
        }

        public string ProvincesErrorMessage
        {
            get => _provincesErrorMessage;
            set => SetProperty(ref _provincesErrorMessage, value);
        }

        public string TypeOfVehicleErrorMessage
        {
            get => _typeOfVehicleErrorMessage;
            set => SetProperty(ref _typeOfVehicleErrorMessage, value);
        }

        public SelectableList Provinces
        {
            get => _provinces;
            set
            {
                _provinces = value;
                RaisePropertyChanged(() => Provinces);
            }
        }

        public SelectableList TypeOfVehicles
        {
            get => _typeOfVehicles;
            set
            {
                _typeOfVehicles = value;
                RaisePropertyChanged(() => TypeOfVehicles);
            }
        }

        public PmvBaseExpenseViewModel()
        {
        }

        protected override Task OnLoad()
        {
            MoveProfileTitle = TextSource.GetText("MOVECHOOSER_MOVEPROFILE");
            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // Validation stays off until both lists are rebuilt and preselected, so the
            // PropertyChanged handlers attached below set no error messages during setup.
            _canValidate = false;
            await base.OnRefresh();

            IsBusy = true;
            _moveProfile = await _moveProfileService.GetMoveProfile(AppSettings.CurrentMove.MoveId);
            _firstVehicleFromMoveProfile = _moveProfile?.Miscellaneous?.Vehicles?.FirstOrDefault();
            var provinces = await _dictionaryService.Get("provinces", "CAN");
            var typeOfVehicles = await _dictionaryService.Get("vehicletypes");

            Provinces = new SelectableList(provinces, _firstVehicleFromMoveProfile == null);
            TypeOfVehicles = new SelectableList(typeOfVehicles, _firstVehicleFromMoveProfile == null);

            Provinces.PropertyChanged += Provinces_PropertyChanged;
            TypeOfVehicles.PropertyChanged += TypeOfVehicles_PropertyChanged;

            // With a stored vehicle, its type and province ids are preselected; otherwise
            // SelectId(null) is called on both lists.
            if (_firstVehicleFromMoveProfile != null)
            {
                TypeOfVehicles.SelectId(_firstVehicleFromMoveProfile.VehicleTypeId);
                Provinces.SelectId(_firstVehicleFromMoveProfile.ProvinceOfRegistrationId);
            }
            else
            {
                TypeOfVehicles.SelectId(null);
                Provinces.SelectId(null);
            }

            _canValidate = true;

        }

        private void TypeOfVehicles_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateVehicles(nameof(TypeOfVehicles));
        }

        private void Provinces_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateVehicles(nameof(Provinces));
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();

            // The rule key is the property name, and ValidateVehicles looks up error messages by
            // that same key; a null or empty selected id fails the rule.
            Validator.AddRule(nameof(Provinces), () =>
            {
                var validState = !string.IsNullOrEmpty(Provinces?.SelectedItem?.Id);
                return MvvmValidation.RuleResult.Assert(validState, TextSource.GetText("MOVEPROFILE_PROVINCEREQUIRED"));
            });

            Validator.AddRule(nameof(TypeOfVehicles), () =>
            {
                var validState = !string.IsNullOrEmpty(TypeOfVehicles?.SelectedItem?.Id);
                return MvvmValidation.RuleResult.Assert(validState, TextSource.GetText("TEXT_REQUIRED"));
            });

        }

        protected override async Task OnNext()
        {
            IsBusy = true;
            await base.OnNext();
            // An empty property name makes ValidateVehicles refresh both error messages, not just
            // one.
            ValidateVehicles(string.Empty);

            if (!IsValid)
            {
                return;
            }

            await UpdateMoveProfileVehicle();
        }

        /// <summary>
        /// Called by both list handlers and by OnNext, and does nothing while _canValidate is
        /// false.
        /// </summary>
        private void ValidateVehicles(string propertyName)
        {
            if (_canValidate)
            {
                var provIsValid = IsValid;
                var valid = Validate();
                // The new result is ANDed with the previous IsValid, so a false value stays false
                // here even when Validate() succeeds; for example, a prior false with valid true
                // still gives IsValid false, though both messages are cleared.
                IsValid = provIsValid && valid;

                if (valid)
                {
                    ProvincesErrorMessage = TypeOfVehicleErrorMessage = string.Empty;
                    return;
                }

                // Only the message for the changed list is updated, or both for an empty name; a
                // key with no error yields the default pair, so the message becomes null.
                if (propertyName.Equals(string.Empty) || propertyName.Equals(nameof(Provinces)))
                {
                    ProvincesErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Provinces))).Value;
                }

                if (propertyName.Equals(string.Empty) || propertyName.Equals(nameof(TypeOfVehicles)))
                {
                    TypeOfVehicleErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(TypeOfVehicles))).Value;
                }
            }
        }

        protected override async Task OnBack()
        {
            await UpdateMoveProfileVehicle();
        }

        protected async Task<bool> UpdateMoveProfileVehicle()
        {
            // Returns false without calling the service when no profile was loaded or when either
            // list has no selected id.
            if (_moveProfile == null || string.IsNullOrEmpty(TypeOfVehicles?.SelectedItem?.Id) || string.IsNullOrEmpty(Provinces?.SelectedItem?.Id))
            {
                return false;
            }

            var idOfTypeVehicles = TypeOfVehicles.SelectedItem.Id;
            var provinceId = Provinces.SelectedItem.Id;

            if (_firstVehicleFromMoveProfile == null)
            {
                // A new vehicle gets the province id in both province fields and IsRegistered set
                // to true, the same values the update branch writes.
                _firstVehicleFromMoveProfile = new VehicleInfo
                {
                    VehicleTypeId = idOfTypeVehicles,
                    ProvinceOfRegistrationId = provinceId,
                    ProvinceOfRegistrationOther = provinceId,
                    IsRegistered = true
                };

                // _moveProfile is dereferenced here; the early return above ensures a profile
                // was returned by GetMoveProfile in OnRefresh.
                if (_moveProfile.Miscellaneous == null)
                {
                    _moveProfile.Miscellaneous = new MoveProfileMiscellaneous();
                }

                // Replaces any existing Vehicles list, including an empty one, with a list holding
                // only the new vehicle.
                _moveProfile.Miscellaneous.Vehicles = new List<VehicleInfo> { _firstVehicleFromMoveProfile };
            }

            else
            {
                _firstVehicleFromMoveProfile.VehicleTypeId = idOfTypeVehicles;
                _firstVehicleFromMoveProfile.ProvinceOfRegistrationId = provinceId;
                _firstVehicleFromMoveProfile.ProvinceOfRegistrationOther = provinceId;
                _firstVehicleFromMoveProfile.IsRegistered = true;
            }

            // The whole profile is sent back, and the method's result is the ServiceSucceeded
            // value read after the call; OnNext and OnBack ignore it.
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
            return ServiceSucceeded;
        }
    }
}
