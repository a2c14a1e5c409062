/*
 * Bundles a move id, claim id and claim status into one object.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    using Services.DTO.Finance.Claims;

    public class ClaimDetailsParameter
    {
        public int MoveId { get; set; }

        public int ClaimId { get; set; }

        public ClaimStatus ClaimStatus { get; set; }
    }
}
