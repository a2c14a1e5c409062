/*
 * Holds optional receipt filter criteria: a status and an upload-date range, each nullable so it
 * can stay unset.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts
{
    public class ReceiptFilterParameters
    {
        public ReceiptStatus? Status { get; set; }
        public DateTimeOffset? FromUploadDate { get; set; }
        public DateTimeOffset? ToUploadDate { get; set; }
    }
}
