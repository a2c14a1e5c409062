/*
 * Loads and saves a move's profile at one URL built from the move id, by GET and by PUT.
 * UpdateMoveProfile runs BeforeSave first, which edits the given MoveProfile in place, so the
 * caller's object keeps those changes after the call.
 */
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.MoveProfileService
{
    public class MoveProfileService : BaseHttpService, IMoveProfileService
    {
        public Task<MoveProfile> GetMoveProfile(int moveId)
        {
            var url = UrlConstants.MoveProfile(moveId);

            return HttpService.Get<MoveProfile>(url);
        }

        public Task UpdateMoveProfile(int moveId, MoveProfile moveProfile)
        {
            var url = UrlConstants.MoveProfile(moveId);

            BeforeSave(moveProfile);

            return HttpService.Put<MoveProfile>(url, moveProfile);
        }

        private void BeforeSave(MoveProfile dto)
        {

            var moveDetails = dto.MoveDetails;

            if (moveDetails.IsRenter)
            {
                moveDetails.HomeOwnerInfo = null;
            }
            else
            {
                moveDetails.RenterInfo = null;
            }

            // This runs after the renter/owner split, so for an owner RenterInfo is already null
            // and the check is skipped; only a renter who did not sell within 12 months loses
            // SoldProperty.
            if (moveDetails.RenterInfo != null && !moveDetails.RenterInfo.DidOwnPropertyAndSellIn12Months)
            {
                moveDetails.RenterInfo.SoldProperty = null;
            }

            if (dto.FamilyDetails.MaritalStatusId == "SINGLE")
            {
                dto.FamilyDetails.Spouse = null;
            }

            // Derived from the list, so a null or empty Dependents gives false.
            dto.FamilyDetails.HasDependents = dto?.FamilyDetails?.Dependents?.Any() ?? false;
        }
    }
}
