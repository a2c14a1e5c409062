/*
 * Wraps one parent trip as a list row, borrowing the owning TripListViewModel's text source and
 * data service. Deleting asks for confirmation first; on OK the trip is deleted for the current
 * move and the owner reloads its whole list, which replaces this wrapper. An error from either
 * call is shown in an information dialog with its message. The label properties localize status
 * values and column titles.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using Galvifen.Freedom7.Mobile.Services.Helpers;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    public class TripListModelWrapper
    {
        private ParentTripModel _parentTripModel;
        private TripListViewModel _viewModel;
        public TripListModelWrapper(ParentTripModel dtoModel, TripListViewModel viewModel)
        {

            _parentTripModel = dtoModel;
            _viewModel = viewModel;
        }

        public IMvxLanguageBinder TextSource => _viewModel.TextSource;

        public ParentTripModel Item => _parentTripModel;

        private IDialogService _dialogService;
        /// <summary>
        /// Resolved from the IoC container on first use and then reused.
        /// </summary>
        public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());

        IMvxCommand _deleteCommand;
        public IMvxCommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new MvxCommand(() =>
        {
            DialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"), TextSource.GetText("TRIP_DELETEDLG"), TextSource.GetText("TASK_OKBTN"), TextSource.GetText("TRIP_CANCELBTN"), async () =>
            {
                try
                {
                    // The move id comes from AppSettings, not from the owner's CurrentMove
                    // property.
                    await _viewModel.DataService.DeleteTrip(AppSettings.CurrentMove.MoveId, _parentTripModel.TripId);
                    await _viewModel.RefreshData();
                }
                catch (System.Exception e)
                {
                    DialogService.ShowInformationDialog(e.Message, "OK");
                }
            });
        }));

        public string StatusLabel => Item.TripStatus.TripStatusString(TextSource);
        public string CurrentStatusLabel => Item.currentStatus.CurrentStatusString(TextSource);

        /// <summary>
        /// Each title ends with ": " so the view can place the value right after it.
        /// </summary>
        public string DepartureTitle => TextSource.GetText("TRIP_COLUMNDEPARTURE") + ": ";
        public string ReturnTitle => TextSource.GetText("TRIP_COLUMNRETURN") + ": ";
        public string BookingTitle => TextSource.GetText("TRIP_COLUMNBOOKING") + ": ";
    }
}
