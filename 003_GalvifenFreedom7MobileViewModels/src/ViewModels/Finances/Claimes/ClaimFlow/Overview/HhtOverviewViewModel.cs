/*
 * Makes this claim flow's overview submit through HhtSubmitClaimViewModel, inheriting all other
 * overview behaviour unchanged.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview
{
    public class HhtOverviewViewModel : OverviewViewModel
    {
        public HhtOverviewViewModel()
        {
            SubmitClaimViewModelType = typeof(HhtSubmitClaimViewModel);
        }
    }
}
