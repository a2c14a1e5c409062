/*
 * Runs the pet-shipment step of the claim flow, combining the PetsMoving date-range expenses in
 * the shared draft state with pet details kept on the move profile. OnRefresh fetches the profile
 * and the pettypes dictionary, restores the saved pet type and count, and reloads the expenses. It
 * also loads the pet travel methods when the travel draft asks for them. UpdateDraft, OnNext and
 * OnBack each push the pet fields to the profile through the service, then write them with the
 * expenses into the draft. OnNext and OnBack also save the draft and navigate, and ValidatePetInfo
 * turns validator results into per-field error text and flags.
 */
using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Web.Finance1Models;
using System;
using System.Linq;
using System.Threading.Tasks;


namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding
{
    public class PetShipmentViewModel : ExpenseDetails.BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        /// <summary>
        /// Profile fetched in OnRefresh and edited in place by UpdateMoveProfilePetsInfo; while it
        /// is null, no profile update is sent.
        /// </summary>
        protected Services.DTO.MoveProfile.MoveProfile _moveProfile;

        /// <summary>
        /// Resolved from the IoC container on every access rather than stored.
        /// </summary>
        protected IMoveProfileService _moveProfileService => MvvmCross.Mvx.IoCProvider.Resolve<IMoveProfileService>();

        public IDictionaryService DictionaryService => MvvmCross.Mvx.IoCProvider.Resolve<IDictionaryService>();

        private string _moveProfileHeader;
        public string MoveProfileHeader
        {
            get { return _moveProfileHeader; }
            set { SetProperty(ref _moveProfileHeader, value); }
        }

        private int _numberOfPetsRelocating;
        public int NumberOfPetsRelocating
        {
            get { return _numberOfPetsRelocating; }
            set
            {
                SetProperty(ref _numberOfPetsRelocating, value);
                // Setting the count reruns validation. While the page is invalid, only this
                // field's error text and flag are refreshed.
                ValidatePetInfo(nameof(NumberOfPetsRelocating));
            }
        }

        private string _petsError;
        public string NumberOfPetsError
        {
            get { return _petsError; }
            set { SetProperty(ref _petsError, value); }
        }

        private bool _numberOfPetsValid = true;
        public bool NumberOfPetsValid
        {
            get { return _numberOfPetsValid; }
            set
            {
                SetProperty(ref _numberOfPetsValid, value);
            }
        }

        private string _typeOfPets;
        public string TypeOfPets
        {
            // The getter reads the PetTypes selection, not _typeOfPets. It returns the selected
            // Id, or an empty string when nothing is selected or the hint item with an empty Id is
            // selected.
            get { return (string.IsNullOrEmpty(PetTypes?.Selected?.Id)) ? "" : PetTypes.Selected.Id; }
            set
            {
                SetProperty(ref _typeOfPets, value);
                ValidatePetInfo(nameof(TypeOfPets));
            }
        }

        private SelectableListModel<DictionaryItemStringModel> _petTypes;
        public SelectableListModel<DictionaryItemStringModel> PetTypes
        {
            get { return _petTypes; }
            set
            {
                _petTypes = value;
                RaisePropertyChanged(() => PetTypes);
            }
        }

        private string _typeOfPetsError;
        public string TypeOfPetsError
        {
            get { return _typeOfPetsError; }
            set { SetProperty(ref _typeOfPetsError, value); }
        }

        private bool _typeOfPetsValid = true;
        public bool TypeOfPetsValid
        {
            get { return _typeOfPetsValid; }
            set
            {
                SetProperty(ref _typeOfPetsValid, value);
            }
        }


        private bool _showPetTravelMethods;
        public bool ShowPetTravelMethods
        {
            get => _showPetTravelMethods;
            set => SetProperty(ref _showPetTravelMethods, value);
        }

        private SelectableListModel<DictionaryItemStringModel> _petTravelMethods;
        public SelectableListModel<DictionaryItemStringModel> PetTravelMethods
        {
            get { return _petTravelMethods; }
            set
            {
                _petTravelMethods = value;
                RaisePropertyChanged(() => PetTravelMethods);
            }
        }


        public PetShipmentViewModel()
        {
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();

            var dateRangeExpense = Expenses?.FirstOrDefault();
            if (dateRangeExpense != null)
            {
                dateRangeExpense.StartHeader = TextSource.GetText("TEXT_START_DATE");
                dateRangeExpense.EndHeader = TextSource.GetText("END_DATE_LABEL");
            }
            Title = TextSource.GetText("TITLE_SHIPMENT_PETS");
            MoveProfileHeader = TextSource.GetText("MOVECHOOSER_MOVEPROFILE");
        }

        protected override async Task OnRefresh()
        {
            if (!_blockRefresh)
            {
                IsBusy = true;
                // _canValidate stays false while fields are filled, so the NumberOfPetsRelocating
                // setter below raises no errors for the loaded values. Finally turns it back on
                // even after a failure.
                _canValidate = false;
                try
                {
                    _moveProfile = await _moveProfileService.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    InitBusyOwner();
                    IsBusy = true;
                    var petTypes = (await DictionaryService.Get("pettypes")).Select(d => new DictionaryItemStringModel(d));
                    PetTypes = new SelectableListModel<DictionaryItemStringModel>(petTypes);
                    // On Android the list gets OnPetTypesSelected as its callback and a leading
                    // hint item with an empty Id. Other platforms get a plain list.
                    if (petTypes != null && DeviceHelper.IsAndroid)
                    {
                        PetTypes = new SelectableListModel<DictionaryItemStringModel>(petTypes, OnPetTypesSelected);
                        var Empty = new DictionaryItemStringModel(string.Empty, TextSource.GetText("COMMON_DROPDOWNHINT"));
                        PetTypes.Insert(0, Empty);
                    }
                    else
                    {
                        PetTypes = new SelectableListModel<DictionaryItemStringModel>(petTypes);
                    }
                    // A saved pet type is reselected only if its Id is in the list; otherwise the
                    // selection is left unchanged.
                    var typeofPet = _moveProfile?.Miscellaneous?.TypeOfPets;
                    if (!string.IsNullOrEmpty(typeofPet))
                    {
                        var matchItem = PetTypes?.FirstOrDefault(x => x.Id == typeofPet);
                        if (matchItem != null)
                        {
                            PetTypes.Selected = matchItem;
                        }
                    }

                    // A missing profile or Miscellaneous section gives a count of 0, which the
                    // validation rule rejects.
                    NumberOfPetsRelocating = _moveProfile?.Miscellaneous?.RelocatingPetsNumber ?? 0;


                    var dateRangeExpenses = _parameter?.DraftState?.GetDateRangeExpenses(ExpenseType.PetsMoving);
                    RefreshExpenses(dateRangeExpenses);

                    // Travel methods load only when the travel draft state flags them, and their
                    // list always starts with the hint item. The hint is selected when the profile
                    // holds no method Id, and nothing is selected when the saved Id is not in the
                    // list.
                    ShowPetTravelMethods = TravelDraftState?.ShowPetTravelMethods == true;
                    if (ShowPetTravelMethods)
                    {
                        var Empty = new DictionaryItemStringModel(string.Empty, TextSource.GetText("COMMON_DROPDOWNHINT"));
                        var petTravelMethods = (await DictionaryService.Get("methodsofpetstravel")).Select(d => new DictionaryItemStringModel(d));
                        PetTravelMethods = new SelectableListModel<DictionaryItemStringModel>(petTravelMethods);
                        PetTravelMethods.Insert(0, Empty);
                        PetTravelMethods.Selected = !string.IsNullOrEmpty(_moveProfile?.Miscellaneous?.MethodOfPetsTravelId)
                            ? PetTravelMethods.FirstOrDefault(x => x.Id == _moveProfile?.Miscellaneous?.MethodOfPetsTravelId)
                            : PetTravelMethods.FirstOrDefault(x => x.Id == Empty.Id);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while loading is reported through SetError instead of
                    // propagating.
                    SetError(ex.Message);
                }
                finally
                {
                    _canValidate = true;
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Once a real type is chosen, the hint item at index 0 is removed and the list is rebuilt
        /// from fresh copies of the remaining items with the same callback, then the chosen Id is
        /// selected again. Example: [hint, Cat, Dog] with Dog picked becomes [Cat, Dog] with Dog
        /// selected. A later pick finds no empty first Id and changes nothing.
        /// </summary>
        private void OnPetTypesSelected(DictionaryItemStringModel item)
        {
            bool add = false;
            var selectedId = PetTypes.Selected.Id;
            if (PetTypes.Any() && string.IsNullOrEmpty(PetTypes.First().Id) && !string.IsNullOrEmpty(selectedId))
            {
                add = true;
                PetTypes.RemoveAt(0);
            }
            if (add)
            {
                PetTypes = new SelectableListModel<DictionaryItemStringModel>(PetTypes
                    .Select(x => new DictionaryItemStringModel(x.Id, x.Title)), OnPetTypesSelected);
                PetTypes.Select(PetTypes.First(x => x.Id == selectedId));
            }
        }


        /// <summary>
        /// Sends the pet details to the profile first. It then writes count, type, expenses and the
        /// travel method Id into the draft, with no step, save or navigation; the method Id is
        /// written only if the list is shown.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            try
            {
                InitBusyOwner();
                IsBusy = true;
                await UpdateMoveProfilePetsInfo();
                string methodOfPetTravelId = null;
                if (ShowPetTravelMethods)
                {
                    methodOfPetTravelId = PetTravelMethods?.Selected?.Id;
                }
                _parameter.DraftState.UpdatePetExpenses(NumberOfPetsRelocating, TypeOfPets, Expenses, ExpenseType.PetsMoving, methodOfPetTravelId);
            }
            finally
            {
                IsBusy = false;
            }
        }


        protected override async Task OnNext()
        {
            try
            {
                InitBusyOwner();
                IsBusy = true;
                await base.OnNext();

                // An empty property name makes ValidatePetInfo refresh the error text of both pet
                // fields.
                ValidatePetInfo(string.Empty);
                
                // Besides the validator result, a shown travel-method list must have a non-hint
                // selection, since the hint's Id is empty. Otherwise the step stays put without
                // saving or navigating.
                if (!IsValid || (ShowPetTravelMethods  && string.IsNullOrEmpty(PetTravelMethods?.Selected?.Id)))
                {
                    return;
                }
                await UpdateMoveProfilePetsInfo();
                string methodOfPetTravelId = null;
                if (ShowPetTravelMethods)
                {
                    methodOfPetTravelId = PetTravelMethods?.Selected?.Id;
                }
                // The draft records the next step before it is saved, then navigation moves on.
                _parameter.DraftState.UpdatePetExpenses(NumberOfPetsRelocating, TypeOfPets, Expenses, ExpenseType.PetsMoving, methodOfPetTravelId, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Going back skips validation but still sends the pet details to the profile and saves the
        /// draft with the previous step, so partial input is kept.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                InitBusyOwner();
                IsBusy = true;
                await UpdateMoveProfilePetsInfo();
                string methodOfPetTravelId = null;
                if (ShowPetTravelMethods)
                {
                    methodOfPetTravelId = PetTravelMethods?.Selected?.Id;
                }
                _parameter.DraftState.UpdatePetExpenses(NumberOfPetsRelocating, TypeOfPets, Expenses, ExpenseType.PetsMoving, methodOfPetTravelId, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Both pet rules run through the shared Validator: the count must be above zero, and the
        /// type Id must not be blank after trimming. The TypeOfPets getter never returns null, so
        /// Trim is always safe to call.
        /// </summary>
        public override void AddValidationRules()
        {
            base.AddValidationRules();
            Validator.AddRule(nameof(NumberOfPetsRelocating),
                () => MvvmValidation.RuleResult.Assert(NumberOfPetsRelocating > 0, TextSource.GetText("VALUE_REQUIRED_FIELD")));
            Validator.AddRule(nameof(TypeOfPets),
                () => MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(TypeOfPets.Trim()), TextSource.GetText("VALUE_REQUIRED_FIELD")));
        }



        /// <summary>
        /// Does nothing until _canValidate is set. IsValid is ANDed with a fresh Validate() run, so
        /// a false value left by the base step stays false. When invalid, the named field, or both
        /// fields for an empty name, takes its first error text from ValidationErrors, and its
        /// Valid flag follows whether that text is empty. A field with no entry gets null text and
        /// is marked valid. When valid, both fields' errors and flags are cleared.
        /// </summary>
        private void ValidatePetInfo(string propertyName = "")
        {
            if (_canValidate)
            {
                var tempStatus = IsValid;
                IsValid = tempStatus && Validate();
                if (!IsValid)
                {
                    if (propertyName.Equals(string.Empty) || (propertyName.Equals(nameof(NumberOfPetsRelocating))))
                    {
                        var err = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(NumberOfPetsRelocating)));
                        NumberOfPetsError = err.Value;
                        NumberOfPetsValid = string.IsNullOrEmpty(NumberOfPetsError);
                    }
                    if (propertyName.Equals(string.Empty) || (propertyName.Equals(nameof(TypeOfPets))))
                    {
                        var err = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(TypeOfPets)));
                        TypeOfPetsError = err.Value;
                        TypeOfPetsValid = string.IsNullOrEmpty(TypeOfPetsError);
                    }
                }
                else
                {
                    this.TypeOfPetsError = string.Empty;
                    this.TypeOfPetsValid = true;
                    this.NumberOfPetsError = string.Empty;
                    this.NumberOfPetsValid = true;
                }
            }
        }

        /// <summary>
        /// Skips the update when no profile was loaded and creates the Miscellaneous section if it
        /// is absent. It edits the cached profile in place, overwriting the travel method only when
        /// that list is shown, then sends the whole profile to the service.
        /// </summary>
        private async Task UpdateMoveProfilePetsInfo()
        {
            if (_moveProfile == null)
                return;
            if (_moveProfile.Miscellaneous == null)
                _moveProfile.Miscellaneous = new Services.DTO.MoveProfile.MoveProfileMiscellaneous();
            _moveProfile.Miscellaneous.RelocatingPetsNumber = NumberOfPetsRelocating;
            _moveProfile.Miscellaneous.TypeOfPets = TypeOfPets;
            if (ShowPetTravelMethods)
            {
                _moveProfile.Miscellaneous.MethodOfPetsTravelId = PetTravelMethods?.Selected?.Id;
            }
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);

        }
    }
}
