/*
 * Shows, read-only, the move persons chosen as dependants of the current trip. Initialize starts
 * app-settings monitoring with initialization, which records the current move and calls
 * RefreshData. RefreshData matches the selected person ids held by the trip service against the
 * move's persons from the same service. Within this class, the list is loaded only during that
 * initialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    public partial class TripDetailsDependantsInfoViewModel : BaseViewModel
    {
        private MoveChooserItem _currentMove;
        private ITripService _dataService;

        public ITripService DataService
        {
            // Resolved on first use and cached for later calls.
            get { return _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<ITripService>()); }
        }

        public string Title
        {
            get { return TextSource.GetText("MOBILE_TRIPSDEPENDANTSINFORMATION"); }
        }

        public IMvxCommand BackCommand
        {
            get
            {
                // Created on first read and cached; it closes this view model.
                return _backCommand ?? (_backCommand = new MvxAsyncCommand(()=>Navigator.Close(this)));
            }
        }

        private List<TripEditDependantWrapper> _dependants;

        public List<TripEditDependantWrapper> Dependants
        {
            get { return _dependants; }
            set
            {
                _dependants = value;
                RaisePropertyChanged(() => Dependants);
            }
        }

        private List<int> _selectedDependants;

        public List<int> SelectedDependants
        {
            get { return _selectedDependants; }
            set
            {
                _selectedDependants = value;
                RaisePropertyChanged(() => SelectedDependants);
            }
        }

        public override async Task Initialize()
        {
            // With true the base class calls OnCurrentMoveSettingInit, which loads the
            // dependants.
            await MonitorAppSettings(initCurrentMoveSetting: true);
        }

        protected override Task OnCurrentMoveSettingInit()
        {
            // _currentMove must be set before RefreshData runs, because RefreshData reads its
            // MoveId.
            _currentMove = AppSettings.CurrentMove;
            return RefreshData();
        }

        IMvxCommand _backCommand;

        /// <summary>
        /// The dependants chosen for the current trip, as stored in the trip service.
        /// </summary>
        private async Task RefreshData()
        {
            SelectedDependants = DataService.GetSelectedDependants();
            var persons = await DataService.GetMovePersons(_currentMove.MoveId);
            // Persons keep the order returned by GetMovePersons, not the order of the selected
            // ids, and each one is marked Selected. For example, ids [7, 3] with persons 3, 5 and
            // 7 give wrappers for 3 then 7. A repeated id adds no extra row, and an empty
            // selection gives an empty list.
            Dependants = persons
                .Where(p => SelectedDependants.Contains(p.PersonId))
                .Select(p => new TripEditDependantWrapper(p) { Selected = true })
                .ToList();
        }
       
    }
}
