/*
 * Same request as AvailableTimesRequest, but the date is sent as text.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions
{
    public class AvailableTimesStringRequest
    {
        public string GiveDate { get; set; }
        public int InventoryID { get; set; }
    }
}
