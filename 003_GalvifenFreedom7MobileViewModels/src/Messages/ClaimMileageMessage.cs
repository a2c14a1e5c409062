/*
 * Messenger message that carries a validity flag, the PMV and commercial travel allowance
 * payloads, and a flag for showing the PMV allowances. Each is set after construction.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ClaimMileageMessage : MvxMessage
    {
        public ClaimMileageMessage(object sender) : base(sender)
        {
        }

        public bool IsValid { get; set; }

        public ClaimPMVTravelAllowances PMVTravelAllowances { get; set; }

        public ClaimCommercialTravelAllowances CommercialTravelAllowances { get; set; }

        public bool ShowPMVTravelAllowances { get; set; }
    }
}
