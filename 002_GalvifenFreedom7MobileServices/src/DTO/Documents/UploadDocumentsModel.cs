using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Documents
{
    /// <summary>
    /// The documents to upload into one folder of a move, under one category.
    /// </summary>
    public class UploadDocumentsModel
    {
        public int MoveId { get; set; }
        public int FolderId { get; set; }
        public string Category { get; set; }
        public List<DocumentForUploadListModel> Documents { get; set; }
    }
}
