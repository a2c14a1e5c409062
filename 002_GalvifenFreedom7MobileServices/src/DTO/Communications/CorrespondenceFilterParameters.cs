/*
 * Optional date bounds and correspondence type for filtering; each one is nullable so it can be
 * left unset.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public class CorrespondenceFilterParameters
    {
        public DateTimeOffset? FromDate { get; set; }
        public DateTimeOffset? ToDate { get; set; }
        public CorrespondenceType? CorrespondenceType { get; set; }
    }
}
