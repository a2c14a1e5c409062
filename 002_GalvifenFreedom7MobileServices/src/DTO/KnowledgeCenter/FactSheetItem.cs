namespace Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter
{
    using System.Collections.Generic;

    /// <summary>
    /// Fact sheet item
    /// </summary>
    public class FactSheetItem
    {
        /// <summary>
        /// Gets or sets caption
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets id
        /// </summary>
        public int ContentItemId { get; set; }

        /// <summary>
        /// Gets or sets version id.
        /// </summary>
        public int VersionId { get; set; }

        /// <summary>
        /// Gets or sets order
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Gets or sets categories
        /// </summary>
        public List<object> Categories { get; set; }

        /// <summary>
        /// Gets or sets document info
        /// </summary>
        public FSDocument Document { get; set; }

        /// <summary>
        /// Gets or sets description
        /// </summary>
        public string Description { get; set; }
    }
}
