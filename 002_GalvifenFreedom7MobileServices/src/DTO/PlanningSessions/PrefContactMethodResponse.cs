/*
 * Id and value pair for a preferred contact method.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions
{
    public class PrefContactMethodResponse
    {
        public string ID { get; set; }

        public string Value { get; set; }
    }
}
