namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic
{
    /// <summary>
    /// Static instruction item
    /// </summary>
    public class StaticInstructionItem
    {
        /// <summary>
        /// Gets or sets information item type
        /// </summary>
        public StaticInstructionType Type { get; set; }

        /// <summary>
        /// Gets or sets value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets link type
        /// </summary>
        public LinkType? LinkType { get; set; }

        /// <summary>
        /// Gets or sets parameter
        /// </summary>
        public string Parameter { get; set; }
    }
}
