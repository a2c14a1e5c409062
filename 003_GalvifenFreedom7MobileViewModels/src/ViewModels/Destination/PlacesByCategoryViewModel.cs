/*
 * Base for the destination place lists, holding the loaded places, the selected place id and the
 * move read from app settings. The constructor starts Initialize without waiting for it.
 * Initialize monitors app settings, and the settings callback copies the current move into
 * CurrentMove. Each subclass overrides Initialize, awaits this base version first and then reads
 * CurrentMove to query its category. A row tap stores the chosen place's id in PlaceId. The detail
 * command closes this list and opens the detail page.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Google_API;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination
{
    public class PlacesByCategoryViewModel : BaseViewModel
    {

        protected int _moveId;
        private ObservableCollection<PlaceWrapper> _places;
        string placeId;

        #region Services
        protected IPlacesService _placesService;
        #endregion

        #region Navigation
        protected Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser.MoveChooserItem CurrentMove;
        #endregion


        /// <summary>
        /// Expression-bodied, so each read builds a fresh command that closes this view model.
        /// </summary>
        private IMvxAsyncCommand _dismissViewCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        public IMvxAsyncCommand<PlaceWrapper> ShowPlaceDetail
        {
            get
            {
                // Closes this list first, then returns the navigation task that passes the tapped
                // wrapper to the detail page as its parameter.
                return new MvxAsyncCommand<PlaceWrapper>((item) =>
                {
                    Navigator.Close(this);
                    return Navigator.Navigate<DestinationSelectedPlaceViewModel, PlaceWrapper>(item);
                });
            }
        }

        public IMvxAsyncCommand DissmissViewCommand
        {
            get
            {
                return _dismissViewCommand;
            }
        }
        

        public PlacesByCategoryViewModel(IPlacesService placesService)
        {
            this._placesService = placesService;
            // Initialize is virtual, so this runs the subclass override; nothing waits for it, and
            // Places stays null until that override assigns it.
            Task.Factory.StartNew(Initialize);
        }


        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            CurrentMove = AppSettings.CurrentMove;
            await BaseViewModel.CompletedTask;
        }

        public ObservableCollection<PlaceWrapper> Places
        {
            get
            {
                return _places;
            }
            set
            {
                _places = value;
                RaisePropertyChanged(() => Places);
            }
        }

        public string PlaceId
        {
            get
            {
                return placeId;
            }
            set
            {
                placeId = value;
                // A null or empty id is still stored but raises no change notification, so bound
                // views react only to a real selection.
                if(!string.IsNullOrEmpty(value))
                {
                    RaisePropertyChanged(() => PlaceId);
                }
            }
        }
        
    }
}
