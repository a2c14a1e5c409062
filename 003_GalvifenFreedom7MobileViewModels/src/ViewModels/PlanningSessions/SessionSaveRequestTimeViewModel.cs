/*
 * Loads the move's available times for the date in AppSettings.CreateSessionSelectedDate and shows
 * each one as its own single-entry group. Initialize starts app-settings monitoring,
 * OnCurrentMoveSettingInit sets cpk from AppSettings.CurrentMove, and ViewCreated then calls
 * GetSession. A pick arrives as a group through SelectCommandItem or SelectCommand and is mapped
 * back to its AvailableTimesResponse by time text. ItemClickCommand then records the time,
 * publishes the selection message and closes the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Xamarin.Essentials;
using MvvmCross;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.ViewModels.Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions
{
    /// <summary>
    /// Lists the free time slots for the date chosen earlier; picking one reports it
    /// back and closes this view.
    /// </summary>
    public class SessionSaveRequestTimeViewModel : BaseViewModel
    {
        /// <summary>
        /// Kept after loading so a picked group can be mapped back to its full response, including
        /// InventoryID.
        /// </summary>
        private List<AvailableTimesResponse> _availableTimesResponses;
        private List<SimpleListItemGroup> _times;

        /// <summary>
        /// Resolved when the view model is constructed, not on first use.
        /// </summary>
        private IPlanningSessionsService _dataService = Mvx.IoCProvider.Resolve<IPlanningSessionsService>();

        public SessionSaveRequestTimeViewModel()
        {
        }

        public string Title => "Select a Time Slot";

        public List<SimpleListItemGroup> Times
        {
            get => _times;
            set => SetProperty(ref _times, value);
        }

        private bool _completedDataCheck;
        public bool CompletedDataCheck
        {
            get => _completedDataCheck;
            set => SetProperty(ref _completedDataCheck, value);
        }

        private IMvxCommand<AvailableTimesResponse> _itemClickCommand;
        public IMvxCommand<AvailableTimesResponse> ItemClickCommand
        {
            get
            {
                return _itemClickCommand ?? (_itemClickCommand = new MvxAsyncCommand<AvailableTimesResponse>(async (item) =>
                    {
                        // The time text goes into AppSettings and into the message, and the
                        // message also carries the slot's InventoryID. The view closes only after
                        // publishing.
                        AppSettings.CreateSessionSelectedTimeString = item.AvailableTime;

                        Messenger.Publish(new SessionTimeSelectedMessage(this)
                        {
                            Selected = new DictionaryItemModel(item.InventoryID, item.AvailableTime)
                        });

                        await Navigator.Close(this);
                    })
                );
            }
        }
     
        public IMvxCommand<SimpleListItemGroup> SelectCommandItem
        {
            get
            {
                // Builds a new command on each read. First throws when no loaded time equals the
                // group's Title, and when several times are equal it picks the first one.
                return new MvxCommand<SimpleListItemGroup>((item) =>
                {
                    AvailableTimesResponse item2 = _availableTimesResponses.Where(c => c.AvailableTime == item.Title).First();
                    ItemClickCommand.Execute(item2);
                });
            }
        }

        /// <summary>
        /// Same lookup as SelectCommandItem, for callers that invoke it directly rather than
        /// through a command.
        /// </summary>
        public void SelectCommand(SimpleListItemGroup item)
        {
            AvailableTimesResponse item2 = _availableTimesResponses.Where(c => c.AvailableTime == item.Title).First();
            ItemClickCommand.Execute(item2);
        }
        public override async Task Initialize()
        {
            await MonitorAppSettings();
        }

        /// <summary>
        /// async void: a failure in GetSession is caught here, and CompletedDataCheck stays false.
        /// </summary>
        public override async void ViewCreated()
        {
            base.ViewCreated();
            CompletedDataCheck = false;
            try
            {
                await GetSession();
            }
            catch (Exception ex)
            {
                Services.Logger.Instance.Error(ex);
            }
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            cpk = AppSettings.CurrentMove;
            await base.OnCurrentMoveSettingInit();
        }

        public async Task GetSession()
        {
            // The date must already be stored in AppSettings by the screen that opened this one.
            _availableTimesResponses = await _dataService.GetAvailableTimeAsync(cpk.MoveId,
                new AvailableTimesRequest { GiveDate = AppSettings.CreateSessionSelectedDate });

            // One group per slot, each holding only that slot's time text. The selection lookup
            // compares that text with the group's Title.
            Times = _availableTimesResponses.Select(item => new SimpleListItemGroup(new List<string>() { item.AvailableTime })).ToList();

            CompletedDataCheck = true;
        }
    }
}
