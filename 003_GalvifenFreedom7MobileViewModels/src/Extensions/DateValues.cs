using System;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.ViewModels.Extensions
{
    /// <summary>
    /// Bounds of the date pickers: none while travel dates are ignored, else the travel start and
    /// end of the current claim, which the claim flow keeps in AppSettings as JSON.
    /// </summary>
    public static class DateValues
    {
        public static DateTimeOffset? GetMinDateTimeOffset(bool ignoreTravelDates)
        {
            return ignoreTravelDates ? null : Read(AppSettings.CurrentClaimTravelStart);
        }

        public static DateTimeOffset? GetMaxDateTimeOffset(bool ignoreTravelDates)
        {
            return ignoreTravelDates ? null : Read(AppSettings.CurrentClaimTravelEnd);
        }

        /// <summary>
        /// Null while no date is stored or the stored text is not a date.
        /// </summary>
        private static DateTimeOffset? Read(string json)
        {
            var text = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<string>(json);
            return DateTimeOffset.TryParse(text, out var date) ? date : (DateTimeOffset?)null;
        }
    }
}
