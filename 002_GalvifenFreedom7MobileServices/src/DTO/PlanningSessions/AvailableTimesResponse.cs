/*
 * Gives one available time, as text, for an inventory id.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions
{
    public class AvailableTimesResponse
    {
        public int InventoryID { get; set; }
        public string AvailableTime { get; set; }
    }
}
