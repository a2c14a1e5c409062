/*
 * Backs the general-info page of the home-purchase claim flow. Each unblocked refresh fetches the
 * current move's profile and keeps it in _moveProfile. Next sends that stored profile back through
 * LaunchServAction and then navigates forward, so a refresh must have filled it first. Back
 * navigates without saving. The title comes from the draft's long name in Prepare, and Purchasers
 * starts as a fixed two-entry list.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.GeneralInfo
{
    public class HomeExpensesGeneralInfoHPViewModel : ClaimBaseViewModel
    {
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Expression-bodied, so the service is resolved from the IoC container on every access
        /// rather than once.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        private string _destinationAddress;
        public string DestinationAddress
        {
            get => _destinationAddress;
            set => SetProperty(ref _destinationAddress, value);
        }
        private int _countryId;
        public int CountryId
        {
            get => _countryId;
            set => SetProperty(ref _countryId, value);
        }
        private int _stateId;
        public int StateId
        {
            get => _stateId;
            set => SetProperty(ref _stateId, value);
        }
        private ObservableCollection<string> _purchasers;
        public ObservableCollection<string> Purchasers
        {
            get => _purchasers;
            set => SetProperty(ref _purchasers, value);
        }

        public HomeExpensesGeneralInfoHPViewModel()
        {
            // A fixed list of two choices, set once in the constructor.
            Purchasers = new ObservableCollection<string>
            {
                "USA",
                "Canada"
            };
        }
        protected override async Task OnRefresh()
        {
            // While _blockRefresh is set, the stored profile is kept and no service call is made.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                IsBusy = true;

                var moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                // Stored so that UpdateMoveProfile can send the same profile back when the user
                // moves on.
                _moveProfile = moveProfile;
            }
            finally
            {
                IsBusy = false;
            }
        }
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Back makes no service call, so the profile is not sent when leaving backwards.
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // The update is awaited before navigation, so Next starts only after the service
                // call finishes.
                await UpdateMoveProfile();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task<bool> UpdateMoveProfile()
        {
            // Success is read afterwards from ServiceSucceeded, which LaunchServAction is expected
            // to set.
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
            return ServiceSucceeded;
        }
        public override void Prepare(ClaimFlowParameter parameter)
        {
            // The null-conditional chain gives a null title when the parameter or its DraftState
            // is null; it is set before base.Prepare runs.
            Title = parameter?.DraftState?.LongName;
            base.Prepare(parameter);
        }
    }
}
