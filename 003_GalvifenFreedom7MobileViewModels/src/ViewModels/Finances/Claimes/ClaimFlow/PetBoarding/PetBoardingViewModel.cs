/*
 * Backs a claim-flow step where the user enters pet boarding date-range expenses together with the
 * number of pets, their type and, when the draft asks for it, how they travel. OnRefresh loads the
 * move profile and the pet dictionaries, preselects values stored in the profile and fills the
 * expenses from the draft state. OnBack, OnNext and UpdateDraft copy the pet details into the
 * cached profile, pass an update for it to LaunchServAction and write the pet expenses into the
 * draft; OnNext does this only after validation passes. While OnRefresh runs, _canValidate is
 * false, so property setters do not show errors for values that are still loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding
{
    public class PetBoardingViewModel : Finances.Claimes.ClaimFlow.ExpenseDetails.BaseExpenseViewModel<DateRangeExpenseDetailsModel>
    {
        /// <summary>
        /// Set by OnRefresh; UpdateMoveProfilePetsInfo changes it in place and sends it back. Until
        /// a refresh has loaded it, profile updates are skipped.
        /// </summary>
        protected Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile.MoveProfile _moveProfile;
        protected IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();

        private string _moveProfileHeader;
        /// <summary>
        /// Both flags start true so no field shows an error before the first validation.
        /// </summary>
        bool _numberOfPetsValid = true;
        bool _typeOfPetsValid = true;

        public string MoveProfileHeader
        {
            get => _moveProfileHeader;
            set => SetProperty(ref _moveProfileHeader, value);
        }

        public int NumberOfPetsRelocating
        {
            get => _numberOfPetsRelocating;
            set
            {
                // Validates on every change, but ValidatePetInfo does nothing while OnRefresh has
                // _canValidate switched off.
                SetProperty(ref _numberOfPetsRelocating, value);
                ValidatePetInfo(nameof(NumberOfPetsRelocating));
            }
        }
        private int _numberOfPetsRelocating;

        public string NumberOfPetsError
        {
            get => _petsError;
            set => SetProperty(ref _petsError, value);
        }
        private string _petsError;

        public bool NumberOfPetsValid
        {
            get => _numberOfPetsValid;
            set => SetProperty(ref _numberOfPetsValid, value);
        }

        /// <summary>
        /// Gives an empty string, never null, when nothing or the hint entry (empty Id) is
        /// selected; the validation rule calls Trim on this value.
        /// </summary>
        public string TypeOfPets
        {
            get
            {
                if (string.IsNullOrEmpty(PetTypes?.Selected?.Id))
                {
                    return string.Empty;
                }
                else
                {
                    return PetTypes.Selected.Id;
                }
            }
        }

        public SelectableListModel<DictionaryItemStringModel> PetTypes
        {
            get => _petTypes;
            set
            {
                _petTypes = value;
                RaisePropertyChanged(() => PetTypes);
            }
        }
        private SelectableListModel<DictionaryItemStringModel> _petTypes;

        public string TypeOfPetsError
        {
            get => _typeOfPetsError;
            set => SetProperty(ref _typeOfPetsError, value);
        }
        private string _typeOfPetsError;

        public bool TypeOfPetsValid
        {
            get => _typeOfPetsValid;
            set => SetProperty(ref _typeOfPetsValid, value);
        }

        public bool ShowPetTravelMethods
        {
            get => _showPetTravelMethods;
            set => SetProperty(ref _showPetTravelMethods, value);
        }
        private bool _showPetTravelMethods;

        public SelectableListModel<DictionaryItemStringModel> PetTravelMethods
        {
            get => _petTravelMethods;
            set
            {
                _petTravelMethods = value;
                RaisePropertyChanged(() => PetTravelMethods);
            }
        }
        private SelectableListModel<DictionaryItemStringModel> _petTravelMethods;

        public PetBoardingViewModel()
        {
        }

        protected override async Task OnLoad()
        {
            await base.OnLoad();

            var expense = Expenses?.FirstOrDefault();
            if (expense != null)
            {
                expense.StartHeader = TextSource.GetText("TEXT_START_DATE");
                expense.EndHeader = TextSource.GetText("END_DATE_LABEL");
            }
            Title = TextSource.GetText("PET_BOARDING");

            MoveProfileHeader = TextSource.GetText("MOVECHOOSER_MOVEPROFILE");
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();
            // Zero, which is also the value loaded when the profile has no count, fails this rule.
            Validator.AddRule(nameof(NumberOfPetsRelocating),
                () => RuleResult.Assert(NumberOfPetsRelocating > 0, TextSource.GetText("VALUE_REQUIRED_FIELD")));

            // The Android hint entry has an empty Id, so leaving it selected fails this rule.
            Validator.AddRule(nameof(TypeOfPets),
                () => RuleResult.Assert(!string.IsNullOrEmpty(TypeOfPets.Trim()), TextSource.GetText("VALUE_REQUIRED_FIELD")));
        }

        protected override async Task OnRefresh()
        {
            if (_blockRefresh)
                return;
            InitBusyOwner();
            IsBusy = true;
            // Turned back on in the finally block, so a failed load still leaves validation
            // working.
            _canValidate = false;
            try
            {

            _moveProfile = await _moveProfileService.GetMoveProfile(AppSettings.CurrentMove.MoveId);

            IEnumerable<DictionaryItemStringModel> petTypes =
                (await DictionaryService.Get("pettypes")).Select(d => new DictionaryItemStringModel(d));

            // On Android the list gets a selection callback and a leading hint item with an empty
            // Id; on other platforms neither is added.
            if (petTypes != null && DeviceHelper.IsAndroid)
            {
                PetTypes = new SelectableListModel<DictionaryItemStringModel>(petTypes, OnPetTypesSelected);
                DictionaryItemStringModel empty = new DictionaryItemStringModel(string.Empty, TextSource.GetText("COMMON_DROPDOWNHINT"));
                PetTypes.Insert(0, empty);
            }
            else
            {
                PetTypes = new SelectableListModel<DictionaryItemStringModel>(petTypes);
            }

            string typeofPet = _moveProfile?.Miscellaneous?.TypeOfPets;
            if (!string.IsNullOrEmpty(typeofPet))
            {
                // The stored type is preselected only if its Id is in the dictionary; otherwise
                // the selection is left as it is.
                var selectedPetType = PetTypes?.FirstOrDefault(x => x.Id == typeofPet);
                if (selectedPetType != null)
                {
                    PetTypes.Selected = selectedPetType;
                }
            }
            var numberOfPets = _moveProfile?.Miscellaneous?.RelocatingPetsNumber;
            // A missing profile, section or count becomes 0.
            NumberOfPetsRelocating = numberOfPets.GetValueOrDefault();

            var petExpenses = _parameter?.DraftState?.GetDateRangeExpenses(ExpenseType.PetBoarding);
            RefreshExpenses(petExpenses);

            // When the draft flag is off, PetTravelMethods is not rebuilt and any selection in it
            // is ignored when saving.
            ShowPetTravelMethods = TravelDraftState?.ShowPetTravelMethods ?? false;
            if (ShowPetTravelMethods)
            {
                DictionaryItemStringModel empty = new DictionaryItemStringModel(string.Empty, TextSource.GetText("COMMON_DROPDOWNHINT"));
                IEnumerable<DictionaryItemStringModel> petTravelMethods =
                    (await DictionaryService.Get("methodsofpetstravel")).Select(d => new DictionaryItemStringModel(d));
                PetTravelMethods = new SelectableListModel<DictionaryItemStringModel>(petTravelMethods);
                PetTravelMethods.Insert(0, empty);

                // Uses the hint entry when the profile has no method; a stored Id missing from the
                // dictionary leaves Selected null, which OnNext treats as not chosen.
                PetTravelMethods.Selected = !string.IsNullOrEmpty(_moveProfile?.Miscellaneous?.MethodOfPetsTravelId) ?
                    PetTravelMethods.FirstOrDefault(x => x.Id == _moveProfile?.Miscellaneous?.MethodOfPetsTravelId) :
                    PetTravelMethods.FirstOrDefault(x => x.Id == empty.Id);
            }
            }
            finally
            {
                IsBusy = false;
                _canValidate = true;
            }
        }

        /// <summary>
        /// Removes the leading hint entry once a real type is picked, so it cannot be chosen again.
        /// For example, with [hint, Cat, Dog] and Dog picked, the list is rebuilt as [Cat, Dog]
        /// with Dog selected. Later picks find a non-empty first Id and change nothing.
        /// </summary>
        void OnPetTypesSelected(DictionaryItemStringModel item)
        {
            bool removed = false;
            string selectedId = PetTypes.Selected.Id;
            if (PetTypes.Any() && string.IsNullOrEmpty(PetTypes.First().Id) && !string.IsNullOrEmpty(selectedId))
            {
                removed = true;
                PetTypes.RemoveAt(0);
            }
            if (removed)
            {
                // The list is rebuilt from copies with the same callback, so the view receives a
                // fresh collection, and the previous choice is restored by matching its Id.
                PetTypes = new SelectableListModel<DictionaryItemStringModel>(PetTypes.Select(x => new DictionaryItemStringModel(x.Id, x.Title)), OnPetTypesSelected);
                PetTypes.Select(PetTypes.First(x => x.Id == selectedId));
            }
        }

        /// <summary>
        /// Saves the profile and the draft without validating, without a step argument and without
        /// navigating.
        /// </summary>
        protected override async Task UpdateDraft()
        {
            try
            {
                InitBusyOwner();
                IsBusy = true;

                await UpdateMoveProfilePetsInfo();

                string petTravelMethodsSelectedId = null;
                if (ShowPetTravelMethods)
                {
                    petTravelMethodsSelectedId = PetTravelMethods?.Selected?.Id;
                }

                _parameter.DraftState.UpdatePetExpenses(NumberOfPetsRelocating, TypeOfPets, Expenses, ExpenseType.PetBoarding, petTravelMethodsSelectedId);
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

                // Called with no property name, so both fields' error messages are refreshed.
                ValidatePetInfo();

                // && binds tighter than ||, so this stops when validation failed, or when travel
                // methods are shown and none or only the hint entry is selected. The second case
                // sets no error message here.
                if (!IsValid || ShowPetTravelMethods && string.IsNullOrEmpty(PetTravelMethods?.Selected?.Id))
                {
                    return;
                }

                await UpdateMoveProfilePetsInfo();

                string petTravelMethodsSelectedId = null;
                if (ShowPetTravelMethods)
                {
                    petTravelMethodsSelectedId = PetTravelMethods?.Selected?.Id;
                }
                // Passes the next step, then saves the draft before navigating, so the stored
                // draft records where the flow went.
                _parameter.DraftState.UpdatePetExpenses(NumberOfPetsRelocating, TypeOfPets, Expenses, ExpenseType.PetBoarding, petTravelMethodsSelectedId, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        void ValidatePetInfo(string propertyName = "")
        {
            if (_canValidate)
            {
                // The &= means this method can only lower IsValid; it never turns a false value
                // back to true.
                IsValid &= Validate();

                if (!IsValid)
                {
                    // An empty name refreshes both fields; a specific name refreshes only that
                    // field's message, leaving the other as it was.
                    if (propertyName.Equals(string.Empty) || propertyName.Equals(nameof(NumberOfPetsRelocating)))
                    {
                        // When no error exists for the key, FirstOrDefault returns a default pair
                        // whose Value is null, so the field is marked valid.
                        KeyValuePair<string, string> nameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(NumberOfPetsRelocating)));
                        NumberOfPetsError = nameError.Value;
                        NumberOfPetsValid = string.IsNullOrEmpty(NumberOfPetsError);
                    }

                    if (propertyName.Equals(string.Empty) || propertyName.Equals(nameof(TypeOfPets)))
                    {
                        KeyValuePair<string, string> categoryError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(TypeOfPets)));
                        TypeOfPetsError = categoryError.Value;
                        TypeOfPetsValid = string.IsNullOrEmpty(TypeOfPetsError);
                    }
                }
                else
                {
                    // All rules passed, so both fields' messages and flags are cleared together.
                    TypeOfPetsError = string.Empty;
                    TypeOfPetsValid = true;
                    NumberOfPetsError = string.Empty;
                    NumberOfPetsValid = true;
                }
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                InitBusyOwner();
                IsBusy = true;


                await UpdateMoveProfilePetsInfo();

                string petTravelMethodsSelectedId = null;
                if (ShowPetTravelMethods)
                {
                    petTravelMethodsSelectedId = PetTravelMethods?.Selected?.Id;
                }
                // Like OnNext but without validation, and it records the previous step before
                // going back.
                _parameter.DraftState.UpdatePetExpenses(NumberOfPetsRelocating, TypeOfPets, Expenses, ExpenseType.PetBoarding, petTravelMethodsSelectedId, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns without doing anything if the profile was never loaded; it creates the
        /// Miscellaneous section if the profile has none.
        /// </summary>
        async Task UpdateMoveProfilePetsInfo()
        {
            if (_moveProfile == null)
            {
                return;
            }
            if (_moveProfile.Miscellaneous == null)
            {
                _moveProfile.Miscellaneous = new Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile.MoveProfileMiscellaneous();
            }
            _moveProfile.Miscellaneous.RelocatingPetsNumber = NumberOfPetsRelocating;
            _moveProfile.Miscellaneous.TypeOfPets = TypeOfPets;
            // The travel method is overwritten only when the list is shown, so a stored value
            // stays when it is hidden.
            if (ShowPetTravelMethods)
            {
                _moveProfile.Miscellaneous.MethodOfPetsTravelId = PetTravelMethods?.Selected?.Id;
            }
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
        }
    }
}
