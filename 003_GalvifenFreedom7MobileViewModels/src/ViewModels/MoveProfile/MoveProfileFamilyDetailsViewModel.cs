/*
 * Shows and edits a move profile's dependents as grouped table sections. RefreshData must run
 * first: it loads the gender and relationship lists, makes sure the dependent list exists, numbers
 * the dependents and wraps each one in a DependentInfoViewModel. Until then both section
 * properties return null. Adding and removing change the Dependents list of the profile object
 * itself and then rebuild the wrappers, so edits land directly in that object. Validate runs every
 * wrapper's check and then refreshes the edit sections.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    /// <summary>
    /// The family tab of the move profile: one block of sections per dependent, read or edited in
    /// place in the profile's Dependent objects.
    /// </summary>
    public class MoveProfileFamilyDetailsViewModel : MoveProfileChildViewModel
    {
        /// <summary>
        /// The profile part being shown. Dependents are added to and removed from its list in
        /// place, and it must be set before RefreshData reads its Dependents.
        /// </summary>
        private MoveProfileFamilyDetails _dto;
        /// <summary>
        /// Set once RefreshData has loaded the lists and built the wrappers; CreateItems2D returns
        /// null while it is false.
        /// </summary>
        private bool _receivedData;
        /// <summary>
        /// Handed to every DependentInfoViewModel each time the wrappers are rebuilt, so it must be
        /// stored before they are made.
        /// </summary>
        private bool _isEditable;
        private ObservableCollection<DependentInfoViewModel> _listOfDependents;
        /// <summary>
        /// One gender list and one relationship list are shared by all wrappers and reloaded on
        /// each RefreshData.
        /// </summary>
        private List<DictionaryItemStringModel> _genders;
        private List<DictionaryItemStringModel> _relations;
        private IMvxAsyncCommand _addDependentCommand;
        private IMvxCommand _showTinTooltipCommand;

        public MoveProfileFamilyDetailsViewModel(IServicesOwner servicesOwner) : base(servicesOwner)
        {
        }

        /// <summary>
        /// Resolved from the container on every read rather than kept in a field.
        /// </summary>
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();

        public string Title => TextSource.GetText("MOVEPROFILE_FAMILYDETAILTITLE");

        public MoveProfileFamilyDetails FamilyDetailsDto
        {
            get => _dto;
            set
            {
                _dto = value;
                RaisePropertyChanged(() => FamilyDetailsDto);
            }
        }

        public ObservableCollection<DependentInfoViewModel> ListOfDependents
        {
            get => _listOfDependents;
            set
            {
                _listOfDependents = value;
                RaisePropertyChanged(() => ListOfDependents);
                // The edit sections are built from this list, so their change is raised as well;
                // the read sections are not raised here.
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        /// <summary>
        /// Built anew on every read, so each get returns fresh section objects.
        /// </summary>
        public override IList<IList<IEditableTableViewItem>> ItemsRead2D => CreateItems2D(true);

        public override IList<IList<IEditableTableViewItem>> ItemsEdit2D => CreateItems2D(false);

        /// <summary>
        /// The new dependent is numbered after the last one, as InitializeListOfDependents numbers
        /// them 1..n.
        /// </summary>
        public IMvxAsyncCommand AddDependentCommand => _addDependentCommand ?? (_addDependentCommand = new MvxAsyncCommand(async () =>
        {
            // Count + 1 follows the 1..n numbering: with three dependents the new one gets 4.
            // RefreshListOfDependents only rewraps and does not renumber.
            _dto.Dependents.Add(new Dependent { DependentNumber = ListOfDependents.Count + 1 });
            await RefreshListOfDependents();
            RaisePropertyChanged(() => ItemsEdit2D);
        }));

        public IMvxCommand ShowTinTooltipCommand => _showTinTooltipCommand ?? (_showTinTooltipCommand = new MvxAsyncCommand(() =>
            Navigator.Navigate<TooltipViewModel, TooltipParameter>(new TooltipParameter(TextSource.GetText("MOVEPROFILE_TINTOOLTIP"), TextSource.GetText("MOVEPROFILE_TIN")))));

        /// <summary>
        /// Dependents can be removed only on the edit screen.
        /// </summary>
        public override async Task RefreshData(bool isEditable)
        {
            _isEditable = isEditable;
            // The lists are loaded before the wrappers are made, because each wrapper receives
            // them.
            _genders = (await DictionaryService.Get(DictionaryConstants.Gender)).Select(d => new DictionaryItemStringModel(d)).ToList();
            _relations = (await DictionaryService.Get(DictionaryConstants.Relationships)).Select(d => new DictionaryItemStringModel(d)).ToList();
            // A missing list becomes empty, so adding to it and building wrappers from it both
            // work.
            if (_dto.Dependents == null)
            {
                _dto.Dependents = new List<Dependent>();
            }

            await InitializeListOfDependents();
            _receivedData = true;
            // Raised after the flag is set, so bound views now get real sections instead of null.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Removes the dependent with this number, then numbers the rest from 1 again.
        /// </summary>
        public async Task RemoveDependent(int dependentNumber)
        {
            var removing = _dto.Dependents.FirstOrDefault(d => d.DependentNumber == dependentNumber);
            if (removing != null)
            {
                // An unknown number removes nothing, but the list is still renumbered and rebuilt.
                // Removing 2 from 1, 2, 3 leaves 1 and 3, which become 1 and 2.
                _dto.Dependents.Remove(removing);
            }

            await InitializeListOfDependents();
        }

        /// <summary>
        /// Every dependent is validated, so each one shows its own errors.
        /// </summary>
        public override bool Validate()
        {
            bool isValid = true;
            foreach (var dependent in ListOfDependents)
            {
                if (!dependent.Validate())
                {
                    isValid = false;
                }
            }

            RaiseValidationProperties();
            RaisePropertyChanged(() => ItemsEdit2D);
            return isValid;
        }

        public void RaiseValidationProperties()
        {
            // Reads ItemsEdit2D, which builds its sections again on this read.
            foreach (var group in ItemsEdit2D)
            {
                foreach (var item in group.OfType<ValidatedItemModel>())
                {
                    item.RaiseValidationProperties();
                }
            }
        }

        private async Task InitializeListOfDependents()
        {
            // Numbers follow list order and start at 1.
            var number = 1;
            foreach (var dependent in _dto.Dependents)
            {
                dependent.DependentNumber = number;
                number++;
            }

            await RefreshListOfDependents();
        }

        private async Task RefreshListOfDependents()
        {
            // A whole new collection is assigned so the setter raises its change notices; the
            // previous wrappers are dropped.
            ListOfDependents = new ObservableCollection<DependentInfoViewModel>(
                _dto.Dependents.Select(d => new DependentInfoViewModel(d, this, _genders, _relations, _isEditable)));
            await CompletedTask;
        }

        /// <summary>
        /// Five sections per dependent; the edit form picks the gender from the dependent's list and
        /// ends with the add button. Null until RefreshData has loaded the lists.
        /// </summary>
        private IList<IList<IEditableTableViewItem>> CreateItems2D(bool isReadMode)
        {
            if (!_receivedData)
            {
                return null;
            }

            // i is the position in the list, and the relocating section is labelled with i + 1
            // rather than with DependentNumber. Two dependents give ten sections, and with the add
            // section in edit mode, eleven.
            var sections = ListOfDependents.SelectMany((dependent, i) => new IList<IEditableTableViewItem>[]
            {
                new MoveProfileDependentIsRelocatingSection(isReadMode, dependent, i + 1),
                new MoveProfileDependentAboutSection(isReadMode, dependent),
                isReadMode
                    ? new MoveProfileDependentGenderSection(dependent)
                    : dependent.Genders.ToList<IEditableTableViewItem>(TextSource.GetText("MOVEPROFILE_GENDER")),
                new MoveProfileDependentRelationToMemberSection(isReadMode, dependent),
                new MoveProfileDependentTinSection(isReadMode, dependent, dependent.ShowTinTooltipCommand)
            }).ToList();

            if (!isReadMode)
            {
                // Added only in edit mode, after all dependent sections.
                sections.Add(new List<IEditableTableViewItem>
                {
                    new ItemReadCommand<IMvxCommand>(0, TextSource.GetText("_MOBILE_ADDDEPENDENT"), () => AddDependentCommand)
                });
            }

            return sections;
        }
    }
}
