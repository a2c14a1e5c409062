/*
 * A settable property bag that groups two travel allowance objects with a category, travel mode,
 * start date, claim id and edit flag; only the constructor sets defaults.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimEditMileageTransferModel
    {
        public ClaimCommercialTravelAllowances CommercialTravelAllowances { get; set; }

        public ClaimPMVTravelAllowances PMVTravelAllowances { get; set; }

        public int ExpenseCategoryId { get; set; }

        public string ModeOfTravelId { get; set; }

        public DateTimeOffset? StartDate { get; set; }

        public bool IsEditable { get; set; }

        public int? ClaimId { get; set; }

        public ClaimEditMileageTransferModel()
        {
            IsEditable = false;
            // ClaimId starts at 0 rather than null, so a new instance has a value before any claim
            // is assigned.
            ClaimId = 0;
        }
    }

}
