using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates
{
    public static class ExpenseDraftExtensions
    {
        /// <summary>
        /// The location shown for a saved expense in the claim summary; an expense saved without
        /// one shows an empty location.
        /// </summary>
        public static string ToLocationFormatted(this ExpenseDraft expense, TravelDraftState draftState)
        {
            return expense.location ?? string.Empty;
        }
    }
}
