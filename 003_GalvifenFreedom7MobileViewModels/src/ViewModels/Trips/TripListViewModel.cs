/*
 * Drives the trip list for the current move. Initialize subscribes to filter messages and then
 * awaits MonitorAppSettings; the move-setting hooks copy AppSettings.CurrentMove into CurrentMove,
 * which RefreshData reads. RefreshData runs when the view appears, on the refresh command, after a
 * filter message and after a row's delete; it wraps each parent trip with this view model and
 * loads the screen text the info commands read. Tapping a row opens trip details or, when the trip
 * has child trips, the child trip list, and the create command resets the selected trip state
 * before opening the editor.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Plugin.Messenger;
using Microsoft.AppCenter.Analytics;
using Galvifen.Freedom7.Mobile.Services.DTO;
using MvvmCross.ViewModels;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    public partial class TripListViewModel : BaseViewModel
    {
        // Used for message listening
        private MvxSubscriptionToken _token;

        public IDialogService _dialogService;
        public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());

        /// <summary>
        /// Null until the first RefreshData completes, after which it is never null; both info
        /// commands read DisplayText from it, so they rely on a load having finished.
        /// </summary>
        private ScreenTextModel _tripScreenTextModel;

        public TripListViewModel()
        {

        }

        #region Commands

        /// <summary>
        /// Both info commands read _tripScreenTextModel.DisplayText, which RefreshData loads. When
        /// DisplayText is non-empty it is placed into the policy text as format argument {0}.
        /// Otherwise the plain info text is shown.
        /// </summary>
        public IMvxCommand ShowInfoCommand => new MvxCommand(() =>
        {



            if (!string.IsNullOrEmpty(_tripScreenTextModel.DisplayText))
            {
                var warningMessage = string.Format(TextSource.GetText("TRIP_TRIPS_INFO_DIALOG_POLICY_V2"), _tripScreenTextModel.DisplayText);
                ShowAlertDialog("", warningMessage, "OK");

            }
            else
            {
                ShowAlertDialog("", TextSource.GetText("TRIP_TRIPS_INFO_DIALOG"), "OK");
            }


        });

        private IMvxAsyncCommand _showInfoDroidCommand;
        /// <summary>
        /// Same choice as ShowInfoCommand but shown through DialogService; this command is built
        /// once and cached, while ShowInfoCommand builds a new command on each read.
        /// </summary>
        public IMvxAsyncCommand ShowInfoDroidCommand => _showInfoDroidCommand ?? (_showInfoDroidCommand = new MvxAsyncCommand(async () =>
        {
            if (!string.IsNullOrEmpty(_tripScreenTextModel.DisplayText))
            {
                
                var warningMessage = string.Format(TextSource.GetText("TRIP_TRIPS_INFO_DIALOG_POLICY_V2"), _tripScreenTextModel.DisplayText);
                DialogService.ShowInformationDialog(warningMessage, "OK");
            }
            else
            {              
                DialogService.ShowInformationDialog(TextSource.GetText("TRIP_TRIPS_INFO_DIALOG"), "OK");
            }

        }));


        /// <summary>
        /// The subscription token is kept in a field because the MvvmCross messenger holds
        /// subscriptions weakly by default and drops them once the token is collected.
        /// </summary>
        public override async Task Initialize()
        {
            //Listen for filter messages
            _token = Messenger.Subscribe<TripsFilterMessage>(async (message) =>
            {
                await OnMessage(message);
            });
            await MonitorAppSettings();
        }

        private async Task OnMessage(TripsFilterMessage message)
        {
            // The new parameters replace the old ones and stay in use for every later refresh,
            // including those on view appearing and the refresh command.
            _filterParameters = message.Parameters;
            await RefreshData();
            // Set after the reload so the view scrolls to the top of the new list.
            ShouldScrollTop = true;
        }

        #endregion

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            await RefreshData();
        }

        /// <summary>
        /// Resolved from the IoC container on every read; the row wrappers use it to delete trips.
        /// </summary>
        public ITripService DataService => Mvx.IoCProvider.Resolve<ITripService>();

        #region Properties

        public string Title => TextSource.GetText("TRIP_TRIPSTITLE");

        public string TripVerbiage => TextSource.GetText("TRIP_TRIPSVERBIAGE");

        private string _tripVerbiageNoHTML;
        public string TripVerbiageNoHTML
        {
            get => _tripVerbiageNoHTML;
            set
            {
                _tripVerbiageNoHTML = value;
                RaisePropertyChanged(() => TripVerbiageNoHTML);
            }
        }

        private ObservableCollection<TripListModelWrapper> _trips;
        public ObservableCollection<TripListModelWrapper> Trips
        {
            get => _trips;
            set => SetProperty(ref _trips, value);
        }

        private bool _shouldScrollTop;
        public bool ShouldScrollTop
        {
            get => _shouldScrollTop;
            // The setter raises PropertyChanged even when the value is already true, so each
            // filter message notifies the view again, which SetProperty would skip for an
            // unchanged value.
            set
            {
                _shouldScrollTop = value;
                RaisePropertyChanged(() => ShouldScrollTop);
            }
        }

        /// <summary>
        /// Both hooks only copy the current move; RefreshData reads CurrentMove.MoveId, so
        /// CurrentMove must be set before a load.
        /// </summary>
        protected override async Task OnCurrentMoveSettingInit()
        {
            CurrentMove = AppSettings.CurrentMove;

        }
        protected override async Task OnCurrentMoveSettingChanged()
        {
            CurrentMove = AppSettings.CurrentMove;

        }


        MoveChooserItem _currentMove;
        public MoveChooserItem CurrentMove
        {
            get => _currentMove;
            set
            {
                _currentMove = value;
                RaisePropertyChanged(() => CurrentMove);
            }
        }


        #endregion

        #region Commands

        private IMvxAsyncCommand _refreshCommand;


        public IMvxAsyncCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new MvxAsyncCommand(async () =>
        {
            await RefreshData();
        }));


        private IMvxAsyncCommand _createTripCommand;
        public IMvxAsyncCommand CreateTripCommand => _createTripCommand ?? (_createTripCommand = new MvxAsyncCommand(async () =>
        {
            // The selected dependants, current trip id and current trip model are all reset so the
            // editor opens on a new, empty trip.
            IsBusy = true;
            try
            {
                DataService.ClearSelectedDependants();
                AppSettings.CurrentTripId = string.Empty;
                DataService.UpdateCurrentTrip(new TripModel());

               
                await Navigator.Navigate<TripEditViewModel>();

                IsBusy = false;
            }
            catch (Exception e)
            {
                // IsBusy is cleared on both paths; on failure an analytics event is logged and
                // LogOut is called with the exception message.
                IsBusy = false;
                Analytics.TrackEvent("TripListViewModel CreateTrip CrashAvoided");
                await LogOut(e.Message, false);
            }

        }));

        public IMvxAsyncCommand<TripListModelWrapper> _itemClickCommand;
        public IMvxAsyncCommand<TripListModelWrapper> ItemClickCommand => _itemClickCommand ?? (_itemClickCommand = new MvxAsyncCommand<TripListModelWrapper>(async (item) =>
        {
            IsBusy = true;
            try
            {
                DataService.ClearSelectedDependants();

                // A null or empty ChildTrips list opens the details page with the trip id;
                // otherwise the child trip list opens with the id passed as a string.
                if (item.Item.ChildTrips == null || item.Item.ChildTrips.Count == 0)
                {

                    await Navigator.Navigate<TripDetailsViewModel, TripEditParameter>(new TripEditParameter
                    {
                        TripId = item.Item.TripId
                    });
                }
                else
                {
                    await Navigator.Navigate<ChildTripsViewModel, string>(item.Item.TripId.ToString());
                }

                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                Analytics.TrackEvent("TripListViewModel ItemClick CrashAvoided");
                await LogOut(e.Message, false);
            }

        }));

        #endregion

        #region Filter

        /// <summary>
        /// Starts with default parameters, which every load uses until the first filter message
        /// replaces them.
        /// </summary>
        private TripFilterParameters _filterParameters = new TripFilterParameters();

        #endregion

        /// <summary>
        /// Loads the move's trips, each with its child trips, and the policy text of the info
        /// dialog.
        /// </summary>
        public Task RefreshData()
        {
            return LaunchServAction(async () =>
            {
                // Trips is replaced before the screen text is fetched, so the list appears even
                // while the second call is pending.
                var trips = await DataService.GetParentTrips(CurrentMove.MoveId, _filterParameters);
                Trips = new ObservableCollection<TripListModelWrapper>(trips.Select(t => new TripListModelWrapper(t, this)));
                // A null result or an empty list falls back to a new ScreenTextModel; when its
                // DisplayText is null or empty the info commands show the plain info text.
                _tripScreenTextModel = (await DataService.GetTripScreenTextByPolicy(CurrentMove.MoveId))?.FirstOrDefault() ?? new ScreenTextModel();
            });
        }

        #region Navigation Items

        //Back Nav Command
        IMvxCommand _backCommand => new MvxCommand(() => BaseViewModel.Navigator.Close(this));
        //Back Command
        public IMvxCommand BackCommand => _backCommand;

        IMvxCommand _showMoveInfoMenuCommand;
        public IMvxCommand ShowMoveInfoMenuCommand => _showMoveInfoMenuCommand;

        #endregion
    }
}
