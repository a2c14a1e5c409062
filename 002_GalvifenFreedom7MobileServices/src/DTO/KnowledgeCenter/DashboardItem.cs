namespace Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter
{
    /// <summary>
    /// Dashboard Item
    /// </summary>
    public class DashboardItem
    {
        /// <summary>
        /// Gets or sets Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets title
        /// </summary>
        public string Title { get; set; }
        
        /// <summary>
        /// Gets or sets position
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Gets or sets template code
        /// </summary>
        public TemplaceCode TemplateCode { get; set; }
    }
}
