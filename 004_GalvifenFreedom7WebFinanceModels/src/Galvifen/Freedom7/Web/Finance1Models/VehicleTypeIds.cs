/*
 * Holds one string constant. A const is compiled into every caller, so callers must be rebuilt if
 * it changes.
 */
namespace Galvifen.Freedom7.Web.Finance1Models
{
    public class VehicleTypeIds
    {
        public const string PMVVehicleType = "PERSON";
    }
}
