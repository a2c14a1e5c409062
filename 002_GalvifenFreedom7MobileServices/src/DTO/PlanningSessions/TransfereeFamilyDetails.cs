namespace Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions
{
    public class TransfereeFamilyDetails
    {
        public string PersonId { get; set; }
        public string PersonName { get; set; }
    }
}
