namespace Galvifen.Freedom7.Mobile.Services.DTO.Google_API
{
    using System.Collections.Generic;

    /// <summary>
    /// Google Opening Hours DTO Model
    /// </summary>
    public class GoogleOpeningHours
    {
        /// <summary>
        /// Gets or sets Open_Now
        /// </summary>
        public bool Open_now { get; set; }

        /// <summary>
        /// Gets or sets Periods
        /// </summary>
        public List<Period> Periods { get; set; }

        /// <summary>
        /// Gets or sets Open Hours List
        /// </summary>
        public List<string> Weekday_text { get; set; }
    }
}
