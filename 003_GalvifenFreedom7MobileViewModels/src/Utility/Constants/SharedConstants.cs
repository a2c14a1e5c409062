using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility.Constants
{
    public static class SharedConstants
    {
        /// <summary>
        /// The codes of the Canadian provinces and territories.
        /// </summary>
        public static readonly List<string> DomesticProvinces = new List<string> { "AB", "BC", "MB", "NB", "NL", "NS", "NT", "NU", "ON", "PE", "QC", "SK", "YT" };
    }
}
