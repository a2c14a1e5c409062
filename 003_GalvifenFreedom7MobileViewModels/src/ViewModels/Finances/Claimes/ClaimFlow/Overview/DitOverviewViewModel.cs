/*
 * Makes the overview step continue into DitSubmitClaimViewModel by setting
 * SubmitClaimViewModelType in its constructor.
 */
using Galvifen.Freedom7.Mobile.Services;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class DitOverviewViewModel : OverviewViewModel
    {
        public DitOverviewViewModel()
        {
            SubmitClaimViewModelType = typeof(SubmitClaim.DitSubmitClaimViewModel);
        }
    }
}
