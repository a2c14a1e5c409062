/*
 * Asks for available times on a date for an inventory id.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions
{
    public class AvailableTimesRequest
    {
        public DateTime GiveDate { get; set; }
        public int InventoryID { get; set; }
    }
}
