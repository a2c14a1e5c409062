/*
 * Phone contact: method, details and the category description.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions
{
    public class PhoneNumberModel
    {
        public string Method { get; set; }

        public string Details { get; set; }

        public string CategoryDescription { get; set; }
    }
}
