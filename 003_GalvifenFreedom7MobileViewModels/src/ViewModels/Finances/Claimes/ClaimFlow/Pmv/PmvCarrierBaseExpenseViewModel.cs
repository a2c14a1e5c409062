/*
 * A claim-flow screen lets the user pick a vehicle type and a province of registration, and keeps
 * that choice in step with the first vehicle stored in the current move's profile. OnRefresh loads
 * the profile and the two dictionaries, builds the two selectable lists and preselects the stored
 * vehicle's values. It does this while _canValidate is false, so that setup raises no error
 * messages. After that, any change on either list runs ValidateVehicles. OnNext, when valid, and
 * OnBack both call UpdateMoveProfileVehicle, which writes the selection back into the profile and
 * sends it to the move profile service.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using MvvmCross;
using MvvmValidation;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    public class PmvCarrierBaseExpenseViewModel : BaseExpenseViewModel<PmvCarrierExpenseDetailsModel>
    {
        /// <summary>
        /// Expression-bodied, so the service is resolved from the IoC container again on every
        /// access rather than cached.
        /// </summary>
        protected IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        /// <summary>
        /// Loaded by OnRefresh and later changed and resent by UpdateMoveProfileVehicle, which
        /// expects OnRefresh to have run first.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// First entry of the profile's vehicle list, or null when any level of that path is
        /// missing. Edits are made to this object in place, so they land inside _moveProfile.
        /// </summary>
        protected VehicleInfo _firstVehicleFromMoveProfile;

        private string _moveProfileTitle;
        public string MoveProfileTitle
        {
            get { return _moveProfileTitle; }
            set { SetProperty(ref _moveProfileTitle, value); }
        }

        private string _provincesErrorMessage;
        public string ProvincesErrorMessage
        {
            get { return _provincesErrorMessage; }
            set { SetProperty(ref _provincesErrorMessage, value); }
        }

        private string _typeOfVehicleErrorMessage;
        public string TypeOfVehicleErrorMessage
        {
            get { return _typeOfVehicleErrorMessage; }
            set { SetProperty(ref _typeOfVehicleErrorMessage, value); }
        }

        private SelectableList _provinces;
        public SelectableList Provinces
        {
            get { return _provinces; }
            // There is no equality check, so assigning the same list still raises the change
            // notification.
            set
            {
                _provinces = value;
                RaisePropertyChanged(() => Provinces);
            }
        }

        private SelectableList _typeOfVehicles;
        public SelectableList TypeOfVehicles
        {
            get { return _typeOfVehicles; }
            set
            {
                _typeOfVehicles = value;
                RaisePropertyChanged(() => TypeOfVehicles);
            }
        }

        public PmvCarrierBaseExpenseViewModel() : base()
        {
        }

        protected override Task OnLoad()
        {
            MoveProfileTitle = TextSource.GetText("MOVECHOOSER_MOVEPROFILE");
            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // Turns validation off while the lists are rebuilt and preselected below, so that
            // wiring PropertyChanged and calling SelectId show no error messages before the user
            // acts. It is turned back on at the end of the method.
            _canValidate = false;

            await base.OnRefresh();

            // IsBusy is not cleared in this method; callers such as the derived OnRefresh reset it
            // in a finally block.
            IsBusy = true;
            _moveProfile = await _moveProfileService.GetMoveProfile(AppSettings.CurrentMove.MoveId);
            _firstVehicleFromMoveProfile = _moveProfile?.Miscellaneous?.Vehicles?.FirstOrDefault();

            var stateAndProvinceItems = await _dictionaryService.Get("provinces", "CAN");
            var vehicleTypeItems = await _dictionaryService.Get("vehicletypes");

            // The second argument is true only when the profile holds no vehicle.
            Provinces = new SelectableList(stateAndProvinceItems, _firstVehicleFromMoveProfile == null);
            TypeOfVehicles = new SelectableList(vehicleTypeItems, _firstVehicleFromMoveProfile == null);

            // Handlers are attached to the newly built lists on every refresh, because the
            // previous lists have just been replaced.
            Provinces.PropertyChanged += Provinces_PropertyChanged;
            TypeOfVehicles.PropertyChanged += TypeOfVehicles_PropertyChanged;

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

        /// <summary>
        /// Rules are keyed by property name, and ValidateVehicles reads errors back using these
        /// same keys. A selection counts as missing when its item is null or its Id is null or
        /// empty.
        /// </summary>
        public override void AddValidationRules()
        {
            base.AddValidationRules();
            Validator.AddRule(nameof(Provinces), () =>
                RuleResult.Assert(!string.IsNullOrEmpty(Provinces?.SelectedItem?.Id), TextSource.GetText("MOVEPROFILE_PROVINCEREQUIRED")));
            Validator.AddRule(nameof(TypeOfVehicles), () =>
                RuleResult.Assert(!string.IsNullOrEmpty(TypeOfVehicles?.SelectedItem?.Id), TextSource.GetText("TEXT_REQUIRED")));
        }

        /// <summary>
        /// base.OnNext runs first. Then an empty property name makes ValidateVehicles refresh both
        /// error messages, and the profile is written only if the screen is still valid.
        /// </summary>
        protected override async Task OnNext()
        {
            IsBusy = true;
            await base.OnNext();

            ValidateVehicles(string.Empty);

            if (!IsValid)
            {
                return;
            }

            await UpdateMoveProfileVehicle();
        }

        /// <summary>
        /// Saves the vehicle without validating and does not call base.OnBack. An incomplete
        /// selection simply makes UpdateMoveProfileVehicle return false without a service call.
        /// </summary>
        protected override async Task OnBack()
        {
            await UpdateMoveProfileVehicle();
        }

        /// <summary>
        /// Does nothing while _canValidate is false. IsValid is ANDed with its previous value, so a
        /// failure already recorded stays in place. For example, IsValid false with Validate() true
        /// leaves IsValid false, yet both messages are cleared.
        /// </summary>
        private void ValidateVehicles(string propertyName)
        {
            if (_canValidate)
            {
                var beforeValid = IsValid;
                var isValid = Validate();
                IsValid = beforeValid && isValid;

                if (isValid)
                {
                    ProvincesErrorMessage = TypeOfVehicleErrorMessage = string.Empty;
                    return;
                }

                // An empty name refreshes both messages, while a specific name refreshes only that
                // list's message, so editing one list does not reveal the other list's error.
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

        /// <summary>
        /// Returns false with no service call when either selection lacks an Id. Otherwise it
        /// returns the outcome of the update sent through LaunchServAction.
        /// </summary>
        protected async Task<bool> UpdateMoveProfileVehicle()
        {
            if (string.IsNullOrEmpty(TypeOfVehicles?.SelectedItem?.Id) || string.IsNullOrEmpty(Provinces?.SelectedItem?.Id))
            {
                return false;
            }

            var selectedVehicle = TypeOfVehicles.SelectedItem.Id;
            var selectedProvince = Provinces.SelectedItem.Id;

            // A null first vehicle means the profile's list was missing or empty. In that case a
            // new vehicle is made and the profile's Vehicles is set to a one-item list holding it.
            if (_firstVehicleFromMoveProfile == null)
            {
                _firstVehicleFromMoveProfile = new VehicleInfo()
                {
                    VehicleTypeId = selectedVehicle,
                    ProvinceOfRegistrationId = selectedProvince,
                    ProvinceOfRegistrationOther = selectedProvince,
                    IsRegistered = true
                };

                // Creates the Miscellaneous section when the profile has none, so the Vehicles
                // assignment below has a target.
                if (_moveProfile.Miscellaneous == null)
                {
                    _moveProfile.Miscellaneous = new MoveProfileMiscellaneous();
                }

                _moveProfile.Miscellaneous.Vehicles = new List<VehicleInfo>()
                         {
                            _firstVehicleFromMoveProfile
                         };
            }
            else
            {
                // ProvinceOfRegistrationOther is given the same Id as ProvinceOfRegistrationId,
                // and the vehicle is marked as registered in both branches.
                _firstVehicleFromMoveProfile.VehicleTypeId = TypeOfVehicles.SelectedItem.Id;
                _firstVehicleFromMoveProfile.ProvinceOfRegistrationId = Provinces.SelectedItem.Id;
                _firstVehicleFromMoveProfile.ProvinceOfRegistrationOther = Provinces.SelectedItem.Id;
                _firstVehicleFromMoveProfile.IsRegistered = true;
            }

            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);

            return ServiceSucceeded;
        }
    }
}
