/*
 * Edits or adds one dependant on a move profile and saves the whole profile. Prepare runs first
 * and gives a new dependant a blank detail record. OnLoad then fills the gender and relationship
 * choices from dictionary lookups and, when editing, restores the relocating answer.
 * ValidateTraveller and the rules from AddValidationRules gate OnOk. OnOk copies the form into the
 * shared TravellersDetail, adds the dependant to or updates it in MoveProfile's dependant list,
 * prunes the profile in BeforeSave and sends it to the move profile service. It raises
 * UpdateSuccess and closes the screen only after the service call succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.TravellerInformation;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers
{
    public class DependentInformationViewModel : BaseTravellerInformationViewModel
    {
        IEnumerable<DictionaryItemStringModel> _genders;
        IEnumerable<DictionaryItemStringModel> _relations;
        BinaryOptionModel _genderModel;
        string _dependantRelocatingError;
        string _relationToMemberError;
        PartialBoldModel _partialBoldInstruction;

        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();

        public event EventHandler UpdateSuccess;

        public YesNoModel RelocateWithDep { get; set; }

        public BinaryOptionModel MaleOrFemaleBinaryOptionModel
        {
            get => _genderModel;
            set => SetProperty(ref _genderModel, value);
        }

        /// <summary>
        /// Starts non-null so the relationship rule in AddValidationRules has an object to read
        /// before OnLoad replaces it.
        /// </summary>
        BinaryOptionModel _relationModel = new BinaryOptionModel();

        public BinaryOptionModel RelationToMemberBinaryOptionModel
        {
            get => _relationModel;
            set => SetProperty(ref _relationModel, value);
        }

        public string DependantRelocatingError
        {
            get => _dependantRelocatingError;
            set => SetProperty(ref _dependantRelocatingError, value);
        }

        public string RelationToMemberError
        {
            get => _relationToMemberError;
            set => SetProperty(ref _relationToMemberError, value);
        }

        public PartialBoldModel PartialBoldInstruction
        {
            get => _partialBoldInstruction;
            set => SetProperty(ref _partialBoldInstruction, value);
        }

        public DependentInformationViewModel()
        {
            Title = TextSource.GetText("CLAIMS_TRAVINFODEPENDENTINFOTITLE");

            RelocateWithDep = new YesNoModel();

            // Either answer re-runs validation for this field alone, so its required-value error
            // clears as soon as the user picks.
            RelocateWithDep.YesSelected += (s, e) =>
            {
                ValidateTraveller(nameof(RelocateWithDep));
            };

            RelocateWithDep.NoSelected += (s, e) =>
            {
                ValidateTraveller(nameof(RelocateWithDep));
            };
        }

        public override void Prepare(BaseTravellerInformationModel parameter)
        {
            base.Prepare(parameter);

            // A new dependant gets a fresh detail record, so OnOk writes into an empty object and
            // not into whichever traveller was shown before.
            if (IsAddingNewDependent)
            {
                TravellerInformationModel.TravellersDetail = new TravellersDetailModel();
            }
        }

        protected override async Task OnLoad()
        {
            List<DictionaryItem> gendersColl = await DictionaryService.Get("gender");
            _genders = gendersColl.Select(d => new DictionaryItemStringModel(d)).ToList();

            var relationsColl = await DictionaryService.Get("relationships");
            _relations = relationsColl.Select(d => new DictionaryItemStringModel(d)).ToList();

            // Positions, not ids, decide the options: the second dictionary entry becomes the
            // first option and the first entry the second. With a list [A, B], the first option is
            // B and the second is A. Skip(1).Take(1).FirstOrDefault() yields the second item, or
            // null when the list is shorter.
            var femaleGen = _genders.FirstOrDefault();
            var maleGen = _genders.Skip(1).Take(1).FirstOrDefault();

            MaleOrFemaleBinaryOptionModel = new BinaryOptionModel
            {
                FirstOptionText = maleGen.Title,
                FirstKey = maleGen.Id,
                SecondOptionText = femaleGen.Title,
                SecondKey = femaleGen.Id,
                SelectedKey = TravellerInformationModel?.TravellersDetail?.Gender
            };

            // The two relationship choices are picked by fixed dictionary ids, and other
            // relationships in the list are not offered.
            var childRelation = _relations.FirstOrDefault(x => x.Id.Equals("CHIDEP"));
            var caregiverRelation = _relations.FirstOrDefault(x => x.Id.Equals("CARGIV"));

            RelationToMemberBinaryOptionModel = new BinaryOptionModel
            {
                FirstOptionText = childRelation.Title.Replace("Dependent", "Dependant").Replace("dependent", "dependant").Replace("DEPENDENT", "DEPENDANT"),
                FirstKey = childRelation.Id,
                SecondOptionText = caregiverRelation.Title,
                SecondKey = caregiverRelation.Id,
                SelectedKey = TravellerInformationModel?.TravellersDetail?.RelationshipToMemberId
            };

            // Subscribed after the initializer has set SelectedKey, so the preloaded value does
            // not trigger validation. Later selections revalidate only this field's error.
            RelationToMemberBinaryOptionModel.PropertyChanged += (x, e) =>
            {
                ValidateTraveller(nameof(RelationToMemberBinaryOptionModel));
            };

            RelationToMemberError = string.Empty;

            // Only an existing dependant has a saved relocating answer to restore. A new one
            // leaves both answers unselected, which the relocating rule reports as required.
            if (!IsAddingNewDependent)
            {
                if (TravellerInformationModel.TravellersDetail.IsRelocating)
                {
                    RelocateWithDep.IsYesSelected = true;
                    RelocateWithDep.YesSelectedCommand.Execute(null);
                }
                else
                {
                    RelocateWithDep.IsYesSelected = false;
                    RelocateWithDep.NoSelectedCommand.Execute(null);
                }
            }
        }

        public override void ValidateTraveller(string propertyName = "")
        {
            // The assignment stores the result in IsValid and also tests it. A pass clears every
            // error at once. A failure refreshes only the errors for propertyName, or all of them
            // when propertyName is empty, as OnOk passes it.
            if (IsValid = Validate())
            {
                ClearErrors();
            }
            else
            {
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(FirstName)))
                {
                    FirstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(FirstName))).Value;
                }
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LastName)))
                {
                    LastNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LastName))).Value;
                }
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DateOfBirth)))
                {
                    DobError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DateOfBirth))).Value;
                }
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(RelocateWithDep)))
                {
                    DependantRelocatingError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(RelocateWithDep))).Value;
                }
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(RelationToMemberBinaryOptionModel)))
                {
                    RelationToMemberError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(RelationToMemberBinaryOptionModel))).Value;
                }
            }
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();

            // Relocating counts as answered once either Yes or No is selected.
            Validator.AddRule(nameof(RelocateWithDep),
                            () => (!RelocateWithDep.IsYesSelected && !RelocateWithDep.IsNoSelected) ?
                                   MvvmValidation.RuleResult.Invalid(TextSource.GetText("VALUE_IS_REQUIRED")) :
                                   MvvmValidation.RuleResult.Valid());
            // A SelectedKey loaded from the saved detail also satisfies this rule, even when
            // neither option has been tapped.
            Validator.AddRule(nameof(RelationToMemberBinaryOptionModel),
                            () => (!RelationToMemberBinaryOptionModel.IsFirstOptionSelected && !RelationToMemberBinaryOptionModel.IsSecondOptionSelected && string.IsNullOrEmpty(RelationToMemberBinaryOptionModel.SelectedKey)) ?
                                   MvvmValidation.RuleResult.Invalid(TextSource.GetText("VALUE_IS_REQUIRED")) :
                                   MvvmValidation.RuleResult.Valid());
        }

        protected override void ClearErrors()
        {
            base.ClearErrors();
            DependantRelocatingError = string.Empty;
            RelationToMemberError = string.Empty;
        }

        protected override async Task OnOk()
        {
            ValidateTraveller();

            // Returns before IsBusy is set and before anything is copied, so a failed check leaves
            // the profile untouched.
            if (!IsValid)
                return;

            // UpdateSuccess fires and the screen closes only once the save has succeeded; a failed
            // save leaves the screen open with its error.
            try
            {
                IsBusy = true;
                TravellersDetailModel dto = TravellerInformationModel.TravellersDetail;

                dto.FirstName = FirstName;
                dto.MiddleName = MiddleName;
                dto.LastName = LastName;
                // A cleared date leaves the previously stored date in place rather than
                // overwriting it.
                if (DateOfBirth != null)
                    dto.DateOfBirth = (DateTimeOffset)DateOfBirth;
                dto.TIN = TIN;
                dto.IsRelocating = RelocateWithDep.IsYesSelected;
                dto.Gender = MaleOrFemaleBinaryOptionModel.SelectedKey;
                dto.RelationshipToMemberId = RelationToMemberBinaryOptionModel.SelectedKey;

                // Adding builds a new Dependent from the values just copied into the detail and
                // appends it to the end of the profile's list. The failure branch below relies on
                // that end position.
                if (IsAddingNewDependent)
                {
                    var dependents = TravellerInformationModel.MoveProfile.FamilyDetails.Dependents;
                    var personData = new PersonData()
                                   {
                                       FirstName = dto.FirstName,
                                       MiddleName = dto.MiddleName,
                                       LastName = dto.LastName,
                                       DateOfBirth = dto.DateOfBirth,
                                       TIN = dto.TIN,
                                       IsRelocating = dto.IsRelocating,
                                       Gender = dto.Gender
                                   };
                    var newDependant = new Dependent()
                                     {
                                         Person = personData,
                                         RelationshipToMemberId = RelationToMemberBinaryOptionModel.SelectedKey
                                     };
                    dependents.Add(newDependant);
                }
                else
                {
                    // Editing matches the profile's dependant by id and overwrites its person
                    // fields and relationship in place.
                    var modelToUpdate = TravellerInformationModel.MoveProfile.FamilyDetails.Dependents
                                       .FirstOrDefault(x => x.DependentId == dto.DependantId);

                    modelToUpdate.Person.FirstName = dto.FirstName;
                    modelToUpdate.Person.MiddleName = dto.MiddleName;
                    modelToUpdate.Person.LastName = dto.LastName;
                    modelToUpdate.Person.DateOfBirth = dto.DateOfBirth;
                    modelToUpdate.Person.TIN = dto.TIN;
                    modelToUpdate.Person.IsRelocating = dto.IsRelocating;
                    modelToUpdate.Person.Gender = dto.Gender;
                    modelToUpdate.RelationshipToMemberId = dto.RelationshipToMemberId;
                }

                Services.DTO.MoveProfile.MoveProfile dtoToSave = TravellerInformationModel.MoveProfile;
                // Pruning runs after the dependant list has changed, so HasDependents reflects the
                // list being sent, including a newly added first dependant.
                BeforeSave(dtoToSave);
                await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, dtoToSave));
                if (!ServiceSucceeded)
                {
                    // The screen stays open for another try, so the dependant appended above is
                    // taken out again rather than being sent twice.
                    if (IsAddingNewDependent)
                        dtoToSave.FamilyDetails.Dependents.RemoveAt(dtoToSave.FamilyDetails.Dependents.Count - 1);
                    return;
                }
            }
            finally
            {
                // Runs on every exit from the try, including the early return after a failed save.
                IsBusy = false;
            }
            UpdateSuccess?.Invoke(null, EventArgs.Empty);
            await Navigator.Close(this);
        }

        void BeforeSave(Services.DTO.MoveProfile.MoveProfile dto)
        {
            // Keeps only the renter or the homeowner block, whichever IsRenter selects.
            // Sold-property data survives only when the renter says they owned and sold within the
            // period the flag names.
            var move = dto.MoveDetails;

            if (move.IsRenter)
                move.HomeOwnerInfo = null;
            else
                move.RenterInfo = null;

            if (move.RenterInfo != null && !move.RenterInfo.DidOwnPropertyAndSellIn12Months)
                move.RenterInfo.SoldProperty = null;


            // The spouse record is dropped when the marital status id is "SINGLE".
            if (dto.FamilyDetails.MaritalStatusId == "SINGLE")
                dto.FamilyDetails.Spouse = null;

            // Recomputed from the list on every save. An empty or missing list gives false.
            dto.FamilyDetails.HasDependents = dto?.FamilyDetails?.Dependents?.Any() ?? false;
        }
    }
}
