/*
 * Runs the vehicle step of a travel claim's eligibility flow. It shows one editable card per
 * vehicle, validates the cards, and writes what the user entered into both the claim draft and the
 * user's move profile. OnLoad fetches the move profile. OnRefresh then loads the option
 * dictionaries, builds cards from the profile and, when the draft already holds vehicles, rebuilds
 * the cards from the draft instead. OnNext and OnBack both push the cards into the draft and the
 * profile and save the draft before navigating, but only OnNext validates first.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class VehicleEligibilityViewModel : BaseTravelEligibilityViewModel, INotifyCardHeightChanged
    {
        #region CTOR

        public VehicleEligibilityViewModel(IDialogService dialogService) : base(dialogService)
        {

        }

        #endregion

        #region Events

        /// <summary>
        /// Raised whenever a vehicle card invokes the callback it was given in InitializeVehicles
        /// or RefreshEligibilityFromDraft, so the hosting view can remeasure the cards.
        /// </summary>
        public event EventHandler OnCardHeightChanged;

        #endregion

        #region Private Properties

        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Resolved from the IoC container on every access instead of being held in a field; the
        /// same applies to DictionaryService below.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();
        /// <summary>
        /// These option lists are shared by every card. InitializeVehicles fills them, and they
        /// must be set before any card is built, because each card receives them in its
        /// constructor.
        /// </summary>
        private List<DictionaryItemStringModel> _vehicleIntensions;
        private List<DictionaryItemStringModel> _vehicleTypes;
        private List<DictionaryItemStringModel> _vehicleProvincies;

        MvxObservableCollection<VehicleInfoViewModel> _vehicles;
        public MvxObservableCollection<VehicleInfoViewModel> Vehicles
        {
            get { return _vehicles; }
            // Both builders assign a whole new collection rather than editing this one, so raising
            // the change here is what makes bindings show the new cards.
            set
            {
                _vehicles = value;
                RaisePropertyChanged(() => Vehicles);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// No page-level rules are registered; the checks live in each vehicle card and are
        /// combined in ValidateEligibility.
        /// </summary>
        public override void AddValidationRules()
        {
        }

        #endregion

        #region Protected Methods

        protected override async Task OnRefresh()
        {
            // Stop the method to avoid Moveprofile null error
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                InitBusyOwner();
                IsBusy = true;
                if (AppSettings.CurrentMove != null)
                {
                    // The profile fetched in OnLoad is reused, so the service is called here only
                    // while _moveProfile is still null. Dictionaries and cards are built only when
                    // a current move exists.
                    _moveProfile = _moveProfile ?? await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    await InitializeVehicles();
                }
            }
            finally
            {
                IsBusy = false;
            }

            IsBusy = true;

            // This runs after InitializeVehicles, so vehicles stored in the draft replace the
            // profile-based cards and still receive the option lists loaded above.
            RefreshEligibilityFromDraft();

            // Validation is enabled only from this point, so ValidateEligibility does nothing
            // while the cards are being built.
            _canValidate = true;

            await base.OnRefresh();

            IsBusy = false;
        }

        protected async Task InitializeVehicles()
        {
            var intensions = await DictionaryService.Get("vehicleintensions");
            _vehicleIntensions = intensions.Select((d) => new DictionaryItemStringModel(d)).ToList();

            var types = await DictionaryService.Get("vehicletypes");
            _vehicleTypes = types.Select((d) => new DictionaryItemStringModel(d)).ToList();

            // Unlike the other two lookups, the province list is requested for ProvinceCanadaId.
            var provincies = await DictionaryService.Get("provinces", ProvinceCanadaId);
            _vehicleProvincies = provincies.Select((d) => new DictionaryItemStringModel(d)).ToList();

            // Builds one card per profile vehicle, in profile order. UpdateMoveProfile relies on
            // that order when it pairs cards with profile vehicles by index.
            var vehicles = _moveProfile.Miscellaneous.Vehicles.Select((v) => new VehicleInfoViewModel(v, null,
                                                                                                       _vehicleIntensions,
                                                                                                       _vehicleTypes,
                                                                                                       _vehicleProvincies,
                                                                                                       false,
                                                                                                       () =>
                                                                                                           {
                                                                                                               OnCardHeightChanged?.Invoke(this,
                                                                                                                                           EventArgs
                                                                                                                                               .Empty);
                                                                                                           })
                                                                                                     {
                                                                                                     });
            Vehicles = new MvxObservableCollection<VehicleInfoViewModel>(vehicles);
        }

        protected override EligibilityModel RefreshEligibilityFromDraft()
        {
            EligibilityModel model = base.RefreshEligibilityFromDraft();

            // A draft without a vehicle list keeps the cards already built, while an empty
            // non-null list replaces them with none.
            if (model.Vehicles != null)
            {
                var vehicles = model.Vehicles.Select((v) => new VehicleInfoViewModel(v, null,
                                                                                     _vehicleIntensions,
                                                                                     _vehicleTypes,
                                                                                     _vehicleProvincies,
                                                                                     false,
                                                                                     () =>
                                                                                         {
                                                                                             OnCardHeightChanged?.Invoke(this,
                                                                                                                         EventArgs
                                                                                                                             .Empty);
                                                                                         })
                                                                                   { });
                Vehicles = new MvxObservableCollection<VehicleInfoViewModel>(vehicles);
            }

            return model;
        }

        protected override async Task OnLoad()
        {
            try
            {
                // If this fetch throws, base.OnLoad is skipped and the exception is not passed on.
                // The finally clears the busy flag either way.
                _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                await base.OnLoad();
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies each card's values onto the profile vehicle at the same position, then sends the
        /// whole profile to the service and returns ServiceSucceeded. The loop walks the profile's
        /// vehicles, so index i reads the i-th card.
        /// </summary>
        async Task<bool> UpdateMoveProfile()
        {
            int i = 0;
            foreach (var vehicleInfo in _moveProfile.Miscellaneous.Vehicles)
            {
                var v = Vehicles[i];
                if (v != null)
                {
                    vehicleInfo.PlateNumber = v.PlateNumber;
                    vehicleInfo.ProvinceOfRegistrationId = v.Provincies.Selected.Id;
                    vehicleInfo.ProvinceOfRegistrationOther = v.ProvinceOther;
                    vehicleInfo.VIN = v.VIN;
                    vehicleInfo.VehicleIntentionId = v.Intentions.Selected.Id;
                    vehicleInfo.VehicleTypeId = v.Types.Selected.Id;
                    vehicleInfo.MakeModel = v.MakeModel;
                    // IsRegistered is derived rather than entered: a null, empty or whitespace
                    // province id gives false, and any other id gives true.
                    vehicleInfo.IsRegistered = !string.IsNullOrWhiteSpace(vehicleInfo.ProvinceOfRegistrationId);
                }

                i++;
            }

            await LaunchServAction(() =>
                                       _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId,
                                                                             _moveProfile), false);

            return ServiceSucceeded;
        }

        #endregion

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                // Validation runs before anything is written. An invalid page returns here, and
                // the finally still clears the busy flag.
                ValidateEligibility(string.Empty);

                if (!IsValid)
                    return;

                SetIsInternational();

                // The order matters: the draft and profile are updated with the next step, then
                // the draft is saved, and only then does navigation happen, so the next page sees
                // the stored state.
                await UpdateDraftEligibility(_pageNodeManager.NextStep);

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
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

                // Going back skips validation and records no next step, so partly filled vehicles
                // are still kept in the draft and in the profile.
                await UpdateDraftEligibility();

                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
            // The title follows the draft state's long name and stays null when the parameter or
            // its draft state is null.
            Title = _parameter?.DraftState?.LongName;
        }

        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {
            // Each card's VehicleDto becomes the draft's vehicle list, in card order.
            EligibilityModel model = new EligibilityModel
                                     {
                                         Vehicles = Vehicles.Select((v) => v.VehicleDto).ToList(),
                                         NextStep = nextStep
                                     };
            TravelDraftState.UpdateEligibility(model);

            // The move profile is written only after the draft state has been updated.
            await UpdateMoveProfile();
        }

        protected override void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                // IsValid starts from the page's own result and then ANDs in each card. Every card
                // still gets ValidateEligibility, but once IsValid is false the && short-circuits,
                // so Validate is not called on the later cards.
                IsValid = Validate();
                foreach (var vehicle in Vehicles)
                {
                    vehicle.ValidateEligibility(propertyName);
                    IsValid = IsValid && vehicle.Validate();
                }

                // Lets the Next command re-check whether it can run now that the result may have
                // changed.
                NextCommand?.RaiseCanExecuteChanged();
            }
        }
    }
}
