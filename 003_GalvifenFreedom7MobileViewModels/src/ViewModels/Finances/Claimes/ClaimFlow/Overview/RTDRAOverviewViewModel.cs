/*
 * Specializes the TDRA overview so that its only change is the submit-claim view model type
 * recorded in the constructor; all other behaviour is inherited from TDRAOverviewViewModel.
 */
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
    public class RTDRAOverviewViewModel : TDRAOverviewViewModel
    {
        public RTDRAOverviewViewModel()
        {
            // Overrides the submit-claim type set by the base constructor, because this assignment
            // runs after it.
            SubmitClaimViewModelType = typeof(RTDRASubmitClaimViewModel);
        }
    }
}
