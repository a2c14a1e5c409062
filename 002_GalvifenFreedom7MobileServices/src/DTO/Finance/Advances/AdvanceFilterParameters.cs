/*
 * Optional date bounds and status for filtering advances.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceFilterParameters
    {
        public DateTimeOffset? FromDate { get; set; }
        public DateTimeOffset? ToDate { get; set; }
        public AdvanceStatus? Status { get; set; }
    }
}
