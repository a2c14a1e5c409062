/*
 * Country name, dialling code and country code, named in lowercase.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions
{
    public class CountryCodeDetails
    {
        public string name { get; set; }
        public string dial_code { get; set; }
        public string code { get; set; }
    }
}
