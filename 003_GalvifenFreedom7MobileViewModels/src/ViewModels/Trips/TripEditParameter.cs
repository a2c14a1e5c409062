/*
 * Holds a single settable string trip id, with no checks on its value.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips
{
	public class TripEditParameter
	{
		public string TripId { get; set; }
	}
}
