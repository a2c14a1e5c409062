/*
 * Holds a latitude and longitude pair, both kept as strings.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier
{
	public class LocationInfo
	{
		public string Latitude { get; set; }
		public string Longitude { get; set; }
	}
}
