/*
 * Builds the overview questions for this claim flow and turns the answers into claim steps. OnLoad
 * creates the travel-mode and lodging radio groups with fixed choices, and OnRefresh fetches the
 * move profile and restores saved selections from the draft's overview data. The rental-car choice
 * is added only when the profile lists exactly one vehicle. CreateOverviewDataModel reads the
 * current selections back into a model, and GetPageSteps maps that model to an ordered list of
 * claim steps. OnRefresh relies on the buttons OnLoad added, so OnLoad has to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Microsoft.AppCenter.Analytics;
using MvvmCross;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class RtaOverviewViewModel : OverviewViewModel
    {
        /// <summary>
        /// Last move profile fetched; only OnRefresh writes it.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Resolved from the MvvmCross IoC container on each access rather than stored.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        
        /// <summary>
        /// True only when at least one travel mode and one lodging option are selected; a null
        /// group or button list gives false through the == true comparison.
        /// </summary>
        public override bool RequiredSelectionsMade => (TravelModes?.Buttons?.Any(x => x.IsSelected) == true)
                                                       && (Lodging?.Buttons?.Any(x => x.IsSelected) == true);

        public RtaOverviewViewModel()
        {
            SubmitClaimViewModelType = typeof(RtaSubmitClaimViewModel);
        }

        protected override async Task OnLoad()
        {
            UpdateProgressModel();

            Title = string.Format(TextSource.GetText("DYN_TITLE_OVERVIEW"),
                _parameter?.DraftState?.LongName);
            Instruction = TextSource.GetText("PLEASE_ANSWER_FEW_QUESTIONS");

            TravelInstruction = TextSource.GetText("HOW_DID_YOU_TRAVEL_P_R_A");

            ShowTravelModes = true;
            ShowTransportationModes = false;
            ShowOtherExpenses = false;
            ShowTransportationOrTravelModes = true;

            // TravelModes leaves IsMultiSelect unset, unlike the transport and lodging groups.
            TravelModes = new RadioGroup<TravelMode>();
            TransportModes = new RadioGroup<TransportMode> { IsMultiSelect = true };
            Lodging = new RadioGroup<Lodging> { IsMultiSelect = true };

            // Rental car is not added here; OnRefresh adds or removes it based on the move
            // profile.
            TravelModes.Add(TextSource.GetText("CLAIMS_COMMERCIALTRAN"),
                TravelMode.CommercialTransportation);
            TravelModes.Add(TextSource.GetText("PERSONAL_MOTOR_VEHICLE_PMV"),
                TravelMode.Pmv);
            
            
            Lodging.Add(TextSource.GetText("TEXT_COMMERCIAL"), Overview.Lodging.Commercial);
            Lodging.Add(TextSource.GetText("PERSONAL_VEHICLE"), Overview.Lodging.RecreationalVehicle);
            Lodging.Add(TextSource.GetText("TEXT_PRIVATE"), Overview.Lodging.Private);
            Lodging.Add(TextSource.GetText("TITLE_I_DID_NOT_USE"), Overview.Lodging.None);

            // The meal-allowance question applies only to non-international moves;
            // CreateOverviewDataModel stores false when it is not asked.
            AskForMealAllowance = !_parameter.IsInternational;
        }
        
        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;

                _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                
                // Saved answers from the draft; each flag below is copied onto the button with the
                // matching value.
                var overviewData = _parameter.DraftState.GetOverviewData();

                if (_moveProfile != null)
                {
                    // With exactly one vehicle, the rental-car choice is added once (the Any check
                    // stops duplicates on repeated refreshes) and gets its saved state. With zero
                    // or two vehicles it is removed, so a saved rental-car selection no longer
                    // shows.
                    if (_moveProfile.Miscellaneous.Vehicles.Count == 1)
                    {
                        if (!TravelModes.Buttons.Any(x => x.Data == TravelMode.RentalCar))
                            TravelModes.Add(TextSource.GetText("CLAIMS_RENTALCAR"),
                                TravelMode.RentalCar);

                        TravelModes.Buttons.First(x => x.Data == TravelMode.RentalCar).IsSelected =
                            overviewData.IsTravelModeRentalCarSelected;
                    }
                    else
                    {
                        var rentalCar = TravelModes.Buttons.FirstOrDefault(x => x.Data == TravelMode.RentalCar);
                        if (rentalCar != null)
                            TravelModes.Buttons.Remove(rentalCar);
                    }
                }
                   

                // First throws if OnLoad has not added these buttons; the exception ends the
                // refresh early, and finally still clears IsBusy.
                TravelModes.Buttons.First(x => x.Data == TravelMode.CommercialTransportation)
                    .IsSelected = overviewData.IsTravelModeCommercialTransportationSelected;
                TravelModes.Buttons.First(x => x.Data == TravelMode.Pmv).IsSelected =
                    overviewData.IsTravelModePmvSelected;
                

                Lodging.Buttons.First(x => x.Data == Overview.Lodging.Commercial).IsSelected =
                    overviewData.IsLodgingCommercialSelected;
                Lodging.Buttons.First(x => x.Data == Overview.Lodging.RecreationalVehicle).IsSelected =
                    overviewData.IsLodgingRecreationalVehicleSelected;
                Lodging.Buttons.First(x => x.Data == Overview.Lodging.Private).IsSelected =
                    overviewData.IsLodgingPrivateSelected;
                Lodging.Buttons.First(x => x.Data == Overview.Lodging.None).IsSelected =
                    overviewData.IsLodgingNoneSelected;

                // One of the two commands runs on every refresh, so a saved false runs the No
                // command.
                if (overviewData.IsReceiveMealAllowanceSelected)
                {
                    ReceiveMealAllowance.YesSelectedCommand.Execute();
                }
                else
                {
                    ReceiveMealAllowance.NoSelectedCommand.Execute();
                }

                // Validity reflects only the travel and lodging selections; the meal answer does
                // not affect it.
                IsValid = RequiredSelectionsMade;
            }
            catch (Exception)
            {
            }
            finally
            {
                // In finally so the busy flag clears even when the profile fetch or the restore
                // fails.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Snapshot of the current selections: each flag is true when a selected button carries
        /// that value. Example: with PMV and Private selected, IsTravelModePmvSelected and
        /// IsLodgingPrivateSelected are true and every other flag is false.
        /// </summary>
        protected override OverviewDataModel CreateOverviewDataModel()
        {
            var dataModel = new OverviewDataModel();

            // Deferred query, so each Any below re-enumerates the buttons and reads their current
            // IsSelected state.
            var selectedTravelModes =
                TravelModes.Buttons.Where(x => x.IsSelected);
            dataModel.IsTravelModeCommercialTransportationSelected =
                selectedTravelModes.Any(x => x.Data == TravelMode.CommercialTransportation);
            dataModel.IsTravelModePmvSelected =
                selectedTravelModes.Any(x => x.Data == TravelMode.Pmv);
            dataModel.IsTravelModeRentalCarSelected =
                selectedTravelModes.Any(x => x.Data == TravelMode.RentalCar);
            
            var selectedLodgings =
                Lodging.Buttons.Where(x => x.IsSelected);
            dataModel.IsLodgingCommercialSelected =
                selectedLodgings.Any(x => x.Data == Overview.Lodging.Commercial);
            dataModel.IsLodgingRecreationalVehicleSelected =
                selectedLodgings.Any(x => x.Data == Overview.Lodging.RecreationalVehicle);
            dataModel.IsLodgingPrivateSelected =
                selectedLodgings.Any(x => x.Data == Overview.Lodging.Private);
            dataModel.IsLodgingNoneSelected =
                selectedLodgings.Any(x => x.Data == Overview.Lodging.None);

            // When the question is not asked, a leftover Yes is not carried into the model.
            if (AskForMealAllowance)
            {
                dataModel.IsReceiveMealAllowanceSelected = ReceiveMealAllowance.IsYesSelected;
            }
            else
            {
                dataModel.IsReceiveMealAllowanceSelected = false;
            }
            
            return dataModel;
        }
        
        /// <summary>
        /// Steps are appended in a fixed order (travel to destination, additional fees, lodging,
        /// meals), and that list order is the order returned.
        /// </summary>
        protected override IEnumerable<Galvifen.Freedom7.Web.Finance1Models.ClaimStep> GetPageSteps(OverviewDataModel overviewDataModel)
        {
            var steps = new List<Galvifen.Freedom7.Web.Finance1Models.ClaimStep>();

            AddStepsForToRtaToDestination(overviewDataModel, steps);

            AddStepsForAdditionalFees(overviewDataModel,
                steps);

            AddStepsForLodging(overviewDataModel, steps);
            
            AddStepsForMeals(overviewDataModel, steps);

            return steps;
        }

        /// <summary>
        /// Example: commercial transportation plus rental car yields carrier type, then carrier
        /// travel, then the rental car to destination expense step. With no travel mode selected,
        /// nothing is added here.
        /// </summary>
        private void AddStepsForToRtaToDestination(OverviewDataModel overviewDataModel,
            List<Galvifen.Freedom7.Web.Finance1Models.ClaimStep> steps)
        {
            if (overviewDataModel.IsTravelModeCommercialTransportationSelected)
            {
                // Carrier type must come before carrier travel because the list keeps the order in
                // which steps are added.
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
            }
            
            if (overviewDataModel.IsTravelModePmvSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));
            }
            
            if (overviewDataModel.IsTravelModeRentalCarSelected)
            {
                steps.Add(_parameter.DraftState.GetClaimStep(typeof(RentalCarToDestExpenseViewModel)));
            }
        }
    }
}
