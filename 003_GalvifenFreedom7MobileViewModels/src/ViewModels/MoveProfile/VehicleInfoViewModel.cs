/*
 * Wraps one VehicleInfo DTO so a single vehicle in a move profile can be edited through bindable
 * properties that read and write the DTO directly. Construction builds three selectable dropdown
 * lists (provinces, intentions, types) from the supplied dictionaries. Their selection callbacks
 * copy the chosen ids into the DTO, and their PropertyChanged events feed validation. Each text
 * edit or selection change calls ValidateEligibility, which runs every rule but refreshes only the
 * matching error message. Each error setter recomputes its IsValid flag and fires the optional
 * height callback so the view can resize. Removing the vehicle and redrawing the item list are
 * passed to the parent MoveProfileMiscellaneousViewModel, when one is given.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmValidation;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class VehicleInfoViewModel : BaseViewModel
    {
        #region Fields
        private VehicleInfo _vehicleDto;
        private MoveProfileMiscellaneousViewModel _viewModel;
        private SelectableListModel<DictionaryItemStringModel> _provincies;
        private SelectableListModel<DictionaryItemStringModel> _intentions;
        private SelectableListModel<DictionaryItemStringModel> _types;
        private bool _allowMakeEmpty;
        private IMvxAsyncCommand _removeVehicleCommand;
        private Action _heightChanged;
        private string _makeModelErrorMessage;
        private bool _makeModelIsValid;
        private string _plateNumberErrorMessage;
        private bool _plateNumberIsValid;
        private bool _showVIN;
        private string _vinErrorMessage;
        private bool _vinIsValid;
        private string _provinciesErrorMessage;
        private bool _provinciesIsValid;
        private string _intentionsErrorMessage;
        private bool _intentionsIsValid;
        private string _typesErrorMessage;
        private bool _typesIsValid;
        #endregion 


        #region Constructor
        /// <summary>
        /// The code in RefreshData before its await runs during the call, so Provincies, Intentions
        /// and Types are already assigned when the event subscriptions below run. _allowMakeEmpty
        /// is still false while RefreshData runs. So if the initial type selection reaches the
        /// ShowVIN setter, that setter does not clear VIN.
        /// </summary>
        public VehicleInfoViewModel(
            VehicleInfo vehicle,
            MoveProfileMiscellaneousViewModel viewModel,
            System.Collections.Generic.IEnumerable<DictionaryItemStringModel> intensions,
            System.Collections.Generic.IEnumerable<DictionaryItemStringModel> types,
            System.Collections.Generic.IEnumerable<DictionaryItemStringModel> provincies,
            bool allowMakeEmpty = true,
            Action heightChanged = null)
        {
            _vehicleDto = vehicle;
            _viewModel = viewModel;
            _heightChanged = heightChanged;
            Initialization = RefreshData(intensions, types, provincies);

            // The chained assignment starts all six flags as valid, so nothing shows as invalid
            // before the first edit. The list subscriptions come after the initial selections in
            // RefreshData, so those selections do not reach Selected_PropertyChanged.
            TypesIsValid = IntentionsIsValid = ProvinciesIsValid = VINIsValid = PlateNumberIsValid = MakeModelIsValid = true;
            ((INotifyPropertyChanged)Provincies).PropertyChanged += Selected_PropertyChanged;
            ((INotifyPropertyChanged)Types).PropertyChanged += Selected_PropertyChanged;
            ((INotifyPropertyChanged)Intentions).PropertyChanged += Selected_PropertyChanged;
            _allowMakeEmpty = allowMakeEmpty;

        }

        /// <summary>
        /// Each list passes the name of the property that changed. For a selection change this name
        /// is "Selected" for any of the three lists, so ValidateEligibility refreshes all three
        /// dropdown error messages at once.
        /// </summary>
        private void Selected_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(e.PropertyName);
        }
        #endregion

        #region Bindable Properties
        /// <summary>
        /// Holds the task from RefreshData so callers can await the list setup.
        /// </summary>
        public Task Initialization { get; }
        public IDictionaryService DictionaryService
        {
            // Resolved from the IoC container on every access instead of being cached.
            get => Mvx.IoCProvider.Resolve<IDictionaryService>();
        }
        public VehicleInfo VehicleDto
        {
            get => _vehicleDto;
            set
            {
                _vehicleDto = value;
                RaisePropertyChanged(() => VehicleDto);
            }
        }
        public string VehicleLabel
        {
            // Joins the localized button text with the number, so vehicle 2 gets that text
            // followed by " 2".
            get => $"{TextSource.GetText("MOVEPROFILE_ADDVEHICLEBTN")} {VehicleNumber}";
        }
        public int VehicleNumber
        {
            // The DTO is the backing store, so _vehicleDto must be non-null before any of these
            // properties is read.
            get => _vehicleDto.VehicleNumber;
            set
            {
                _vehicleDto.VehicleNumber = value;
                RaisePropertyChanged(() => VehicleNumber);
            }
        }
        public string MakeModel
        {
            get => _vehicleDto.MakeModel;
            // The order is: store the value in the DTO, drop any stale error through the base
            // helper, notify the binding, then revalidate so only MakeModel's message is
            // refreshed.
            set
            {
                _vehicleDto.MakeModel = value;
                RemoveValidationError(value, nameof(MakeModel));
                RaisePropertyChanged(() => MakeModel);
                ValidateEligibility(nameof(MakeModel));
            }
        }
        public string MakeModelErrorMessage
        {
            get => _makeModelErrorMessage;
            set
            {
                // The height callback and the IsValid update run on every set, even when the
                // message is unchanged. A null or empty message counts as valid.
                SetProperty(ref _makeModelErrorMessage, value);
                _heightChanged?.Invoke();
                MakeModelIsValid = string.IsNullOrEmpty(value);
            }
        }
        public bool MakeModelIsValid
        {
            get => _makeModelIsValid;
            set => SetProperty(ref _makeModelIsValid, value);
        }
        public string PlateNumber
        {
            // PlateNumber follows the same store, clear, notify and revalidate sequence as
            // MakeModel.
            get => _vehicleDto.PlateNumber;
            set
            {
                _vehicleDto.PlateNumber = value;
                RemoveValidationError(value, nameof(PlateNumber));
                RaisePropertyChanged(() => PlateNumber);
                ValidateEligibility(nameof(PlateNumber));
            }
        }
        public string PlateNumberErrorMessage
        {
            get => _plateNumberErrorMessage;
            set
            {
                SetProperty(ref _plateNumberErrorMessage, value);
                _heightChanged?.Invoke();
                PlateNumberIsValid = string.IsNullOrEmpty(value);
            }
        }
        public bool PlateNumberIsValid
        {
            get => _plateNumberIsValid;
            set => SetProperty(ref _plateNumberIsValid, value);
        }
        public string ProvinceOther
        {
            // Shares ProvinceOfRegistrationId with the province dropdown, so free text typed here
            // and a dropdown selection overwrite each other.
            get => _vehicleDto.ProvinceOfRegistrationId;
            set { _vehicleDto.ProvinceOfRegistrationId = value; RaisePropertyChanged(() => ProvinceOther); }
        }

        public bool ShowVIN
        {
            get => _showVIN;
            set
            {
                _showVIN = value;
                // VIN is cleared only when the field is hidden and an empty make is allowed.
                // Clearing goes through the VIN setter, so validation runs again.
                if (!value && _allowMakeEmpty)
                    VIN = null;
                RaisePropertyChanged(() => ShowVIN);
                // Tells the parent to refresh its item list, because showing or hiding the VIN
                // changes the layout.
                _viewModel?.RaiseItemsEdit2D();
            }
        }

        public string VIN
        {
            get => _vehicleDto.VIN;
            set
            {
                _vehicleDto.VIN = value;
                RemoveValidationError(value, nameof(VIN));
                RaisePropertyChanged(() => VIN);
                ValidateEligibility(nameof(VIN));
            }
        }
        public string VINErrorMessage
        {
            get => _vinErrorMessage;
            set
            {
                SetProperty(ref _vinErrorMessage, value);
                _heightChanged?.Invoke();
                VINIsValid = string.IsNullOrEmpty(value);
            }
        }
        public bool VINIsValid
        {
            get => _vinIsValid;
            set => SetProperty(ref _vinIsValid, value);
        }
        public bool IsRegistered
        {
            get => _vehicleDto.IsRegistered;
            set
            {
                _vehicleDto.IsRegistered = value;
                // On unregistering, the selection moves to the empty-id hint item. That item
                // exists only if the DTO had no province when the lists were built; otherwise
                // FirstOrDefault returns null.
                if (!value)
                    Provincies.Selected = Provincies.FirstOrDefault(pr => pr.Id == string.Empty);
                RaisePropertyChanged(() => IsRegistered);
                _viewModel?.RaiseItemsEdit2D();
            }
        }
        public SelectableListModel<DictionaryItemStringModel> Provincies
        {
            get => _provincies;
            set
            {
                _provincies = value;
                RaisePropertyChanged(() => Provincies);
            }
        }
        public string ProvinciesErrorMessage
        {
            get => _provinciesErrorMessage;
            set
            {
                SetProperty(ref _provinciesErrorMessage, value);
                _heightChanged?.Invoke();
                ProvinciesIsValid = string.IsNullOrEmpty(value);
            }
        }
        public bool ProvinciesIsValid
        {
            get => _provinciesIsValid;
            set => SetProperty(ref _provinciesIsValid, value);
        }

        public SelectableListModel<DictionaryItemStringModel> Intentions
        {
            get => _intentions;
            set
            {
                _intentions = value;
                RaisePropertyChanged(() => Intentions);
            }
        }
        public string IntentionsErrorMessage
        {
            get => _intentionsErrorMessage;
            set
            {
                SetProperty(ref _intentionsErrorMessage, value);
                _heightChanged?.Invoke();
                IntentionsIsValid = string.IsNullOrEmpty(value);
            }
        }
        public bool IntentionsIsValid
        {
            get => _intentionsIsValid;
            set => SetProperty(ref _intentionsIsValid, value);
        }

        public SelectableListModel<DictionaryItemStringModel> Types
        {
            get => _types;
            set
            {
                _types = value;
                RaisePropertyChanged(() => Types);
            }
        }
        public string TypesErrorMessage
        {
            get => _typesErrorMessage;
            set
            {
                SetProperty(ref _typesErrorMessage, value);
                TypesIsValid = string.IsNullOrEmpty(value);
                _heightChanged?.Invoke();
            }
        }
        public bool TypesIsValid
        {
            get => _typesIsValid;
            set => SetProperty(ref _typesIsValid, value);
        }

        public IMvxAsyncCommand RemoveVehicleCommand
        {
            get
            {
                // Created on first access and cached, so bindings get the same command instance
                // every time.
                return _removeVehicleCommand = _removeVehicleCommand
                    ?? new MvxAsyncCommand(async () =>
                    {
                        // Does nothing without a parent. It reads the vehicle number from the DTO
                        // when the command runs, not when it was created.
                        if (_viewModel != null)
                            await _viewModel.RemoveVehicle(_vehicleDto.VehicleNumber);
                    });
            }
        }
        
        #endregion

        #region Publics
        public override void AddValidationRules()
        {
            // The dropdown rules check the ids stored in the DTO rather than the Selected item, so
            // the empty-id hint item fails them.
            Validator.AddRule(() => Intentions, () =>
                RuleResult.Assert(!string.IsNullOrEmpty(_vehicleDto.VehicleIntentionId),
                    TextSource.GetText("PRAVALIDATION_INTENTIONREQUIRED")));

            Validator.AddRule(() => Types, () =>
                RuleResult.Assert(!string.IsNullOrEmpty(_vehicleDto.VehicleTypeId),
                    TextSource.GetText("PRAVALIDATION_VEHICLETYPEREQUIRED")));

            // A province is required only while the vehicle is marked as registered.
            Validator.AddRule(() => Provincies, () =>
                RuleResult.Assert(!IsRegistered || !string.IsNullOrEmpty(_vehicleDto.ProvinceOfRegistrationId),
                    TextSource.GetText("PRAVALIDATION_VEHICLEPROVINCEREQUIRED")));

            Validator.AddRequiredRule(() => PlateNumber, TextSource.GetText("MOVEPROFILE_VEHICLEPLATENUMBERREQUIRED"));

            // With a null plate, PlateNumber?.Length <= 50 compares null with 50, which is false.
            // A null plate therefore fails this rule as well as the required rule.
            Validator.AddRule(() => PlateNumber,
            () => RuleResult.Assert(PlateNumber?.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));

            // Make and model may be empty only when the constructor allowed it; the default allows
            // it.
            Validator.AddRule(() => MakeModel,
                () => RuleResult.Assert((!string.IsNullOrEmpty(MakeModel) || _allowMakeEmpty), TextSource.GetText("MOVEPROFILE_MAKEMODELREQUIRED")));

            Validator.AddRule(() => MakeModel,
                () => RuleResult.Assert(
                    (string.IsNullOrEmpty(MakeModel) || MakeModel.Length <= 50),
                     TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));

            // A VIN is required only when the selected type id is "PERSON". This rule expects
            // Types.Selected to be set.
            Validator.AddRule(() => VIN,
                () => RuleResult.Assert((Types.Selected.Id != "PERSON" || !string.IsNullOrEmpty(VIN)),
                    TextSource.GetText("MOVEPROFILE_VINREQUIRED")));

            // For "PERSON", a null VIN fails here too because the lifted comparison gives false.
            // For other types the length is not checked.
            Validator.AddRule(() => VIN,
                        () => RuleResult.Assert(
                     Types.Selected.Id != "PERSON" || (VIN?.Length <= 50), TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));
        }

        #endregion

        #region Privates
        /// <summary>
        /// A null item is ignored. The empty-id hint item resets the DTO to an empty string but
        /// leaves any province error in place. A real item stores its id and clears the error.
        /// </summary>
        private void OnProvinceSelected(DictionaryItemStringModel pr)
        {
            if (pr != null)
            {
                if (!string.IsNullOrEmpty(pr.Id))
                {
                    _vehicleDto.ProvinceOfRegistrationId = pr.Id;
                    RemoveValidationError(pr.Id, nameof(Provincies));
                }
                else
                    _vehicleDto.ProvinceOfRegistrationId = string.Empty;
            }
        }

        /// <summary>
        /// The lists are built synchronously from the given items. Each one has a callback that
        /// writes the chosen id back to the DTO.
        /// </summary>
        private async Task RefreshData(
            System.Collections.Generic.IEnumerable<DictionaryItemStringModel> intensions,
            System.Collections.Generic.IEnumerable<DictionaryItemStringModel> types,
            System.Collections.Generic.IEnumerable<DictionaryItemStringModel> provincies)
        {
            Provincies = new SelectableListModel<DictionaryItemStringModel>(provincies, OnProvinceSelected);
            // The hint item is inserted at index 0 only when no province is stored, and
            // FirstOrDefault below then selects it.
            if (string.IsNullOrEmpty(_vehicleDto.ProvinceOfRegistrationId))
                Provincies.Insert(0, new DictionaryItemStringModel(string.Empty, TextSource.GetText("COMMON_DROPDOWNHINT")));
            // If the stored id is not in the list, the selection becomes null.
            Provincies.Selected = !string.IsNullOrEmpty(_vehicleDto.ProvinceOfRegistrationId) ?
                Provincies.FirstOrDefault(x => x.Id == _vehicleDto.ProvinceOfRegistrationId)
                : Provincies.FirstOrDefault();

            // This callback dereferences the item without a null check, unlike OnProvinceSelected.
            Intentions = new SelectableListModel<DictionaryItemStringModel>(intensions, (i) =>
            {
                _vehicleDto.VehicleIntentionId = i.Id;
                RemoveValidationError(i.Id, nameof(Intentions));
            });
            Intentions.Selected = !string.IsNullOrEmpty(_vehicleDto.VehicleIntentionId) ?
                Intentions.FirstOrDefault(x => x.Id == _vehicleDto.VehicleIntentionId)
                : Intentions.FirstOrDefault();

            Types = new SelectableListModel<DictionaryItemStringModel>(types, (t) =>
            {
                _vehicleDto.VehicleTypeId = t.Id;
                RemoveValidationError(t.Id, nameof(Types));
                // Selecting the "PERSON" type shows the VIN field; any other type hides it, which
                // may clear VIN.
                ShowVIN = t.Id == "PERSON";
            });
            Types.Selected = !string.IsNullOrEmpty(_vehicleDto.VehicleTypeId) ?
                Types.FirstOrDefault(x => x.Id == _vehicleDto.VehicleTypeId)
                : Types.FirstOrDefault();

            // The method has no other awaits, so all the list work above is done before this line.
            await CompletedTask;
        }

        public void ValidateEligibility(string propertyName)
        {
            // Validate checks every rule, but when it fails only the message for propertyName is
            // updated. A null or empty name updates all six messages.
            if (!Validate())
            {
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(MakeModel)))
                    MakeModelErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(MakeModel))).Value;
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(PlateNumber)))
                    PlateNumberErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(PlateNumber))).Value;
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(VIN)))
                    VINErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(VIN))).Value;
                // nameof(Provincies.Selected) is just "Selected", so this check matches a
                // selection change from any of the three lists.
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Provincies.Selected)))
                    ProvinciesErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Provincies))).Value;
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Intentions.Selected)))
                    IntentionsErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Intentions))).Value;
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Types.Selected)))
                    TypesErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Types))).Value;
            }
            else
                MakeModelErrorMessage = PlateNumberErrorMessage = VINErrorMessage = ProvinciesErrorMessage = IntentionsErrorMessage = TypesErrorMessage = string.Empty;
        }
        #endregion
    }
}
