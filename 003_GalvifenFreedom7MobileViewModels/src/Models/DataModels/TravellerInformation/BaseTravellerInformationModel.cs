/*
 * Groups what a traveller-information screen is given: a move profile, a title, traveller details
 * and a callback to run after an update. It has no logic.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.TravellerInformation
{
    public class BaseTravellerInformationModel
    {
        public Services.DTO.MoveProfile.MoveProfile MoveProfile { get; set; }
        public string Title { get; set; }
        public TravellersDetailModel TravellersDetail { get; set; }
        public Action UpdatedCallback { get; set; }
    }
}
