/*
 * A move with the owner's email and name, a nullable COS date, the move number, and the origin and
 * destination city, province and country as plain strings. RegistrationInfo.Move and
 * TransfereeInfoModel.Moves carry this type.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class MoveInfoModel
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Nullable, so a move without this date keeps null rather than a default timestamp.
        /// </summary>
        public DateTimeOffset? COSDate { get; set; }
        public string MoveNumber { get; set; }

        public string OriginCity { get; set; }
        public string OriginProvince { get; set; }
        public string OriginCountry { get; set; }
        public string DestinationCity { get; set; }
        public string DestinationProvince { get; set; }
        public string DestinationCountry { get; set; }
    }
}
