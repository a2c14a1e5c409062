/*
 * Stored file with an integer id, name, long byte size, category name, upload time, owning folder
 * id and DocumentType.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Documents
{
    public class DocumentListModel
    {
        public int FileId { get; set; }
        public string FileName { get; set; }
        public long Size { get; set; }
        public string Category { get; set; }
        public DateTimeOffset UploadDate { get; set; }
        public int FolderId { get; set; }
        public DocumentType DocumentType { get; set; }
    }
}
