/*
 * Presents and edits the basic-information section of a move profile by wrapping a
 * MoveProfileBasicInfo DTO in bindable properties. Each getter reads through the DTO with a null
 * check. Each setter writes into it, clears a validation error for some fields and raises change
 * notifications. RefreshData loads the gender dictionary and marks the data as received; the edit
 * rows stay null until that happens. The read and edit views are flat lists of items tagged with
 * group ids, regrouped into one section per id for the table. Validation rules are registered in
 * AddValidationRules, and Validate pushes the outcome back into the edit items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    /// <summary>
    /// The rows that are shown depend on the move type and on earlier yes/no answers. Setters that
    /// change those answers raise the edit rows again so the table can rebuild.
    /// </summary>
    public class MoveProfileBasicInfoViewModel : MoveProfileChildViewModel
    {
        /// <summary>
        /// Backing store for every field property. Getters tolerate a null DTO, but setters,
        /// HasGender and RefreshData dereference it directly, so BasicInfoDto must be assigned
        /// first.
        /// </summary>
        private MoveProfileBasicInfo _dto;
        /// <summary>
        /// Becomes true only at the end of RefreshData. Until then CreateItemsEdit2D returns null,
        /// because the gender section needs the loaded Genders list.
        /// </summary>
        private bool _receivedData;
        private SelectableListModel<DictionaryItemStringModel> _genders;
        private IMvxCommand _setDateOfBirthCommand, _setNumberCommand;
        /// <summary>
        /// Compared with the DTO's MoveTypeId. The Show* properties below compare the separate
        /// MoveType text instead.
        /// </summary>
        private const string ReleaseMoveType = "RE";
        private IDictionaryService _dictionaryService;
        private IMvxCommand _showTinTooltipCommand;

        public MoveProfileBasicInfoViewModel(IServicesOwner servicesOwner) : base(servicesOwner)
        { }

        public bool HasValidationErrors => ValidationErrors.Count > 0;

        public IDialogService DialogService
        {
            // Resolved from the container on every access. DictionaryService below is resolved
            // once and cached in its field.
            get => Mvx.IoCProvider.Resolve<IDialogService>();
        }

        public IDictionaryService DictionaryService => _dictionaryService ?? (_dictionaryService = Mvx.IoCProvider.Resolve<IDictionaryService>());

        public string Title
        {
            get => TextSource.GetText("MOVEPROFILE_BASICINFOTITLE");
        }

        public MoveProfileBasicInfo BasicInfoDto
        {
            get => _dto;
            set
            {
                _dto = value;
                RaisePropertyChanged(() => BasicInfoDto);
            }
        }

        /// <summary>
        /// Every setter from here down writes into _dto without a null check, so assigning any of
        /// these properties before BasicInfoDto throws.
        /// </summary>
        public string MoveType
        {
            get => _dto?.MoveType;
            set
            {
                _dto.MoveType = value;
                RaisePropertyChanged(() => MoveType);
            }
        }

        public string MoveNumber
        {
            get => _dto?.MoveNumber;
            set
            {
                _dto.MoveNumber = value;
                RaisePropertyChanged(() => MoveNumber);
            }
        }

        public string FirstName
        {
            get => _dto?.FirstName;
            set
            {
                _dto.FirstName = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => FirstName);
            }
        }

        public string MiddleName
        {
            get => _dto?.MiddleName;
            set
            {
                _dto.MiddleName = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => MiddleName);
            }
        }

        public string LastName
        {
            get => _dto?.LastName;
            set
            {
                _dto.LastName = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => LastName);
            }
        }

        public DateTimeOffset? DateOfBirth
        {
            get => _dto?.DateOfBirth;
            set
            {
                _dto.DateOfBirth = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => DateOfBirth);
            }
        }

        public bool? RelocatingHGE
        {
            get => _dto?.relocatingHGE;
            set
            {
                _dto.relocatingHGE = value;
                RaisePropertyChanged(() => RelocatingHGE);
                // Yes/no answers feed the edit rows, so the edit table is re-raised whenever one
                // of them changes.
                RaiseItemsEdit2D();
            }
        }

        public bool? FirstMoveAfterEnrolment
        {
            get => _dto?.FirstMoveAfterEnrolment;
            set
            {
                _dto.FirstMoveAfterEnrolment = value;
                // Answering "no" clears the dependent answer through its own setter, which also
                // raises that property's change. A null answer leaves it untouched.
                if (value.HasValue && !value.Value)
                    LocatedInThirdLocation = null;
                RaisePropertyChanged(() => FirstMoveAfterEnrolment);
                // ShowLocatedInThirdLocation is computed from this answer, so its change is raised
                // as well.
                RaisePropertyChanged(() => ShowLocatedInThirdLocation);
                RaiseItemsEdit2D();
            }
        }

        public bool? LocatedInThirdLocation
        {
            get => _dto?.LocatedInThirdLocation;
            set
            {
                _dto.LocatedInThirdLocation = value;
                RaisePropertyChanged(() => LocatedInThirdLocation);
                RaiseItemsEdit2D();
            }
        }

        public bool? IsMedicalRelease
        {
            get => _dto?.isMedicalRelease;
            set
            {
                _dto.isMedicalRelease = value;
                RaisePropertyChanged(() => IsMedicalRelease);
                RaiseItemsEdit2D();
            }
        }

        public bool? Reservist
        {
            get => _dto?.Reservist;
            set
            {
                _dto.Reservist = value;
                RaisePropertyChanged(() => Reservist);
            }
        }

        public string Gender
        {
            get => _dto?.Gender;
            set
            {
                _dto.Gender = value;
                RaisePropertyChanged(() => Gender);
            }
        }

        /// <summary>
        /// Unlike the other getters this dereferences _dto directly, so it throws while no DTO is
        /// assigned.
        /// </summary>
        public bool HasGender => !string.IsNullOrEmpty(_dto.Gender);

        public SelectableListModel<DictionaryItemStringModel> Genders
        {
            get => _genders;
            set
            {
                _genders = value;
                RaisePropertyChanged(() => Genders);
            }
        }

        public string TIN
        {
            get => _dto?.TIN;
            set
            {
                _dto.TIN = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => TIN);
            }
        }

        /// <summary>
        /// With no DTO, MoveTypeId reads as null, so this is false and IsNonReleaseMoveType is
        /// true.
        /// </summary>
        public bool IsReleaseMoveType => _dto?.MoveTypeId == ReleaseMoveType;

        public bool IsNonReleaseMoveType => _dto?.MoveTypeId != ReleaseMoveType;

        /// <summary>
        /// A null or false answer hides the third-location question; only an explicit true shows
        /// it.
        /// </summary>
        public bool ShowLocatedInThirdLocation =>
            !FirstMoveAfterEnrolment.HasValue ? false : FirstMoveAfterEnrolment.Value;

        /// <summary>
        /// This test and ShowRelocationHG match the MoveType text exactly, so a case difference
        /// hides the question.
        /// </summary>
        public bool ShowIsMedicalRelease => MoveType == "Medical";

        public bool ShowRelocationHG => (MoveType == "Posting" || MoveType == "Unaccompanied");

        public int? YearsOfService
        {
            get => _dto?.YearsOfService;
            set
            {
                _dto.YearsOfService = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => YearsOfService);
            }
        }

        public string HomePhone
        {
            get => _dto?.HomePhone;
            set 
            { 
                _dto.HomePhone = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => HomePhone);
            }
        }

        public string WorkPhone
        {
            get => _dto?.WorkPhone;
            set 
            { 
                _dto.WorkPhone = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => WorkPhone);
            }
        }

        public string MobilePhone
        {
            get => _dto?.MobilePhone;
            set 
            { 
                _dto.MobilePhone = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => MobilePhone);
            }
        }

        /// <summary>
        /// Both row properties rebuild new item objects on every read; nothing is cached between
        /// reads.
        /// </summary>
        public override IList<IList<IEditableTableViewItem>> ItemsRead2D => CreateItemsRead2D();

        public override IList<IList<IEditableTableViewItem>> ItemsEdit2D => CreateItemsEdit2D();

        /// <summary>
        /// Gets the set date of birth command
        /// </summary>
        public IMvxCommand SetDateOfBirthCommand => _setDateOfBirthCommand ?? (_setDateOfBirthCommand = new MvxCommand(() =>
        {
            // Both callbacks go through the DateOfBirth setter, so the validation error is removed
            // and the change is raised. Clearing the picker stores null.
            DialogService.ShowDatePicker(DateOfBirth, null, null,
                (date) => DateOfBirth = date,
                () => DateOfBirth = null
            );
        }));

        /// <summary>
        /// Gets the set number command
        /// </summary>
        public IMvxCommand SetNumberCommand => _setNumberCommand ?? (_setNumberCommand = new MvxCommand(() =>
        {
            // The picker starts from the current years of service, or from 0 while the value is
            // empty, and the chosen number goes back through the setter.
            DialogService.ShowNumberPicker(TextSource.GetText("MOVEPROFILE_YOS"), YearsOfService.HasValue ? YearsOfService.Value : 0, 50,
               (number) => YearsOfService = number);
        }));

        public IMvxCommand ShowTinTooltipCommand
        {
            get
            {
                // A new parameter is built on every read, but the command is created only once, so
                // it keeps the texts captured on first access.
                var param = new TooltipParameter(TextSource.GetText("MOVEPROFILE_TINTOOLTIP"), TextSource.GetText("MOVEPROFILE_TIN"));
                return _showTinTooltipCommand ?? (_showTinTooltipCommand = new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param)));
            }
        }

        public override void AddValidationRules()
        {
            // A length rule written as FirstName?.Length <= 50 compares null with 50 and yields
            // false, so a null name fails the length rule as well as the required rule. The
            // optional fields test IsNullOrEmpty first so that empty values pass.
            Validator.AddRequiredRule(() => FirstName, TextSource.GetText("MOVEPROFILE_FIRSTNAMEREQUIRED"));
            Validator.AddRule(() => FirstName,
                () => RuleResult.Assert(FirstName?.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));

            Validator.AddRequiredRule(() => LastName, TextSource.GetText("MOVEPROFILE_LASTNAMEREQUIRED"));
            Validator.AddRule(() => LastName,
                () => RuleResult.Assert(LastName?.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));

            Validator.AddRule(() => MiddleName,
                () => RuleResult.Assert(string.IsNullOrEmpty(MiddleName) || MiddleName.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));

            // Only calendar dates are compared, so a birth date of today passes and tomorrow
            // fails. An empty date passes.
            Validator.AddRule(() => DateOfBirth,
                () => RuleResult.Assert(DateOfBirth.HasValue ? DateOfBirth.Value.Date <= DateTimeOffset.Now.Date : true, TextSource.GetText("MOVEPROFILE_NONFUTUREDATE")));

            Validator.AddRule(() => TIN,
                () => RuleResult.Assert(string.IsNullOrEmpty(TIN) || TIN.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));

            Validator.AddRequiredRule(() => HomePhone, TextSource.GetText("MOVEPROFILE_PHONEREQUIRED"));
            Validator.AddRule(() => HomePhone,
                () => RuleResult.Assert(HomePhone?.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));

            Validator.AddRequiredRule(() => WorkPhone, TextSource.GetText("MOVEPROFILE_PHONEREQUIRED"));
            Validator.AddRule(() => WorkPhone,
                () => RuleResult.Assert(WorkPhone?.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));

            Validator.AddRequiredRule(() => MobilePhone, TextSource.GetText("MOVEPROFILE_PHONEREQUIRED"));
            Validator.AddRule(() => MobilePhone,
               () => RuleResult.Assert(MobilePhone?.Length <= 50, TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));

            // A null value compares as false, so an empty years-of-service value also fails this
            // rule on a release move; elsewhere the field is hidden and may stay empty.
            Validator.AddRule(() => YearsOfService,
                () => RuleResult.Assert(YearsOfService >= 0 || !IsReleaseMoveType && YearsOfService == null, TextSource.GetText("_MOBILE_PLEASEENTERNONNEGATIVENUMBER")));
        }

        /// <summary>
        /// Returns the base validation result only after pushing the validation state into the
        /// current edit items and re-raising ItemsEdit2D. It needs RefreshData to have run, since
        /// the loop below enumerates ItemsEdit2D and that is null before then.
        /// </summary>
        public override bool Validate()
        {
            bool res = base.Validate();
            RaiseValidationProperties();
            RaisePropertyChanged(() => ItemsEdit2D);
            return res;
        }

        public void RaiseValidationProperties()
        {
            // The explicit cast in the foreach expects each section to be a List instance; other
            // item types are skipped by OfType.
            foreach (List<IEditableTableViewItem> items in ItemsEdit2D)
                foreach (ValidatedItemModel item in items.OfType<ValidatedItemModel>())
                    item.RaiseValidationProperties();
        }

        public override async Task RefreshData(bool isEditable)
        {
            // Awaited before the DTO is used. If the lookup fails, _receivedData stays false and
            // the edit rows stay null.
            var genders = await DictionaryService.Get("gender");
            Genders = new SelectableListModel<DictionaryItemStringModel>(genders.Select(ms => new DictionaryItemStringModel(ms.Id, ms.Title)), 
                (st) => { _dto.Gender = st.Id; });
            // Preselects the stored gender. If no dictionary item has that id, FirstOrDefault
            // leaves the selection null.
            if(!string.IsNullOrEmpty(_dto.Gender))
                Genders.Selected = Genders.FirstOrDefault(st => st.Id == _dto.Gender);
            // Set before raising all properties so that bindings which re-read ItemsEdit2D get
            // real rows instead of null.
            _receivedData = true;
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// The first argument of each item is its group id, and items sharing an id end up in one
        /// section. GroupBy keeps the order in which ids first appear. Example: for a non-release
        /// "Posting" move with a first-move answer of true, the rows form group 5 (first move),
        /// group 6 (third location, then relocating, which is added later but joins group 6) and
        /// group 7 (reservist).
        /// </summary>
        private List<ItemBase> CreateItemsRead()
        {
            var res = new List<ItemBase>() {
                new ItemReadSimple(0, TextSource.GetText("MOVEPROFILE_MOVETYPE"), () => MoveType),
            };
            if (IsReleaseMoveType)
                res.Add(new ItemReadSimple(0, TextSource.GetText("MOVEPROFILE_YOS"), () => YearsOfService.ToString()));
            res.AddRange(new ItemBase[] {
                new ItemReadSimple(0, TextSource.GetText("MOVEPROFILE_MOVENUMBER"), () => MoveNumber.ToString()),
                new ItemReadSimple(1, TextSource.GetText("MOVEPROFILE_FIRSTNAME"), () => FirstName),
                new ItemReadSimple(1, TextSource.GetText("MOVEPROFILE_MIDDLENAME"), () => MiddleName),
                new ItemReadSimple(1, TextSource.GetText("MOVEPROFILE_LASTNAME"), () => LastName),
                new ItemReadSimple(1, TextSource.GetText("MOVEPROFILE_DOB"), () => DateOfBirth.HasValue ? DateOfBirth.Value.ToString("dd'/'MM'/'yyyy") : string.Empty),
                new ItemReadSimple(2, TextSource.GetText("MOVEPROFILE_GENDER"), () => Genders?.Selected?.Title),
                new ItemReadSimple(3, TextSource.GetText("MOVEPROFILE_TIN"), () => TIN, hasTooltip: true, command: ShowTinTooltipCommand),
            });
            if (IsNonReleaseMoveType)
            {
                res.Add(new ItemReadSimple(5, TextSource.GetText("_MOBILE_ISFIRSTMOVEAFTERENROLLMENT"), () => GetAnswer(FirstMoveAfterEnrolment)));
                if (ShowLocatedInThirdLocation) 
                    res.Add(new ItemReadSimple(6, TextSource.GetText("_MOBILE_AREDEPENDANTSLOCATEDTHIRDLOCATION"), () => GetAnswer(LocatedInThirdLocation)));

                if (ShowIsMedicalRelease)
                    res.Add(new ItemReadSimple(6, TextSource.GetText("_MOBILE_AREYOUMEDICALRELEASE"), () => GetAnswer(IsMedicalRelease)));
                
                res.Add(new ItemReadSimple(7, TextSource.GetText("_MOBILE_AREYOURESERVIST"), () => GetAnswer(Reservist)));

                if (ShowRelocationHG)
                    res.Add(new ItemReadSimple(6, TextSource.GetText("_MOBILE_RELOCATINGHG"), () => GetAnswer(RelocatingHGE)));
            }
            res.AddRange(new ItemBase[] {
                new ItemReadSimple(8, TextSource.GetText("MOVEPROFILE_HOMEPHONE"), () => HomePhone),
                new ItemReadSimple(8, TextSource.GetText("MOVEPROFILE_WORKPHONE"), () => WorkPhone),
                new ItemReadSimple(8, TextSource.GetText("MOVEPROFILE_MOBILEPHONE"), () => MobilePhone)
            });
            return res;
        }

        /// <summary>
        /// Maps null to null (blank cell), false to the "no" label and true to the "yes" label.
        /// </summary>
        string GetAnswer(bool? prop)
        {
            if (!prop.HasValue)
                return null;
            return (!prop.Value ? TextSource.GetText("MOVEPROFILE_NOLBL") : TextSource.GetText("MOVEPROFILE_YESLBL"));
        }

        /// <summary>
        /// Mirrors CreateItemsRead, but the middle name, birth date, TIN, phones, years of service
        /// and yes/no answers become editable, while move type, move number and first and last
        /// names stay read-only. Relocating uses group 7 here, so it sits with the reservist
        /// question instead of group 6 as in read mode.
        /// </summary>
        private List<ItemBase> CreateItemsEdit()
        {
            var res = new List<ItemBase>();

            res.Add(new ItemReadSimple(0, TextSource.GetText("MOVEPROFILE_MOVETYPE"), () => MoveType));
            if (IsReleaseMoveType)
                res.Add(new ItemEditSimple<int?>(0, TextSource.GetText("MOVEPROFILE_YOS"), true, () => YearsOfService, (s) => YearsOfService = s, this, nameof(YearsOfService)));

            res.AddRange(new List<ItemBase>() {
                new ItemReadSimple(0, TextSource.GetText("MOVEPROFILE_MOVENUMBER"), () => MoveNumber.ToString()),
                new ItemReadSimple(1, TextSource.GetText("MOVEPROFILE_FIRSTNAME"), () => FirstName),
                new ItemEditSimple<string>(1, TextSource.GetText("MOVEPROFILE_MIDDLENAME"), true, () => MiddleName, (s) => MiddleName = s, this, nameof(MiddleName)),
                new ItemReadSimple(1, TextSource.GetText("MOVEPROFILE_LASTNAME"), () => LastName),
                new ItemEditSimple<DateTime?>(1, TextSource.GetText("MOVEPROFILE_DOB"), true, () => DateOfBirth?.DateTime, (s) => DateOfBirth = s, this, nameof(DateOfBirth)),
                new ItemEditDicts<DictionaryItemStringModel>(2, false, () => Genders, this),
                new ItemEditSimple<string>(3, TextSource.GetText("MOVEPROFILE_TIN"), true, () => TIN, (s) => TIN = s, this, nameof(TIN), hasTooltip: true, command: ShowTinTooltipCommand),
            });

            if (IsNonReleaseMoveType)
            {
                res.Add(new ItemEditSimple<bool?>(5, TextSource.GetText("_MOBILE_ISFIRSTMOVEAFTERENROLLMENT"), false, () => FirstMoveAfterEnrolment, (s) => FirstMoveAfterEnrolment = s, this));
                if (ShowLocatedInThirdLocation)
                    res.Add(new ItemEditSimple<bool?>(6, TextSource.GetText("_MOBILE_AREDEPENDANTSLOCATEDTHIRDLOCATION"), false, () => LocatedInThirdLocation, (s) => LocatedInThirdLocation = s, this));
                
                if (ShowIsMedicalRelease)
                    res.Add(new ItemEditSimple<bool?>(6, TextSource.GetText("_MOBILE_AREYOUMEDICALRELEASE"), false, () => IsMedicalRelease, (s) => IsMedicalRelease = s, this));

                res.Add(new ItemEditSimple<bool?>(7, TextSource.GetText("_MOBILE_AREYOURESERVIST"), false, () => Reservist, (s) => Reservist = s, this));

                if (ShowRelocationHG)
                    res.Add(new ItemEditSimple<bool?>(7, TextSource.GetText("_MOBILE_RELOCATINGHG"), false, () => RelocatingHGE, (s) => RelocatingHGE = s, this));
            }
            res.AddRange(new ItemBase[]
            {
                new ItemEditSimple<string>(8, TextSource.GetText("MOVEPROFILE_HOMEPHONE"), true, () => HomePhone, (s) => HomePhone = s, this, nameof(HomePhone)),
                new ItemEditSimple<string>(8, TextSource.GetText("MOVEPROFILE_WORKPHONE"), true, () => WorkPhone, (s) => WorkPhone = s, this, nameof(WorkPhone)),
                new ItemEditSimple<string>(8, TextSource.GetText("MOVEPROFILE_MOBILEPHONE"), true, () => MobilePhone, (s) => MobilePhone = s, this, nameof(MobilePhone)),
            });
            return res;
        }

        private IList<IList<IEditableTableViewItem>> CreateItemsRead2D()
        {
            // Groups items by GroupId through the comparer and turns each group into one inner
            // list. Wrapping each group in a one-element array makes SelectMany act as a plain
            // Select.
            return CreateItemsRead().GroupBy(a => a, new QuestionViewModelComparer()).SelectMany(group =>
                new List<IEditableTableViewItem>[] { group.ToList<IEditableTableViewItem>() }).ToArray();
        }

        private IList<IList<IEditableTableViewItem>> CreateItemsEdit2D()
        {
            if (!_receivedData)
                return null;
            return CreateItemsEdit().GroupBy(a => a, new QuestionViewModelComparer()).SelectMany(group =>
            {
                // The group key is the group's first item. Only the gender placeholder is
                // replaced, by the Genders rows titled with the gender label; every other group is
                // kept as built.
                if (!(group.Key is ItemEditDicts<DictionaryItemStringModel>))
                    return new List<IEditableTableViewItem>[] { group.ToList<IEditableTableViewItem>() };
                return new List<IEditableTableViewItem>[] { Genders.ToList<IEditableTableViewItem>(TextSource.GetText("MOVEPROFILE_GENDER")) };
            }).ToArray();
        }

        /// <summary>
        /// Treats two items as equal exactly when their GroupId values match, with a hash that
        /// matches that rule. It ignores labels and values, so this is only fit for bucketing rows
        /// into sections.
        /// </summary>
        private class QuestionViewModelComparer : IEqualityComparer<ItemBase>
        {
            public bool Equals(ItemBase x, ItemBase y)
            {
                return x.GroupId == y.GroupId;
            }

            public int GetHashCode(ItemBase obj)
            {
                return obj.GroupId.GetHashCode();
            }
        }
    }
}
