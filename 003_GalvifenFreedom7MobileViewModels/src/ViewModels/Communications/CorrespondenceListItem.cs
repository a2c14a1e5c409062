/*
 * Holds plain data for one correspondence list row: type, name, start time, id and display values,
 * with nothing keeping IsChat consistent with CorrespondenceType.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class CorrespondenceListItem
    {
        public CorrespondenceType CorrespondenceType { get; set; }
        public string Name { get; set; }
        public DateTimeOffset StartTime { get; set; }
        public string Id { get; set; }
        public bool IsChat { get; set; }
        public int DrawableId { get; set; }
        public bool IsCurrentItem { get; set; }
        public int ItemNumber { get; set; }
    }
}
