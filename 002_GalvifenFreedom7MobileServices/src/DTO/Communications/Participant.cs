/*
 * Person in a communication: full name, phone and email.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public class Participant
    {
		public string FullName { get; set; }
		public string Phone { get; set; }
        public string Email { get; set; }
    }
}
