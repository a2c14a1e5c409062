/*
 * Keeps the draft state for a vehicle claim, built on TravelDraftState. The constructor sets the
 * draft and flow state to a fixed flow, category and starting step. The overrides supply the
 * vehicle step list, the attachment count and fixed display values. Vehicle data moves both ways
 * between the flow state's details and separate models: GetEligibilityModel and UpdateEligibility
 * convert the vehicle list to and from the eligibility model. GetOverviewData and UpdateOverview
 * copy eleven selection flags between the overview model and the documentation and shipping
 * sections. UpdateOverview creates any missing details or section, so a later GetOverviewData
 * reads back what was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleShipping;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using VehicleInfo = Galvifen.Freedom7.Web.Finance1Models.VehicleInfo;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.Vehicle
{
    using ClaimType = Galvifen.Freedom7.Web.Finance1Models.ClaimType;
    using ClaimCategory = Galvifen.Freedom7.Web.Finance1Models.ClaimCategory;
    using VehicleDocumentation = Galvifen.Freedom7.Web.Finance1Models.VehicleDocumentation;

    public class VehicleDraftState : TravelDraftState
    {
        /// <summary>
        /// The base constructor runs before these assignments, so any values it gives these fields
        /// are overwritten here. The step chosen, vsdco, matches StartingPageForProgressBar and is
        /// the first entry after ct and cc in OrderedStepsLookup.
        /// </summary>
        public VehicleDraftState(int moveId) : base(moveId)
        {
            ClaimDraft.UserFlowId = 9;
            ClaimDraft.ClaimCategory = 9;

            UserFlowState.step = ClaimStep.vsdco;
            UserFlowState.type = Web.Finance1Models.ClaimType.MISC;
            UserFlowState.category = Web.Finance1Models.ClaimCategory.VE;
            UserFlowState.name = "Vehicle";
        }

        /// <summary>
        /// Null when the flow state, its details or the vehicle list is missing. Otherwise it
        /// returns the live list, not a copy, so edits through it change the flow state directly.
        /// </summary>
        public List<VehicleInfo> VehicleInfo => UserFlowState?.details?.vehiclesInfo;
        public override string ShortName => "VE";
        public override string LongName => TextSource.GetText("MOVEPROFILE_ADDVEHICLEBTN");
        public override string TookLeave => string.Empty;
        public override bool DidTakeLeave => false;
        public override bool ShowModifiedTravelDates => false;
        public override ClaimStep StartingPageForProgressBar => ClaimStep.vsdco;
        public override int ExpenseCategoryId => 9;

        /// <summary>
        /// Cache for OrderedStepsLookup; stays null until the first read.
        /// </summary>
        List<KeyValuePair<Type, ClaimStep>> _steps;

        public override List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup
        {
            get
            {
                // Built on first access and then reused, so every caller gets the same list
                // instance and any change made to it is seen by later callers. Pairs keep the
                // order written here: two selection pages, two overview pages, six documentation
                // expense pages, five shipping and storage pages, then the other expense and
                // submit pages.
                return _steps ?? (_steps = new List<KeyValuePair<Type, ClaimStep>>()
                {
                    new KeyValuePair<Type, ClaimStep>(typeof(ClaimTypeViewModel),                          ClaimStep.ct),
                    new KeyValuePair<Type, ClaimStep>(typeof(ClaimCategoryViewModel),                      ClaimStep.cc),
                    new KeyValuePair<Type, ClaimStep>(typeof(VehicleDocsOverviewViewModel), ClaimStep.vsdco),
                    new KeyValuePair<Type, ClaimStep>(typeof(VehicleShippingOverviewViewModel), ClaimStep.vsdso),
                    new KeyValuePair<Type, ClaimStep>(typeof(DriverLicenseExpenseViewModel),   ClaimStep.vsddl),
                    new KeyValuePair<Type, ClaimStep>(typeof(SafetyCertificateExpenseViewModel), ClaimStep.vsdsc),
                    new KeyValuePair<Type, ClaimStep>(typeof(VehicleRegistrationExpenseViewModel), ClaimStep.vsdre),
                    new KeyValuePair<Type, ClaimStep>(typeof(PMVModificationsExpenseViewModel), ClaimStep.vsdpm),
                    new KeyValuePair<Type, ClaimStep>(typeof(DriversRecordUSAExpenseViewModel), ClaimStep.vsdur),
                    new KeyValuePair<Type, ClaimStep>(typeof(InternationalDriversLicenseExpenseViewModel), ClaimStep.vsdidl),
                    // shipping and storage
                    new KeyValuePair<Type, ClaimStep>(typeof(PMVPreparationLTSViewModel),    ClaimStep.vspl),
                    new KeyValuePair<Type, ClaimStep>(typeof(ShipmentOfVehicleViewModel), ClaimStep.vsv),
                    new KeyValuePair<Type, ClaimStep>(typeof(TravelPmvDepotViewModel), ClaimStep.vspd),
                    new KeyValuePair<Type, ClaimStep>(typeof(PmvCommStorageViewModel), ClaimStep.vspc),
                    new KeyValuePair<Type, ClaimStep>(typeof(ShipmentRecVehicleViewModel), ClaimStep.vsRec),
                    // other
                    new KeyValuePair<Type, ClaimStep>(typeof(OtherExpenseViewModel),                   ClaimStep.vsother),
                    new KeyValuePair<Type, ClaimStep>(typeof(VehicleSubmitClaimViewModel),                   ClaimStep.vssu)
                });
            }
        }

        public override int GetAttachmentsCount()
        {
            // Sum over nullable counts skips expenses whose receipts are null and gives 0 for an
            // empty list. For example, expenses with 2 receipts, null receipts and 1 receipt give
            // 3. The fallback 0 only applies when the flow state or its expenses are null.
            return UserFlowState?.expenses?.Sum(x => x?.receipts?.Count())
                             ?? 0;
        }

        public override EligibilityModel GetEligibilityModel()
        {
            // Starts from the base model, so the travel fields come from there and only Vehicles
            // is replaced here. When the stored vehicle list is null, Vehicles keeps whatever the
            // base set.
            var model = base.GetEligibilityModel();

            if (UserFlowState?.details?.vehiclesInfo != null)
            {
                model.Vehicles = new List<Services.DTO.MoveProfile.VehicleInfo>();
                // Each stored vehicle maps field by field to a new DTO. IsRegistered is not
                // stored; it is derived as true for any non-empty placeOfRegistration and false
                // for null or empty.
                model.Vehicles.AddRange(UserFlowState.details.vehiclesInfo.Select(x => new Services.DTO.MoveProfile.VehicleInfo
                {
                    VehicleIntentionId = x.intention,
                    MakeModel = x.makeModel,
                    PlateNumber = x.plateNumber,
                    ProvinceOfRegistrationId = x.placeOfRegistration,
                    VIN = x.vin,
                    VehicleTypeId = x.typeOfVehicle,
                    IsRegistered = !string.IsNullOrEmpty(x.placeOfRegistration)
                }));
            }

            return model;
        }

        public override void UpdateEligibility(EligibilityModel model)
        {
            base.UpdateEligibility(model);

            // A null Vehicles leaves the stored list untouched. A non-null one, even an empty one,
            // replaces it wholesale, so vehicles absent from the model are dropped. IsRegistered
            // is not copied back; the next GetEligibilityModel derives it again from
            // placeOfRegistration.
            if (model.Vehicles != null)
            {
                UserFlowState.details.vehiclesInfo = new List<VehicleInfo>();
                foreach (var x in model.Vehicles)
                {
                    UserFlowState.details.vehiclesInfo.Add(new VehicleInfo
                    {
                        intention = x.VehicleIntentionId,
                        plateNumber = x.PlateNumber,
                        makeModel = x.MakeModel,
                        vin = x.VIN,
                        placeOfRegistration = x.ProvinceOfRegistrationId,
                        typeOfVehicle = x.VehicleTypeId
                    });
                }
            }
        }

        public override void UpdateOverview(OverviewDataModel overviewDataModel,
                                            ClaimStep? nextStep = null)
        {
            // The step moves only when a next step is passed; the null default keeps the current
            // step.
            if (nextStep.HasValue)
                UserFlowState.step = nextStep.Value;
            // Details and both sections are created on first use so the flag writes below never
            // hit null. After the first overview save, both sections always exist.
            if (UserFlowState.details == null)
            {
                UserFlowState.details = new ClaimDetails();
            }

            if (UserFlowState.details.vehicleDocumentation == null)
            {
                UserFlowState.details.vehicleDocumentation = new VehicleDocumentation();
            }

            if (UserFlowState.details.vehicleShippingStorage == null)
            {
                UserFlowState.details.vehicleShippingStorage = new PMVShippingStorage();
            }

            // Six documentation flags. Each one is overwritten on every save, so a cleared
            // selection in the model also clears the stored flag.
            UserFlowState.details.vehicleDocumentation.ddru = overviewDataModel.IsDrivingRecordUSASelected;
            UserFlowState.details.vehicleDocumentation.dlpf = overviewDataModel.IsDriversLicenseSelected;
            UserFlowState.details.vehicleDocumentation.idl = overviewDataModel.IsInternationalLicenseSelected;
            UserFlowState.details.vehicleDocumentation.pmrr = overviewDataModel.IsPMVModificationSelected;
            UserFlowState.details.vehicleDocumentation.vr = overviewDataModel.IsVehicleRegistrationSelected;
            UserFlowState.details.vehicleDocumentation.vsc = overviewDataModel.IsVehicleSafetySelected;
            // Five shipping and storage flags, written the same way as the documentation flags
            // above.
            UserFlowState.details.vehicleShippingStorage.pcs = overviewDataModel.IsPMVCommStorageSelected;
            UserFlowState.details.vehicleShippingStorage.ppls = overviewDataModel.IsPMVPrepforLTSSelected;
            UserFlowState.details.vehicleShippingStorage.srv = overviewDataModel.IsShipmentRecVehicleSelected;
            UserFlowState.details.vehicleShippingStorage.sv = overviewDataModel.IsShipmentOfVehicleSelected;
            UserFlowState.details.vehicleShippingStorage.tpd = overviewDataModel.IsTravelPMVDepotSelected;
        }

        public override OverviewDataModel GetOverviewData()
        {
            var v = new OverviewDataModel();
            // With no details yet, returns a fresh model with every flag at its default value.
            if (UserFlowState.details == null)
                return v;

            // Each section is read only when present, so a missing section leaves its own flags at
            // their defaults while the other section is still copied.
            if (UserFlowState.details.vehicleDocumentation != null)
            {
                v.IsDrivingRecordUSASelected = UserFlowState.details.vehicleDocumentation.ddru;
                v.IsDriversLicenseSelected = UserFlowState.details.vehicleDocumentation.dlpf;
                v.IsInternationalLicenseSelected = UserFlowState.details.vehicleDocumentation.idl;
                v.IsPMVModificationSelected = UserFlowState.details.vehicleDocumentation.pmrr;
                v.IsVehicleRegistrationSelected = UserFlowState.details.vehicleDocumentation.vr;
                v.IsVehicleSafetySelected = UserFlowState.details.vehicleDocumentation.vsc;
            }

            if (UserFlowState.details.vehicleShippingStorage != null)
            {
                v.IsPMVCommStorageSelected = UserFlowState.details.vehicleShippingStorage.pcs;
                v.IsPMVPrepforLTSSelected = UserFlowState.details.vehicleShippingStorage.ppls;
                v.IsShipmentRecVehicleSelected = UserFlowState.details.vehicleShippingStorage.srv;
                v.IsShipmentOfVehicleSelected = UserFlowState.details.vehicleShippingStorage.sv;
                v.IsTravelPMVDepotSelected = UserFlowState.details.vehicleShippingStorage.tpd;
           }
            return v;
        }

    }
}
