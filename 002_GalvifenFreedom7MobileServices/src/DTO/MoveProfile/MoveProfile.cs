/*
 * Groups the four sections of a move profile: basic info, family, move details and miscellaneous.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    public class MoveProfile
    {
        public MoveProfileBasicInfo BasicInfo { get; set; }

        public MoveProfileFamilyDetails FamilyDetails { get; set; }

        public MoveProfileMoveDetails MoveDetails { get; set; }

        public MoveProfileMiscellaneous Miscellaneous { get; set; }
    }
}
