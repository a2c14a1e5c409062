/*
 * Backs the miscellaneous section of a move profile: it wraps a MoveProfileMiscellaneous DTO,
 * exposes its vehicle, pet and location data for binding, and builds the grouped row lists shown
 * by the read and edit tables. RefreshData has to run first. It loads the dictionary lists, builds
 * the address view model and one view model per vehicle, and then sets the flag that allows the
 * edit table to be built. Setters and commands write straight into the DTO and raise ItemsEdit2D
 * so the table rebuilds. Validation combines the base validator, every vehicle's own validation
 * and, only when the location flag is on, the address view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class MoveProfileMiscellaneousViewModel : MoveProfileChildViewModel
    {
        /// <summary>
        /// Most properties and RefreshData dereference this without a null check, so it must be set
        /// through MiscellaneousDto before they are used; only the HasLocationOfHGandE getter
        /// tolerates null.
        /// </summary>
        private MoveProfileMiscellaneous _dto;
        /// <summary>
        /// Becomes true only at the end of RefreshData. Until then CreateItemsEdit2D returns null
        /// instead of building rows from dictionary lists that are not loaded yet.
        /// </summary>
        private bool _receivedData;
        private ObservableCollection<VehicleInfoViewModel> _listOfVehicles;
        /// <summary>
        /// Recomputed as vehicle count plus one in RefreshListOfVehicles; for example, two vehicles
        /// give 3.
        /// </summary>
        private int _nextVehicleNumber;
        private AddressInfoViewModel _addressInfo;
        private SelectableListModel<DictionaryItemStringModel> _petTravelMethods;
        /// <summary>
        /// These three lists are handed to every VehicleInfoViewModel, and each begins with a
        /// placeholder entry keyed EmptyValueKey.
        /// </summary>
        private List<DictionaryItemStringModel> _vehicleIntensions;
        private List<DictionaryItemStringModel> _vehicleTypes;
        private List<DictionaryItemStringModel> _vehicleProvincies;
        private List<DictionaryItemStringModel> _countries;

        /// <summary>
        /// Passed as the second argument of the provinces dictionary lookup that fills the vehicle
        /// province list.
        /// </summary>
        public const string ProvinceCanadaId = "CAN";
        /// <summary>
        /// Id of the placeholder entry inserted at the top of the dropdown lists; choosing it for
        /// the pet travel method stores null in the DTO.
        /// </summary>
        public const string EmptyValueKey = "";

        private IMvxCommand _setPetsNumberCommand;
        private IMvxAsyncCommand _addVehicleCommand;
        private IMvxCommand _showPetsTypeTooltipCommand;

        public string EmptyValue => TextSource.GetText("COMMON_DROPDOWNHINT");

        public MoveProfileMiscellaneousViewModel(IServicesOwner servicesOwner) : base(servicesOwner)
        {
        }

        #region Services

        /// <summary>
        /// Both services are resolved from the IoC container on every access rather than stored.
        /// </summary>
        public IDialogService DialogService => Mvx.IoCProvider.Resolve<IDialogService>();
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();

        #endregion

        #region Properties
        public string Title => TextSource.GetText("MOVEPROFILE_MISCELLTITLE");

        /// <summary>
        /// For example, with two vehicles the label is the localized button text, a space, then 3.
        /// </summary>
        public string AddVehicleLabel => $"{TextSource.GetText("MOVEPROFILE_ADDVEHICLEBTN")} {_nextVehicleNumber}";

        public MoveProfileMiscellaneous MiscellaneousDto
        {
            get => _dto;
            set
            {
                _dto = value;
                RaisePropertyChanged(() => MiscellaneousDto);
            }
        }

        /// <summary>
        /// ItemsEdit2D is raised as well because the edit table emits three sections per vehicle
        /// from this collection.
        /// </summary>
        public ObservableCollection<VehicleInfoViewModel> ListOfVehicles
        {
            get => _listOfVehicles;
            set
            {
                _listOfVehicles = value;
                RaisePropertyChanged(() => ListOfVehicles);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        public int NextVehicleNumber
        {
            get => _nextVehicleNumber;
            set
            {
                _nextVehicleNumber = value;
                RaisePropertyChanged(() => NextVehicleNumber);
            }
        }

        public bool HasLocationOfHGandE
        {
            // The getter is null-safe, but the setter writes to the DTO directly.
            get => _dto?.HasLocationOfHGandE ?? false;
            set
            {
                _dto.HasLocationOfHGandE = value;
                // Turning the flag off replaces the DTO's location with an empty AddressInfo and
                // rebuilds AddressInfo around it, so entered address data is discarded. The call
                // blocks until InitializeAddress finishes, so AddressInfo is ready before
                // ItemsEdit2D is raised; the address rows then drop out because the flag is false.
                if (!value)
                {
                    _dto.LocationOfHGandE = new AddressInfo();
#pragma warning disable AsyncFixer01 // Unnecessary async/await usage
                    Task.Run(async () => await InitializeAddress()).Wait();
#pragma warning restore AsyncFixer01 // Unnecessary async/await usage
                }
                RaisePropertyChanged(() => HasLocationOfHGandE);
                RaisePropertyChanged(() => ItemsEdit2D);
            }
        }

        public AddressInfoViewModel AddressInfo
        {
            get => _addressInfo;
            set
            {
                _addressInfo = value;
                RaisePropertyChanged(() => AddressInfo);
            }
        }

        public int? RelocatingPetsNumber
        {
            get => _dto.RelocatingPetsNumber;
            set
            {
                _dto.RelocatingPetsNumber = value;
                // Null or zero pets clears the pet type and resets the travel method selection,
                // then raises ItemsEdit2D so the rows show the cleared values.
                if (value == null || value == 0)
                {
                    TypeOfPets = EmptyValueKey;
                    PetTravelMethods.SelectDefault();

                    RaisePropertyChanged(() => TypeOfPets);
                    RaisePropertyChanged(() => PetTravelMethods);
                    RaisePropertyChanged(() => ItemsEdit2D);
                }
                RaisePropertyChanged(() => RelocatingPetsNumber);
            }
        }

        public string TypeOfPets
        {
            get => _dto.TypeOfPets;
            set
            {
                _dto.TypeOfPets = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => TypeOfPets);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> PetTravelMethods
        {
            get => _petTravelMethods;
            set
            {
                _petTravelMethods = value;
                RaisePropertyChanged(() => PetTravelMethods);
            }
        }

        #endregion

        #region Overrided Props
        public override IList<IList<IEditableTableViewItem>> ItemsRead2D => CreateItemsRead2D();
        public override IList<IList<IEditableTableViewItem>> ItemsEdit2D => CreateItemsEdit2D();
        #endregion

        #region Commands

        /// <summary>
        /// The new vehicle is numbered count plus one (3 when two exist) and added to the DTO.
        /// RefreshListOfVehicles then rebuilds every vehicle view model, so ListOfVehicles is
        /// replaced rather than appended to.
        /// </summary>
        public IMvxAsyncCommand AddVehicleCommand => _addVehicleCommand ?? (_addVehicleCommand = new MvxAsyncCommand(async () =>
        {
            var dto = new VehicleInfo
            {
                VehicleNumber = ListOfVehicles.Count + 1
            };
            _dto.Vehicles.Add(dto);
            await RefreshListOfVehicles();

            RaisePropertyChanged(() => ItemsEdit2D);
        }));

        /// <summary>
        /// The picker starts at the current count (0 when null) with 99 as its upper bound. Its
        /// callback goes through the RelocatingPetsNumber setter, so picking 0 also clears the
        /// other pet fields.
        /// </summary>
        public IMvxCommand SetPetsNumberCommand => _setPetsNumberCommand ?? (_setPetsNumberCommand = new MvxCommand(() =>
        {
            DialogService.ShowNumberPicker(TextSource.GetText("MOVEPROFILE_PETSNUMBER"),
                RelocatingPetsNumber == null ? 0 : RelocatingPetsNumber.Value,
                99,
                (number) => RelocatingPetsNumber = number);
        }));

        /// <summary>
        /// Opens the tooltip screen with the pet type text and title. The command is created once
        /// and keeps the parameter built on that first access.
        /// </summary>
        public IMvxCommand ShowPetsTypeTooltipCommand
        {
            get
            {
                TooltipParameter param = new TooltipParameter(TextSource.GetText("MOVEPROFILE_PETSTYPETOOLTIP"), TextSource.GetText("MOVEPROFILE_PETSTYPE"));
                return _showPetsTypeTooltipCommand ?? (_showPetsTypeTooltipCommand =
                           new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param)));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills every dropdown source and the address and vehicle view models, then raises the
        /// read or edit table and all bindings.
        /// </summary>
        public override async Task RefreshData(bool isEditable)
        {
            // The placeholder goes in at index 0 so that no travel method is a selectable choice.
            var empty = new DictionaryItemStringModel(EmptyValueKey, EmptyValue);
            IEnumerable<DictionaryItemStringModel> models = (await DictionaryService.Get("methodsofpetstravel")).Select(d => new DictionaryItemStringModel(d));
            PetTravelMethods = new SelectableListModel<DictionaryItemStringModel>(models);
            PetTravelMethods.Insert(0, empty);

            // Selects the saved method, or the placeholder when none is saved. A saved id that is
            // not in the list leaves Selected null.
            if (!string.IsNullOrEmpty(_dto.MethodOfPetsTravelId))
            {
                PetTravelMethods.Selected = PetTravelMethods.FirstOrDefault(x => x.Id == _dto.MethodOfPetsTravelId);
            }
            else
            {
                PetTravelMethods.Selected = PetTravelMethods.FirstOrDefault(x => x.Id == EmptyValueKey);
            }

            // Runs on selection changes and ignores a re-selection of the current id. The
            // placeholder maps back to null, so the DTO never stores the empty key.
            PetTravelMethods.SetAction((m) =>
            {
                if (_dto.MethodOfPetsTravelId == m.Id)
                {
                    return;
                }
                _dto.MethodOfPetsTravelId = m.Id != EmptyValueKey
                    ? m.Id
                    : null;
            });

            // Countries must load before InitializeAddress because the address view model receives
            // this list. Unlike the vehicle lists, it gets no placeholder entry.
            List<DictionaryItem> list = await DictionaryService.Get("countries");
            _countries = list.Select(d => new DictionaryItemStringModel(d)).ToList();
            await InitializeAddress();

            // The three vehicle lists must be loaded before InitializeListOfVehicles, since each
            // VehicleInfoViewModel is built with them.
            list = await DictionaryService.Get("vehicleintensions");
            _vehicleIntensions = list.Select(d => new DictionaryItemStringModel(d)).ToList();
            _vehicleIntensions.Insert(0, new DictionaryItemStringModel(EmptyValueKey, TextSource.GetText("COMMON_DROPDOWNHINT")));
            list = await DictionaryService.Get("vehicletypes");
            _vehicleTypes = list.Select(d => new DictionaryItemStringModel(d)).ToList();
            _vehicleTypes.Insert(0, new DictionaryItemStringModel(EmptyValueKey, TextSource.GetText("COMMON_DROPDOWNHINT")));
            list = await DictionaryService.Get("provinces", ProvinceCanadaId);
            _vehicleProvincies = list.Select(d => new DictionaryItemStringModel(d)).ToList();
            _vehicleProvincies.Insert(0, new DictionaryItemStringModel(EmptyValueKey, TextSource.GetText("COMMON_DROPDOWNHINT")));

            await InitializeListOfVehicles();
            // Set only after every list is ready, which enables CreateItemsEdit2D.
            _receivedData = true;

            if (isEditable)
            {
                RaisePropertyChanged(() => ItemsEdit2D);
            }
            else
            {
                RaisePropertyChanged(() => ItemsRead2D);
            }
            // Refreshes every binding after the targeted table notification.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Removes the first vehicle with that number and ignores an unknown number. It then
        /// renumbers the rest to stay contiguous, for example removing 2 from 1, 2, 3 leaves 1, 2.
        /// </summary>
        public async Task RemoveVehicle(int vehicleNumber)
        {
            VehicleInfo removingVehicle = _dto.Vehicles.FirstOrDefault(v => v.VehicleNumber == vehicleNumber);
            if (removingVehicle != null)
            {
                _dto.Vehicles.Remove(removingVehicle);
            }

            await InitializeListOfVehicles();
        }

        /// <summary>
        /// Every vehicle is validated without stopping at the first failure, so each one can show
        /// its errors. The address is checked only while the location flag is on. Both run before
        /// base.Validate, so their errors surface even when the base rules fail.
        /// </summary>
        public override bool Validate()
        {
            bool vehiclesIsValid = true;
            foreach (VehicleInfoViewModel vehicle in ListOfVehicles)
            {
                if (!vehicle.Validate())
                {
                    vehiclesIsValid = false;
                }
            }

            bool addressIsValid = HasLocationOfHGandE && HasLocationOfHGandE
                ? AddressInfo.Validate()
                : true;

            RaiseValidationProperties();
            RaisePropertyChanged(() => ItemsEdit2D);
            return base.Validate() && vehiclesIsValid && addressIsValid;
        }

        /// <summary>
        /// Refreshes validation display on every validated row of the edit table. ItemsEdit2D is
        /// null before RefreshData has run, so this needs data loaded first.
        /// </summary>
        public void RaiseValidationProperties()
        {
            foreach (var group in ItemsEdit2D)
            {
                foreach (var item in group.OfType<ValidatedItemModel>())
                {
                    item.RaiseValidationProperties();
                }
            }
        }

        #endregion

        /// <summary>
        /// Wraps the DTO's current LocationOfHGandE with the loaded countries, so _countries must
        /// be filled before this runs.
        /// </summary>
        private async Task InitializeAddress()
        {
            AddressInfo = new AddressInfoViewModel(_dto.LocationOfHGandE, _countries, this, false);
            await AddressInfo.Initialize();
        }

        /// <summary>
        /// TypeOfPets may be empty; otherwise it may hold at most 50 characters.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRule(() => TypeOfPets,
                       () => RuleResult.Assert(string.IsNullOrEmpty(TypeOfPets) || TypeOfPets.Length <= 50,
                        TextSource.GetText("MOVEPROFILE_MAXLENGTH50")));
        }

        /// <summary>
        /// Renumbers the DTO's vehicles 1 to n in list order, then rebuilds their view models.
        /// </summary>
        private async Task InitializeListOfVehicles()
        {
            var number = 1;
            foreach (VehicleInfo v in _dto.Vehicles)
            {
                v.VehicleNumber = number;
                number++;
            }

            await RefreshListOfVehicles();
        }

        /// <summary>
        /// Every DTO vehicle gets a fresh view model sharing the three dictionary lists. The
        /// backing field is set directly, so only AddVehicleLabel, not NextVehicleNumber, is
        /// notified.
        /// </summary>
        private async Task RefreshListOfVehicles()
        {
            IEnumerable<VehicleInfoViewModel> models = _dto.Vehicles.Select(v => new VehicleInfoViewModel(v, this, _vehicleIntensions, _vehicleTypes, _vehicleProvincies));
            ListOfVehicles = new ObservableCollection<VehicleInfoViewModel>(models);
            _nextVehicleNumber = ListOfVehicles.Count + 1;
            RaisePropertyChanged(() => AddVehicleLabel);
            await CompletedTask;
        }

        /// <summary>
        /// The first integer of each item is the group id that QuestionViewModelComparer uses to
        /// merge items into one section. The vehicle item stands for the whole vehicle list and is
        /// expanded later.
        /// </summary>
        private List<ItemBase> CreateItemsRead()
        {
            var model = new List<ItemBase>
            {
                new ItemReadDicts<VehicleInfoViewModel>(0, () => ListOfVehicles, null, null, TextSource.GetText("_MOBILE_VEHICLEINFORMATION")),

                new ItemReadSimple(1, TextSource.GetText("MOVEPROFILE_PETSNUMBER"),
                () => MiscellaneousDto.RelocatingPetsNumber.ToString(), null, null, TextSource.GetText("MOVEPROFILE_PETINFOGROUP")),

                new ItemReadSimple(1, TextSource.GetText("MOVEPROFILE_PETSTYPE"),
                () => MiscellaneousDto.TypeOfPets, null, null, null, true, ShowPetsTypeTooltipCommand),

                new ItemReadSimple(1, TextSource.GetText("MOVEPROFILE_PETSTRAVELMETHOD"),
                () => PetTravelMethods.Selected.Title),

                new ItemReadSimple(2, TextSource.GetText("_MOBILE_ANYHGEINDNDLTS"),
                () => GetAnwser(MiscellaneousDto.HasLocationOfHGandE), null, null, TextSource.GetText("_MOBILE_LOCATIONOFHGANDE"))
            };

            // The address rows read through the AddressInfo view model and are appended as group 3
            // only while the location flag is on.
            var models = new List<ItemBase>
            {
                new ItemReadSimple(3, TextSource.GetText("MOVEPROFILE_COUNTRY"),
                    () => AddressInfo.Countries.Selected.Title),

                new ItemReadSimple(3, TextSource.GetText("_MOBILE_PROVINCE"),
                    () => AddressInfo.Provincies.Selected.Title),

                new ItemReadSimple(3, TextSource.GetText("MOVEPROFILE_CITY"),
                    () => AddressInfo.City),

                new ItemReadSimple(3, TextSource.GetText("MOVEPROFILE_ADDRESS"),
                    () => AddressInfo.Address),

                new ItemReadSimple(3, TextSource.GetText("_MOBILE_POSTALCODE"),
                    () => AddressInfo.PostalCode),

            };

            if (HasLocationOfHGandE)
            {
                model.AddRange(models);
            }

            return model;
        }

        /// <summary>
        /// The groups are vehicles 0, add-vehicle button 1, pet fields 2, location flag 3, and 4.
        /// Group 4 always holds the item without getter or setter, and the address rows join it
        /// only when the flag is on.
        /// </summary>
        private List<ItemBase> CreateItemsEdit()
        {
            var model = new List<ItemBase>
            {
                new ItemEditObservableDicts<VehicleInfoViewModel>(0, false, () => ListOfVehicles, this, null, TextSource.GetText("_MOBILE_VEHICLEINFORMATION")),

                new ItemReadCommand<IMvxCommand>(1, TextSource.GetText("_MOBILE_ADDVEHICLE"), () => AddVehicleCommand),

                new ItemEditSimple<int?>(2, EmptyValueKey, true,
                () => RelocatingPetsNumber, (s) => RelocatingPetsNumber = s, this, null, null,
                TextSource.GetText("MOVEPROFILE_PETSNUMBER")),

                new ItemEditSimple<string>(2, TextSource.GetText("MOVEPROFILE_PETSTYPE"), true, () => MiscellaneousDto.TypeOfPets,
                (s) => MiscellaneousDto.TypeOfPets = s, this, null, null, null, true, ShowPetsTypeTooltipCommand),

                new ItemEditDicts<DictionaryItemStringModel>(2, true, () => PetTravelMethods, this,
                title: TextSource.GetText("MOVEPROFILE_PETSTRAVELMETHOD")),

                new ItemEditSimple<bool>(3, TextSource.GetText("_MOBILE_ANYHGEINDNDLTS"), false,
                () => HasLocationOfHGandE, (s) => HasLocationOfHGandE = s, this,
                null, TextSource.GetText("_MOBILE_LOCATIONOFHGANDE")),

                new ItemEditSimple<bool>(4, TextSource.GetText("_MOBILE_ANYHGEINDNDLTS"), false, null, null, null, EmptyValueKey)
            };

            // The country row passes this view model as its owner, while the other address rows
            // pass AddressInfo with a property name.
            var models = new List<ItemBase>
            {
                new ItemEditDicts<DictionaryItemStringModel>(4, true, () => AddressInfo.Countries, this,
                title: TextSource.GetText("MOVEPROFILE_COUNTRY")),

                new ItemEditDicts<DictionaryItemStringModel>(4, true, () => AddressInfo.Provincies, AddressInfo, "Provincies",
                title: TextSource.GetText("_MOBILE_PROVINCE")),

                new ItemEditSimple<string>(4, TextSource.GetText("MOVEPROFILE_CITY"), true, () => AddressInfo.City,
                (s) => AddressInfo.City = s, AddressInfo, "City"),

                new ItemEditSimple<string>(4, TextSource.GetText("MOVEPROFILE_ADDRESS"), true, () => AddressInfo.Address,
                (s) => AddressInfo.Address = s, AddressInfo, "Address"),

                new ItemEditSimple<string>(4, TextSource.GetText("_MOBILE_POSTALCODE"), true, () => AddressInfo.PostalCode,
                (s) => AddressInfo.PostalCode = s, AddressInfo, "PostalCode"),
            };

            if (HasLocationOfHGandE)
            {
                model.AddRange(models);
            }

            return model;

        }

        /// <summary>
        /// GroupBy keeps first-appearance order, and each group's key is its first item. The
        /// vehicle group expands into three sections per vehicle, numbered from 1, and a key with a
        /// ListTitle gives a titled section. For example, two vehicles with the flag on give 6
        /// vehicle sections plus pets, location and address, 9 in all.
        /// </summary>
        private IList<IList<IEditableTableViewItem>> CreateItemsRead2D()
        {
            return CreateItemsRead()
            .GroupBy(a => a, new QuestionViewModelComparer())
            .SelectMany(group =>
            {
                var question = group.Key;
                if (question is ItemReadDicts<VehicleInfoViewModel>)
                {
                    return ListOfVehicles.SelectMany((vehicle, i) => new IList<IEditableTableViewItem>[]
                    {
                        new MoveProfileVehicleSection(true, vehicle, i + 1),
                        new MoveProfileQuestionVehicleSection(true, vehicle),
                        new MoveProfileVehicleAboutSection(true, vehicle)
                    });
                }
                else if (question.ListTitle != null)
                {
                    return new[] { group.ToList<IEditableTableViewItem>(question.ListTitle) };
                }
                return new[] { group.ToList<IEditableTableViewItem>() };
            })
            .ToArray();
        }

        private IList<IList<IEditableTableViewItem>> CreateItemsEdit2D()
        {
            // Returns null until RefreshData has loaded the dictionaries.
            if (!_receivedData)
            {
                return null;
            }

            return CreateItemsEdit()
           .GroupBy(a => a, new QuestionViewModelComparer())
           .SelectMany(group =>
           {
               var question = group.Key;
               if (question is ItemEditObservableDicts<VehicleInfoViewModel>)
               {
                   return ListOfVehicles.SelectMany((vehicle, i) => new IList<IEditableTableViewItem>[]
                   {
                        new MoveProfileVehicleSection(false, vehicle, i + 1),
                        new MoveProfileQuestionVehicleSection(false, vehicle),
                        new MoveProfileVehicleAboutSection(false, vehicle)
                   });
               }
               else if (question.ListTitle != null)
               {
                   return new[] { group.ToList<IEditableTableViewItem>(question.ListTitle) };
               }
               return new[] { group.ToList<IEditableTableViewItem>() };
           })
           .ToArray();
        }

        /// <summary>
        /// Items count as equal only by GroupId, which is what merges rows into sections.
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

        /// <summary>
        /// True maps to the localized yes label, and false to the literal "No".
        /// </summary>
        private string GetAnwser(bool property)
        {
            return property ? TextSource.GetText("MOVEPROFILE_YESLBL") : "No";
        }
    }
}
