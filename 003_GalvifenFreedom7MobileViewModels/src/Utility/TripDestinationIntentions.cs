using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// What the member means to do for a residence at the move's destination.
    /// </summary>
    public static class TripDestinationIntentions
    {
        private const string ReturnToOwnedResidence = "RETRES";

        /// <summary>
        /// The destination intentions that suit the profile's residence type at origin: returning
        /// to an owned residence is offered to a renter (a home owner's owned residence is the one
        /// the move leaves). The intention already chosen stays offered.
        /// </summary>
        public static async Task<List<DictionaryItem>> ResidenceTypeIntentions(MoveProfile moveProfile, string intentionId)
        {
            var intentions = await Mvx.IoCProvider.Resolve<IDictionaryService>().Get(DictionaryConstants.DestionationIntensions);
            return intentions.Where(i => i.Id != ReturnToOwnedResidence || moveProfile?.MoveDetails?.IsRenter == true || i.Id == intentionId).ToList();
        }
    }
}
