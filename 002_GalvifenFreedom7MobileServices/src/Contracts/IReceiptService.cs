/*
 * Declares a move's asynchronous receipt operations: listing and reading receipts, fetching page
 * images as bytes or into the file store, reading dynamic field values, deleting, and uploading
 * pages.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IReceiptService
    {
        Task<List<ReceiptModel>> GetAll(int moveId);
        Task<ReceiptModel> Get(int moveId, int receiptId);
        Task<byte[]> DownloadReceiptPage(int moveId, int receiptPageId, bool isThumb);
        /// <summary>
        /// Returns no value, and takes the page models themselves rather than a receipt id as
        /// DownloadReceipt does.
        /// </summary>
        Task DownloadFiles(int moveId, IEnumerable<ReceiptPageModel> pages);
        /// <summary>
        /// Downloads the receipt's pages into the file store; the first page, or null for a
        /// receipt without pages.
        /// </summary>
        Task<ReceiptPageModel> DownloadReceipt(int moveId, int receiptId, bool isThumb);
        Task<List<DynamicFieldValue>> GetDynamicFieldsValues(int moveId, int receiptId);
        Task<bool> Delete(int moveId, int receiptId);
        /// <summary>
        /// Takes the same arguments as UploadReceipt; this one returns page models, and
        /// UploadReceipt returns receipt models.
        /// </summary>
        Task<List<ReceiptPageModel>> Upload(int moveId, string type, IEnumerable<ReceiptPageModel> pages);
        Task<List<ReceiptModel>> UploadReceipt(int moveId, string type, IEnumerable<ReceiptPageModel> pages);
    }
}
