/*
 * Keeps an in-memory list of receipts and serves IReceiptService calls from it. The constructor
 * seeds five receipts whose pages all share one image fetched over HTTP. Upload adds receipts
 * through CreateNewReceipt. Delete removes them and can invalidate a linked expense resolved
 * through the MvvmCross IoC container. Get, GetAll and GetDynamicFieldsValues look receipts up by
 * id and ignore moveId, and DownloadReceipt chains Get and DownloadFiles to write a receipt's
 * pages through the injected file storage. All state lives in the receipts field, so every caller
 * of one instance shares it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.Services.Mock
{
    public class ReceiptServiceMock : IReceiptService
    {
        /// <summary>
        /// 52428800 bytes is 50 × 1024 × 1024, the 50 Mb named in Upload's error; a page of exactly
        /// this size passes and only larger ones are rejected.
        /// </summary>
        private const decimal MaxFileSize = 52428800;

        /// <summary>
        /// InitializeReceipts creates this list in the constructor, and GetAll hands it out as-is,
        /// so callers see and can change the live list.
        /// </summary>
        List<ReceiptModel> receipts;
        private IFileStorageService _storage;
        /// <summary>
        /// The seeded pages and every DownloadReceiptPage call fetch this same image.
        /// </summary>
        private string receiptUrl = "https://4.bp.blogspot.com/-lsRv0JPWtgY/Vbywyyk3NiI/AAAAAAAABVE/ZD5lmJwJDg4/s320/makereceipts-online-gas-receipt-generator.jpg";

        public ReceiptServiceMock(IFileStorageService storage)
        {
            _storage = storage;
            // Construction waits for the image download, and a failed download surfaces from the
            // constructor because InitializeReceipts blocks on .Result.
            InitializeReceipts();
        }

        public async Task<bool> Delete(int moveId, int receiptId)
        {
            var receiptToDelete = receipts.FirstOrDefault(r => r.ReceiptId == receiptId);

            // The Submitted check runs before removal, so a Submitted receipt such as seeded
            // receipt 5 stays in the list; an unknown id gives null, skips every step and still
            // returns true.
            if (receiptToDelete?.Status == ReceiptStatus.Submitted)
            {
                throw new Exception("Cannot delete receipt on Submitted status");
            }

            if (receiptToDelete != null)
            {
                receipts.Remove(receiptToDelete);
            }

            // This runs after the receipt is already removed: deleting seeded receipt 3 looks up
            // expense 2 and clears its IsValid flag, and if that lookup throws the removal is not
            // undone.
            if (receiptToDelete?.ExpenseId != null)
            {
                var expense = await Mvx.IoCProvider.Resolve<IExpenseService>().GetExpense(moveId, receiptToDelete.ExpenseId.Value);
                expense.IsValid = false;
            }

            return await Task.FromResult(true);
        }

        public async Task<ReceiptModel> Get(int moveId, int receiptId)
        {
            // The delay simulates latency, and the result is null when no receipt has the id.
            await Task.Delay(100);
            return receipts.FirstOrDefault(r => r.ReceiptId == receiptId);
        }

        public async Task<List<ReceiptModel>> GetAll(int moveId)
        {
            return await Task.FromResult(receipts);
        }

        public Task<List<ReceiptPageModel>> Upload(int moveId, string type, IEnumerable<ReceiptPageModel> pages)
        {
            // Any type other than exactly "multi" (case-sensitive) gives one receipt per page.
            bool isMulti = type == "multi";

            List<ReceiptPageModel> uploadedPages = new List<ReceiptPageModel>();

            foreach (var page in pages)
            {
                // A page over the limit throws mid-loop: in single mode the receipts already added
                // for earlier pages stay, and in multi mode nothing is added.
                if (page.Size > MaxFileSize)
                {
                    throw new OutOfMemoryException("Files size exceeds max allowed limit – 50 Mb.");
                }

                uploadedPages.Add(page);
                
                if (!isMulti)
                {
                    // Each new receipt takes the next id, so three single pages after the five
                    // seeded receipts become receipts 6, 7 and 8.
                    receipts.Add(CreateNewReceipt(new List<ReceiptPageModel> { page }));
                }
            }

            if (isMulti)
            {
                // All pages go into one receipt, and that same list object is also returned to the
                // caller.
                receipts.Add(CreateNewReceipt(uploadedPages));
            }

            return Task.FromResult(uploadedPages);
        }

        public Task<List<ReceiptModel>> UploadReceipt(int moveId, string type, IEnumerable<ReceiptPageModel> pages)
        {
            // It ignores its arguments and adds nothing to the list.
            return Task.FromResult(new List<ReceiptModel>());
        }

        /// <summary>
        /// The id is the current maximum plus one, not a counter: after deleting receipt 5 from the
        /// seeded list the next id is 5 again, and an empty list gives 1.
        /// </summary>
        private ReceiptModel CreateNewReceipt(IEnumerable<ReceiptPageModel> pages)
        {
            return new ReceiptModel
            {
                ReceiptId = receipts?.Count > 0 ? receipts.Max(x => x.ReceiptId) + 1 : 1,
                Status = ReceiptStatus.Available,
                UploadDate = DateTimeOffset.Now,
                Pages = pages
            };
        }

        public async Task DownloadFiles(int moveId, IEnumerable<ReceiptPageModel> pages)
        {
            foreach (var file in pages)
            {
                // Pages are written one after another under their own FileName, and moveId plays
                // no part.
                _storage.WriteFile(file.RawData, file.FileName, true);
            }

            await Task.FromResult(0);
        }

        /// <summary>
        /// The kept pages, written as DownloadFiles writes them.
        /// </summary>
        public async Task<ReceiptPageModel> DownloadReceipt(int moveId, int receiptId, bool isThumb)
        {
            var pages = (await Get(moveId, receiptId))?.Pages;
            // Null comes back both for an unknown receipt and for one with no pages, and isThumb
            // is never used.
            if (pages?.Any() != true) return null;
            await DownloadFiles(moveId, pages);
            // Only the first page is returned, though every page was written.
            return pages.First();
        }

        /// <summary>
        /// The result is an empty list, never null, when the receipt is missing or has no dynamic
        /// fields.
        /// </summary>
        public Task<List<DynamicFieldValue>> GetDynamicFieldsValues(int moveId, int receiptId) =>
            Task.FromResult(receipts.FirstOrDefault(r => r.ReceiptId == receiptId)?.DynamicFields ?? new List<DynamicFieldValue>());

        public async Task<byte[]> DownloadReceiptPage(int moveId, int receiptPageId, bool isThumb)
        {
            // Each call opens a new HttpClient, and receiptPageId and isThumb do not change which
            // bytes come back.
            using (var httpClient = new HttpClient())
            {
                return await httpClient.GetByteArrayAsync(receiptUrl);
            }
        }

        void InitializeReceipts()
        {
            byte[] bytes;
            using (var httpClient = new HttpClient())
            {
                bytes = httpClient.GetByteArrayAsync(receiptUrl).Result;
            }

            // All five pages share one byte array, and Size is a fixed 2345 rather than the
            // downloaded length.
            var firstReceiptPages = new List<ReceiptPageModel>(){ new ReceiptPageModel()
                {
                    ReceiptPageId = 1,
                    FileName = "File1.png",
                    ContentType = "img",
                    Size = 2345,
                    RawData = bytes
                },
                new ReceiptPageModel()
                {
                    ReceiptPageId = 2,
                    FileName = "File2.png",
                    ContentType = "img",
                    Size = 2345,
                    RawData = bytes
                },
                new ReceiptPageModel()
                {
                    ReceiptPageId = 3,
                    FileName = "File3.png",
                    ContentType = "img",
                    Size = 2345,
                    RawData = bytes
                },
                new ReceiptPageModel()
                {
                    ReceiptPageId = 4,
                    FileName = "File4.png",
                    ContentType = "img",
                    Size = 2345,
                    RawData = bytes
                },
                new ReceiptPageModel()
                {
                    ReceiptPageId = 5,
                    FileName = "File5.png",
                    ContentType = "img",
                    Size = 2345,
                    RawData = bytes
                }
            };

            // The receipts reuse the same page objects: receipt 1 holds pages 1–5, 2 holds 2–4, 3
            // holds 3–4, 4 holds 4 and 5 holds 5. The Skip/Take sequences are lazy and re-read
            // firstReceiptPages on each enumeration.
            receipts = new List<ReceiptModel>(){
                new ReceiptModel()
                {
                    ReceiptId = 1,
                    ExpenseId = null,
                    UploadDate = DateTimeOffset.Now.AddDays(-3),
                    Status = ReceiptStatus.Available,
                    Pages = firstReceiptPages
                },
                new ReceiptModel()
                {
                    ReceiptId = 2,
                    ExpenseId = null,
                    UploadDate = DateTimeOffset.Now.AddDays(-2),
                    Status = ReceiptStatus.Available,
                    Pages = firstReceiptPages.Skip(1).Take(3)
                },
                new ReceiptModel()
                {
                    ReceiptId = 3,
                    ExpenseId = 2,
                    UploadDate = DateTimeOffset.Now.AddDays(-5),
                    Status = ReceiptStatus.Assigned,
                    Pages = firstReceiptPages.Skip(2).Take(2)
                },
                new ReceiptModel()
                {
                    ReceiptId = 4,
                    ExpenseId = null,
                    UploadDate = DateTimeOffset.Now,
                    Status = ReceiptStatus.Available,
                    Pages = firstReceiptPages.Skip(3).Take(1)
                },
                new ReceiptModel()
                {
                    ReceiptId = 5,
                    ExpenseId = 1,
                    UploadDate = DateTimeOffset.Now,
                    Status = ReceiptStatus.Submitted,
                    Pages = firstReceiptPages.Skip(4).Take(1)
                }
            };
        }
    }
}
