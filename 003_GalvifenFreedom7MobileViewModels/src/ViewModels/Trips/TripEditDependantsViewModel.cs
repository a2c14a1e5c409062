/*
 * Lists the dependants of the current move so the user can pick which of them join a trip, and
 * stores the picked person ids back in the trip service. Initialize hands over to the base
 * settings monitor, and OnCurrentMoveSettingInit keeps the current move in cpk before loading. The
 * list is rebuilt as new wrappers on each load, so earlier checkbox state is replaced by the
 * service's state. SubmitCommand then writes the selection and closes the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using MvvmCross;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
    public class TripEditDependantsViewModel : BaseViewModel
    {
        // service(s)
        private ITripService _dataService;
        public ITripService DataService => _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<ITripService>());

        // collection(s)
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
        // command(s)
        private IMvxCommand<TripEditDependantWrapper> _itemClick;
        public IMvxCommand<TripEditDependantWrapper> ItemClick
        {
            get
            {
                // Toggles the tapped wrapper directly, which matches what the wrapper's own
                // ItemClick does.
                return _itemClick ?? (_itemClick = new MvxCommand<TripEditDependantWrapper>((item) => {
                    item.Selected = !item.Selected;
                }));
            }
        }

        public IMvxCommand _submitCommand;
        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }
		protected override Task OnCurrentMoveSettingInit()
		{
			// RefreshData reads cpk.MoveId, so cpk must be set before the load starts.
			cpk = AppSettings.CurrentMove;
			return RefreshData();
        }
        /// <summary>
        /// A dependant starts checked if its PersonId is in the service's stored selection or among
        /// the current trip's persons. A person found only in the trip is still checked, and a null
        /// selection or a missing trip counts as not found.
        /// </summary>
        private async Task RefreshData()
		{
            // gets all the dependants
            var dependants = await DataService.GetMovePersons(cpk.MoveId);

            // removes all the policyholder(s)
            dependants.RemoveAll(s => s.Type == PersonDataType.Member);

            // gets all already selected dependants
            var selectedDependants = DataService.GetSelectedDependants();

            // initalizes
            Dependants = dependants.Select(s => new TripEditDependantWrapper(s) {
                Selected = (selectedDependants?.Contains(s.PersonId) ?? false) || (DataService.GetCurrentTrip()?.Persons?.Any(p => p.PersonId == s.PersonId) ?? false)
            }).ToList();
		}

        public string Title => TextSource.GetText("MOBILE_TRIPSSELECTDEPENDANTS");
        public IMvxCommand SubmitCommand => _submitCommand ?? (_submitCommand = new MvxCommand(async () =>
        {
            // Submitting before the first load has filled Dependants stores nothing and leaves the
            // view open.
            if (Dependants == null)
                return;
            // This replaces the stored selection with the ids of the checked rows, in list order,
            // and passes an empty list when none are checked.
            DataService.SetSelectedDependants(Dependants.Where(s => s.Selected).Select(s => s.Dependant.PersonId).ToList());
            // The view closes only after the selection has been stored.
            await Navigator.Close(this);
        }));
    }
}
