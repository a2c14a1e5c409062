/*
 * Manages a move's files on the server: listing documents, categories and folders, and deleting,
 * downloading and uploading files. Downloads pass the raw bytes and a file name to the injected
 * IFileStorageService. Uploads send one multipart request per document, in sequence. The normal
 * and sync variants differ only in the endpoint they post to.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.Documents
{
    public class DocumentService : BaseHttpService, IDocumentService
    {
        private IFileStorageService _store;

        public DocumentService(IFileStorageService store)
        {
            _store = store;
        }

        public Task<List<DocumentListModel>> GetDocuments(int moveId)
        {
            var url = UrlConstants.GetDocuments(moveId);

            return HttpService.Get<List<DocumentListModel>>(url);
        }

        public Task<List<FileCategory>> GetFileCategories(int moveId)
        {
            var url = UrlConstants.GetDocumentsCategories(moveId);

            return HttpService.Get<List<FileCategory>>(url);
        }

        public Task<List<FolderListModel>> GetFolders(int moveId)
        {
            var url = UrlConstants.GetDocumentsFolders(moveId);

            return HttpService.Get<List<FolderListModel>>(url);
        }

        /// <summary>
        /// Deletion and download share the URL from UrlConstants.Document; only the HTTP verb
        /// differs.
        /// </summary>
        public Task DeleteFile(int moveId, int fileId)
        {
            string url = UrlConstants.Document(moveId, fileId);

            return HttpService.Delete(url);
        }

        /// <summary>
        /// The whole file is held in memory before it is written. The true flag passed to WriteFile
        /// is the same flag ReceiptService sets only for single-page downloads.
        /// </summary>
        public async Task DownloadFile(int moveId, int fileId, string fileName)
        {
            string url = UrlConstants.Document(moveId, fileId);
            var data = await HttpService.Get(url);
            _store.WriteFile(data, fileName, true);
        }

        /// <summary>
        /// Uploads run one at a time. If one fails, its exception stops the loop: earlier documents
        /// stay uploaded and later ones are not sent.
        /// </summary>
        public async Task UploadDocuments(int moveId, int folderId, string category, IEnumerable<DocumentForUploadListModel> docs)
        {
            foreach (var doc in docs)
            {
                await UploadDocument(moveId, folderId, category, doc);
            }
        }

        /// <summary>
        /// Reads the entire document into memory and labels every upload image/jpeg, sent as the
        /// form field "file" under the document's FileName. This method is not async, so a ReadData
        /// failure throws at the call rather than through the returned task.
        /// </summary>
        public Task UploadDocument(int moveId, int folderId, string categoryId, DocumentForUploadListModel doc)
        {
            var url = UrlConstants.UploadDocument(moveId, folderId, categoryId);

            var content_file = new ByteArrayContent(doc.ReadData());
            content_file.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
            var content = new MultipartFormDataContent();
            content.Add(content_file, "file", doc.FileName);

            return HttpService.Post(url, content);
        }

        public async Task UploadSyncDocuments(int moveId, int folderId, string category,
            IEnumerable<DocumentForUploadListModel> docs)
        {
            foreach (var doc in docs)
            {
                await UploadSyncDocument(moveId, folderId, category, doc);
            }
        }

        public Task UploadSyncDocument(int moveId, int folderId, string categoryId, DocumentForUploadListModel doc)
        {
            var url = UrlConstants.UploadSyncDocument(moveId, folderId, categoryId);

            var content_file = new ByteArrayContent(doc.ReadData());
            content_file.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
            var content = new MultipartFormDataContent();
            content.Add(content_file, "file", doc.FileName);

            return HttpService.Post(url, content);
        }
    }
}
