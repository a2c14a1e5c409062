/*
 * Shows one trip of the current move as read-only rows and lets the user submit, cancel or delete
 * it, or open it for editing. Prepare stores the navigation parameter, and Initialize takes the
 * trip id from it and subscribes to trip-submitted messages that can replace that id.
 * OnCurrentMoveSettingInit captures the current move and runs DoRefreshData through
 * LaunchServAction. DoRefreshData loads the trip, its type name, the vehicle-size matrix and the
 * dynamic field definitions, wraps the fields with the trip's stored values, and passes the trip's
 * dependants to the trip service, where CalculateVehicleSize asks for their count. The view binds
 * to Items2D, which rebuilds grouped row sections from TripDto on every read, while the commands
 * check status, dates and validation rules before calling the service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    /// <summary>
    /// Holds the loaded trip in TripDto and derives most bound properties from it on read, so their
    /// values change only after TripDto is replaced and change notifications are raised.
    /// </summary>
    public class TripDetailsViewModel : BaseViewModel<TripEditParameter>
    {
        /// <summary>
        /// Id of the trip to load: set from the navigation parameter, replaced by trip-submitted
        /// messages and by the id SubmitTrip returns, and copied to app settings before editing.
        /// </summary>
        private string _tripId;
        private TripEditParameter _parameter;
        private ITripService _dataService;
        /// <summary>
        /// Backing field for DialogService, filled on first read from the MvvmCross IoC container
        /// and cached.
        /// </summary>
        public IDialogService _dialogService;
        /// <summary>
        /// Built in DoRefreshData, one wrapper per field definition that has type info; read by the
        /// vehicle-size count, the submit check and the dynamic-field section.
        /// </summary>
        private ObservableCollection<TripsDynamicFieldDetailsWrapper> _dynamicFieldsWrapper;
        private bool _dataLoaded;
        private string _tripType;
        /// <summary>
        /// Size bands with MinTravelers and MaxTravelers; the first band that contains the
        /// traveller count gives the vehicle size.
        /// </summary>
        private List<RentalVehicleSize> _vehicleSizes;
        private IMvxCommand _submitCommand;
        private IMvxCommand _removeCommand;
        private IMvxCommand _editCommand;
        /// <summary>
        /// Token from the subscription made in Initialize, kept so ViewDestroy can release it.
        /// </summary>
        private MvxSubscriptionToken _tripSubmittedToken;
        private IMvxCommand _modeOfTravelTooltip;
        private IMvxCommand _desiredAirportTootlip;
        private IMvxCommand _prefferedDepartureTimeTootlip;
        private IMvxCommand _prefferedReturnTimeTootlip;
        private IMvxCommand _backCommand;

        /// <summary>
        /// Starts as an empty TripModel in Initialize, so getters that dereference it have an
        /// object before the first load completes; replaced by each successful GetTrip call.
        /// </summary>
        public TripModel TripDto { get; private set; }

        public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());

        /// <summary>
        /// Resolved from the IoC container on first read and cached for later calls on this view
        /// model.
        /// </summary>
        public ITripService DataService => _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<ITripService>());

        /// <summary>
        /// MvvmCross calls this before Initialize; only the parameter is stored here.
        /// </summary>
        public override void Prepare(TripEditParameter parameter)
        {
            _parameter = parameter;
        }

        public override async Task Initialize()
        {
            TripDto = new TripModel();
            // Subscribed before any load so a trip-submitted message can change _tripId for the
            // next refresh; the token is released in ViewDestroy.
            _tripSubmittedToken = Messenger.Subscribe<TripSubmittedMessage>(message => OnMessage(message));

            // A null parameter or an empty id leaves _tripId unset.
            if (_parameter != null && !string.IsNullOrEmpty(_parameter.TripId))
            {
                _tripId = _parameter.TripId;
            }

            await CompletedTask;
        }

        protected override Task OnCurrentMoveSettingInit()
        {
            // Captures the current move; every service call in this class passes cpk.MoveId.
            cpk = AppSettings.CurrentMove;
            return RefreshData();
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            // Passes true to MonitorAppSettings each time the view appears.
            await MonitorAppSettings(true);
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            // Resets the error and the busy flag when the view leaves the screen, so neither is
            // still set when it returns.
            ClearServiceError();
            IsBusy = false;
        }

        public Task RefreshData()
        {
            // Wraps DoRefreshData in LaunchServAction, the same wrapper the submit and cancel
            // actions use.
            return LaunchServAction(DoRefreshData);
        }

        /// <summary>
        /// Loads the trip first, then its type name, the vehicle-size matrix and the dynamic
        /// fields, since the later calls need TripDto.TripTypeId. DataLoaded becomes true and all
        /// properties are re-raised only when every step is reached.
        /// </summary>
        public async Task DoRefreshData()
        {
            try
            {
                TripDto = await DataService.GetTrip(cpk.MoveId, _tripId);
            }
            catch (Exception ex)
            {
                // Only an exception whose message is exactly "NotFound" closes the screen; any
                // other exception is caught here and TripDto keeps its previous value.
                if (ex.Message == "NotFound")
                {
                    await Navigator.Close(this);
                }
            }

            // Stops when GetTrip returned null; the screen keeps its earlier state and DataLoaded
            // is not set.
            if (TripDto is null)
                return;

            var tripTypes = await DataService.GetTripTypes(cpk.MoveId);

            if (tripTypes != null)
            {
                // Looks up the display name by TripTypeId; no match gives null, and a null list
                // leaves the previous TripType in place.
                TripType = tripTypes.FirstOrDefault(s => s.TripTypeId == TripDto.TripTypeId)?.TripTypeName;
            }

            // Without a size matrix the load stops here, before the dynamic fields are built and
            // DataLoaded is set.
            _vehicleSizes = await DataService.GetMatrixOfVehicleSize(cpk.MoveId);

            if (_vehicleSizes is null)
                return;

            // Only the value 1 counts as yes; any other value shows the no text.
            CarRentalRequiredAtDest = TripDto.CarRentalRequiredAtDest == 1 ? TextSource.GetText("MOVEPROFILE_YESLBL") : TextSource.GetText("MOVEPROFILE_NOLBL");

            var wrapperCollection = new ObservableCollection<TripsDynamicFieldDetailsWrapper>();
            if (TripDto != null)
            {
                // Definitions come per trip type; the trip's stored values in
                // TripDto.DynamicFields are matched to them by FieldId below.
                var dynamicFields = await DataService.GetDynamicFields(cpk.MoveId, TripDto.TripTypeId);
                if (dynamicFields != null)
                {
                    foreach (var fieldInfo in dynamicFields)
                    {
                        if (fieldInfo.TypeInfo is null)
                        {
                            // A field without type info is reported and skipped; when several lack
                            // it, each one overwrites ServiceError, so only the last field name
                            // remains.
                            ServiceError = new KeyValuePair<string, string>("JSON Reader Error", $"TypeInfo is empty for dynamic field {fieldInfo.FieldName}");
                            continue;
                        }

                        bool isBooleanField = fieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanRequired;

                        // Pairs each definition with the trip's stored value for the same FieldId,
                        // or null when the trip has none; BooleanRequired fields get 16 in the
                        // last two arguments, all others 0.
                        wrapperCollection.Add(new TripsDynamicFieldDetailsWrapper(fieldInfo,
                            new DynamicFieldValueWrapper(
                                TripDto.DynamicFields?.FirstOrDefault(s => s.FieldId == fieldInfo.FieldId), null),
                            null, null, null, null, null, true, null,
                            isBooleanField ? 16 : 0,
                            isBooleanField ? 16 : 0));
                    }
                }

                if (TripDto.Persons != null && TripDto.Persons.Count > 0)
                {
                    // Passes the ids of the trip's dependants to the service for
                    // CalculateVehicleSize to count; with no persons nothing is passed and the
                    // service is left as it was.
                    DataService.SetSelectedDependants(TripDto.Persons.Where(s => s.Type == PersonDataType.Dependents).Select(s => s.PersonId).ToList());
                }
            }

            // Replaced as a whole so bindings get one change notification rather than one per
            // added field.
            DynamicFieldsWrapper = wrapperCollection;
            // VehicleSize is computed on read, so raising it here makes the view recompute it from
            // the new fields.
            RaisePropertyChanged(() => VehicleSize);
            DataLoaded = true;
            // Refreshes all computed getters such as Items2D, which raise no notification of their
            // own.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Counts travellers from the ticked person-select fields and returns the first size band
        /// containing that count; returns an empty string when no car is involved and null when no
        /// band matches. Example: Member and Spouse ticked plus a ticked dependants field with two
        /// selected dependants gives 1 + 1 + 2 = 4, which a band of MinTravelers 3 and MaxTravelers
        /// 5 matches.
        /// </summary>
        private string CalculateVehicleSize()
        {
            if (CarInfo)
            {
                int numberOfPersons = 0;
                foreach (var entry in DynamicFieldsWrapper)
                {
                    // Only BooleanTripPersonSelect fields ticked "true" (any letter case) are counted;
                    // AdditionalInfo holds the PersonDataType as an integer.
                    if (entry.DynamicFieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanTripPersonSelect &&
                        !string.IsNullOrEmpty(entry.DynamicFieldValue.FieldValue) &&
                        entry.DynamicFieldValue.FieldValue.ToLower() == "true")
                    {
                        // Member and Spouse add one each; any other person type adds the whole
                        // count of selected dependants taken from the service.
                        var personType = (PersonDataType)Convert.ToInt32(entry.DynamicFieldInfo.TypeInfo.AdditionalInfo);
                        if (personType == PersonDataType.Member || personType == PersonDataType.Spouse)
                        {
                            numberOfPersons++;
                        }
                        else
                        {
                            numberOfPersons += DataService.GetSelectedDependants().Count;
                        }
                    }
                }

                // Both bounds are inclusive, and bands are tried in list order.
                return _vehicleSizes.FirstOrDefault(s => s.MinTravelers <= numberOfPersons && numberOfPersons <= s.MaxTravelers)?.Value;
            }

            return string.Empty;
        }

        public string SpecialInstructions => TripDto.SpecialInstructions ;

        /// <summary>
        /// Yields a fixed DateTime whenever PreferredDepartureTime is not null, otherwise null;
        /// PreferredReturnTimeOffset does the same for the return time.
        /// </summary>
        public DateTime? PreferredDepartureTimeOffset => PreferredDepartureTime != null ? new DateTime(2000, 1, 1, 1, 40, 0) : (DateTime?)null;

        public DateTime? PreferredReturnTimeOffset => PreferredReturnTime != null ? new DateTime(2000, 1, 1, 1, 40, 0) : (DateTime?)null;

        public string PreferredDepartureTimeLabel => TextSource.GetText("TRIP_PREFDEPARTTIME");

        public string PreferredReturnTimeLabel => TextSource.GetText("TRIP_PREFRETURNTIME");

        /// <summary>
        /// The setter raises change notification; CreateItems2D also assigns an empty collection
        /// through it when it is null.
        /// </summary>
        public ObservableCollection<TripsDynamicFieldDetailsWrapper> DynamicFieldsWrapper
        {
            get => _dynamicFieldsWrapper;
            set
            {
                _dynamicFieldsWrapper = value;
                RaisePropertyChanged(() => DynamicFieldsWrapper);
            }
        }

        /// <summary>
        /// Only ever set to true in this class, at the end of a full DoRefreshData.
        /// </summary>
        public bool DataLoaded
        {
            get => _dataLoaded;
            set
            {
                _dataLoaded = value;
                RaisePropertyChanged(() => DataLoaded);
            }
        }

        /// <summary>
        /// True for Draft, Submitted and Booked; CanEditTrip uses the same three statuses.
        /// </summary>
        public bool CanRemoveTrip => TripDto.TripStatus == TripStatus.Draft || TripDto.TripStatus == TripStatus.Submitted || TripDto.TripStatus == TripStatus.Booked;

        public bool CanEditTrip => TripDto.TripStatus == TripStatus.Draft || TripDto.TripStatus == TripStatus.Submitted || TripDto.TripStatus == TripStatus.Booked;

        public string TripType
        {
            get => _tripType;
            set
            {
                _tripType = value;
                RaisePropertyChanged(() => TripType);
            }
        }

        /// <summary>
        /// Same test as the label built in DoRefreshData: only 1 means a car rental is needed at
        /// the destination.
        /// </summary>
        public bool CarRentalAtDest => TripDto.CarRentalRequiredAtDest == 1;

        /// <summary>
        /// Holds the localized yes or no text set in DoRefreshData; it reads "No" until the first
        /// full load.
        /// </summary>
        public string CarRentalRequiredAtDest
        {
            get => _carRentalRequiredAtDest;
            set
            {
                _carRentalRequiredAtDest = value;
                RaisePropertyChanged(() => CarRentalRequiredAtDest);
            }
        }

        /// <summary>
        /// StatusLabel and CurrentStatusLabel use the fallbacks of Status and CurrentStatus when
        /// TripDto is null.
        /// </summary>
        public string StatusLabel => Status.TripStatusString(TextSource);

        public string CurrentStatusLabel => CurrentStatus.CurrentStatusString(TextSource);

        public string VehicleSize => CalculateVehicleSize();

        /// <summary>
        /// Falls back to Booked and Original while no trip is loaded.
        /// </summary>
        public TripStatus Status => TripDto?.TripStatus ?? TripStatus.Booked;

        public CurrentStatus CurrentStatus => TripDto?.currentStatus ?? Services.DTO.Trips.CurrentStatus.Original;

        public string DepartureCity => TripDto.DepartureCity;

        public string DestinationCity => TripDto.DestinationCity;

        public DateTimeOffset? DepartureDate => TripDto.DepartureDate;

        public DateTimeOffset? SubmitDate => TripDto.SubmitDate;

        public DateTimeOffset? ReturnDate => TripDto.ReturnDate;

        public TripModeOfTravelType ModeOfTravel => TripDto.ModeOfTravel;

        /// <summary>
        /// The mode's enum name is converted by the ToLowercaseNamingConvention extension.
        /// </summary>
        public string ModeOfTravelName => TripDto.ModeOfTravel.ToString().ToLowercaseNamingConvention();

        public bool TravelModeIsAir => ModeOfTravel == TripModeOfTravelType.Air;

        /// <summary>
        /// Any status other than Draft counts as submitted, which adds the submit date row.
        /// </summary>
        public bool TripIsSubmitted => Status != TripStatus.Draft;

        public bool ModelTravelNotCarRental => ModeOfTravel != TripModeOfTravelType.CarRental;

        /// <summary>
        /// True when the mode is car rental, or when another mode is paired with car rental at the
        /// destination; it decides both the vehicle-size row and whether VehicleSize counts
        /// travellers.
        /// </summary>
        public bool CarInfo => !ModelTravelNotCarRental || ModelTravelNotCarRental && CarRentalAtDest;

        public string DesiredAirport => TripDto.DesiredAirport;

        public string DesiredAirportDestination => TripDto.DesiredAirportDestination;

        /// <summary>
        /// Preferred times come as their enum names and are shown through LocalizedTime.
        /// </summary>
        public string PreferredDepartureTime => LocalizedTime(TripDto.PreferredDepartureTime.ToString());

        public string PreferredReturnTime => LocalizedTime(TripDto.PreferredReturnTime.ToString());

        /// <summary>
        /// Maps Morning, Afternoon and Evening to localized text and returns any other string
        /// unchanged; TranslateTimeToFrench maps the same names but returns an empty string for
        /// others.
        /// </summary>
        private string LocalizedTime(string time)
        {
            switch (time)
            {
                case "Morning":
                    return TextSource.GetText("TRIPS_PREFERRED_TIMES_MORNING");

                case "Afternoon":
                    return TextSource.GetText("TRIPS_PREFERRED_TIMES_AFTERNOON");

                case "Evening":
                    return TextSource.GetText("TRIPS_PREFERRED_TIMES_EVENING");

                default:
                    return time;
            }
        }

        public string Title => TextSource.GetText("TRIP_DETAILSTITLE");

        public IMvxCommand SubmitCommand
        {
            get
            {
                // Created once on first read and cached, as with the other commands.
                return _submitCommand ?? (_submitCommand = new MvxCommand(() =>
                {
                    // Only the first BooleanRequired field is checked: if it is true the loop stops,
                    // and if it is empty or false its own validation message blocks submission.
                    foreach (var entry in DynamicFieldsWrapper)
                    {
                        if (entry.DynamicFieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanRequired)
                        {
                            if (!String.IsNullOrEmpty(entry.DynamicFieldValue.FieldValue) &&
                                bool.Parse(entry.DynamicFieldValue.FieldValue))
                            {
                                break;
                            }
                            else
                            {
                                var message = entry.DynamicFieldInfo.TypeInfo.ValidationErrorMessage;
                                ServiceError = new KeyValuePair<string, string>("Validation error", message);
                                return;
                            }
                        }
                    }

                    // Checked after the dynamic fields: a trip with no persons cannot be
                    // submitted.
                    if (TripDto is null || TripDto.Persons is null || TripDto.Persons.Count == 0)
                    {
                        ServiceError = new KeyValuePair<string, string>(TextSource.GetText("_MOBILE_ADVANCES_ERROR"), TextSource.GetText("TRIP_SELECTLEASTONETRAVELLER"));
                        return;
                    }
                    // The button labels here are fixed strings, not localized text; the submit
                    // runs only after the user confirms.
                    DialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), TextSource.GetText("TRIP_CANNOTCHANGEDLG"), "Yes", "Cancel", async () =>
                    {
                        await LaunchServAction(SubmitAction);
                    });
                }));
            }
        }

        /// <summary>
        /// Requires every person on the trip to have a date of birth, a gender and a TIN in the
        /// move profile, then submits; the first incomplete person stops with a validation error,
        /// and a null persons list returns with no message.
        /// </summary>
        private async Task SubmitAction()
        {
            var personsData = await DataService.GetMovePersons(cpk.MoveId);

            if (personsData is null)
            {
                return;
            }

            if (TripDto != null && TripDto.Persons != null)
            {
                foreach (var personData in personsData)
                {
                    // Only move persons whose PersonId appears on the trip are checked.
                    if (TripDto.Persons.FirstOrDefault(s => s.PersonId == personData.PersonId) != null)
                    {
                        if (personData.DateOfBirth is null || string.IsNullOrEmpty(personData.Gender) || string.IsNullOrEmpty(personData.TIN))
                        {
                            var message = TextSource.GetText("_MOBILE_TRIPVALIDATIONMOVEPROFILEMESSAGE");
                            ServiceError = new KeyValuePair<string, string>("Validation error", message);
                            return;
                        }
                    }
                }
            }

            // A refused call throws out of this action, so the check below must read this call's
            // outcome, not a refusal an earlier submit left in the flag.
            ServiceSucceeded = true;
            // Submits by the id of the loaded trip, not by _tripId.
            var tripDto = await DataService.SubmitTrip(cpk.MoveId, TripDto.TripId);

            // On success the screen closes.
            if (ServiceSucceeded)
            {
                await Navigator.Close(this);
                return;
            }

            // When the screen stays open, a returned trip replaces _tripId so the reload below
            // fetches that trip.
            if (tripDto != null)
            {
                _tripId = tripDto.TripId;
            }

            // Reloads directly, as this action already runs inside LaunchServAction.
            await DoRefreshData();
        }

        /// <summary>
        /// Submitted or Booked trips are cancelled after the date and CanEdit checks; any other
        /// status gets a delete confirmation. Both paths call CancelTrip and close only when
        /// ServiceSucceeded is true afterwards.
        /// </summary>
        public IMvxCommand RemoveCommand
        {
            get
            {
                return _removeCommand ?? (_removeCommand = new MvxCommand(() =>
                {
                    if (TripDto.TripStatus == TripStatus.Submitted || TripDto.TripStatus == TripStatus.Booked)
                    {
                        // A null DepartureDate makes this lifted comparison false, so a trip
                        // without a date goes on to the CanEdit check.
                        if (TripDto.DepartureDate < DateTimeOffset.Now)
                        {
                            DialogService.ShowInformationDialog(TextSource.GetText("TRIP_SUBMITTED_DATE_PAST"), TextSource.GetText("MOVEPROFILE_OKBTN"));
                            return;
                        }

                        if (!TripDto.CanEdit)
                        {
                            DialogService.ShowInformationDialog(TextSource.GetText("TRIP_SUBMITTED_CANEDIT_FALSE"), TextSource.GetText("MOVEPROFILE_OKBTN"));
                            return;
                        }

                        DialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), TextSource.GetText("TRIP_CANCELDLG"),
                            TextSource.GetText("TASK_CANCEL_BTN_YES"), TextSource.GetText("TASK_CANCEL_BTN_NO"), async () =>
                            {
                                // The screen closes only if ServiceSucceeded is still true after
                                // LaunchServAction completes.
                                var result = await LaunchServAction(() => DataService.CancelTrip(cpk.MoveId, TripDto.TripId));

                                if (ServiceSucceeded)
                                {
                                    await NavigateBackDirtyClose();
                                }
                            });
                        return;
                    }

                    // Reached for Draft and every status other than Submitted and Booked, with the
                    // delete text and OK and cancel labels.
                    DialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), TextSource.GetText("TRIP_DELETEDLG"),
                        TextSource.GetText("TASK_OKBTN"), TextSource.GetText("TRIP_CANCELBTN"), async () =>
                        {
                            var result = await LaunchServAction(() => DataService.CancelTrip(cpk.MoveId, TripDto.TripId));

                            if (ServiceSucceeded)
                            {
                                await NavigateBackDirtyClose();
                            }
                        });
                }));
            }
        }

        /// <summary>
        /// Leaves the screen; the list below reloads as it appears.
        /// </summary>
        private Task NavigateBackDirtyClose()
        {
            return Navigator.Close(this);
        }

        /// <summary>
        /// Applies the same past-date and CanEdit checks as RemoveCommand to Submitted and Booked
        /// trips, then opens the edit screen with no confirmation.
        /// </summary>
        public IMvxCommand EditCommand
        {
            get
            {
                return _editCommand ?? (_editCommand = new MvxCommand(async () =>
                {
                    if (TripDto.TripStatus == TripStatus.Submitted || TripDto.TripStatus == TripStatus.Booked)
                    {
                        if (TripDto.DepartureDate < DateTimeOffset.Now)
                        {
                            DialogService.ShowInformationDialog(TextSource.GetText("TRIP_SUBMITTED_DATE_PAST"), TextSource.GetText("MOVEPROFILE_OKBTN"));
                            return;
                        }
                    }

                    if (TripDto.TripStatus == TripStatus.Submitted || TripDto.TripStatus == TripStatus.Booked)
                    {
                        if (!TripDto.CanEdit)
                        {
                            DialogService.ShowInformationDialog(TextSource.GetText("TRIP_SUBMITTED_CANEDIT_FALSE"), TextSource.GetText("MOVEPROFILE_OKBTN"));
                            return;
                        }
                    }

                    // IsBusy stays true while the navigation call is awaited.
                    IsBusy = true;
                    // The edit screen is opened without a parameter, so the trip id goes through
                    // app settings and has to be set before navigating.
                    AppSettings.CurrentTripId = _tripId;
                    await Navigator.Navigate<TripEditViewModel>();
                    IsBusy = false;
                }));
            }
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();

            // Releases the subscription made in Initialize.
            if (_tripSubmittedToken != null)
            {
                Messenger.Unsubscribe<TripSubmittedMessage>(_tripSubmittedToken);
            }
        }

        /// <summary>
        /// Only updates the id; the trip is fetched again on the next refresh, not here.
        /// </summary>
        private void OnMessage(TripSubmittedMessage message)
        {
            _tripId = message.NewTripId;
        }

        public IMvxCommand ShowModeOfTravelTooltipCommand
        {
            get
            {
                // The parameter is built on every read, but the command keeps the one captured
                // when it was first created; the other tooltip commands work the same way.
                var param = new TooltipParameter(TextSource.GetText("TRIP_MODEOFTRAVELTOOLTIP"), TextSource.GetText("TRIP_MODEOFTRAVEL"));
                return _modeOfTravelTooltip ?? (_modeOfTravelTooltip = new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param)));
            }
        }

        public IMvxCommand ShowDesiredAirportTooltipCommand
        {
            get
            {
                var param = new TooltipParameter(TextSource.GetText("TRIP_DESIREDAIRPORTTOOLTIP"), TextSource.GetText("TRIP_DESIREDAIRPORT"));
                return _desiredAirportTootlip ?? (_desiredAirportTootlip = new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param)));
            }
        }

        public IMvxCommand ShowPrefferedDepartureTimeTooltipCommand
        {
            get
            {
                var param = new TooltipParameter(TextSource.GetText("TRIP_PREFDEPARTTIMETOOLTIP"), TextSource.GetText("TRIP_PREFDEPARTTIME"));
                return _prefferedDepartureTimeTootlip ?? (_prefferedDepartureTimeTootlip = new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param)));
            }
        }

        public IMvxCommand ShowPrefferedReturnTimeTooltipCommand
        {
            get
            {
                var param = new TooltipParameter(TextSource.GetText("TRIP_PREFDEPARTTIMETOOLTIP"), TextSource.GetText("TRIP_PREFRETURNTIME"));
                return _prefferedReturnTimeTootlip ?? (_prefferedReturnTimeTootlip = new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param)));
            }
        }

        /// <summary>
        /// Both are computed on every read, so each read rebuilds all rows from the current TripDto
        /// and fields.
        /// </summary>
        private List<IEditableTableViewItem> Items => CreateItemList();

        public IList<IList<IEditableTableViewItem>> Items2D => CreateItems2D();

        public string SubmitTitle => TextSource.GetText("TRIP_SUBMITBTN");

        /// <summary>
        /// Closes this screen with no reload or confirmation.
        /// </summary>
        public IMvxCommand BackCommand
        {
            get { return _backCommand ?? (_backCommand = new MvxAsyncCommand(() => Navigator.Close(this))); }
        }

        private string TranslateTimeToFrench(string timeString)
        {
            switch (timeString)
            {
                case "Morning":
                    return TextSource.GetText("TRIPS_PREFERRED_TIMES_MORNING");

                case "Afternoon":
                    return TextSource.GetText("TRIPS_PREFERRED_TIMES_AFTERNOON");

                case "Evening":
                    return TextSource.GetText("TRIPS_PREFERRED_TIMES_EVENING");

                default:
                    return "";

            }
        }

        /// <summary>
        /// Matches the names of the travel modes; any other name gives an empty string.
        /// </summary>
        private string TranslateModeOfTransportToFrench(string modeOfTransport)
        {
            switch (modeOfTransport)
            {
                case "Air":
                    return TextSource.GetText("TRIP_TRIPMODEOFTRAVELAIR");

                case "Train":
                    return TextSource.GetText("TRIP_TRIPMODEOFTRAVELTRAIN");

                case "CarRental":
                    return TextSource.GetText("TRIP_TRIPMODEOFTRAVELCARRENTAL");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Builds rows in display order: GroupId 0 for the trip summary, 1 for the dynamic-field
        /// placeholder, 2 for car rental and 3 for special instructions. The submit-date, airport
        /// and vehicle-size rows are added only when TripIsSubmitted, TravelModeIsAir and CarInfo
        /// are true.
        /// </summary>
        private List<IEditableTableViewItem> CreateItemList()
        {
            var items = new List<IEditableTableViewItem>
            {
                new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_COLUMNTRIPTYPE"), Text = TripType, Type = TripDetailsViewModel.TypeOfCell.Read, HasTooltip = false }
            };

            if (TripIsSubmitted)
            {
                // Dates are formatted as two-digit day, two-digit month and four-digit year
                // separated by slashes; a null date gives null text.
                items.Add(new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_SUBMITDATE"), Text = SubmitDate?.ToString("dd/MM/yyyy"), Type = TripDetailsViewModel.TypeOfCell.Read });
            }

            items.AddRange(new List<IEditableTableViewItem>
            {
                new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_COLUMNSTATUS"), Text = Status.TripStatusString(TextSource), Type = TripDetailsViewModel.TypeOfCell.Read, HasTooltip = false },
                new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_DEPARTCITY"), Text = DepartureCity, Type = TripDetailsViewModel.TypeOfCell.Read, HasTooltip = false },
                new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_DESTCITY"), Text = DestinationCity, Type = TripDetailsViewModel.TypeOfCell.Read, HasTooltip = false },
                new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_DEPARTDATE"), Text = DepartureDate?.ToString("dd/MM/yyyy"), Type = TripDetailsViewModel.TypeOfCell.Read },
                new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_RETURNDATE"), Text = ReturnDate?.ToString("dd/MM/yyyy"), Type = TripDetailsViewModel.TypeOfCell.Read },
                new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_MODEOFTRAVEL"), Text = TranslateModeOfTransportToFrench(ModeOfTravel.ToString()), Type = TripDetailsViewModel.TypeOfCell.Read, HasTooltip = true, ToolitMargin = 30, Command = ShowModeOfTravelTooltipCommand }
            });

            if (TravelModeIsAir)
            {
                items.Add(new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_DESIREDAIRPORT"), Text = DesiredAirport, Type = TripDetailsViewModel.TypeOfCell.Read, HasTooltip = true, ToolitMargin = 30, Command = ShowDesiredAirportTooltipCommand });
                items.Add(new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_DESIREDAIRPORT_DESTINATION"), Text = DesiredAirportDestination, Type = TripDetailsViewModel.TypeOfCell.Read, HasTooltip = true, ToolitMargin = 30, Command = ShowDesiredAirportTooltipCommand });
            }

            // The Button row only marks where the dynamic-field section goes; CreateItems2D puts
            // the wrappers themselves in its place.
            items.AddRange(new List<IEditableTableViewItem>
            {
                new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_PREFDEPARTTIME"), Text = TranslateTimeToFrench(TripDto.PreferredDepartureTime.ToString()), Type = TripDetailsViewModel.TypeOfCell.Read, HasTooltip = true, ToolitMargin = 30, Command = ShowPrefferedDepartureTimeTooltipCommand },
                new TripDetailsViewModel.Item { GroupId = 0, Title = TextSource.GetText("TRIP_PREFRETURNTIME"), Text = TranslateTimeToFrench(TripDto.PreferredReturnTime.ToString()), Type = TripDetailsViewModel.TypeOfCell.Read, HasTooltip = true, ToolitMargin = 30, Command = ShowPrefferedReturnTimeTooltipCommand },
                new TripDetailsViewModel.Item { GroupId = 1, GetDynamicDicts = () => DynamicFieldsWrapper, Type = TripDetailsViewModel.TypeOfCell.Button },
                new TripDetailsViewModel.Item { GroupId = 2, Title = TextSource.GetText("TRIP_TRIPMODEOFTRAVELCARRENTAL"), Type = TripDetailsViewModel.TypeOfCell.CarRental, Text = TextSource.GetText("_MOBILE_CARRENTALREQUIREDATDEST"), Answer = CarRentalRequiredAtDest }
            });

            // Appears under the same condition CalculateVehicleSize uses to count travellers.
            if (CarInfo)
            {
                items.Add(new TripDetailsViewModel.Item { GroupId = 2, Title = TextSource.GetText("TRIP_CARRENTALSIZE"), Text = VehicleSize, Type = TripDetailsViewModel.TypeOfCell.Read, HasTooltip = false, ToolitMargin = 0 });
            }

            // Always the last row, alone in its group.
            items.Add(new TripDetailsViewModel.Item { GroupId = 3, Text = SpecialInstructions, Type = TripDetailsViewModel.TypeOfCell.Instruction });

            return items;
        }

        /// <summary>
        /// Groups rows by GroupId into sections; GroupBy keeps sections in order of first
        /// appearance, and each group's key is its first row, whose Type decides how the section is
        /// built. Example: GroupIds 0, 0, 0, 1, 2, 2, 3 give four sections of three, one, two and
        /// one rows before the Button section is swapped.
        /// </summary>
        private IList<IList<IEditableTableViewItem>> CreateItems2D()
        {
            var items = Items;

            var items2 = items
                .GroupBy(item => item as TripDetailsViewModel.Item, new TripDetailsViewModel.ItemViewModelComparer())
                .SelectMany(group =>
                {
                    var groupItem = group.Key;

                    // Covers a load that stopped before the fields were built; the empty
                    // collection is assigned through the notifying setter.
                    if (DynamicFieldsWrapper is null)
                    {
                        DynamicFieldsWrapper = new ObservableCollection<TripsDynamicFieldDetailsWrapper>();
                    }

                    if (groupItem.Type == TripDetailsViewModel.TypeOfCell.Button)
                    {
                        // The dynamic-field section lists the wrappers directly instead of the
                        // placeholder row.
                        return new[] { DynamicFieldsWrapper.ToList<IEditableTableViewItem>() };
                    }
                    else if (groupItem.Type == TripDetailsViewModel.TypeOfCell.Instruction)
                    {
                        // The instructions section passes its heading text to the ToList
                        // extension.
                        return new[] { group.ToList(TextSource.GetText("TRIP_INSTRUCTIONS")) };
                    }
                    else
                    {
                        return new[] { group.ToList() };
                    }
                });

            return items2.ToArray();
        }

        private string _carRentalRequiredAtDest = "No";

        /// <summary>
        /// Treats rows as equal when their GroupId matches, which lets GroupBy merge them into one
        /// section.
        /// </summary>
        private class ItemViewModelComparer : IEqualityComparer<TripDetailsViewModel.Item>
        {
            public bool Equals(TripDetailsViewModel.Item x, TripDetailsViewModel.Item y)
            {
                return x.GroupId == y.GroupId;
            }

            public int GetHashCode(TripDetailsViewModel.Item obj)
            {
                return obj.GroupId.GetHashCode();
            }
        }

        /// <summary>
        /// Row model filled in CreateItemList; only ToolitMargin raises change notification.
        /// </summary>
        public class Item : MvxNotifyPropertyChanged, IEditableTableViewItem
        {
            public int GroupId { get; set; }
            public string Title { get; set; }
            public string Text { get; set; }
            public string Answer { get; set; }
            public string BtnTitle { get; set; }
            public TypeOfCell Type { get; set; }
            public bool HasTooltip { get; set; }
            int? _tooltipMaring;
            public int? ToolitMargin
            {
                get => _tooltipMaring;
                set
                {
                    _tooltipMaring = value;
                    RaisePropertyChanged(() => ToolitMargin);
                }
            }
            public IMvxCommand Command { get; set; }

            public Func<ObservableCollection<TripsDynamicFieldDetailsWrapper>> GetDynamicDicts;
            /// <summary>
            /// Calls the delegate on each read, so the row exposes the current
            /// DynamicFieldsWrapper; only the Button row sets GetDynamicDicts.
            /// </summary>
            public ObservableCollection<TripsDynamicFieldDetailsWrapper> DynamicDicts { get { return GetDynamicDicts(); } }
            /// <summary>
            /// Every row is read-only, and Clear does nothing.
            /// </summary>
            public bool IsEditable => false;
            public void Clear()
            {
            }
        }

        /// <summary>
        /// CreateItems2D builds Button and Instruction sections specially; Read and CarRental rows
        /// are grouped as they are.
        /// </summary>
        public enum TypeOfCell
        {
            Read = 0,
            Button = 1,
            Instruction = 2,
            CarRental = 3,
        }
    }
}
