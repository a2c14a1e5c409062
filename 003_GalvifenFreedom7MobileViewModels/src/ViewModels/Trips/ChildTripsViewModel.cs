/*
 * Lists one parent trip followed by its child trips for the current move, and lets the user open,
 * delete or create trips. Prepare stores the parent trip's id. Initialize subscribes to filter
 * messages and records the current move. ViewAppearing, RefreshCommand and each filter message all
 * reload the list through RefreshData. Every row is a ChildTripsModelWrapper holding a reference
 * back to this view model, so a row's delete can use the view model's trip service and then reload
 * the whole list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Localization;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MvvmCross;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Acr.Settings;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    /// <summary>
    /// Model wrapper class for the ChildTripModel.
    /// </summary>
    public class ChildTripsModelWrapper
    {
        /// <summary>
        /// The trip shown by this row. It is assigned only in the constructor, so the labels and
        /// the delete command always act on the same trip.
        /// </summary>
        private ChildTripModel _childTripModel;
        /// <summary>
        /// Back-reference used for the text source, the trip service and the reload after a delete.
        /// </summary>
        private ChildTripsViewModel _viewModel;

        public ChildTripsModelWrapper(ChildTripModel dtoModel, ChildTripsViewModel viewModel)
        {
            _childTripModel = dtoModel;
            _viewModel = viewModel;
        }

        public IMvxLanguageBinder TextSource
        {
            get
            {
                return _viewModel.TextSource;
            }
        }

        public ChildTripModel Item
        {
            get { return _childTripModel; }
        }

        private IDialogService _dialogService;

        public IDialogService DialogService
        {
            get
            {
                // Resolved from the IoC container on first use and kept, so each row resolves the
                // dialog service at most once.
                if (_dialogService == null)
                {
                    _dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
                }

                return _dialogService;
            }
        }

        private IMvxCommand _deleteCommand;

        public IMvxCommand DeleteCommand
        {
            get
            {
                // Created once per row and cached. The move id comes from AppSettings.CurrentMove,
                // not from the view model's CurrentMove property. The list is reloaded only after
                // the delete call has completed.
                return _deleteCommand ?? (_deleteCommand = new MvxCommand(
                  () =>
                    {
                        // The confirmation callback is an async lambda passed as a plain Action,
                        // so it runs fire-and-forget and an exception thrown by the delete or
                        // refresh is caught here and shown to the user.
                        DialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), TextSource.GetText("TRIP_DELETEDLG"), TextSource.GetText("TASK_OKBTN"), TextSource.GetText("TRIP_CANCELBTN"), new Action(async () =>
                        {
                            try
                            {
                                await _viewModel.DataService.DeleteTrip(AppSettings.CurrentMove.MoveId, _childTripModel.TripId);
                                await _viewModel.RefreshData();
                            }
                            catch (Exception e)
                            {
                                // Catches a failure in either the delete or the reload, and shows
                                // only the exception message without retrying.
                                DialogService.ShowInformationDialog(e.Message, "OK");
                            }
                        }));
                    }));
            }
        }

        public string StatusLabel
        {
            // The DTO builds the status text from its own TripStatus value and the shared text
            // source.
            get { return Item.GetTripStatusString(Item.TripStatus, TextSource); }
        }

        public string CurrentStatusLabel
        {
            get { return Item.GetCurrentStatusString(Item.currentStatus, TextSource); }
        }
        public String DepartureTitle
        {
            // A colon and a space are appended to the localised label so the value can follow it
            // directly.
            get { return TextSource.GetText("TRIP_COLUMNDEPARTURE") + ": "; }
        }
        public String ReturnTitle
        {
            get { return TextSource.GetText("TRIP_COLUMNRETURN") + ": "; }
        }
        public String BookingTitle
        {
            get { return TextSource.GetText("TRIP_COLUMNBOOKING") + ": "; }
        }
    }

    /// <summary>
    /// ViewModel for the trip child travel list view.
    /// </summary>
    public partial class ChildTripsViewModel : BaseViewModel<string>
    {
        /// <summary>
        /// Starts with default filter values and is replaced only in OnMessage. Every RefreshData
        /// passes the current value to GetParentTrips.
        /// </summary>
        private TripFilterParameters _filterParameters = new TripFilterParameters();
        private ObservableCollection<ChildTripsModelWrapper> _trips;
        /// <summary>
        /// Kept in a field because the MvvmCross messenger holds subscriptions weakly by default,
        /// and the subscription ends once its token is collected.
        /// </summary>
        private MvxSubscriptionToken _token;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title { get; set; }
        public string TripVerbiage { get { return TextSource.GetText("TRIP_TRIPSVERBIAGE"); }  }

        private string _tripVerbiageNoHTML;

        public string TripVerbiageNoHTML
        {
            get { return _tripVerbiageNoHTML; }
            set { 
                _tripVerbiageNoHTML = value;
                RaisePropertyChanged(() => TripVerbiageNoHTML);
            }
        }

        /// <summary>
        /// Gets or sets the trips.
        /// </summary>
        public ObservableCollection<ChildTripsModelWrapper> Trips
        {
            get { return _trips; }
            // RefreshData always assigns a new collection instance, so SetProperty's equality
            // check never suppresses the change notification after a reload.
            set { SetProperty(ref _trips, value); }
        }


        private bool _shouldScrollTop;

        public bool ShouldScrollTop
        {
            get { return _shouldScrollTop; }
            set
            {
                // The setter raises a change even when the value is already true, so the view is
                // told to scroll on every filter message, not just the first.
                _shouldScrollTop = value;
                RaisePropertyChanged(() => ShouldScrollTop);
            }
        }

        public MoveChooserItem CurrentMove
        {
            get { return _currentMove; }
            set
            {
                _currentMove = value;
                RaisePropertyChanged(() => CurrentMove);
            }
        }

        /// <summary>
        /// Gets the trip service.
        /// </summary>
        public ITripService DataService
        {
            // Resolved from the IoC container on every access rather than cached.
            get { return Mvx.IoCProvider.Resolve<ITripService>(); }
        }

        private IMvxAsyncCommand _showInfoDroidCommand;

        public IDialogService _dialogService;

        public IMvxCommand ShowInfoCommand
        {
            get
            {
                // A new command is built on each read. It shows the policy text through the base
                // class alert with an empty title.
                return new MvxCommand(
                    () =>
                    {
                        // The policy text is used as a format string. When the screen text has a
                        // display text, string.Format inserts it; otherwise the template is shown
                        // as stored.
                        if (!string.IsNullOrEmpty(_tripDetailScreenTextModel.DisplayText))
                        {
                            ShowAlertDialog("", string.Format(TextSource.GetText("TRIP_TRIPS_INFO_DIALOG_POLICY_V2"), _tripDetailScreenTextModel.DisplayText), "OK");
                        }
                        else
                        {
                            ShowAlertDialog("", TextSource.GetText("TRIP_TRIPS_INFO_DIALOG_POLICY_V2"), "OK");
                        }
                    });
            }
        }

        public IDialogService DialogService
        {
            get
            {
                if (_dialogService == null)
                {
                    _dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
                }

                return _dialogService;
            }
        }

        public IMvxAsyncCommand ShowInfoDroidCommand
        {
            get
            {
                // Makes the same text choice as ShowInfoCommand, but the command is cached and
                // shows the text through the dialog service's information dialog.
                return _showInfoDroidCommand ?? (_showInfoDroidCommand = new MvxAsyncCommand(
                    async () =>
                    {
                        if (!string.IsNullOrEmpty(_tripDetailScreenTextModel.DisplayText))
                        {
                            DialogService.ShowInformationDialog(string.Format(TextSource.GetText("TRIP_TRIPS_INFO_DIALOG_POLICY_V2"), _tripDetailScreenTextModel.DisplayText),"OK");
                        }
                        else
                        {
                            DialogService.ShowInformationDialog(TextSource.GetText("TRIP_TRIPS_INFO_DIALOG_POLICY_V2"), "OK");
                        }
                    }));
            }
        }

        public override void Prepare(string parameter)
        {
            // The id of the parent trip to show. RefreshData keeps only the parent trip whose
            // TripId equals this value.
            _parameter = parameter;
        }

        public override async Task Initialize()
        {
            Title = TextSource.GetText("TRIP_CHILD_TITLE");
            _token = Messenger.Subscribe<TripsFilterMessage>(async (message) =>
            {
                await this.OnMessage(message);
            });

            // Passing true makes the base class call OnCurrentMoveSettingInit, so
            // CurrentMove is set during initialization.
            await MonitorAppSettings(initCurrentMoveSetting: true);
        }
        string _parameter;

        protected override Task OnCurrentMoveSettingInit()
        {
            // Only records the move. Loading the list is left to RefreshData, which reads
            // CurrentMove.MoveId.
            CurrentMove = AppSettings.CurrentMove;
            return CompletedTask;
        }

        protected override Task OnCurrentMoveSettingChanged()
        {
            // The list is not reloaded here; the next RefreshData uses the new move.
            CurrentMove = AppSettings.CurrentMove;
            return CompletedTask;
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            // Reloads on every appearance, so the list is fetched again after coming back from a
            // screen opened here.
            await RefreshData();
        }

        public IMvxAsyncCommand RefreshCommand
        {
            get
            {
                return _refreshCommand ?? (_refreshCommand = new MvxAsyncCommand(async () =>
                {
                    await RefreshData();
                }));
            }
        }
        public IMvxAsyncCommand<ChildTripsModelWrapper> _itemClickCommand;
        private IMvxAsyncCommand _refreshCommand;

        public IMvxAsyncCommand CreateTripCommand
        {
            get
            {
                return _createTripCommand ?? (_createTripCommand = new MvxAsyncCommand(async () =>
                {
                    IsBusy = true;
                    try
                    {
                        // Resets the shared trip state in the service before navigating: no
                        // selected dependants, no current trip id, and a new empty TripModel as
                        // the current trip.
                        DataService.ClearSelectedDependants();
                        AppSettings.CurrentTripId = String.Empty;
                        DataService.UpdateCurrentTrip(new TripModel());
                        await Navigator.Navigate<TripEditViewModel>();
                        IsBusy=false;
                    }
                    catch (Exception e)
                    {
                        IsBusy = false;
                        // Any failure while preparing or navigating clears the busy flag and calls
                        // LogOut with the exception message.
                        await LogOut(e.Message);
                    }
                }));
            }
        }


        private IMvxAsyncCommand _createTripCommand;

        public IMvxAsyncCommand<ChildTripsModelWrapper> ItemClickCommand
        {
            get { return _itemClickCommand ?? (_itemClickCommand = new MvxAsyncCommand<ChildTripsModelWrapper>(async (ChildTripsModelWrapper item) =>
            {
   
                IsBusy = true;
                try
                {
                    // Selected dependants are cleared before the details screen opens, and only
                    // the trip id is passed to it.
                    DataService.ClearSelectedDependants();
                    await Navigator.Navigate<TripDetailsViewModel, TripEditParameter>(new TripEditParameter
                    {
                        TripId = item.Item.TripId
                    });
                    IsBusy = false;
                }
                catch (Exception e)
                {
                    IsBusy = false;
                    await LogOut(e.Message);
                }
            })); }
        }


        private ScreenTextModel _tripDetailScreenTextModel;
        private IMvxCommand _showMoveInfoMenuCommand;

        /// <summary>
        /// Loads the parent trip named by the parameter and lists it first, followed by its child
        /// trips, with the policy text of the info dialog.
        /// </summary>
        public Task RefreshData()
        {
            return LaunchServAction(async () =>
            {
                // Parent trips are fetched with the current filter, and the one whose id matches
                // the Prepare parameter is taken. If none matches, the list ends up empty.
                var parent = (await DataService.GetParentTrips(CurrentMove.MoveId, _filterParameters)).FirstOrDefault(t => t.TripId == _parameter);
                var trips = new List<ChildTripModel>();
                if (parent != null)
                {
                    // The parent is converted to a ChildTripModel and placed first, followed by
                    // its child trips; a null ChildTrips counts as none. For example, a parent
                    // with two child trips gives three rows, parent first.
                    trips.Add(new ChildTripModel(parent));
                    trips.AddRange(parent.ChildTrips ?? new List<ChildTripModel>());
                }
                Trips = new ObservableCollection<ChildTripsModelWrapper>(trips.Select(t => new ChildTripsModelWrapper(t, this)));
                // A null or empty result falls back to a new ScreenTextModel, so this field is
                // never null after a refresh.
                _tripDetailScreenTextModel = (await DataService.GetTripEditScreenTextByPolicy(CurrentMove.MoveId))?.FirstOrDefault() ?? new ScreenTextModel();
            });
        }

        private async Task OnMessage(TripsFilterMessage message)
        {
            // The new parameters replace the old ones before the reload, and scrolling to the top
            // is requested only once the new list has been set.
            this._filterParameters = message.Parameters;
            await RefreshData();

            this.ShouldScrollTop = true;
        }

        IMvxCommand _backCommand
        {
            get
            {
                // Built anew on every read of BackCommand; it closes this view model.
                return new MvxCommand(
                    () =>
                    {
                        Navigator.Close(this);
                    });
            }
        }

        public IMvxCommand BackCommand
        {
            get
            {
                return _backCommand;
            }
        }

        public IMvxCommand ShowMoveInfoMenuCommand 
        {
            get
            {
                return _showMoveInfoMenuCommand;
            }
        }
    }
}
