/*
 * Drives the screen that creates or edits one trip of a move, keeping every field in the TripModel
 * held in TripDto. OnCurrentMoveSettingInit reads the current move and trip id from AppSettings,
 * picks Create or Edit mode and loads the data through DoRefreshData. That load fills the pickers,
 * the vehicle size matrix, the move persons and the dynamic fields. CreateItemsList builds a flat
 * list of table cells whose delegates read and write the view-model properties, and Items2D groups
 * those cells into sections by GroupId. SaveCommand and SubmitCommand first call ValidateData to
 * copy the screen state into TripDto, then check it, and SubmitAction creates, submits or updates
 * the trip. On success SubmitAction publishes TripSubmittedMessage and closes the screen; on a
 * refused call it reloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips.Tooltip;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
	public class TripEditViewModel : BaseViewModel
	{
		#region Members

		/// <summary>
		/// Both tokens are set in Initialize and kept so that ViewDestroy can unsubscribe the two
		/// message handlers.
		/// </summary>
		private MvxSubscriptionToken _carRentalChangedToken;
		private MvxSubscriptionToken _specialInstructionToken;
		/// <summary>
		/// Holds an empty string when AppSettings has no current trip, and that empty value is what
		/// puts the screen in Create mode.
		/// </summary>
		private string _currentTripId;
		/// <summary>
		/// The move's trip types, looked up by the selected picker id for the required-date flags,
		/// the CreateInitialRequest flag and the ReturnDate rule. Each lookup uses First, which
		/// throws if the selected id is not in this list.
		/// </summary>
		private List<TripTypeModel> _allTripTypes;
        /// <summary>
        /// The first policy text entry the server returns for the move. It is replaced on each
        /// refresh and read by both info commands.
        /// </summary>
        private ScreenTextModel _tripDetailScreenTextModel;
		/// <summary>
		/// The three service fields are filled on first use by the DataService, DictionaryService
		/// and DialogService properties. Read them through those properties, not directly.
		/// </summary>
		private IDialogService _dialogService;
		private IDictionaryService _dictionaryService;
		private ITripService _dataService;
		/// <summary>
		/// Backs DynamicFieldsWrapper. RefreshDynamicFields creates it once, then clears and
		/// refills the same collection, so views bound to it keep seeing the current fields.
		/// </summary>
		private ObservableCollection<TripsDynamicFieldDetailsWrapper> _dynamicFieldsWrapper;
		/// <summary>
		/// Rows of traveler ranges with a size value. CalculateVehicleSize returns the value of the
		/// first row whose range holds the traveler count.
		/// </summary>
		private List<RentalVehicleSize> _vehicleSizes;
		/// <summary>
		/// Every person of the move. ValidateData builds TripDto.Persons from it, the
		/// checked-dependants handler selects from it, and SubmitAction checks each chosen person's
		/// profile against it.
		/// </summary>
		private List<TripPersonDataModel> _movePersons;
		/// <summary>
		/// These four pickers are rebuilt by DoRefreshData. Each selection action writes back into
		/// TripDto or reloads the dynamic fields.
		/// </summary>
		private SelectableListModel<DictionaryItemModel> _tripTypes;
		private SelectableListModel<DictionaryItemModel> _modeOfTravel;
		private SelectableListModel<DictionaryItemModel> _preferredDepartureTravelTime;
		private SelectableListModel<DictionaryItemModel> _preferredReturnTravelTime;
		private IMvxAsyncCommand _showInfoDroidCommand;
		private IMvxAsyncCommand _saveCommand;
		private IMvxCommand _submitCommand;
		private List<IValidationRule> _dynamicFieldsRules = new List<IValidationRule>();


		#region Item

		/// <summary>
		/// One table cell. Its value properties do not hold data: they call the getter and setter
		/// delegates that CreateItemsList assigns, so a cell reads and writes the view-model
		/// property directly. A property whose getter delegate was never set throws when read, so a
		/// cell must only expose the properties its TypeOfCell uses.
		/// </summary>
		public class Item : ValidatedItemModel, IEditableTableViewItem
		{
			public int GroupId { get; set; }
			public string Title { get; set; }
			public TypeOfCell TypeOfCell { get; set; }

			public IMvxCommand Command { get; set; }

			public bool HasTooltip { get; set; }
			public bool ModeTravelNotCarRental { get; set; }

			public Func<string> GetText;
			public string Text
			{
				get => GetText();
				// Without a SetText delegate the value is dropped, but the change is still raised,
				// so the view reads GetText again and shows the unchanged text.
				set
				{
					SetText?.Invoke(value);
					base.RaisePropertyChanged(() => Text);
				}
			}
			public Action<string> SetText;

			public Func<DateTime?> GetDate;
			public DateTime? Date
			{
				get => GetDate();
				set
				{
					SetDate?.Invoke(value);
					base.RaisePropertyChanged(() => Date);
				}
			}
			public Action<DateTime?> SetDate;

			public Func<bool> GetBool;
			public bool Boolean
			{
				get => GetBool();
				set
				{
					SetBool?.Invoke(value);
					base.RaisePropertyChanged(() => Boolean);
				}
			}
			public Action<bool> SetBool;

			/// <summary>
			/// Picker cells point at one of the view model's SelectableListModel instances, so a
			/// selection in the cell runs that list's action, for example the TripTypes action that
			/// reloads the dynamic fields.
			/// </summary>
			public Func<SelectableListModel<DictionaryItemModel>> GetDicts;
			public SelectableListModel<DictionaryItemModel> Dicts => GetDicts();

			public Func<ObservableCollection<TripsDynamicFieldDetailsWrapper>> GetDynamicDicts;
			public ObservableCollection<TripsDynamicFieldDetailsWrapper> DynamicDicts => GetDynamicDicts();

			/// <summary>
			/// The key is passed to ValidatedItemModel. Cells made here use keys equal to the rule
			/// names in AddValidationRules, such as "DepartureCity", and null for cells with no
			/// rule.
			/// </summary>
			public Item(IValidatorOwner parent, string key) : base(parent, key, false) { }
			/// <summary>
			/// Only Text, Picker, Date and Time cells count as editable; Status, Read, Information,
			/// DynamicFields and Instructions cells do not.
			/// </summary>
			public bool IsEditable => TypeOfCell == TypeOfCell.Text || TypeOfCell == TypeOfCell.Picker || TypeOfCell == TypeOfCell.Date || TypeOfCell == TypeOfCell.Time;

			/// <summary>
			/// Resets the value by cell type: Text becomes an empty string, Picker returns to its
			/// default selection, and both Date and Time become null through the same Date
			/// property. Other cell types are left unchanged.
			/// </summary>
			public void Clear()
			{
				if (TypeOfCell == TypeOfCell.Text)
					Text = "";
				if (TypeOfCell == TypeOfCell.Picker)
					Dicts.SelectDefault();
				if (TypeOfCell == TypeOfCell.Date)
					Date = null;
				if (TypeOfCell == TypeOfCell.Time)
					Date = null;
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Only subscribes to the two messages; no data is loaded here. The handlers stay active
		/// until ViewDestroy removes them.
		/// </summary>
		public override async Task Initialize()
		{
			_carRentalChangedToken = Messenger.Subscribe<TripsEditCarRentalMessage>((message) =>
			{
				OnMessage(message);
			});

			_specialInstructionToken = Messenger.Subscribe<SpecialInstructionMessage>((message) =>
			{
				OnSpecialInstructionMessage(message);
			});
			await CompletedTask;
		}

		/// <summary>
		/// Runs on every appearance, so the base MonitorAppSettings call repeats each time the
		/// screen returns to view.
		/// </summary>
		public override async void ViewAppearing()
		{
			base.ViewAppearing();
			await MonitorAppSettings(true);
		}

		public override void ViewDisappearing()
		{
			base.ViewDisappearing();
			// The busy flag is dropped whenever the view leaves, even if a service action started
			// here is still running.
			IsBusy = false;
		}

		/// <summary>
		/// A non-empty CurrentTripId means Edit; a null or empty one becomes "" and means Create.
		/// The data reload follows in either case.
		/// </summary>
		protected override Task OnCurrentMoveSettingInit()
		{
			cpk = AppSettings.CurrentMove;
			_currentTripId = !string.IsNullOrEmpty(AppSettings.CurrentTripId) ? AppSettings.CurrentTripId : string.Empty;
			OpenMode = !string.IsNullOrEmpty(_currentTripId) ? TripOpenMode.Edit : TripOpenMode.Create;
			return RefreshData();
		}


		/// <summary>
		/// Runs the load through the base LaunchServAction wrapper. The failure path of
		/// SubmitAction calls DoRefreshData directly, because it already runs inside that wrapper.
		/// </summary>
		public Task RefreshData()
		{
			return LaunchServAction(DoRefreshData, false);
		}

		/// <summary>
		/// The order matters. The trip must be in TripDto before the TripTypes picker reads its
		/// type, and TripTypes must exist before RefreshDynamicFields and the required-date checks
		/// read its selection. In Create mode no trip is fetched, so the steps below work on
		/// whatever TripModel is already present, such as one made by the Status or
		/// CarRequiredAtDest getters.
		/// </summary>
		public async Task DoRefreshData()
		{
			var modeOfTravel = await DictionaryService.GetModeOfTravels();
			var preferredTimeLabels = await DictionaryService.GetPreferredTravelTimes();
			_allTripTypes = await DataService.GetTripTypes(cpk.MoveId);
			// Both modes fetch the same policy text; the branch differs only in that Edit also
			// fetches the trip.
			if (OpenMode == TripOpenMode.Create)
                _tripDetailScreenTextModel = (await DataService.GetTripEditScreenTextByPolicy(cpk.MoveId)).FirstOrDefault();
            else
            {
                _tripDetailScreenTextModel = (await DataService.GetTripEditScreenTextByPolicy(cpk.MoveId)).FirstOrDefault();

                // Fetches the server copy of the trip being edited. The block below decides
                // whether it replaces the copy already on screen.
                var trip = await DataService.GetTrip(cpk.MoveId, _currentTripId);
                // A TripDto that is already set, for example after a failed submit refreshes the
                // data or the screen appears again, is kept over the server copy, so unsaved edits
                // are not lost. Dynamic fields and persons come from the server copy only when the
                // edits have none; dependants fill in only when the server copy has none. The empty
                // trip the bindings made before the load is not this trip.
                if (TripDto?.TripId == _currentTripId)
                {
                    TripDto.NewDependants = trip.NewDependants ?? TripDto.NewDependants;
                    TripDto.DynamicFields = TripDto.DynamicFields ?? trip.DynamicFields;
                    TripDto.Persons = TripDto.Persons ?? trip.Persons;
                    trip = TripDto;
                }

                // From here on, every property getter and setter works on this object.
                TripDto = trip;
            }

			// Loaded before the cells are rebuilt. The checkbox handlers, ValidateData,
			// CalculateVehicleSize and SubmitAction all read this list.
			_movePersons = await DataService.GetMovePersons(cpk.MoveId);
            // Assigning TripTypes also attaches the action that reloads the dynamic fields
            // whenever the user picks another type.
            TripTypes = new SelectableListModel<DictionaryItemModel>(CreateDictionaryItemList(_allTripTypes.Select(d => new DictionaryItemModel(d.TripTypeId, d.TripTypeName)).ToList()));
			// Selects the trip's own type, then writes the picker's resulting selection back, so
			// TripDto.TripTypeId always names the type the picker shows.
			TripTypes.SelectedId = TripDto.TripTypeId;
			TripDto.TripTypeId = TripTypes.Selected.Id;
			// Needs both TripDto and the TripTypes selection, so it must stay after the two lines
			// above.
			await RefreshDynamicFields();
			// The picker ids are the TripModeOfTravelType values cast to int, so SelectedId and
			// the action convert between them with plain casts.
			ModeOfTravel = new SelectableListModel<DictionaryItemModel>(CreateDictionaryItemList(modeOfTravel.Select(d => new DictionaryItemModel(d)).ToList()));
			ModeOfTravel.SelectedId = (int)TripDto.ModeOfTravel;
			// A mode change writes the new enum into TripDto and raises every property derived
			// from it. Items2D is raised so that the airport cells and the car cells appear or
			// disappear.
			ModeOfTravel.SetAction(c =>
			{
				TripDto.ModeOfTravel = (TripModeOfTravelType)c.Id;
				RaisePropertyChanged(() => ModelTravelNotCarRental);
				RaisePropertyChanged(() => CarInfo);
				RaisePropertyChanged(() => TravelModeIsAir);
				RaisePropertyChanged(() => Items2D);
				RaisePropertyChanged(() => VehicleSize);
			});
			// Both time pickers use the same labels but get separate lists, so a selection in one
			// does not move the other. Reading .Value throws if the trip has no preferred time.
			PreferredDepartureTravelTime = new SelectableListModel<DictionaryItemModel>(preferredTimeLabels.Select(d => new DictionaryItemModel(d)).ToList());
			PreferredDepartureTravelTime.SelectedId = (int)TripDto.PreferredDepartureTime.Value - 1; //The lookup ids start at 0, the preferred time enum starts at 1. +/-1 to adjust
			// Example: picking lookup id 0 stores enum value 1, and an enum value of 2 preselects
			// lookup id 1.
			PreferredDepartureTravelTime.SetAction(c => TripDto.PreferredDepartureTime = (PreferredTimeForTravel)(c.Id + 1));
			PreferredReturnTravelTime = new SelectableListModel<DictionaryItemModel>(preferredTimeLabels.Select(d => new DictionaryItemModel(d)).ToList());
			PreferredReturnTravelTime.SelectedId = (int)TripDto.PreferredReturnTime.Value - 1; //The lookup ids start at 0, the preferred time enum starts at 1. +/-1 to adjust
			PreferredReturnTravelTime.SetAction(c => TripDto.PreferredReturnTime = (PreferredTimeForTravel)(c.Id + 1));
			// Loaded after the pickers, but before the raises below that make VehicleSize read it.
			_vehicleSizes = await DataService.GetMatrixOfVehicleSize(cpk.MoveId);
			// Adds date validation only when the selected trip type requires the date. The type is
			// looked up in _allTripTypes by the picker's selection.
			if (_allTripTypes.First(s => s.TripTypeId == TripTypes.Selected.Id).DepartureDateRequired)
			{
				base.AddValidationFor(() => DepartureDate);
			}

			if (_allTripTypes.First(s => s.TripTypeId == TripTypes.Selected.Id).ReturnDateRequired)
			{
				base.AddValidationFor(() => ReturnDate);
			}


			// Raised only now, because CreateItemsList reads every picker and the cells would
			// otherwise show values from before the load.
			base.RaisePropertyChanged(() => Items2D);
			base.RaisePropertyChanged(() => Items);

			// Fills the flag only when it is null. The getter compares it with 1, so a null reads
			// as false and is stored as 0, while an existing 0 or 1 is kept.
			TripDto.CarRentalRequiredAtDest = TripDto.CarRentalRequiredAtDest ?? (CarRequiredAtDest ? 1 : 0);
			base.RaisePropertyChanged(() => CarRequiredAtDest);

            base.RaisePropertyChanged(() => VehicleSize);
			base.RaisePropertyChanged(() => ReturnDateLabel);
			base.RaisePropertyChanged(() => DepartureDateLabel);
			base.RaisePropertyChanged(() => StatusLabel);
			base.RaisePropertyChanged(() => Status);
			base.RaisePropertyChanged(() => Title);
			base.RaisePropertyChanged(() => PreferredDepartureTimeLabel);
			base.RaisePropertyChanged(() => PreferredReturnTimeLabel);
			base.RaisePropertyChanged(() => CurrentStatusLabel);
			base.RaisePropertyChanged(() => StatusTitle);
			// The views bound to the loaded trip's own fields read them again too.
			await RaiseAllPropertiesChanged();
		}

		/// <summary>
		/// The items of a drop-down, in the order the server gave them.
		/// </summary>
		private static List<DictionaryItemModel> CreateDictionaryItemList(List<DictionaryItemModel> items)
		{
			// Returns a new list, so later changes to the list passed in do not change the
			// picker's items.
			return new List<DictionaryItemModel>(items);
		}

		/// <summary>
		/// Fetches the field definitions for the move and the selected trip type, then rebuilds the
		/// wrapper list. For each definition it makes sure TripDto.DynamicFields has an entry for
		/// that FieldId and wraps the value with a change handler. It runs both from DoRefreshData
		/// and from the TripTypes selection action. If TripDto is null, the fetch still runs but
		/// nothing is built.
		/// </summary>
		private async Task RefreshDynamicFields()
		{
			var fields = await DataService.GetDynamicFields(cpk.MoveId, TripTypes.Selected.Id);
			if (TripDto != null)
			{
				// The existing collection is cleared rather than replaced, so bound views stay
				// attached to the same object.
				if (DynamicFieldsWrapper == null)
				{
					DynamicFieldsWrapper = new ObservableCollection<TripsDynamicFieldDetailsWrapper>();
				}
				else
				{
					DynamicFieldsWrapper.Clear();
				}

				if (TripDto.DynamicFields == null)
				{
					TripDto.DynamicFields = new List<DynamicFieldValue>();
				}

				foreach (var fieldInfo in fields)
				{
					// Every field that has form info gets its instructions placed after it,
					// whatever the server sent.
					if (fieldInfo.FormInfo != null)
						fieldInfo.FormInfo.InstructionsPosition = PreferredPosition.After;

					// Divider fields get no value entry and no wrapper, so they are never saved or
					// counted.
					if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.Divider) continue;

					// Matches on FieldId only. An existing value keeps its text, and a new
					// placeholder starts with a null FieldValue.
					DynamicFieldValue fieldValue = TripDto.DynamicFields.FirstOrDefault(s => s.FieldId == fieldInfo.FieldId);
					if (fieldValue == null)
					{
						fieldValue = new DynamicFieldValue
						{
							FieldId = fieldInfo.FieldId
						};

						TripDto.DynamicFields.Add(fieldValue);
					}

					// The wrapper gets val, which may be the default filled in below, while the
					// placeholder in TripDto keeps its null text. ValidateData later replaces the
					// whole list with the wrapper values.
					string val = fieldValue.FieldValue;
					// Empty values get a per-type default: "false" for a person checkbox, January 1
					// of the current year for Date, "0" for Dropdown, and a single space otherwise.
					// The default goes into a second DynamicFieldValue for the same FieldId. The
					// placeholder added above is kept.
					if (string.IsNullOrEmpty(val))
					{
						if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanTripPersonSelect)
						{
							val = "false";
						}
						else if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.Date)
						{
							var year = DateTime.Now.Year;
							val = new DateTime(year, 1, 1).ToShortDateString();
						}
						else if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.Dropdown)
						{
							val = "0";
						}
						else
						{

							val = " ";
						}

						DynamicFieldValue value = new DynamicFieldValue
						{
							FieldValue = val,
							FieldId = fieldInfo.FieldId
						};

						TripDto.DynamicFields.Add(value);
					}

					// The wrapper holds its own copy of the value. Edits made in a cell stay there
					// until ValidateData copies them back into TripDto.
					var dynamicFieldValue = new DynamicFieldValueWrapper()
					{
						FieldValue = val,
						FieldId = fieldInfo.FieldId,
					};

					// Runs on any property change of the wrapper. It refreshes the vehicle size
					// and the cells, clears this field's validation error, and handles the
					// dependants checkbox described inside.
					dynamicFieldValue.PropertyChanged += ((sender, args) =>
					{
						this.RaisePropertyChanged(() => VehicleSize);
						this.RaisePropertyChanged(() => Items2D);
						if (dynamicFieldValue != null)
						{
							RemoveValidationError(dynamicFieldValue.FieldValue, fieldInfo.FieldName);
							// Only a value that parses as true counts. "True" and "true" both
							// pass, while "1" or "yes" do not.
							if (bool.TryParse(dynamicFieldValue.FieldValue, out var isChecked) && isChecked)
							{
								// A person field whose AdditionalInfo parses to 1 (Dependents)
								// selects all dependants when it is checked. int.Parse throws if
								// AdditionalInfo is not a number.
								if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanTripPersonSelect &&
								!String.IsNullOrEmpty(fieldInfo.TypeInfo.AdditionalInfo) &&
								int.Parse(fieldInfo.TypeInfo.AdditionalInfo) == 1)
								{
									DataService.SetSelectedDependants(_movePersons
										.Where(s => s.Type == PersonDataType.Dependents).Select(s => s.PersonId).ToList());
								}
							}
						}
					});

					// This view model is the parent. ValidateData is handed over as
					// beforeNavigate, so the wrapper can copy the screen state into TripDto before
					// it navigates.
					DynamicFieldsWrapper.Add(new TripsDynamicFieldDetailsWrapper(fieldInfo, dynamicFieldValue, this, readOnly: false, beforeNavigate: ValidateData));
				}
			}
		}

		/// <summary>
		/// Despite its name, this builds the request from the screen state. It copies the trip
		/// type, replaces DynamicFields with the wrapper values, and sets Persons from the checked
		/// person fields. It must run before any validation that reads TripDto.
		/// </summary>
		private void ValidateData()
		{
			// Creates a blank trip if none exists yet, so the copies below always have a target.
			if (TripDto == null)
			{
				TripDto = new TripModel();
			}

			// The picker's selection becomes the trip type. A type change made in the picker
			// reaches TripDto only here.
			TripDto.TripTypeId = TripTypes.Selected.Id;

			List<TripPersonModel> persons = new List<TripPersonModel>();
			// The dependants selection is read once from the service and used for every dependants
			// checkbox below.
			var selectedDependants = DataService.GetSelectedDependants();

			// Replaces the list rather than updating it, which drops the null placeholders and
			// duplicate default entries RefreshDynamicFields added. The result holds exactly one
			// entry per wrapper, in wrapper order.
			TripDto.DynamicFields = new List<DynamicFieldValue>();
			foreach (var dynamicField in DynamicFieldsWrapper)
			{
                TripDto.DynamicFields.Add(
                    new DynamicFieldValue
                    {
                        FieldId = dynamicField.DynamicFieldValue.FieldId,
                        FieldValueId = dynamicField.DynamicFieldValue.FieldValueId,
                        FieldValue = dynamicField.DynamicFieldValue.FieldValue
                    });


                var fieldType = dynamicField.DynamicFieldInfo.TypeInfo;
				if (fieldType.FieldType == DynamicFieldType.BooleanTripPersonSelect)
				{
					// The comparison ignores case, and a null value yields null, so only a value
					// that reads "true" counts as checked.
					if (dynamicField.DynamicFieldValue.FieldValue?.ToLower() == "true")
					{
						// AdditionalInfo of a person field holds the PersonDataType number that
						// the checkbox stands for. Convert.ToInt32 turns null into 0 and throws on
						// non-numeric text.
						var personDataType = (PersonDataType) Convert.ToInt32(fieldType.AdditionalInfo);
						switch (personDataType)
						{
							// Checking the dependants field adds only the persons currently marked
							// as selected dependants, not every dependant.
							case PersonDataType.Dependents:
							{
								if (!String.IsNullOrEmpty(dynamicField.DynamicFieldValue.FieldValue) &&
								    dynamicField.DynamicFieldValue.FieldValue.ToLower() == "true")
								{
									// Example: if the service reports persons A and B as selected
									// and both belong to the move, two TripPersonModel entries
									// with their ids and types are added.
									persons.AddRange(_movePersons.Where(s => selectedDependants.Contains(s.PersonId))
										.Select(s => new TripPersonModel
										{
											PersonId = s.PersonId,
											Type = s.Type
										}));
								}

								break;
							}
							// Member and every other type add all move persons of that type.
							case PersonDataType.Member:
							{
								// Example: a checked Member field adds every move person whose
								// type is Member, each as a new TripPersonModel.
								persons.AddRange(_movePersons.Where(s => s.Type == personDataType)
									.Select(s => new TripPersonModel
									{
										PersonId = s.PersonId,
										Type = s.Type
									}));
								break;
							}
							default:
							{
								persons.AddRange(_movePersons.Where(s => s.Type == personDataType)
									.Select(s => new TripPersonModel
									{
										PersonId = s.PersonId,
										Type = s.Type
									}));
								break;
							}
						}
					}
				}
			}
			// Persons is replaced as a whole. It ends up empty when no person checkbox is checked,
			// and both SaveCommand and SubmitCommand reject an empty list.
			TripDto.Persons = persons;
		}

		#region Ui actions

		#region Properties

		/// <summary>
		/// Each service is resolved from the MvvmCross IoC container on first read and then cached
		/// in its field.
		/// </summary>
		public ITripService DataService => _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<ITripService>());

		public IDictionaryService DictionaryService => _dictionaryService ?? (_dictionaryService = Mvx.IoCProvider.Resolve<IDictionaryService>());

		public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());

        #region DynamicProperties
        /// <summary>
        /// The setter raises the change. RefreshDynamicFields and CreateItems2D assign it only
        /// while it is null and otherwise work on the same instance.
        /// </summary>
        public ObservableCollection<TripsDynamicFieldDetailsWrapper> DynamicFieldsWrapper
        {
            get => _dynamicFieldsWrapper;
            set
            {
                _dynamicFieldsWrapper = value;
                base.RaisePropertyChanged(() => DynamicFieldsWrapper);
            }
        }
        #endregion




        #region Constants


        /// <summary>
        /// A new list is built on every read: an empty first entry, then three localized labels.
        /// </summary>
        public List<string> ModeOfTravelsTitles => new List<string>(){string.Empty, TextSource.GetText("TRIP_TRIPMODEOFTRAVELAIR"), TextSource.GetText("TRIP_TRIPMODEOFTRAVELTRAIN"), TextSource.GetText("TRIP_TRIPMODEOFTRAVELCARRENTAL")};
        public List<string> PreferredTimeOfTravelTitles => new List<string>(){string.Empty, TextSource.GetText("TRIPS_PREFERRED_TIMES_MORNING"),TextSource.GetText("TRIPS_PREFERRED_TIMES_AFTERNOON"),TextSource.GetText("TRIPS_PREFERRED_TIMES_EVENING")};
		/// <summary>
		/// True while the picker is not yet built, and otherwise true for any selection other than
		/// CarRental.
		/// </summary>
		public bool ModelTravelNotCarRental => ModeOfTravel == null || ModeOfTravel.Selected.Id != (int)TripModeOfTravelType.CarRental;
	    /// <summary>
	    /// The expression reduces to "the mode is CarRental, or a car is required at the
	    /// destination". For example, Air with the checkbox set gives true, and Train without it
	    /// gives false.
	    /// </summary>
	    public bool CarInfo => !ModelTravelNotCarRental || (ModelTravelNotCarRental && CarRequiredAtDest);


        /// <summary>
        /// Stored in the trip as the integer 1 or 0. The getter creates an empty TripModel when
        /// there is none, so even a read can assign TripDto; the setter expects TripDto to exist.
        /// </summary>
        public bool CarRequiredAtDest
		{
			get
			{
				if (TripDto == null)
					TripDto = new TripModel();
				return TripDto.CarRentalRequiredAtDest == 1;
			}
			set
			{
				TripDto.CarRentalRequiredAtDest = value ? 1 : 0;
				base.RaisePropertyChanged(() => CarRequiredAtDest);
				base.RaisePropertyChanged(() => VehicleSize);
				base.RaisePropertyChanged(() => CarInfo);
				base.RaisePropertyChanged(() => Items2D);
			}
		}


		/// <summary>
		/// Create mode shows the create title; every other mode shows the edit title.
		/// </summary>
		public string Title
		{
			get
			{

				return OpenMode != TripOpenMode.Create ? TextSource.GetText("TRIP_EDITTITLE") : TextSource.GetText("TRIP_CREATETITLE");
			}
		}

		/// <summary>
		/// Assigned only by DoRefreshData, by ValidateData, and by the Status and CarRequiredAtDest
		/// getters when TripDto is null.
		/// </summary>
		public TripModel TripDto { get; private set; }
		public TripOpenMode OpenMode { get; set; }
		public bool IsEditMode => OpenMode == TripOpenMode.Edit;

        /// <summary>
        /// The setter attaches an async action to each new list that reloads the dynamic fields for
        /// the chosen type. It does not rerun the required-date checks made in DoRefreshData.
        /// </summary>
        public SelectableListModel<DictionaryItemModel> TripTypes
        {
            get { return _tripTypes; }
            set
            {
                _tripTypes = value;
                RaisePropertyChanged(() => TripTypes);
                TripTypes.SetAction(async _ =>
                {
                    await RefreshDynamicFields();
                });
            }
        }

		/// <summary>
		/// Like CarRequiredAtDest, the getter creates an empty trip when none exists. IsDraftTrip
		/// and StatusLabel read through it, so they share that behavior.
		/// </summary>
		public TripStatus Status
		{
			get
			{
				if (TripDto == null)
					TripDto = new TripModel();
				return TripDto.TripStatus;
			}
			set
			{
				TripDto.TripStatus = value;
				base.RaisePropertyChanged(() => Status);
				base.RaisePropertyChanged(() => TripDto);
			}
		}

        /// <summary>
        /// Unlike Status, this property does not create a trip, so it needs TripDto to be set
        /// before it is read.
        /// </summary>
        public CurrentStatus CurrentStatus
		{
			get => TripDto.currentStatus;
			set
			{
				TripDto.currentStatus = value;
				base.RaisePropertyChanged(() => CurrentStatus);
			}
		}
		/// <summary>
		/// Both labels are produced by extension methods that take the localized text source.
		/// </summary>
		public string StatusLabel => Status.TripStatusString(TextSource);
		public string CurrentStatusLabel => CurrentStatus.CurrentStatusString(TextSource);


		/// <summary>
		/// The text and date properties all follow one pattern: write into TripDto, raise the
		/// change, then clear the validation error stored under the same name as the matching rule
		/// key and Item key.
		/// </summary>
		public string DepartureCity
		{
			get => TripDto.DepartureCity;
			set
			{
				TripDto.DepartureCity = value;
				base.RaisePropertyChanged(() => DepartureCity);
				RemoveValidationError(value, "DepartureCity");
			}
		}


		public string DestinationCity
		{
			get => TripDto.DestinationCity;
			set
			{
				TripDto.DestinationCity = value;
				base.RaisePropertyChanged(() => DestinationCity);
				RemoveValidationError(value, "DestinationCity");
			}
		}



		/// <summary>
		/// Date cells hand a DateTime? to this setter, and C# converts a DateTime to DateTimeOffset
		/// using the local offset unless its Kind is Utc.
		/// </summary>
		public DateTimeOffset? DepartureDate
		{
			get => TripDto.DepartureDate;
			set
			{
				TripDto.DepartureDate = value;
				base.RaisePropertyChanged(() => DepartureDate);
				RemoveValidationError(value, "DepartureDate");
			}
		}


		public DateTimeOffset? ReturnDate
		{
			get => TripDto.ReturnDate;
			set
			{
				TripDto.ReturnDate = value;
				base.RaisePropertyChanged(() => ReturnDate);
				RemoveValidationError(value, "ReturnDate");
			}
		}


		public SelectableListModel<DictionaryItemModel> ModeOfTravel
		{
			get
			{
				return _modeOfTravel;
			}
			set
			{
				_modeOfTravel = value;
				base.RaisePropertyChanged(() => ModeOfTravel);
			}
		}


		public SelectableListModel<DictionaryItemModel> PreferredDepartureTravelTime
		{
			get
			{
				return _preferredDepartureTravelTime;
			}
			set
			{
				_preferredDepartureTravelTime = value;
				base.RaisePropertyChanged(() => PreferredDepartureTravelTime);
			}
		}


		public SelectableListModel<DictionaryItemModel> PreferredReturnTravelTime
		{
			get
			{
				return _preferredReturnTravelTime;
			}
			set
			{
				_preferredReturnTravelTime = value;
				base.RaisePropertyChanged(() => PreferredReturnTravelTime);
			}
		}

		/// <summary>
		/// True while the picker is not yet built, so the airport cells are included before the
		/// load finishes.
		/// </summary>
		public bool TravelModeIsAir => ModeOfTravel == null || ModeOfTravel.Selected.Id == (int) TripModeOfTravelType.Air;

		/// <summary>
		/// Reads Status, so it can create an empty trip, which counts as a draft only if TripStatus
		/// defaults to Draft.
		/// </summary>
		public bool IsDraftTrip => Status == TripStatus.Draft;


		public string DesiredAirport
		{
			get => TripDto.DesiredAirport;
			set
			{
				TripDto.DesiredAirport = value;
				base.RaisePropertyChanged(() => DesiredAirport);
				RemoveValidationError(value, "DesiredAirport");
			}
		}


		public string DesiredAirportDestination
		{
			get => TripDto.DesiredAirportDestination;
			set
			{
				TripDto.DesiredAirportDestination = value;
				base.RaisePropertyChanged(() => DesiredAirportDestination);
				RemoveValidationError(value, "DesiredAirportDestination");
			}
		}


		/// <summary>
		/// The getter gives the enum name, or an empty string when the nullable enum has no value.
		/// </summary>
		public string PreferredDepartureTime
		{
			get => TripDto.PreferredDepartureTime.ToString();
			set
			{
				// Only the exact strings "Morning" and "Afternoon" select those values. Every
				// other string, including null, stores Evening.
				switch (value)
				{
					case "Morning":
						TripDto.PreferredDepartureTime = PreferredTimeForTravel.Morning;
						break;
					case "Afternoon":
						TripDto.PreferredDepartureTime = PreferredTimeForTravel.Afternoon;
						break;
                    case "Evening":
					default:
						TripDto.PreferredDepartureTime = PreferredTimeForTravel.Evening;
						break;
				}
                RaisePropertyChanged(() => PreferredDepartureTime);
                RaisePropertyChanged(() => PreferredDepartureTimeOffset);
			}
		}


		public string PreferredReturnTime
		{
			get => TripDto.PreferredReturnTime.ToString();
			set
			{
                switch (value)
				{
					case "Morning":
						TripDto.PreferredReturnTime = PreferredTimeForTravel.Morning;
						break;
                    case "Afternoon":
						TripDto.PreferredReturnTime = PreferredTimeForTravel.Afternoon;
						break;
					case "Evening":
					default:
						TripDto.PreferredReturnTime = PreferredTimeForTravel.Evening;
						break;
				}
                RaisePropertyChanged(() => PreferredReturnTime);
                RaisePropertyChanged(() => PreferredReturnTimeOffset);
			}
		}

		public DateTime? PreferredDepartureTimeOffset
		{
			get => PreferredDepartureTime != null
				? new DateTime(2000, 1, 1, 1, 40, 0)
				: (DateTime?) null;
			set
			{
				int? pref = value != null
					? value.Value.Hour * 60 + value.Value.Minute
					: (int?) null;
				PreferredDepartureTime = pref.ToString();
				base.RaisePropertyChanged(() => PreferredDepartureTimeOffset);
			}
		}

		public DateTime? PreferredReturnTimeOffset
		{
			get => PreferredReturnTime != null
				? new DateTime(2000, 1, 1, 1, 40, 0)
				: (DateTime?) null;
			set
			{
				int? pref = value != null
					? value.Value.Hour * 60 + value.Value.Minute
					: (int?) null;
				PreferredReturnTime = pref.ToString();
				base.RaisePropertyChanged(() => PreferredReturnTimeOffset);
			}
		}

		public string PreferredDepartureTimeLabel
		{
			get { return TextSource.GetText("MOBILE_PREFDEPTIME"); }
		}

		public string PreferredReturnTimeLabel
		{
			get { return TextSource.GetText("MOBILE_PREFRETURNTIME"); }
		}

		public string ReturnDateLabel
		{
			get { return TextSource.GetText("MOBILE_TRIPRETURNDATE"); }
		}

		public string DepartureDateLabel
		{
			get { return TextSource.GetText("MOBILE_TRIPDEPARTDATE"); }
		}

		public string StatusTitle
		{
			get { return TextSource.GetText("TRIP_COLUMNSTATUS"); }
		}

		/// <summary>
		/// Recomputed on every read, so each raise of VehicleSize makes the view fetch a new
		/// result.
		/// </summary>
		public string VehicleSize => CalculateVehicleSize();

		public string SpecialInstructions
		{
			get => TripDto.SpecialInstructions;
			set
			{
				TripDto.SpecialInstructions = value;
				base.RaisePropertyChanged(() => SpecialInstructions);
				RemoveValidationError(value, "SpecialInstructions");
			}
		}

		/// <summary>
		/// Counts travelers from the checked person fields. Member and Spouse fields add one each.
		/// Any other type adds the number of selected dependants. Example: member plus a dependants
		/// field with two selected dependants gives 3, and the first size whose
		/// MinTravelers..MaxTravelers range contains 3 is returned. If no range matches, the result
		/// is null. It is an empty string when no car is needed.
		/// </summary>
		private string CalculateVehicleSize()
		{
			// CarInfo decides whether a size applies at all; with no car needed, the result is an
			// empty string rather than null.
			if (CarInfo)
			{
				int numberOfPersons = 0;

				foreach (var f in DynamicFieldsWrapper)
				{
					if (f.DynamicFieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanTripPersonSelect &&
						!string.IsNullOrEmpty(f.DynamicFieldValue.FieldValue) &&
						f.DynamicFieldValue.FieldValue.ToLower() == "true")
					{
						// Convert.ToInt32 turns a null AdditionalInfo into 0 and throws on text
						// that is not a number.
						var personType = (PersonDataType) Convert.ToInt32(f.DynamicFieldInfo.TypeInfo.AdditionalInfo);
						if (personType == PersonDataType.Member || personType == PersonDataType.Spouse)
							numberOfPersons++;
						else
							numberOfPersons += DataService.GetSelectedDependants().Count;
					}
				}

				// Ranges include both ends. With rows 1..2 and 3..5, a count of 2 picks the first
				// row and a count of 3 picks the second.
				return _vehicleSizes
					.FirstOrDefault(s => s.MinTravelers <= numberOfPersons && numberOfPersons <= s.MaxTravelers)?.Value;
			}

			return string.Empty;
		}

		#endregion

		#endregion

		#region Commands

		#region ViewModelCloseCommands

		/// <summary>
		/// Both handlers are removed here, so neither runs after the view is destroyed.
		/// </summary>
		public override void ViewDestroy()
		{
			base.ViewDestroy();
			if (_carRentalChangedToken != null)
				Messenger.Unsubscribe<TripsEditCarRentalMessage>(_carRentalChangedToken);
			if (_specialInstructionToken != null)
				Messenger.Unsubscribe<SpecialInstructionMessage>(_specialInstructionToken);
		}
		/// <summary>
		/// Writes straight into the trip without raising a change or clearing the validation error,
		/// unlike the setter OnSpecialInstructionMessage goes through.
		/// </summary>
		private void OnMessage(TripsEditCarRentalMessage message)
		{
			TripDto.SpecialInstructions = message.SpecialInstruction;
		}

		/// <summary>
		/// The property setter already raises SpecialInstructions and clears its error. Items2D is
		/// raised so the instructions cell shows the new text.
		/// </summary>
		private void OnSpecialInstructionMessage(SpecialInstructionMessage message)
		{
			SpecialInstructions = message.SpecialInstruction;
			RaisePropertyChanged(() => SpecialInstructions);
			RaisePropertyChanged(() => Items2D);
		}

		#endregion

		/// <summary>
		/// A new command object is made on every read. When policy text is present, it is formatted
		/// into the localized template; otherwise the generic info text is shown.
		/// </summary>
		public IMvxCommand ShowInfoCommand =>
			new MvxCommand(() =>
			{
                if (!string.IsNullOrEmpty(_tripDetailScreenTextModel.DisplayText))
                {
                    var textToFormat = base.TextSource.GetText("TRIP_EDIT_INFO_DIALOG_POLICY_V2");
                    base.ShowAlertDialog("", string.Format(textToFormat, _tripDetailScreenTextModel.DisplayText),
                    "OK");

                }
                else
                {
                    base.ShowAlertDialog("", base.TextSource.GetText("TRIP_EDIT_INFO_DIALOG"), "OK");
                }
			});

		/// <summary>
		/// Made once and cached. It chooses the same text as ShowInfoCommand, but shows it through
		/// DialogService instead of the base alert.
		/// </summary>
		public IMvxAsyncCommand ShowInfoDroidCommand =>
			_showInfoDroidCommand ?? (_showInfoDroidCommand = new MvxAsyncCommand(async () =>
			{
				if (!string.IsNullOrEmpty(_tripDetailScreenTextModel.DisplayText))
				{
					var textToFormat = base.TextSource.GetText("TRIP_EDIT_INFO_DIALOG_POLICY_V2");
					DialogService.ShowInformationDialog(string.Format(textToFormat,
						_tripDetailScreenTextModel.DisplayText), "OK");
				}
				else
				{
					DialogService.ShowInformationDialog(base.TextSource.GetText("TRIP_EDIT_INFO_DIALOG"), "OK");
				}


			}));

		/// <summary>
		/// The first picker callback stores the picked date, and the second clears it to null. Both
		/// go through the property setter, so the date's validation error is cleared as well.
		/// </summary>
		public IMvxCommand _setDepartureDateCommand;
		public IMvxCommand SetDepartureDateCommand => _setDepartureDateCommand ?? (_setDepartureDateCommand = new MvxCommand(() =>
		{
			DialogService.ShowDatePicker(DepartureDate, null, null, (date) =>
			{
				DepartureDate = date;
			}, () =>
			{
				DepartureDate = null;
			});
		}));

		public IMvxCommand _setReturnDateCommand;
		public IMvxCommand SetReturnDateCommand => _setReturnDateCommand ?? (_setReturnDateCommand = new MvxCommand(() =>
		{
			DialogService.ShowDatePicker(ReturnDate, null, null, (date) =>
			{
				ReturnDate = date;
			}, () =>
			{
				ReturnDate = null;
			});
		}));

		public IMvxCommand _setPreferredDepartureTimeCommand;
		/// <summary>
		/// The picked time is turned into minutes since midnight and passed on as a string; 9:15,
		/// for example, becomes "555".
		/// </summary>
		public IMvxCommand SetPreferredDepartureTimeCommand => _setPreferredDepartureTimeCommand ?? (_setPreferredDepartureTimeCommand = new MvxCommand(() =>
		{
			DialogService.ShowTimePicker(PreferredDepartureTimeOffset, (date) =>
			{
				PreferredDepartureTime = (date.Hour * 60 + date.Minute).ToString();
			}, () =>
			{
				PreferredDepartureTime = null;
			});
		}));

		public IMvxCommand _setPreferredReturnTimeCommand;
		public IMvxCommand SetPreferredReturnTimeCommand => _setPreferredReturnTimeCommand ?? (_setPreferredReturnTimeCommand = new MvxCommand(() =>
		{
			DialogService.ShowTimePicker(PreferredReturnTimeOffset, (date) =>
			{
				PreferredReturnTime = (date.Hour * 60 + date.Minute).ToString();
			}, () =>
			{
				PreferredReturnTime = null;
			});
		}));

		/// <summary>
		/// Validates only the traveler rule and the required checkbox dynamic fields, not the rules
		/// from AddValidationRules. Each temporary rule is removed right after use, so repeated
		/// taps do not stack duplicate rules.
		/// </summary>
		public IMvxAsyncCommand SaveCommand =>
			_saveCommand ?? (_saveCommand =
				new MvxAsyncCommand(async () =>
				{
					// Must run first, because both the traveler rule and the checkbox rules read
					// TripDto.Persons and TripDto.DynamicFields.
					ValidateData();

					// The rule is registered under its own key and validated alone, so no rule
					// from AddValidationRules runs here.
					var rule = Validator.AddRule("AtLeastOneTraveler", () => RuleResult.Assert(TripDto.Persons != null && TripDto.Persons.Count > 0, TextSource.GetText("TRIP_SELECTLEASTONETRAVELLER")));
					var results = Validator.Validate("AtLeastOneTraveler");
					Validator.RemoveRule(rule);

					// The checkbox rules below run only when at least one traveler is chosen.
					var valid = results.IsValid;
					if (valid)
					{
						// Only BooleanRequired fields are checked, one at a time, and the loop
						// stops at the first one that fails.
						foreach (var dynamicField in DynamicFieldsWrapper)
						{
							if (dynamicField.DynamicFieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanRequired)
							{
								var fieldInfo = dynamicField.DynamicFieldInfo;
								var rulekey = fieldInfo.FieldName;

								IValidationRule r = Validator.AddRule(rulekey, () =>
								{
									// Reads the list ValidateData just rebuilt, so it sees the
									// values edited in the cells.
									var fieldValue = TripDto.DynamicFields.FirstOrDefault(s => s.FieldId == fieldInfo.FieldId);
									bool isValid;
									if (fieldValue == null)
									{
										isValid = false;
									}
									else
									{
										if (fieldInfo.TypeInfo.FieldType != DynamicFieldType.BooleanRequired)
										{
											isValid = !string.IsNullOrEmpty(fieldValue.FieldValue);
										}
										else
										{
											// Any value other than "true" or "false", ignoring
											// case, counts as unchecked.
											isValid = !string.IsNullOrEmpty(fieldValue.FieldValue) &&
												   bool.TryParse(fieldValue.FieldValue, out var isChecked) && isChecked;
										}
									}

									// The first validation message configured for the field wins.
									// Without one, a field titled "Consent" would get "Consent is
									// required".
									string message = null;
									if (fieldInfo.ValidationsInfo != null && fieldInfo.ValidationsInfo.Count > 0)
									{
										message = fieldInfo.ValidationsInfo.FirstOrDefault()?.Value;
									}

									if (string.IsNullOrEmpty(message))
									{
										message = fieldInfo.Title + " is required";
									}

									return RuleResult.Assert(isValid, message);
								});

								ValidationResult result = Validator.Validate(rulekey);
								Validator.RemoveRule(r);

								if (!result.IsValid)
								{
									valid = false;
									break;
								}
							}
						}
						if (!valid)
							return;
                        // A trip type flagged CreateInitialRequest asks for confirmation first,
                        // and choosing No does nothing. Any other type is handed to the service
                        // and submitted at once.
                        if (_allTripTypes.First(t => t.TripTypeId == TripTypes.Selected.Id).CreateInitialRequest)
                        {
                            DialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), TextSource.GetText("TRIP_CANNOTCHANGEDLG"), "Yes", "No", async () =>
                            {
                                // The current trip is passed to the service before submission, on
                                // both branches.
                                DataService.UpdateCurrentTrip(TripDto);
                                await LaunchServAction(SubmitAction, false);
                            },
                            () => { });
                        }
                        else
                        {
                            DataService.UpdateCurrentTrip(TripDto);
                            await LaunchServAction(SubmitAction, false);

                        }
					}
				}));


		private async Task SubmitAction()
		{
			// Every move person who is on the trip needs a date of birth, a gender and a TIN. The
			// first one missing any of them stops the submit with a validation ServiceError.
			foreach (var personData in _movePersons)
			{
				if (TripDto.Persons.FirstOrDefault(s => s.PersonId == personData.PersonId) != null)
				{
					if (personData.DateOfBirth == null ||
						String.IsNullOrWhiteSpace(personData.Gender) ||
						String.IsNullOrWhiteSpace(personData.TIN))
					{
						var message = TextSource.GetText("_MOBILE_TRIPVALIDATIONMOVEPROFILEMESSAGE");
						ServiceError = new KeyValuePair<string, string>("Validation error", message);
						return;
					}
				}
			}

            // Stays null when no call returns a trip. In that case success still closes the
            // screen, but no message is published.
            TripModel resultTrip = null;
            // A refused call throws out of this action, so the check below must read this call's
            // outcome, not a refusal an earlier save left in the flag.
            ServiceSucceeded = true;
            // A trip with no id is created. A booked trip is changed by submitting a child trip.
            // Any other trip is updated and submitted.
            if (String.IsNullOrEmpty(TripDto.TripId) )
            {
                resultTrip = await DataService.CreateNewTrip(cpk.MoveId, TripDto);


            }

            else if (TripDto.TripStatus == TripStatus.Booked)
            {
                resultTrip = await DataService.SubmitChildTrip(cpk.MoveId, TripDto);
            }
            else
            {
                resultTrip = await DataService.UpdateAndSubmitTrip(cpk.MoveId, TripDto);

            }

            // After a success, the new trip id goes out to subscribers and the screen closes.
            if (ServiceSucceeded)
            {
                if (resultTrip != null)
                {
                    Messenger.Publish(new TripSubmittedMessage(this) { NewTripId = resultTrip.TripId });
                }
                await Navigator.Close(this);

            }
            else
            {
                // Reloads after a refusal. The edits on screen survive because DoRefreshData keeps
                // a TripDto whose TripId matches the current trip.
                await DoRefreshData();
            }

		}

		/// <summary>
		/// A stricter path than SaveCommand. It runs every rule from AddValidationRules, reports a
		/// missing traveler as a ServiceError, checks each required checkbox, and always asks for
		/// confirmation before submitting.
		/// </summary>
		public IMvxCommand SubmitCommand =>
			_submitCommand ?? (_submitCommand =
				new MvxCommand(() =>
				{
					// Copies the screen state into TripDto before Validate reads it.
					ValidateData();
					if (!Validate())
						return;

					// ServiceError is used here instead of a field error, because no single cell
					// holds the traveler choice.
					if (TripDto.Persons == null || TripDto.Persons.Count == 0)
					{
						ServiceError = new KeyValuePair<string, string>(TextSource.GetText("_MOBILE_ADVANCES_ERROR"), TextSource.GetText("TRIP_SELECTLEASTONETRAVELLER"));
						return;
					}

					// Each BooleanRequired field gets a temporary rule under its FieldName, which
					// is removed again right after it is validated.
					foreach (var dynamicField in DynamicFieldsWrapper)
					{
						if (dynamicField.DynamicFieldInfo.TypeInfo.FieldType != DynamicFieldType.BooleanRequired)
							continue;

						IValidationRule rule = Validator.AddRule(dynamicField.DynamicFieldInfo.FieldName, () =>
						{
							var fieldValue = TripDto.DynamicFields.FirstOrDefault(s => s.FieldId == dynamicField.DynamicFieldInfo.FieldId);
							// A missing field value throws here rather than failing validation,
							// unlike the save path. Text that is not a boolean counts as
							// unchecked.
							bool isInvalid = string.IsNullOrEmpty(fieldValue.FieldValue) || !(bool.TryParse(fieldValue.FieldValue, out var isChecked) && isChecked);

							string message = null;
							if (dynamicField.DynamicFieldInfo.ValidationsInfo != null && dynamicField.DynamicFieldInfo.ValidationsInfo.Count > 0)
							{
								message = dynamicField.DynamicFieldInfo.ValidationsInfo.FirstOrDefault()?.Value;
							}

							if (string.IsNullOrEmpty(message))
							{
								message = dynamicField.DynamicFieldInfo.Title + " is required";
							}

							return RuleResult.Assert(!isInvalid, message);
						});

						ValidationResult result = Validator.Validate(dynamicField.DynamicFieldInfo.FieldName);
						Validator.RemoveRule(rule);

						if (result.IsValid)
							continue;

						// Only the first error of the failing field is shown.
						var error = result.ErrorList.First();
						// All earlier errors are dropped, so only this field's message is visible;
						// the wrapper then raises its own validation state.
						ValidationErrors.Clear();
						ValidationErrors.Add(dynamicField.DynamicFieldInfo.FieldName, error.ErrorText);
						base.RaisePropertyChanged(() => ValidationErrors);
						dynamicField.RaiseValidationProperties();
						return;
					}

					// Unlike SaveCommand, this path does not call UpdateCurrentTrip before
					// SubmitAction runs.
					DialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), TextSource.GetText("TRIP_CANNOTCHANGEDLG"), TextSource.GetText("_MOBILE_YES"), TextSource.GetText("_MOBILE_CANCEL"), async () =>
					{
						await LaunchServAction(SubmitAction, false);
					});
				}));

        #region ValidationRules and Validatioin

        /// <summary>
        /// Registers the rules that Validate runs. The rule keys match the property names passed to
        /// RemoveValidationError and the Item keys, so each error lands on its own cell.
        /// </summary>
        public override void AddValidationRules()
		{
            Validator.AddRequiredRule(() => DepartureCity, TextSource.GetText("TRIP_DEPARTCITYREQUIRED"));
			Validator.AddRequiredRule(() => DestinationCity, TextSource.GetText("TRIP_DESTCITYREQUIRED"));
			Validator.AddRequiredRule(() => DepartureDate, TextSource.GetText("TRIP_DEPARTDATEREQUIRED"));
			// A missing date passes this rule. Equal dates pass, and a return date one day before
			// the departure date fails.
			Validator.AddRule("DepartureDate", () =>
                RuleResult.Assert(DepartureDate == null || ReturnDate == null || DepartureDate <= ReturnDate, TextSource.GetText("TRIP_DEPARTDATEGREATER")));
			// The length limits include the maximum: 255 characters pass and 256 fail, and an
			// empty value always passes.
			Validator.AddRule("DesiredAirport",
				() => RuleResult.Assert(string.IsNullOrEmpty(DesiredAirport) || (DesiredAirport.Length <= 255), TextSource.GetText("MOVEPROFILE_MAXLENGTH255")));

			Validator.AddRule("DesiredAirportDestination",
				() => RuleResult.Assert(
					string.IsNullOrEmpty(DesiredAirportDestination) || (DesiredAirportDestination.Length <= 255), TextSource.GetText("MOVEPROFILE_MAXLENGTH255")));

			Validator.AddRule("DepartureCity", () =>
				RuleResult.Assert(string.IsNullOrEmpty(DepartureCity) || (DepartureCity.Length <= 255), TextSource.GetText("MOVEPROFILE_MAXLENGTH255")));
			Validator.AddRule("DestinationCity", () =>
				RuleResult.Assert(string.IsNullOrEmpty(DestinationCity) || (DestinationCity.Length <= 255), TextSource.GetText("MOVEPROFILE_MAXLENGTH255")));
			Validator.AddRule("SpecialInstructions", () =>
				RuleResult.Assert(
					string.IsNullOrEmpty(SpecialInstructions) || (SpecialInstructions.Length <= 1000), TextSource.GetText("MOVEPROFILE_MAXLENGTH1000")));
			// The trip type is looked up when the rule runs, so a type changed in the picker is
			// taken into account.
			Validator.AddRule("ReturnDate", () =>
			{
				var returnDate = !(_allTripTypes.First(s => s.TripTypeId == TripTypes.Selected.Id).ReturnDateRequired) || ReturnDate != null;
				return RuleResult.Assert(returnDate, TextSource.GetText("TRIP_RETURNDATEREQUIRED"));
			});
		}

		/// <summary>
		/// The base result is returned unchanged, after every cell has been told to refresh its
		/// validation display.
		/// </summary>
		public override bool Validate()
		{
			var isValid = base.Validate();
			RaiseValidationProperties();
			return isValid;
		}

		/// <summary>
		/// OfType skips any cell that is not a ValidatedItemModel. Items2D is raised at the end so
		/// the table rebinds.
		/// </summary>
		private void RaiseValidationProperties()
		{
			foreach (var section in Items2D)
			{
				foreach (var item in section.OfType<ValidatedItemModel>())
				{
					item.RaiseValidationProperties();
				}
			}

			base.RaisePropertyChanged(() => Items2D);
		}

		#endregion

		/// <summary>
		/// The parameter is built on every read, but the command is created once and keeps the
		/// parameter from the first read.
		/// </summary>
		IMvxCommand _modeOfTravelTooltip;
		public IMvxCommand ShowModeOfTravelTooltipCommand
		{
			get
			{
				var param = new TooltipParameter(base.TextSource.GetText("TRIP_MODEOFTRAVELTOOLTIP"), base.TextSource.GetText("TRIP_MODEOFTRAVEL"));
				return _modeOfTravelTooltip ??
				    (_modeOfTravelTooltip = new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param)));
			}
		}

		IMvxCommand _desiredAirportTootlip;
		public IMvxCommand ShowDesiredAirportTooltipCommand
		{
			get
			{
				var param = new TooltipParameter(base.TextSource.GetText("TRIP_DESIREDAIRPORTTOOLTIP"), base.TextSource.GetText("TRIP_DESIREDAIRPORT"));
				return _desiredAirportTootlip ??
				(_desiredAirportTootlip = new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param)));
			}
		}

		IMvxCommand _prefferedDepartureTimeTootlip;
		public IMvxCommand ShowPrefferedDepartureTimeTooltipCommand
		{
			get
			{
				var param = new TooltipParameter(base.TextSource.GetText("TRIP_PREFDEPARTTIMETOOLTIP"), base.TextSource.GetText("TRIP_PREFDEPARTTIME"));
				return _prefferedDepartureTimeTootlip ??
				(_prefferedDepartureTimeTootlip = new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param)));
			}
		}

		IMvxCommand _prefferedReturnTimeTootlip;
		public IMvxCommand ShowPrefferedReturnTimeTooltipCommand
		{
			get
			{
				var param = new TooltipParameter(base.TextSource.GetText("TRIP_PREFDEPARTTIMETOOLTIP"), base.TextSource.GetText("TRIP_PREFRETURNTIME"));
				return _prefferedReturnTimeTootlip ??
				(_prefferedReturnTimeTootlip = new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param)));
			}
		}

		public string SubmitTitle
		{
            get
            {
                return TextSource.GetText("TRIP_SUBMITBTN");
            }
             
		}


		/// <summary>
		/// Closes the screen without saving. Edits stay only in this view model's TripDto.
		/// </summary>
		IMvxCommand _backCommand;
		public IMvxCommand BackCommand => _backCommand ?? (_backCommand = new MvxAsyncCommand(() => Navigator.Close(this)));

		#endregion

		#endregion

		#region UITableView Source

		IMvxCommand<IEditableTableViewItem> _itemClickCommand;
		/// <summary>
		/// Only Instructions cells react to a tap: they open the instructions screen with the
		/// current text. Taps on any other cell do nothing here.
		/// </summary>
		public IMvxCommand<IEditableTableViewItem> ItemClickedCommand => _itemClickCommand ?? (_itemClickCommand = new MvxCommand<IEditableTableViewItem>(item =>
		{
			if (item is Item i)
			{
                if (i.TypeOfCell == TypeOfCell.Instructions)
                {
                    Navigator.Navigate<SpecialInstructionsViewModel, Tooltip.PageInfoParameter>(new Tooltip.PageInfoParameter { Text = SpecialInstructions });
                }
			}

		}));

		/// <summary>
		/// Rebuilt on every read, so each cell reflects the current mode, status and pickers.
		/// </summary>
		private List<IEditableTableViewItem> Items => CreateItemsList();


		public enum TypeOfCell
		{
			Read, Picker, Status, Text, Date, Time, Confirm, Information, DynamicFields, Instructions
		}


		/// <summary>
		/// Builds the cells in display order. Group 0 holds the trip type and group 1 the status,
		/// shown in Edit mode only. Group 2 holds the cities, the dates, the mode, the airports
		/// when the mode is Air, and the preferred times. Groups 4 to 6 hold the dynamic fields,
		/// the car rental cells and the instructions, and they appear only for a draft trip.
		/// </summary>
		private List<IEditableTableViewItem> CreateItemsList()
		{
			List<IEditableTableViewItem> items = new List<IEditableTableViewItem>();

			items.Add(new Item(this, null)
			{
				GroupId = 0,
				Title = TextSource.GetText("TRIP_COLUMNTRIPTYPE"),
				TypeOfCell = TypeOfCell.Picker,
				GetDicts = () => TripTypes
			});
			// Only an edited trip shows its status; a new trip has none yet.
			if (OpenMode == TripOpenMode.Edit)
			{
				items.Add(new Item(this, null)
				{
					GroupId = 1,
					Title = TextSource.GetText("TRIP_COLUMNSTATUS"),
					TypeOfCell = TypeOfCell.Status,
					GetText = () => Status.ToString()
				});
			}

			items.AddRange(new List<IEditableTableViewItem>
			{
				#region Basic settings

				new Item(this, "DepartureCity")
				{
					// The Item keys in this block match the rule keys in AddValidationRules, which
					// is how validation errors reach these cells.
					GroupId = 2,
					Title = TextSource.GetText("TRIP_DEPARTCITY"),
					TypeOfCell = TypeOfCell.Text,
					GetText = () => DepartureCity,
					SetText = (s) => DepartureCity = s
				},
				new Item(this, "DestinationCity")
				{
					GroupId = 2,
					Title = TextSource.GetText("TRIP_DESTCITY"),
					TypeOfCell = TypeOfCell.Text,
					GetText = () => DestinationCity,
					SetText = (s) => DestinationCity = s
				},

				new Item(this, "DepartureDate")
				{
					GroupId = 2,
					Title = TextSource.GetText("TRIP_DEPARTDATE"),
					TypeOfCell = TypeOfCell.Date,
                    GetDate = () => DepartureDate.HasValue ? DepartureDate.Value.DateTime : DateTime.Now,
					SetDate = (s) => DepartureDate = s
				},

				new Item(this, "ReturnDate")
				{
					GroupId = 2,
					Title = TextSource.GetText("TRIP_RETURNDATE"),
					TypeOfCell = TypeOfCell.Date,
                    GetDate = () => ReturnDate.HasValue ? ReturnDate.Value.DateTime : DateTime.Now,
					SetDate = (s) => ReturnDate = s
				},


				new Item(this, null)
				{
					GroupId = 2,
					Title = TextSource.GetText("TRIP_MODEOFTRAVEL"),
					TypeOfCell = TypeOfCell.Picker,
					GetDicts = () => ModeOfTravel,
					HasTooltip = true,
					Command = ShowModeOfTravelTooltipCommand
				}
				#endregion
			});

			// The airport cells are shown only when TravelModeIsAir holds, which includes the time
			// before the mode picker is built.
			if (TravelModeIsAir)
			{
				items.Add(new Item(this, "DesiredAirport")
				{
					GroupId = 2,
					Title = TextSource.GetText("TRIP_DESIREDAIRPORT"),
					TypeOfCell = TypeOfCell.Text,
					GetText = () => DesiredAirport,
					SetText = (s) => DesiredAirport = s,
					HasTooltip = true,
					Command = ShowDesiredAirportTooltipCommand
				});
				items.Add(new Item(this, "DesiredAirportDestination")
				{
					GroupId = 2,
					Title = TextSource.GetText("TRIP_DESIREDAIRPORT_DESTINATION"),
					TypeOfCell = TypeOfCell.Text,
					GetText = () => DesiredAirportDestination,
					SetText = (s) => DesiredAirportDestination = s,
					HasTooltip = true,
					Command = ShowDesiredAirportTooltipCommand
				});
			}


			items.AddRange(new List<IEditableTableViewItem>
			{
				new Item(this, null)
				{
					GroupId = 2,
					Title = TextSource.GetText("TRIP_PREFDEPARTTIME"),
					TypeOfCell = TypeOfCell.Picker,
					GetDicts = () => PreferredDepartureTravelTime,
					HasTooltip = true,
					Command = ShowPrefferedDepartureTimeTooltipCommand
				},
				new Item(this, null)
				{
					GroupId = 2,
					Title = TextSource.GetText("TRIP_PREFRETURNTIME"),
					TypeOfCell = TypeOfCell.Picker,
					GetDicts = () => PreferredReturnTravelTime,
					HasTooltip = true,
					Command = ShowPrefferedReturnTimeTooltipCommand
				}
			});
			// Dynamic fields, the car rental cells and the instructions are offered only while the
			// trip is a draft.
			if (IsDraftTrip)
			{
				items.AddRange(new List<IEditableTableViewItem>
				{
					new Item(this, null)
					{
						// This cell is a placeholder: CreateItems2D replaces its section with the
						// wrapper list. ModeTravelNotCarRental on the car cell below is copied
						// once at build time, which works because a mode change raises Items2D and
						// rebuilds the cells.
						GroupId = 4,
						TypeOfCell = TypeOfCell.DynamicFields,
						GetDynamicDicts = () => DynamicFieldsWrapper
					},


					new Item(this, null)
					{
						GroupId = 5, TypeOfCell = TypeOfCell.Information,
						Title = TextSource.GetText("TRIP_TRIPMODEOFTRAVELCARRENTAL"),
						GetText = () => TextSource.GetText("_MOBILE_CARRENTALREQUIREDATDEST"),
						GetBool = () => CarRequiredAtDest,
						SetBool = (s) => CarRequiredAtDest = s,
						ModeTravelNotCarRental = ModelTravelNotCarRental
					}
				});
				// The size cell appears only when a car is needed, matching the check in
				// CalculateVehicleSize.
				if (CarInfo)
				{
					items.Add(new Item(this, null)
					{
						GroupId = 5, Title = TextSource.GetText("TRIP_CARRENTALSIZE"),
						GetText = () => VehicleSize,
						TypeOfCell = TypeOfCell.Read
					});
				}

				// The instructions cell has no setter; edits arrive through the instructions
				// screen and the message handler.
				items.Add(new Item(this, null)
				{
					GroupId = 6, Title = TextSource.GetText("TRIP_INSTRUCTIONS"),
                    GetText = () => SpecialInstructions,
					TypeOfCell = TypeOfCell.Instructions
				});
			}

			return items;
		}


		/// <summary>
		/// Each read rebuilds both the cells and the sections. That is why the code raises Items2D
		/// whenever a value that changes the cells changes.
		/// </summary>
		public IList<IList<IEditableTableViewItem>> Items2D => CreateItems2D();

		/// <summary>
		/// Groups the flat cells into one section per GroupId. LINQ GroupBy keeps the order in
		/// which each group first appears, so the sections follow the order of CreateItemsList. For
		/// example, an edited draft trip with air travel gives the sections type, status, basic
		/// fields, dynamic fields, car rental and instructions.
		/// </summary>
		private IList<IList<IEditableTableViewItem>> CreateItems2D()
		{
			// Every entry in Items is an Item, so the cast never yields null and the comparer
			// always gets real items.
			return Items.GroupBy(a => a as Item, new ItemViewModelComparer()).SelectMany(group =>
			{
				var g = group.Key;
				// The dynamic field section shows the wrappers themselves instead of its
				// placeholder Item, and it creates an empty collection if none exists yet.
				if (g.TypeOfCell == TypeOfCell.DynamicFields)
				{
					if (DynamicFieldsWrapper == null)
					{
						DynamicFieldsWrapper = new ObservableCollection<TripsDynamicFieldDetailsWrapper>();
					}

					var l = DynamicFieldsWrapper.ToList<IEditableTableViewItem>();
					return new List<IEditableTableViewItem>[] { l };
				}
				else if (g.TypeOfCell == TypeOfCell.Instructions)
				{
					// The instructions section is the only one given a localized title.
					return new List<IEditableTableViewItem>[]
						{group.ToList<IEditableTableViewItem>(title: TextSource.GetText("TRIP_INSTRUCTIONS"))};
				}
				else
				{
					return new List<IEditableTableViewItem>[] { group.ToList<IEditableTableViewItem>() };
				}
			}).ToArray();
		}

		/// <summary>
		/// Treats two cells as equal when they share a GroupId, and hashes on the same value, so
		/// equal items always land in the same group.
		/// </summary>
		private class ItemViewModelComparer : IEqualityComparer<Item>
		{
			public bool Equals(Item x, Item y)
			{
				return x.GroupId == y.GroupId;
			}

			public int GetHashCode(Item obj)
			{
				return obj.GroupId.GetHashCode();
			}
		}

		#endregion
	}
}
