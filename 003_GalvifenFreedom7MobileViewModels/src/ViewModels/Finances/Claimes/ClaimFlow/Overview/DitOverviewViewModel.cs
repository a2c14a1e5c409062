using Galvifen.Freedom7.Mobile.Services;
using Galvifen.Freedom7.Mobile.Services.DTO.Claims;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    /// <summary>
    /// Overview whose submit step opens DitSubmitClaimViewModel.
    /// </summary>
    public class DitOverviewViewModel : OverviewViewModel
    {
        public DitOverviewViewModel()
        {
            SubmitClaimViewModelType = typeof(SubmitClaim.DitSubmitClaimViewModel);
        }
    }
}
