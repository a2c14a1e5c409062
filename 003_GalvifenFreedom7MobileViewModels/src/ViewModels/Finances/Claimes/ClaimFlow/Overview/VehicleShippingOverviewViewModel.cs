/*
 * Drives the second vehicle page of the claim flow, for shipping and storage services. OnLoad
 * builds a multi-select group of five shipping options and hooks its click event. OnRefresh loads
 * the move profile once, restores the selections from the draft's overview data and sets the
 * initial validity. CreateOverviewDataModel writes the selections back and validates that any
 * shipping choice has a vehicle in the profile. GetPageSteps then builds the expense steps: first
 * one per selected vehicle document, then one per selected shipping option.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping;
using MvvmCross;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class VehicleShippingOverviewViewModel : OverviewViewModel
    {
        private RadioGroup<int> _progressStepList;

        /// <summary>
        /// Assigned in OnRefresh from the draft; the click handler, the validation rule and
        /// CreateOverviewDataModel all read it.
        /// </summary>
        private OverviewDataModel overviewDataModel;

        /// <summary>
        /// Cached after the first fetch in OnRefresh; stays null when there is no current move.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;

        public RadioGroup<int> ProgressStepList
        {
            get { return _progressStepList; }
            set { SetProperty(ref _progressStepList, value); }
        }

        /// <summary>
        /// The validation rule is registered against this member, and the failure message is read
        /// back under the key "Error".
        /// </summary>
        string Error = "Error";

        public VehicleShippingOverviewViewModel() : base()
        {
            SubmitClaimViewModelType = typeof(SubmitClaim.VehicleSubmitClaimViewModel);
            // The documents page passes 1, 2 here.
            ProgressStepList = CreateProgressStepList(2, 2);
        }

        /// <summary>
        /// Reads overviewDataModel, so a click before OnRefresh has assigned it would dereference
        /// null. Validity is true if the draft already recorded the required selections or if the
        /// inherited RequiredVehicleSelectionsMade reports them.
        /// </summary>
        private void VEShipping_ButtonClicked(object sender, VehicleShipping e)
        {
            IsValid = overviewDataModel.IsRequiredVehicleSelectionsMade || RequiredVehicleSelectionsMade;
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("VEHICLE_PMV_SHIPPING");
            Instruction = TextSource.GetText("MORTGAGE_FINANCING_SUBTITLE");

            ShowTransportationModes = false;
            ShowTravelModes = false;
            ShowForeignCostsExpenses = false;
            ShowProgressList = true;
            ShowLodging = false;
            ShowMeals = false;
            ShowVehicleShippingExpenses = true;


            // A new group on each load; OnRefresh restores which buttons are selected, and the
            // lookups there and in CreateOverviewDataModel need all five values added.
            VEShipping = new RadioGroup<VehicleShipping>() { IsMultiSelect = true  };
            VEShipping.Add(TextSource.GetText("TITLE_PMV_PREPARATION"), VehicleShipping.PMVPrepforLTS);
            VEShipping.Add(TextSource.GetText("TITLE_SHIPMNT_VEHICLE"), VehicleShipping.ShipmentOfVehicle);
            VEShipping.Add(TextSource.GetText("TITLE_TRAVEL_DEPOT"), VehicleShipping.TravelPMVDepot);
            VEShipping.Add(TextSource.GetText("TITLE_PMV_COMERCIAL"), VehicleShipping.PMVCommStorage);
            VEShipping.Add(TextSource.GetText("TITLE_SHIPMENT_VEHICLE"), VehicleShipping.ShipmentRecVehicle);

            // Subscribes the validity handler to the group just created, so validity updates on
            // every click.
            VEShipping.ButtonClicked -= VEShipping_ButtonClicked;
            VEShipping.ButtonClicked += VEShipping_ButtonClicked;

        }

        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;

                if (AppSettings.CurrentMove != null && _moveProfile == null)
                {
                    var moveProfile = await (_moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId));
                    _moveProfile = moveProfile;
                }

                // Replaces any model from an earlier pass with the draft's copy before the buttons
                // are set from it.
                overviewDataModel = _parameter.DraftState.GetOverviewData();
                // First throws InvalidOperationException if OnLoad has not added the button, so
                // OnLoad must run first.
                VEShipping.Buttons.First(x => x.Data == VehicleShipping.PMVPrepforLTS).IsSelected = overviewDataModel.IsPMVPrepforLTSSelected;
                VEShipping.Buttons.First(x => x.Data == VehicleShipping.ShipmentOfVehicle).IsSelected = overviewDataModel.IsShipmentOfVehicleSelected;
                VEShipping.Buttons.First(x => x.Data == VehicleShipping.TravelPMVDepot).IsSelected = overviewDataModel.IsTravelPMVDepotSelected;
                VEShipping.Buttons.First(x => x.Data == VehicleShipping.PMVCommStorage).IsSelected = overviewDataModel.IsPMVCommStorageSelected;
                VEShipping.Buttons.First(x => x.Data == VehicleShipping.ShipmentRecVehicle).IsSelected = overviewDataModel.IsShipmentRecVehicleSelected;

                // The starting validity comes only from the draft's flag; the click handler
                // updates it afterwards.
                IsValid = overviewDataModel.IsRequiredVehicleSelectionsMade;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Resolved from the MvvmCross container each time it is read.
        /// </summary>
        private IMoveProfileService _moveProfileService
        {
            get { return Mvx.IoCProvider.Resolve<IMoveProfileService>(); }
        }

        private bool IsVehicleInfoPresent()
        {
            // True only with at least one vehicle; a null profile, section or list gives false.
            return _moveProfile?.Miscellaneous?.Vehicles != null && _moveProfile.Miscellaneous.Vehicles.Any();
        }

        private bool DoSelectedVehicleServicesRequireDocs() {
            // True when any of the five shipping options is selected, so every option here needs a
            // vehicle.
            return overviewDataModel.IsPMVPrepforLTSSelected || overviewDataModel.IsShipmentOfVehicleSelected || overviewDataModel.IsTravelPMVDepotSelected || overviewDataModel.IsPMVCommStorageSelected || overviewDataModel.IsShipmentRecVehicleSelected;
        }


        protected override OverviewDataModel CreateOverviewDataModel()
        {
            // Evaluated inside Validate below, after the flags are copied. Example: no vehicles
            // and ShipmentOfVehicle selected gives false || !true, which fails; no option selected
            // gives false || !false, which passes even without vehicles.
            Validator.AddRule(() => Error, () =>
            {
                return RuleResult.Assert(IsVehicleInfoPresent() || !DoSelectedVehicleServicesRequireDocs(), TextSource.GetText("ELIGIBILITY_RULE_VE_POSTIN"));
            });

            // Fallback when OnRefresh has not loaded a model from the draft.
            if (overviewDataModel == null)
            {
                overviewDataModel = new OverviewDataModel();
            }


            // Deferred query; each Any re-reads the current button states.
            IEnumerable<ButtonSelectModel<VehicleShipping>> selectedItems = VEShipping.Buttons.Where(x => x.IsSelected);

            overviewDataModel.IsPMVPrepforLTSSelected = selectedItems.Any(x => x.Data == VehicleShipping.PMVPrepforLTS);
            overviewDataModel.IsShipmentOfVehicleSelected = selectedItems.Any(x => x.Data == VehicleShipping.ShipmentOfVehicle);
            overviewDataModel.IsTravelPMVDepotSelected = selectedItems.Any(x => x.Data == VehicleShipping.TravelPMVDepot);
            overviewDataModel.IsPMVCommStorageSelected = selectedItems.Any(x => x.Data == VehicleShipping.PMVCommStorage);
            overviewDataModel.IsShipmentRecVehicleSelected = selectedItems.Any(x => x.Data == VehicleShipping.ShipmentRecVehicle);

            // A failed check sets ErrorMessage from the "Error" entry and returns null instead of
            // the model.
            if (!Validate())
            {
                var firstError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("Error"));
                ErrorMessage = firstError.Value;
                return null;
            }
            else
            {
                ErrorMessage = string.Empty;
                return overviewDataModel;
            }
        }

        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            // Step order follows the if blocks, not the order in which options were clicked:
            // documents first, then shipping. Example: DriversLicense and ShipmentOfVehicle
            // selected give DriverLicenseExpense, then ShipmentOfVehicle.
            var steps = new List<ClaimStep>();
            AddStepsForVehicleDocs(overviewDataModel, steps);
            AddStepsForVehicleShipping(overviewDataModel, steps);

            return steps;
        }

        /// <summary>
        /// Reads the parameter, which hides the field of the same name, so the document flags must
        /// be present in the model passed in. Each true flag adds one step, and no flags add
        /// nothing.
        /// </summary>
        private void AddStepsForVehicleDocs(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsDriversLicenseSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(DriverLicenseExpenseViewModel)));
            }
            if (overviewDataModel.IsVehicleSafetySelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(SafetyCertificateExpenseViewModel)));
            }
            if (overviewDataModel.IsVehicleRegistrationSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(VehicleRegistrationExpenseViewModel)));
            }
            if (overviewDataModel.IsPMVModificationSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PMVModificationsExpenseViewModel)));
            }
            if (overviewDataModel.IsDrivingRecordUSASelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(DriversRecordUSAExpenseViewModel)));
            }
            if (overviewDataModel.IsInternationalLicenseSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(InternationalDriversLicenseExpenseViewModel)));
            }
        }

        /// <summary>
        /// Adds one step per selected shipping option in a fixed order, appended after any document
        /// steps already in the list.
        /// </summary>
        private void AddStepsForVehicleShipping(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsPMVPrepforLTSSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PMVPreparationLTSViewModel)));
            }
            if (overviewDataModel.IsShipmentOfVehicleSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(ShipmentOfVehicleViewModel)));
            }
            if (overviewDataModel.IsTravelPMVDepotSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TravelPmvDepotViewModel)));
            }
            if (overviewDataModel.IsPMVCommStorageSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PmvCommStorageViewModel)));
            }
            if (overviewDataModel.IsShipmentRecVehicleSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(ShipmentRecVehicleViewModel)));
            }
        }
    }
}
