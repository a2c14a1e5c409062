namespace Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter
{
    /// <summary>
    /// Fact sheet document
    /// </summary>
    public class FSDocument
    {
        /// <summary>
        /// Gets or sets file name
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets file URL
        /// </summary>
        public string FileUrl { get; set; }
    }
}
