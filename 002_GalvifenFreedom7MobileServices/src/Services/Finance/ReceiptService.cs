/*
 * Creates, lists, reads, deletes and downloads receipts for a move, where each receipt is made of
 * one or more pages. Uploads pack all pages into a single multipart request. Downloads first read
 * the receipt to learn its pages, then fetch each page's bytes and hand them to the injected
 * IFileStorageService. Upload and UploadReceipt post the same body to the same URL and differ only
 * in the type the response is read as.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using MvvmCross.Binding.Extensions;
using System.Threading.Tasks;
using System.Net.Http;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.Services.Services.Finance
{
    public class ReceiptService : BaseHttpService, IReceiptService
    {
        private IFileStorageService _store;

        public ReceiptService(IFileStorageService store)
        {
            _store = store;
        }

        public Task<List<ReceiptPageModel>> Upload(int moveId, string type, IEnumerable<ReceiptPageModel> pages)
        {
            var url = UrlConstants.CreateReceipt(moveId, type);

            // Every page becomes a part named "file" with its FileName, and no content type is set
            // on the parts.
            var content = new MultipartFormDataContent();
            foreach (var page in pages)
            {
                var content_file = new ByteArrayContent(page.RawData);
                content.Add(content_file, "file", page.FileName);
            }

            return HttpService.Post<List<ReceiptPageModel>>(url, content);
        }

        public Task<List<ReceiptModel>> UploadReceipt(int moveId, string type, IEnumerable<ReceiptPageModel> pages)
        {
            var url = UrlConstants.CreateReceipt(moveId, type);

            var content = new MultipartFormDataContent();
            foreach (var page in pages)
            {
                var content_file = new ByteArrayContent(page.RawData);
                content.Add(content_file, "file", page.FileName);
            }

            return HttpService.Post<List<ReceiptModel>>(url, content);
        }

        public Task<List<ReceiptModel>> GetAll(int moveId)
        {
            string url = UrlConstants.GetReceipts(moveId);

            return HttpService.Get<List<ReceiptModel>>(url);
        }

        public Task<ReceiptModel> Get(int moveId, int receiptId)
        {
            string url = UrlConstants.Receipt(moveId, receiptId);
            return HttpService.Get<ReceiptModel>(url);
        }

        public Task<bool> Delete(int moveId, int receiptId)
        {
            string url = UrlConstants.Receipt(moveId, receiptId);

            return HttpService.Delete<bool>(url);
        }

        public Task<byte[]> DownloadReceiptPage(int moveId, int receiptPageId, bool isThumb)
        {
            string url = UrlConstants.DownloadDocument(moveId, receiptPageId, isThumb);

            return HttpService.Get(url);
        }

        /// <summary>
        /// Returns null when the receipt or its page list is missing or empty. Pages are fetched
        /// one at a time and each page's RawData is filled in. The write flag is true only for a
        /// single-page receipt: with three pages, all three writes pass false and pages[0] is
        /// returned with its bytes.
        /// </summary>
        public async Task<ReceiptPageModel> DownloadReceipt(int moveId, int receiptId, bool isThumb)
        {
            var pages = (await Get(moveId, receiptId))?.Pages?.ToList();
            if (pages == null || pages.Count == 0) return null;
            foreach (var page in pages)
            {
                page.RawData = await DownloadReceiptPage(moveId, page.ReceiptPageId, isThumb);
                _store.WriteFile(page.RawData, page.FileName, pages.Count == 1);
            }
            return pages[0];
        }

        public Task<List<DynamicFieldValue>> GetDynamicFieldsValues(int moveId, int receiptId)
        {
            return HttpService.Get<List<DynamicFieldValue>>(UrlConstants.ReceiptDynamicFields(moveId, receiptId));
        }

        public async Task DownloadFiles(int moveId, IEnumerable<ReceiptPageModel> pages)
        {
            // The flag is computed through the null-conditional before the null check, so it is
            // simply false for null pages, which then return without doing any work. Note that
            // pages is enumerated once here and again by the loop.
            var autoOpen = pages?.Count() == 1;
            if (pages == null) return;
            foreach (var page in pages)
            {
                var data = await DownloadReceiptPage(moveId, page.ReceiptPageId, false);
                _store.WriteFile(data, page.FileName, autoOpen);
            }
        }
    }
}
