/*
 * Document handling for a move: file categories, folders and document lists, deleting a file,
 * downloading a file by id under a given name, and uploading one or many documents into a folder
 * under a category.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IDocumentService
    {
        Task<List<FileCategory>> GetFileCategories(int moveId);
        Task<List<FolderListModel>> GetFolders(int moveId);
        Task<List<DocumentListModel>> GetDocuments(int moveId);
        Task DeleteFile(int moveId, int fileId);

        Task DownloadFile(int moveId, int fileId, string fileName);
        Task UploadDocuments(int moveId, int folderId, string category, IEnumerable<DocumentForUploadListModel> docs);
        Task UploadDocument(int moveId, int folderId, string category, DocumentForUploadListModel doc);

        /// <summary>
        /// The Sync uploads have the same parameters as UploadDocuments and UploadDocument, again
        /// for one document or many, and each returns a bare Task.
        /// </summary>
        Task UploadSyncDocuments(int moveId, int folderId, string category, IEnumerable<DocumentForUploadListModel> docs);
        Task UploadSyncDocument(int moveId, int folderId, string category, DocumentForUploadListModel doc);
    }
}
