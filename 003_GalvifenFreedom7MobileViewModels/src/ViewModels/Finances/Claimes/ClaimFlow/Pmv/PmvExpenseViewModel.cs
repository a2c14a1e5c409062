/*
 * Lets the user pick a province of registration and a vehicle type for a personal motor vehicle
 * claim, seeds both from the first vehicle in the current move's profile, and writes the choice
 * back to that profile. OnRefresh loads the profile and two dictionaries, builds the two
 * selectable lists, subscribes to their changes and preselects values, with _canValidate held
 * false so this setup shows no errors. A change to either list runs ValidateVehicles for that
 * field only. OnNext validates both fields and saves only when valid; OnBack saves without
 * validating. UpdateMoveProfileVehicle edits the cached _moveProfile and sends the whole profile
 * to the service.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    public class PmvExpenseViewModel : BaseExpenseViewModel<PmvToDestExpenseDetailsModel>
    {
        /// <summary>
        /// Cached profile loaded in OnRefresh; UpdateMoveProfileVehicle edits it and sends it back
        /// whole.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile = null;
        /// <summary>
        /// Same object as the first entry of the profile's vehicle list, so edits to it also change
        /// _moveProfile; null when the profile has no vehicles.
        /// </summary>
        protected VehicleInfo _firstVehicleFromMoveProfile = null;

        private string _moveProfileTitle;
        private string _provincesErrorMessage;
        private string _typeOfVehicleErrorMessage;

        /// <summary>
        /// Resolved from the container on every access, not stored.
        /// </summary>
        protected IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        public string MoveProfileTitle
        {
            get { return _moveProfileTitle; }
            set
            {
                SetProperty(ref _moveProfileTitle, value);
            }
        }

        public string ProvincesErrorMessage
        {
            get { return _provincesErrorMessage; }
            set
            {
                SetProperty(ref _provincesErrorMessage, value);
            }
        }

        public string TypeOfVehicleErrorMessage
        {
            get { return _typeOfVehicleErrorMessage; }
            set
            {
                SetProperty(ref _typeOfVehicleErrorMessage, value);
            }
        }

        private Utility.SelectableList _provinces;

        /// <summary>
        /// Raises the change notification on every assignment, even when the same list is assigned
        /// again.
        /// </summary>
        public Utility.SelectableList Provinces
        {
            get { return _provinces; }
            set
            {
                _provinces = value;
                RaisePropertyChanged(() => Provinces);
            }
        }

        private Utility.SelectableList _typeOfVehicles;
        public Utility.SelectableList TypeOfVehicles
        {
            get { return _typeOfVehicles; }
            set
            {
                _typeOfVehicles = value;
                RaisePropertyChanged(() => TypeOfVehicles);
            }
        }
        public PmvExpenseViewModel() : base()
        {

        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();

            // Passes only when a list exists, an item is selected and its Id is non-empty; a null
            // list, no selection or an empty Id all fail.
            Validator.AddRule("Provinces", () =>
            {
                return MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(Provinces?.SelectedItem?.Id), TextSource.GetText("MOVEPROFILE_PROVINCEREQUIRED"));
            });

            Validator.AddRule("TypeOfVehicles", () =>
            {
                return MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(TypeOfVehicles?.SelectedItem?.Id), TextSource.GetText("TEXT_REQUIRED"));
            });
        }

        protected override Task OnLoad()
        {
            MoveProfileTitle = TextSource.GetText("MOVECHOOSER_MOVEPROFILE");
            return base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // Preselecting below fires the lists' PropertyChanged handlers; with this false they
            // skip validation, so no error text shows before the user acts.
            _canValidate = false;
            await base.OnRefresh();

            IsBusy = true;
            // Needs AppSettings.CurrentMove to be set.
            _moveProfile = await _moveProfileService.GetMoveProfile(AppSettings.CurrentMove.MoveId);
            _firstVehicleFromMoveProfile = _moveProfile?.Miscellaneous?.Vehicles?.FirstOrDefault();

            var typeOfProvinces = await _dictionaryService.Get("provinces", "CAN");
            var typeOfVehicles = await _dictionaryService.Get("vehicletypes");


            // The second argument is true only when the profile has no vehicle to seed from.
            Provinces = new Utility.SelectableList(typeOfProvinces, (_firstVehicleFromMoveProfile == null));
            TypeOfVehicles = new Utility.SelectableList(typeOfVehicles, (_firstVehicleFromMoveProfile == null));

            // Each refresh builds new lists, so the handlers are attached to those new instances.
            Provinces.PropertyChanged += Provinces_PropertyChanged;
            TypeOfVehicles.PropertyChanged += TypeOfVehicles_PropertyChanged;

            if (_firstVehicleFromMoveProfile != null)
            {
                TypeOfVehicles.SelectId(_firstVehicleFromMoveProfile.VehicleTypeId);

                //Ensure to show  empty on field if value not supported by API UC2-9816,8713
                if (Provinces.Selectables.Any(x => x.Id == _firstVehicleFromMoveProfile.ProvinceOfRegistrationId))
                    Provinces.SelectId(_firstVehicleFromMoveProfile.ProvinceOfRegistrationId);
                else
                    Provinces.SelectId(null);
            }
            else
            {
                // No saved vehicle, so both fields start with no selection.
                TypeOfVehicles.SelectId(null);
                Provinces.SelectId(null);
            }
            // From here on, selection changes show validation messages.
            _canValidate = true;
        }

        private void TypeOfVehicles_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ValidateVehicles("TypeOfVehicles");
        }

        private void Provinces_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ValidateVehicles("Provinces");
        }

        protected override async Task OnNext()
        {
            IsBusy = true;
            await base.OnNext();
            // An empty name refreshes both error messages, not just one.
            ValidateVehicles(string.Empty);
            if (!IsValid)
            {
                return;
            }

            await UpdateMoveProfileVehicle();
        }

        /// <summary>
        /// Saves without validating; UpdateMoveProfileVehicle returns without saving when either
        /// selection is missing.
        /// </summary>
        protected override async Task OnBack()
        {
            IsBusy = true;
            await UpdateMoveProfileVehicle();
        }

        private void ValidateVehicles(string propertyName)
        {
            if (_canValidate)
            {
                // Keeps any earlier invalid result: if IsValid was false and the vehicle rules
                // pass, IsValid stays false.
                bool tempIsValid = IsValid;
                bool vehicleValidity = Validate();
                IsValid = tempIsValid && vehicleValidity;
                if (vehicleValidity)
                {
                    // Both rules pass, so both messages are cleared together.
                    ProvincesErrorMessage = TypeOfVehicleErrorMessage = string.Empty;
                }
                else
                {
                    // Passing "Provinces" updates only the province message and leaves the vehicle
                    // message as it was.
                    if (propertyName.Equals(string.Empty) || propertyName.Equals("Provinces"))
                        ProvincesErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals("Provinces")).Value;

                    if (propertyName.Equals(string.Empty) || propertyName.Equals("TypeOfVehicles"))
                        TypeOfVehicleErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals("TypeOfVehicles")).Value;
                }


            }
        }

        /// <summary>
        /// Returns false without saving when the profile isn't loaded or either selection has an
        /// empty Id; otherwise returns ServiceSucceeded after the update call.
        /// </summary>
        private async Task<bool> UpdateMoveProfileVehicle()
        {
            if (_moveProfile == null || string.IsNullOrEmpty(TypeOfVehicles?.SelectedItem?.Id) || string.IsNullOrEmpty(Provinces?.SelectedItem?.Id))
            {
                return false;
            }

            var vehicleType = TypeOfVehicles.SelectedItem.Id;
            var provinceOfRegistration = Provinces.SelectedItem.Id;

            if (_firstVehicleFromMoveProfile == null)
            {
                // ProvinceOfRegistrationOther gets the same Id as ProvinceOfRegistrationId.
                _firstVehicleFromMoveProfile = new VehicleInfo
                {
                    VehicleTypeId = vehicleType,
                    ProvinceOfRegistrationId = provinceOfRegistration,
                    ProvinceOfRegistrationOther = provinceOfRegistration,
                    IsRegistered = true
                };

                if (_moveProfile.Miscellaneous == null)
                { _moveProfile.Miscellaneous = new MoveProfileMiscellaneous(); }

                // Replaces the profile's vehicle list with one that holds only this vehicle.
                _moveProfile.Miscellaneous.Vehicles = new System.Collections.Generic.List<VehicleInfo> { _firstVehicleFromMoveProfile };
            }

            else
            {
                // Edits the object already in the profile's list, so _moveProfile carries the
                // change.
                _firstVehicleFromMoveProfile.VehicleTypeId = vehicleType;
                _firstVehicleFromMoveProfile.ProvinceOfRegistrationId = provinceOfRegistration;
                _firstVehicleFromMoveProfile.ProvinceOfRegistrationOther = provinceOfRegistration;
                _firstVehicleFromMoveProfile.IsRegistered = true;
            }

            await LaunchServAction(() =>
            {
                return _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile);
            });

            return ServiceSucceeded;
        }
    }
}
