using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents.Output;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    /// <summary>
    /// The folder and model forms of IDocumentService's calls, for every implementation.
    /// </summary>
    public static class DocumentServiceExtensions
    {
        public static async Task<List<DocumentListModel>> GetFolderDocument(this IDocumentService service, int moveId, int folderId)
        {
            return (await service.GetDocuments(moveId)).Where(d => d.FolderId == folderId).ToList();
        }

        /// <summary>
        /// Each document is sent in its own request and the first failure throws, so a result
        /// counts every document.
        /// </summary>
        public static async Task<UploadDocumentsOutput> UploadDocuments(this IDocumentService service, UploadDocumentsModel model)
        {
            await service.UploadDocuments(model.MoveId, model.FolderId, model.Category, model.Documents);
            return new UploadDocumentsOutput { CreatedFilesCount = model.Documents.Count };
        }
    }
}
