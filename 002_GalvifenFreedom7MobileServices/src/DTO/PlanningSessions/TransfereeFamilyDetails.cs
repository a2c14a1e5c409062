/*
 * Person id, full name and separate name parts of a transferee's family member.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions
{
    public class TransfereeFamilyDetails
    {
        public string PersonId { get; set; }
        public string PersonName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
    }
}
