namespace Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter
{
    using System.Collections.Generic;

    /// <summary>
    /// Fact Sheets
    /// </summary>
    public class FactSheetsInfo
    {
        /// <summary>
        /// Gets or sets comments
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Gets or sets content items
        /// </summary>
        public List<FactSheetItem> Items { get; set; }
    }
}
