/*
 * Drives the overview page of a claim flow, where the user picks travel modes, local transport,
 * lodging, meals and other expenses, and turns those answers into the claim steps that follow.
 * OnLoad builds the option groups and the list of other-expense questions. OnRefresh restores a
 * saved draft onto those groups by matching each button's Data value, so it needs the buttons
 * OnLoad added. CreateOverviewDataModel reads the selections back into an OverviewDataModel.
 * GetPageSteps turns that model into an ordered list of ClaimStep pages. Two click handlers keep
 * each group's "None" option exclusive and refresh IsValid.
 */
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage;
using LodgingKind = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.Lodging;
using PetServiceKind = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview.PetBoardingServices;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class MtdOverviewViewModel : OverviewViewModel
    {
        /// <summary>
        /// Backing field for PetBoardingServices, so that setting the property goes through
        /// SetProperty.
        /// </summary>
        RadioGroup<PetBoardingServices> _petBoardingServices;
        /// <summary>
        /// True only if a travel mode, a lodging option and a pet-service option are each selected.
        /// A transport mode is also required, but only when MTDDraftState.ShipPmvToDestination is
        /// set. With "?. == true", a group that is null counts as not selected. Example: with
        /// ShipPmvToDestination false, selecting Pmv, Private lodging and None for pets is enough.
        /// </summary>
        public override bool RequiredSelectionsMade
        {
            get
            {
                return 
                    TravelModes?.Buttons?.Any(x=>x.IsSelected) == true &&
                    (!MTDDraftState.ShipPmvToDestination || TransportModes?.Buttons?.Any(x => x.IsSelected) == true) &&
                    Lodging?.Buttons?.Any(x => x.IsSelected) == true &&
                    PetBoardingServices?.Buttons?.Any(x => x.IsSelected) == true;
            }
        }

        public RadioGroup<PetBoardingServices> PetBoardingServices
        {
            get =>_petBoardingServices;
            set => SetProperty(ref _petBoardingServices, value);
        }

        /// <summary>
        /// Created with the object, so OnRefresh and CreateOverviewDataModel can use it even on
        /// domestic moves, where OnLoad never adds the baggage question to OtherExpenses.
        /// </summary>
        public YesNoModel ExcessBaggageFees { get; set; } = new YesNoModel();

        public MtdOverviewViewModel() 
            : base()
        {
            // Names MtdSubmitClaimViewModel as the submit view model type for this flow.
            SubmitClaimViewModelType = typeof(MtdSubmitClaimViewModel);
        }

        protected override async Task OnRefresh()
        {
            // Each saved flag is copied onto the button whose Data matches. First throws if no
            // button has that value, so the transport buttons built in OnLoad from
            // GetTransportationModes must include every mode listed here.
            var model = _parameter.DraftState.GetOverviewData();

            TravelModes.Buttons.First(x => x.Data == TravelMode.CommercialTransportation).IsSelected = model.IsTravelModeCommercialTransportationSelected;
            TravelModes.Buttons.First(x => x.Data == TravelMode.Pmv).IsSelected = model.IsTravelModePmvSelected;

            TransportModes.Buttons.First(x => x.Data == TransportMode.RentalCar).IsSelected = model.IsTransportModeRentalCarSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.PmvPassenger).IsSelected = model.IsTransportModePmvPassengerSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.TaxiService).IsSelected = model.IsTransportModeTaxiServiceSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.PublicTransportation).IsSelected = model.IsTransportModePublicTransportationSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.Other).IsSelected = model.IsTransportModeOtherSelected;
            TransportModes.Buttons.First(x => x.Data == TransportMode.None).IsSelected = model.IsTransportModeNoneSelected;

            Lodging.Buttons.First(x => x.Data == LodgingKind.Commercial).IsSelected = model.IsLodgingCommercialSelected;
            Lodging.Buttons.First(x => x.Data == LodgingKind.RecreationalVehicle).IsSelected = model.IsLodgingRecreationalVehicleSelected;
            Lodging.Buttons.First(x => x.Data == LodgingKind.Private).IsSelected = model.IsLodgingPrivateSelected;
            Lodging.Buttons.First(x => x.Data == LodgingKind.None).IsSelected = model.IsLodgingNoneSelected;

            // Yes/no answers are restored by running the model's Yes or No command rather than
            // setting a flag, so whatever those commands do also runs on refresh.
            if (model.IsReceiveMealAllowanceSelected)
            {
                ReceiveMealAllowance.YesSelectedCommand.Execute();
            }
            else
            {
                ReceiveMealAllowance.NoSelectedCommand.Execute();
            }

            if(model.IsUsedDependentCareSelected)
            {
                UsedDependentCare.YesSelectedCommand.Execute();
            }
            else
            {
                UsedDependentCare.NoSelectedCommand.Execute();
            }

            PetBoardingServices.Buttons.First(x => x.Data == PetServiceKind.Boarding).IsSelected = model.IsUsedPetBoardingServicesServiceSelected;
            PetBoardingServices.Buttons.First(x => x.Data == PetServiceKind.Shipment).IsSelected = model.IsUsedPetShippingServicesServiceSelected;
            PetBoardingServices.Buttons.First(x => x.Data == PetServiceKind.None).IsSelected = model.IsPetServicesNoneSelected;

            if(model.HasExcessBaggage)
            {
                ExcessBaggageFees.YesSelectedCommand.Execute();
            }
            else
            {
                ExcessBaggageFees.NoSelectedCommand.Execute();
            }

            // Uses the same flag that makes a transport mode required in RequiredSelectionsMade,
            // so the section is shown exactly when it is required.
            ShowTransportationModes = MTDDraftState.ShipPmvToDestination;
            // Recomputed after every group is restored, so a complete saved draft is valid without
            // further clicks.
            IsValid = RequiredSelectionsMade;
        }

        protected override async Task OnLoad()
        {
            // The base load runs first; everything below then replaces the groups, so a repeated
            // load starts from fresh, empty groups.
            await base.OnLoad();
            Title = string.Format(TextSource.GetText("DYN_TITLE_OVERVIEW"), _parameter?.DraftState?.LongName);
            TravelSubTitle = TextSource.GetText("PLEASE_NOTE_RENTAL_CAR");
            Instruction = TextSource.GetText("PLEASE_ANSWER_FEW_QUESTIONS");
            TransportationInstruction = TextSource.GetText("WHAT_LOCAL_TRANSPORT_USE");
            ShowTravelModes = true;
            ShowOtherExpenses = true;
            // TravelModes is the only group here not made multi-select.
            TravelModes = new RadioGroup<TravelMode>();
            TransportModes = new RadioGroup<TransportMode>()
            {
                IsMultiSelect = true
            };
            Lodging = new RadioGroup<Lodging>() { IsMultiSelect = true };

            // Cleared before the rows below are added, so loading again does not duplicate the
            // other-expense questions.
            OtherExpenses.Clear();
            PetBoardingServices = new RadioGroup<PetBoardingServices>
            {
                IsMultiSelect = true
            };
            // Add order sets display order: Shipment, Boarding, then None.
            PetBoardingServices.Add(TextSource.GetText("TEXT_SHIPMENT"), PetServiceKind.Shipment);
            PetBoardingServices.Add(TextSource.GetText("TEXT_BOARDING"), PetServiceKind.Boarding);
            PetBoardingServices.Add(TextSource.GetText("I_DID_NOT_PETS_SERVICE"), PetServiceKind.None);
            // Handlers attach to the new group instances made in this call.
            PetBoardingServices.ButtonClicked += PetBoardingServices_ButtonClicked;
            TransportModes.ButtonClicked += TransportModes_ButtonClicked;

            // Transport options come from the draft state rather than a fixed list, so which
            // buttons exist depends on that state.
            foreach (var transportMode in TravelDraftState?.GetTransportationModes())
            {
                TransportModes?.Add(transportMode.Title, transportMode.Type);
            }

            // International claims skip the meal-allowance question; CreateOverviewDataModel then
            // stores false for it.
            AskForMealAllowance = !_parameter.IsInternational;

            TravelModes.Add(TextSource.GetText("CLAIMS_COMMERCIALTRAN"), TravelMode.CommercialTransportation);
            TravelModes.Add(TextSource.GetText("PERSONAL_MOTOR_VEHICLE_PMV"), TravelMode.Pmv);

            Lodging.Add(TextSource.GetText("TEXT_COMMERCIAL"), LodgingKind.Commercial);
            Lodging.Add(TextSource.GetText("PERSONAL_VEHICLE"), LodgingKind.RecreationalVehicle);
            Lodging.Add(TextSource.GetText("TEXT_PRIVATE"), LodgingKind.Private);
            Lodging.Add(TextSource.GetText("TITLE_I_DID_NOT_USE"), LodgingKind.None);

            OtherExpenses.Add(new OtherExpenseItem { Description = TextSource.GetText("CLAIMS_OTHERSSUBTITLEB"), YesOrNo = UsedDependentCare });
            OtherExpenses.Add(new OtherExpenseItem { Description = TextSource.GetText("WHAT_SERTIVE_DID_USE"), Options = PetBoardingServices });
            // The excess-baggage question is shown only for international move types.
            if (TravelDraftState.IsInternationalMoveType)
            {
                OtherExpenses.Add(new OtherExpenseItem { Description = TextSource.GetText("DID_YOU_INCURE_FEES"), YesOrNo = ExcessBaggageFees });
            }
        }

        /// <summary>
        /// Inverse of OnRefresh: each flag is true when any selected button in its group carries
        /// that value. Example: if Boarding and Shipment are selected, both pet flags are true and
        /// the pet "None" flag is false.
        /// </summary>
        protected override OverviewDataModel CreateOverviewDataModel()
        {
            var model = new OverviewDataModel();
            var selectedTravelModes = TravelModes.Buttons.Where(x => x.IsSelected);
            model.IsTravelModeCommercialTransportationSelected = selectedTravelModes.Any(x => x.Data == TravelMode.CommercialTransportation);
            model.IsTravelModePmvSelected = selectedTravelModes.Any(x => x.Data == TravelMode.Pmv);

            var selectedTransportModes = TransportModes.Buttons.Where(x => x.IsSelected);
            model.IsTransportModeRentalCarSelected = selectedTransportModes.Any(x => x.Data == TransportMode.RentalCar);
            model.IsTransportModePmvPassengerSelected = selectedTransportModes.Any(x => x.Data == TransportMode.PmvPassenger);
            model.IsTransportModeTaxiServiceSelected = selectedTransportModes.Any(x => x.Data == TransportMode.TaxiService);
            model.IsTransportModePublicTransportationSelected = selectedTransportModes.Any(x => x.Data == TransportMode.PublicTransportation);
            model.IsTransportModeOtherSelected = selectedTransportModes.Any(x => x.Data == TransportMode.Other);
            model.IsTransportModeNoneSelected = selectedTransportModes.Any(x => x.Data == TransportMode.None);

            var selectedLodging = Lodging.Buttons.Where(x => x.IsSelected);
            model.IsLodgingCommercialSelected = selectedLodging.Any(x => x.Data == LodgingKind.Commercial);
            model.IsLodgingRecreationalVehicleSelected = selectedLodging.Any(x => x.Data == LodgingKind.RecreationalVehicle);
            model.IsLodgingPrivateSelected = selectedLodging.Any(x => x.Data == LodgingKind.Private);
            model.IsLodgingNoneSelected = selectedLodging.Any(x => x.Data == LodgingKind.None);

            // When the question is not asked, false is stored so an earlier Yes on
            // ReceiveMealAllowance is not saved.
            if (AskForMealAllowance)
            {
                model.IsReceiveMealAllowanceSelected = ReceiveMealAllowance.IsYesSelected;
            }
            else
            {
                model.IsReceiveMealAllowanceSelected = false;
            }

            model.IsUsedDependentCareSelected = UsedDependentCare.IsYesSelected;

            var selectedPets = PetBoardingServices.Buttons.Where(x => x.IsSelected);
            model.IsUsedPetBoardingServicesServiceSelected = selectedPets.Any(x => x.Data == PetServiceKind.Boarding);
            model.IsUsedPetShippingServicesServiceSelected = selectedPets.Any(x => x.Data == PetServiceKind.Shipment);
            model.IsPetServicesNoneSelected = selectedPets.Any(x => x.Data == PetServiceKind.None);
            // Read whether or not the baggage question was shown, so it carries whatever state
            // ExcessBaggageFees holds.
            model.HasExcessBaggage = ExcessBaggageFees.IsYesSelected;

            return model;
        }

        /// <summary>
        /// The order of these calls sets the page order of the claim: travel to destination, local
        /// transport, additional fees, lodging, meals, then other expenses. Example: Commercial
        /// travel, Taxi and dependent care give CarrierType, CarrierTravel and TaxiServiceOnSite,
        /// then any fee, lodging and meal steps, and TypeOfCare last.
        /// </summary>
        protected override IEnumerable<ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            var steps = new List<ClaimStep>();

            AddStepsForToMtdToDestination(overviewDataModel, steps);
            AddStepsForModeOfTransportation(overviewDataModel, steps);
            AddStepsForAdditionalFees(overviewDataModel, steps);
            AddStepsForLodging(overviewDataModel, steps);
            AddStepsForMeals(overviewDataModel, steps);
            AddStepsForMtdOthers(overviewDataModel, steps);

            return steps;
        }

        /// <summary>
        /// One on-site expense step per selected mode, in this fixed order whatever the click
        /// order; selecting None adds no step.
        /// </summary>
        private void AddStepsForModeOfTransportation(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsTransportModeRentalCarSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalCarOnSiteExpenseViewModel)));
            }

            if (overviewDataModel.IsTransportModePmvPassengerSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PmvpOnSiteExpenseViewModel)));
            }

            if (overviewDataModel.IsTransportModeTaxiServiceSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TaxiServiceOnSiteViewModel)));
            }

            if (overviewDataModel.IsTransportModePublicTransportationSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PublicTransportationOnSiteViewModel)));
            }

            if (overviewDataModel.IsTransportModeOtherSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(OtherTranOnSiteViewModel)));
            }
        }

        /// <summary>
        /// Commercial transport adds two pages, carrier type then carrier travel; a personal
        /// vehicle adds one. If both flags are set, all three are added.
        /// </summary>
        private void AddStepsForToMtdToDestination(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsTravelModeCommercialTransportationSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
            }

            if (overviewDataModel.IsTravelModePmvSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));
            }
        }

        /// <summary>
        /// Adds dependent care, pet shipment, pet boarding and excess baggage, in that order, each
        /// only when its flag is set; the pet "None" flag adds nothing.
        /// </summary>
        protected void AddStepsForMtdOthers(OverviewDataModel overviewDataModel, List<ClaimStep> steps)
        {
            if (overviewDataModel.IsUsedDependentCareSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));
            }
            if (overviewDataModel.IsUsedPetShippingServicesServiceSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PetShipmentViewModel)));
            }
            if (overviewDataModel.IsUsedPetBoardingServicesServiceSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PetBoardingViewModel)));
            }
            if (overviewDataModel.HasExcessBaggage)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(ExcessBaggageViewModel)));
            }
        }

        /// <summary>
        /// Keeps None exclusive in the multi-select pet group. Clicking None clears every other
        /// option, and clicking any other option clears None. Example: with Shipment and Boarding
        /// selected, clicking None leaves only None. IsValid is computed before this clearing.
        /// </summary>
        private void PetBoardingServices_ButtonClicked(object sender, PetBoardingServices e)
        {
            IsValid = RequiredSelectionsMade;
            if (e == PetServiceKind.None)
            {
                foreach (var button in PetBoardingServices.Buttons.Where(x => x.Data != PetServiceKind.None))
                {
                    button.IsSelected = false;
                }
            }
            else if (e != PetServiceKind.None)
            {
                foreach (var button in PetBoardingServices.Buttons.Where(x => x.Data == PetServiceKind.None))
                {
                    button.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Same exclusivity rule as the pet handler, applied to transport modes: None and the real
        /// modes can't stay selected together.
        /// </summary>
        private void TransportModes_ButtonClicked(object sender, TransportMode e)
        {
            IsValid = RequiredSelectionsMade;
            if (e == TransportMode.None)
            {
                foreach (var button in TransportModes.Buttons.Where(x => x.Data != TransportMode.None))
                {
                    button.IsSelected = false;
                }
            }
            else if (e != TransportMode.None)
            {
                foreach (var button in TransportModes.Buttons.Where(x => x.Data == TransportMode.None))
                {
                    button.IsSelected = false;
                }
            }
        }
    }
}
