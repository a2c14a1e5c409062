/*
 * Drives the first of two vehicle pages in the claim flow. OnLoad builds a multi-select group of
 * six vehicle document options. OnRefresh loads the move profile once and restores each option's
 * selection from the draft's overview data. CreateOverviewDataModel copies the selections back
 * into that model and validates them, rejecting safety, registration and PMV modification choices
 * when the move profile lists no vehicles. Whatever is chosen, GetPageSteps sends the user on to
 * the shipping overview page, which turns these selections into expense steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.VehicleDocumentation;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class VehicleDocsOverviewViewModel : OverviewViewModel
    {
        /// <summary>
        /// Stays null until OnRefresh fetches it; IsVehicleInfoPresent treats a null profile as
        /// having no vehicles.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;

        /// <summary>
        /// Resolved from the MvvmCross container on every access rather than held in a field.
        /// </summary>
        private IMoveProfileService _moveProfileService
        {
            get { return Mvx.IoCProvider.Resolve<IMoveProfileService>(); }
        }

        private RadioGroup<int> _progressStepList;

        public RadioGroup<int> ProgressStepList
        {
            get { return _progressStepList; }
            set { SetProperty(ref _progressStepList, value); }
        }
        

        /// <summary>
        /// Shared state: OnRefresh loads it from the draft, CreateOverviewDataModel writes the
        /// button selections into it, and the validation rule reads it.
        /// </summary>
        private OverviewDataModel overviewDataModel;

        public VehicleDocsOverviewViewModel() : base()
        {
            SubmitClaimViewModelType = typeof(SubmitClaim.VehicleSubmitClaimViewModel);
            // The shipping overview page passes 2, 2 here.
            ProgressStepList = CreateProgressStepList(1, 2);
        }

        /// <summary>
        /// The validation rule is registered against this member, and CreateOverviewDataModel looks
        /// its failure message up under the key "Error".
        /// </summary>
        string Error = "Error";

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("VEHICLE_DOCUMENT_REGISTRATION");
            Instruction = TextSource.GetText("MORTGAGE_FINANCING_SUBTITLE");

            ShowTransportationModes = false;
            ShowTravelModes = false;
            ShowLodging = false;
            ShowMeals = false;
            ShowForeignCostsExpenses = false;
            ShowProgressList = true;
            ShowVehicleDocsExpenses = true;


            // Button order here sets the display order only; OnRefresh and CreateOverviewDataModel
            // find each button by its enum value.
            VEDocs = new RadioGroup<VehicleDocumentation>() { IsMultiSelect = true };
            VEDocs.Add(TextSource.GetText("TITLE_DRIVER_LICENSE"), VehicleDocumentation.DriversLicense);
            VEDocs.Add(TextSource.GetText("VEHICLE_SAFETY_CERTIFICATE"), VehicleDocumentation.VehicleSafety);
            VEDocs.Add(TextSource.GetText("TITLE_VEHICLE_REGISTRATION"), VehicleDocumentation.VehicleRegistration);
            VEDocs.Add(TextSource.GetText("TITLE_PMV_MODIFICATION"), VehicleDocumentation.PMVModification);
            VEDocs.Add(TextSource.GetText("TITLE_DRIVING_RECORD"), VehicleDocumentation.DrivingRecordUSA);
            VEDocs.Add(TextSource.GetText("TITLE_INTERNATIONAL_DRIVING_LICENSE"), VehicleDocumentation.InternationalLicense);
        }

        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;

                // Fetched at most once per instance, so later refreshes reuse the cached profile;
                // with no current move it stays null.
                if (AppSettings.CurrentMove != null && _moveProfile == null)
                {
                    var moveProfile = await (_moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId));
                    _moveProfile = moveProfile;
                }

                overviewDataModel = _parameter.DraftState.GetOverviewData();

                // First throws InvalidOperationException if OnLoad has not added the matching
                // button, so OnLoad must run before this.
                VEDocs.Buttons.First(x => x.Data == VehicleDocumentation.DriversLicense).IsSelected = overviewDataModel.IsDriversLicenseSelected;
                VEDocs.Buttons.First(x => x.Data == VehicleDocumentation.VehicleSafety).IsSelected = overviewDataModel.IsVehicleSafetySelected;
                VEDocs.Buttons.First(x => x.Data == VehicleDocumentation.VehicleRegistration).IsSelected = overviewDataModel.IsVehicleRegistrationSelected;
                VEDocs.Buttons.First(x => x.Data == VehicleDocumentation.PMVModification).IsSelected = overviewDataModel.IsPMVModificationSelected;
                VEDocs.Buttons.First(x => x.Data == VehicleDocumentation.DrivingRecordUSA).IsSelected = overviewDataModel.IsDrivingRecordUSASelected;
                VEDocs.Buttons.First(x => x.Data == VehicleDocumentation.InternationalLicense).IsSelected = overviewDataModel.IsInternationalLicenseSelected;


                // Always valid on refresh; the vehicle check happens only when
                // CreateOverviewDataModel validates.
                IsValid = true;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// INIT_ENROLL is not matched by id but by the FirstMoveAfterEnrolment flag; comparing with
        /// true makes a missing profile or flag count as false.
        /// </summary>
        private bool IsMoveType(string moveTypeId)
        {
            if (moveTypeId == MoveType.INIT_ENROLL.Value)
            {
                return _moveProfile?.BasicInfo?.FirstMoveAfterEnrolment == true;
            }
            else
            {
                return _moveProfile?.BasicInfo?.GalvifenMoveTypeId == moveTypeId;
            }
        }

        private bool IsVehicleInfoPresent() {
            // True only when at least one vehicle is listed; a null profile, section or list gives
            // false.
            return _moveProfile?.Miscellaneous?.Vehicles != null && _moveProfile.Miscellaneous.Vehicles.Any();
        }

        private bool DoSelectedVehiclesRequireDocs() {
            // Only these three documents depend on a vehicle; driver's license, driving record and
            // international license can be chosen without one.
            return overviewDataModel.IsVehicleSafetySelected || overviewDataModel.IsVehicleRegistrationSelected || overviewDataModel.IsPMVModificationSelected;
        }


        protected override OverviewDataModel CreateOverviewDataModel()
        {
            // The lambda runs inside Validate below, so it sees the flags just copied from the
            // buttons. Example: registration selected and no vehicles gives false || !true, which
            // fails with the ELIGIBILITY_RULE_VE_POSTIN text; driver's license alone gives false
            // || !false, which passes.
            Validator.AddRule(() => Error, () =>
            {
                return RuleResult.Assert(IsVehicleInfoPresent() || !DoSelectedVehiclesRequireDocs(), TextSource.GetText("ELIGIBILITY_RULE_VE_POSTIN"));
            });

            // Null when OnRefresh has not loaded the draft's model, so a fresh one receives the
            // selections.
            if (overviewDataModel == null)
            {
                overviewDataModel = new OverviewDataModel();
            }

            // Deferred query; each Any below enumerates the buttons again and reads their current
            // state.
            IEnumerable<ButtonSelectModel<VehicleDocumentation>> selectedItems = VEDocs.Buttons.Where(x => x.IsSelected);

            overviewDataModel.IsDriversLicenseSelected = selectedItems.Any(x => x.Data == VehicleDocumentation.DriversLicense);
            overviewDataModel.IsVehicleSafetySelected = selectedItems.Any(x => x.Data == VehicleDocumentation.VehicleSafety);
            overviewDataModel.IsVehicleRegistrationSelected = selectedItems.Any(x => x.Data == VehicleDocumentation.VehicleRegistration);
            overviewDataModel.IsPMVModificationSelected = selectedItems.Any(x => x.Data == VehicleDocumentation.PMVModification);
            overviewDataModel.IsDrivingRecordUSASelected = selectedItems.Any(x => x.Data == VehicleDocumentation.DrivingRecordUSA);
            overviewDataModel.IsInternationalLicenseSelected = selectedItems.Any(x => x.Data == VehicleDocumentation.InternationalLicense);


            if (!Validate())
            {
                // On failure only the message stored under "Error" is shown, and null is returned
                // in place of the model.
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

        /// <summary>
        /// Selections are ignored here; the next step is always the shipping overview page, which
        /// adds the expense steps for both pages.
        /// </summary>
        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            return new List<ClaimStep>
            {
                _parameter.DraftState.GetClaimStep(typeof(VehicleShippingOverviewViewModel))
            };
        }
    }
}
