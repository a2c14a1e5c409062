/*
 * Wraps one dependent of a move profile for editing, reading and writing each field straight on
 * the shared Dependent record and its Person. The name, TIN and birth-date setters pass the new
 * value and field name to RemoveValidationError, raise their own change, then call the parent
 * family-details view model's RaiseValidationProperties. The constructor starts RefreshData, which
 * builds the relationship, iOS relationship and gender pick lists, whose selection callbacks write
 * the chosen Id back into the record. Removal and the TIN tooltip are handed to the parent, and
 * AddValidationRules states the required, length and date rules over the same record.
 */
using MvvmCross;
using MvvmValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class DependentInfoViewModel : BaseViewModel
    {
        /// <summary>
        /// Every property, command and list callback reads this field when it runs, so assigning a
        /// new record through DTO redirects all of them, but the pick lists keep the selection they
        /// were built with.
        /// </summary>
        private Dependent _dto;
        /// <summary>
        /// Owning view model, used to refresh validation after edits, to remove this dependent and
        /// to show the TIN tooltip.
        /// </summary>
        private MoveProfileFamilyDetailsViewModel _viewModel;
        private SelectableListModel<DictionaryItemStringModel> _relationshipsToMembers;
        private SelectableListModel<DictionaryItemStringModel> _genders;
        private bool _IsRemoved;
        private IMvxCommand _setDateOfBirthCommand;
        private IMvxCommand _removeDependentCommand;
        private SelectableListModel<DictionaryItemStringModel> _relationshipsToMembersIOS;
        /// <summary>
        /// Id of the placeholder entry that RefreshData puts at the top of the iOS relationship
        /// list.
        /// </summary>
        public const string EmptyValueKey = "";
        /// <summary>
        /// RefreshData is started here and its task kept in Initialization, so an exception it
        /// throws is stored in that task instead of escaping the constructor.
        /// </summary>
        public DependentInfoViewModel(Dependent dependent, MoveProfileFamilyDetailsViewModel viewModel, IEnumerable<DictionaryItemStringModel> genders, IEnumerable<DictionaryItemStringModel> relations, bool isRemoved)
        {
            _dto = dependent;
            _viewModel = viewModel;
            _IsRemoved = isRemoved;
            Initialization = RefreshData(genders, relations);
        }

        public Task Initialization { get; set; }        

        /// <summary>
        /// Both services are resolved from the container on every access, with nothing cached.
        /// </summary>
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();
        public IDialogService DialogService => Mvx.IoCProvider.Resolve<IDialogService>();

        /// <summary>
        /// Joins the localized label and the number with a space, so dependent 2 shows the label
        /// text followed by " 2".
        /// </summary>
        public string DependentLabel => $"{TextSource.GetText("MOVEPROFILE_ADDDEPENDANTBTN")} {DependentNumber}";

        public bool IsRemoved
        {
            get { return _IsRemoved; }
            set 
            { 
                _IsRemoved = value; 
                RaisePropertyChanged(() => IsRemoved);
            }
        }

        /// <summary>
        /// The number is stored on the record and is the key RemoveDependentCommand passes to the
        /// parent.
        /// </summary>
        public int DependentNumber
        {
            get => _dto.DependentNumber;
            set
            {
                _dto.DependentNumber = value;
                RaisePropertyChanged(() => DependentNumber);
            }
        }
        
        public Dependent DTO
        {
            get =>  _dto;
            set 
            {
                _dto = value;
                RaisePropertyChanged(() => DTO);
            }
        }

        /// <summary>
        /// Order matters: the record is updated first so that the validation call and the parent
        /// refresh see the new value.
        /// </summary>
        public string FirstName
        {
            get => _dto.Person.FirstName;
            set
            {
                _dto.Person.FirstName = value;
                RemoveValidationError(value, nameof(FirstName));
                RaisePropertyChanged(() => FirstName);
                _viewModel.RaiseValidationProperties();
            }
        }

        public string MiddleName
        {
            get => _dto.Person.MiddleName;
            set
            {
                _dto.Person.MiddleName = value;
                RemoveValidationError(value, nameof(MiddleName));
                RaisePropertyChanged(() => MiddleName);
                _viewModel.RaiseValidationProperties();
            }
        }

        public string LastName
        {
            get => _dto.Person.LastName;
            set
            {
                _dto.Person.LastName = value;
                RemoveValidationError(value, nameof(LastName));
                RaisePropertyChanged(() => LastName);
                _viewModel.RaiseValidationProperties();
            }
        }

        public string TIN
        {
            get => _dto.Person.TIN;
            set
            {
                _dto.Person.TIN = value;
                RemoveValidationError(value, nameof(TIN));
                RaisePropertyChanged(() => TIN);
                _viewModel.RaiseValidationProperties();
            }
        }

        /// <summary>
        /// The date-picker command assigns through this setter, so a picked or cleared date follows
        /// the same validation and parent-refresh path.
        /// </summary>
        public DateTimeOffset? DateOfBirth
        {
            get => _dto.Person.DateOfBirth;
            set
            {
                _dto.Person.DateOfBirth = value;
                RemoveValidationError(value, nameof(DateOfBirth));
                RaisePropertyChanged(() => DateOfBirth);
                _viewModel.RaiseValidationProperties();
            }
        }

        /// <summary>
        /// Unlike the name fields, this setter neither calls RemoveValidationError nor refreshes
        /// the parent.
        /// </summary>
        public string Gender
        {
            get => _dto.Person.Gender;
            set
            {
                _dto.Person.Gender = value;
                RaisePropertyChanged(() => Gender);
            }
        }

        /// <summary>
        /// Computed from the record on each read, so a null or empty gender Id gives false.
        /// </summary>
        public bool HasGender => !string.IsNullOrEmpty(_dto.Person.Gender);

        public bool IsRelocating
        {
            get => _dto.Person.IsRelocating;
            set
            {
                _dto.Person.IsRelocating = value;
                RaisePropertyChanged(() => IsRelocating);
            }
        }

        public Dependent Item => _dto;
        public SelectableListModel<DictionaryItemStringModel> RelationshipsToMembers
        {
            get => _relationshipsToMembers;
            set
            {
                _relationshipsToMembers = value;
                RaisePropertyChanged(() => RelationshipsToMembers);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> RelationshipsToMembersIOS
        {
            get => _relationshipsToMembersIOS;
            set
            {
                _relationshipsToMembersIOS = value;
                RaisePropertyChanged(() => RelationshipsToMembersIOS);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> Genders
        {
            get => _genders;
            set
            {
                _genders = value;
                RaisePropertyChanged(() => Genders);
            }
        }

        public string EmptyValue => TextSource.GetText("COMMON_DROPDOWNHINT");        

        /// <summary>
        /// Created once and reused; the current birth date opens the picker, a chosen date is
        /// assigned through DateOfBirth, and the second callback sets it to null the same way.
        /// </summary>
        public IMvxCommand SetDateOfBirthCommand =>
            _setDateOfBirthCommand ?? (_setDateOfBirthCommand = new MvxCommand(() => 
            { 
                DialogService.ShowDatePicker(DateOfBirth, null, null, (date) => 
                {
                    DateOfBirth = date;
                } ,() => 
                {
                    DateOfBirth = null;
                });
            }));
                
        /// <summary>
        /// Only the dependent number goes to the parent, which decides what removal means for the
        /// list.
        /// </summary>
        public IMvxCommand RemoveDependentCommand 
        {
            get => 
            _removeDependentCommand ?? (_removeDependentCommand = new MvxAsyncCommand(async () => 
            {                
                await _viewModel.RemoveDependent(_dto.DependentNumber);
            }));
        }        

        private IMvxCommand _showTinTooltipCommand;
        /// <summary>
        /// Passes this instance so the parent's command knows which dependent asked for the
        /// tooltip.
        /// </summary>
        public IMvxCommand ShowTinTooltipCommand =>
            _showTinTooltipCommand ?? (_showTinTooltipCommand = new MvxCommand(() => _viewModel.ShowTinTooltipCommand.Execute(this)));

        private async Task RefreshData(IEnumerable<DictionaryItemStringModel> genders, IEnumerable<DictionaryItemStringModel> relations)
        {
            // Choosing an item stores its Id on the record and passes the value to
            // RemoveValidationError under this list's name, the same name the relationship rule in
            // AddValidationRules is keyed on.
            RelationshipsToMembers = new SelectableListModel<DictionaryItemStringModel>(
                relations, 
                (r) => 
                { 
                    _dto.RelationshipToMemberId = r.Id; 
                    RemoveValidationError(_dto.RelationshipToMemberId, nameof(RelationshipsToMembers)); 
                });

            // Restores a stored relationship; if its Id is not among relations, FirstOrDefault
            // gives null as the selection.
            if (!string.IsNullOrEmpty(_dto.RelationshipToMemberId))
            {
                RelationshipsToMembers.Selected = RelationshipsToMembers.FirstOrDefault(r => r.Id == _dto.RelationshipToMemberId);
            }

            var emptyValueItem = new DictionaryItemStringModel(EmptyValueKey, EmptyValue);

            // Built from the same relations and writing the same record field, so a choice in
            // either list decides what both relationship rules check.
            RelationshipsToMembersIOS = new SelectableListModel<DictionaryItemStringModel>(
                relations,
                (r) =>
                {
                    _dto.RelationshipToMemberId = r.Id;
                    RemoveValidationError(_dto.RelationshipToMemberId, nameof(RelationshipsToMembersIOS));
                });                        

            // The placeholder is inserted after construction, so it sits at index 0 ahead of every
            // relation.
            RelationshipsToMembersIOS.Insert(0, emptyValueItem);
            if (!string.IsNullOrEmpty(_dto.RelationshipToMemberId))
            {
                RelationshipsToMembersIOS.Selected = RelationshipsToMembersIOS.FirstOrDefault(r => r.Id == _dto.RelationshipToMemberId);
            }
            else
            {
                RelationshipsToMembersIOS.SelectDefault();
            }

            // The callback writes the record directly rather than through Gender, so no Gender
            // change is raised when an item is picked.
            Genders = new SelectableListModel<DictionaryItemStringModel>(
                genders, 
                (g) => 
                { 
                    _dto.Person.Gender = g.Id;
                });
            // A stored gender is matched by Id; an Id not in genders leaves the selection null.
            if (!string.IsNullOrEmpty(_dto.Person.Gender))
            {
                Genders.Selected = Genders.FirstOrDefault(g => g.Id == _dto.Person.Gender);
            }

            await CompletedTask;
        }

        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => _dto.Person.FirstName, TextSource.GetText("MOVEPROFILE_FIRSTNAMEREQUIRED"));
            // A null name makes the lifted comparison false, so this rule fails as well as the
            // required rule; a 51-character name fails and 50 passes.
            Validator.AddRule(() => _dto.Person.FirstName, () => RuleResult.Assert(_dto.Person.FirstName?.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));
            Validator.AddRequiredRule(() => _dto.Person.LastName, TextSource.GetText("MOVEPROFILE_LASTNAMEREQUIRED"));
            Validator.AddRule(() => _dto.Person.LastName, () => RuleResult.Assert(_dto.Person.LastName?.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));
            // Middle name is optional: null or empty passes, otherwise at most 50 characters.
            Validator.AddRule(() => _dto.Person.MiddleName, () => RuleResult.Assert(string.IsNullOrEmpty(_dto.Person.MiddleName) || _dto.Person.MiddleName.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));
            // Only calendar dates are compared, so a birth date of today passes, tomorrow fails,
            // and no date at all passes.
            Validator.AddRule(() => DateOfBirth, () => RuleResult.Assert(DateOfBirth.HasValue ? DateOfBirth.Value.Date <= DateTimeOffset.Now.Date : true, TextSource.GetText("MOVEPROFILE_NONFUTUREDATE")));            
            Validator.AddRule(() => _dto.Person.TIN, () => RuleResult.Assert(string.IsNullOrEmpty(_dto.Person.TIN) || _dto.Person.TIN.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));            
            // Two rules with the same test, one per list name, so whichever list the platform
            // shows carries the error for that list.
            Validator.AddRule(() => RelationshipsToMembers, () => RuleResult.Assert(!string.IsNullOrEmpty(_dto.RelationshipToMemberId), TextSource.GetText("MOVEPROFILE_DEPENDANTRELATIONREQUIRED")));
            Validator.AddRule(() => RelationshipsToMembersIOS, () => RuleResult.Assert(!string.IsNullOrEmpty(_dto.RelationshipToMemberId), TextSource.GetText("MOVEPROFILE_DEPENDANTRELATIONREQUIRED")));
        }
    }
}
