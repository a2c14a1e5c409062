/*
 * Simulates a document store in memory, holding seeded document records, folders and categories
 * plus a map from file id to uploaded bytes. Every call first awaits a fixed delay, and moveId is
 * never read, so all moves share the same data. The upload methods add User records whose ids
 * follow the current highest id, and they keep each file's bytes in the map. Deletion removes both
 * the bytes and the record. Download writes either those bytes or bytes fetched over HTTP through
 * the injected storage service. Records and bytes last only as long as the instance.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Mock.Documents
{
    public class DocumentServiceMock : IDocumentService
    {
        /// <summary>
        /// Document records returned by GetDocuments; seeded with ids 1 to 27, all of type System,
        /// and extended by the upload methods.
        /// </summary>
        private List<DocumentListModel> _documents;
        private List<FileCategory> _categories;
        private List<FolderListModel> _folders;
        private IFileStorageService _storage;
        /// <summary>
        /// Bytes of uploaded files keyed by FileId; seeded records have no entry, which is how
        /// DownloadFile decides to fetch remote data instead.
        /// </summary>
        private Dictionary<int, byte[]> _uploadedFiles;

        public DocumentServiceMock(IFileStorageService storage)
        {
            _storage = storage;
            // Must run in the constructor, since every public method reads the collections it
            // creates.
            SetupMockData();
        }

        public async Task DeleteFile(int moveId, int fileId)
        {
            await Task.Delay(250);

            // An unknown id is not an error: the method returns without changing anything.
            var selected = _documents.FirstOrDefault(s => s.FileId == fileId);

            if (selected == null)
            {
                return;
            }

            // Every seeded record is System, so only files added by the upload methods can be
            // deleted.
            if (selected.DocumentType == DocumentType.System)
            {
                throw new Exception("You cannot delete system files!");
            }

            if (_uploadedFiles.ContainsKey(fileId))
            {
                _uploadedFiles.Remove(fileId);
            }

            // Bytes are removed before the record, so an upload that later reuses this id through
            // Max + 1 starts with no stale bytes.
            _documents.Remove(_documents.First(s => s.FileId == fileId));
        }

        public async Task DownloadFile(int moveId, int fileId, string fileName)
        {
            await Task.Delay(250);

            // Any exception in this block, such as First finding no record, a failed HTTP request
            // or a storage error, is caught and dropped, so the task completes and the caller
            // cannot tell whether a file was written.
            try
            {
                var file = _documents.First(s => s.FileId == fileId);

                byte[] data;

                // Seeded records have no stored bytes, so a fixed remote sample document is
                // downloaded for them; uploaded files get exactly the bytes captured at upload.
                if (!_uploadedFiles.ContainsKey(fileId))
                {
                    using (var httpClient = new System.Net.Http.HttpClient())
                    {
                        data = await httpClient.GetByteArrayAsync("http://www.tra.org.bh/media/document/sample10.pdf");
                    }
                }
                else
                {
                    data = _uploadedFiles[fileId];
                }
                
                // The record's stored FileName is used, not the fileName parameter; the true flag
                // is passed to the storage service as is.
                _storage.WriteFile(data, file.FileName, true);
            }
            catch (Exception)
            {
            }
        }

        public async Task<List<DocumentListModel>> GetDocuments(int moveId)
        {
            await Task.Delay(250);

            // Returns the live list rather than a copy, so later uploads and deletes show up in a
            // list a caller already holds, and changes a caller makes alter this mock's state.
            return _documents;
        }

        public async Task<List<FileCategory>> GetFileCategories(int moveId)
        {
            await Task.Delay(250);

            // Ids are strings, so the order is by text, where "10" would sort before "2"; a new
            // list is returned on each call.
            return _categories.OrderBy(s => s.FileCategoryId).ToList();
        }

        public async Task<List<FolderListModel>> GetFolders(int moveId)
        {
            await Task.Delay(250);

            // FolderId is numeric, so this sorts by number and returns a fresh list.
            return _folders.OrderBy(s => s.FolderId).ToList();
        }

        public async Task UploadDocuments(int moveId, int folderId, string category, IEnumerable<DocumentForUploadListModel> docs)
        {
            await Task.Delay(2000);

            // All sizes are checked before anything is stored, so one file over 52428800 bytes (50
            // × 1024 × 1024) rejects the whole batch and nothing is uploaded.
            foreach(var item in docs)
            {
                if (item.Size > 52428800)
                {
                    throw new OutOfMemoryException("Max. file size 50Mb.");
                }
            }

            var toUpload = docs.ToList();

            // The folder is captured once, so names are compared only with files present before
            // this batch; two same-named files within one batch are both added.
            var folderFiles = _documents.Where(s => s.FolderId == folderId).ToList();

            for(int i=0;i<toUpload.Count;i++)
            {
                var doc = toUpload[i];
                // Names match regardless of case through ToLower, so "form.PDF" matches an
                // existing "Form.pdf"; a null name also matches an existing null name.
                var exists = folderFiles.FirstOrDefault(s => doc.FileName?.ToLower() == s.FileName?.ToLower()) != null;

                if (exists)
                {
                    toUpload.RemoveAt(i);
                    // Stepping back keeps the index on the element that slid into the removed
                    // slot, so no entry is skipped.
                    i--;
                }
            }

            // Files are uploaded one after another, and each upload is awaited, so the next Max +
            // 1 id is computed after the previous record has been added.
            foreach (var doc in toUpload)
            {
                await UploadDocument(moveId, folderId, category, doc);
            }
        }

        public async Task UploadDocument(int moveId, int folderId, string category, DocumentForUploadListModel doc)
        {
            await Task.Delay(300);

            // The new id is one past the current highest, e.g. 28 after the 27 seeded records; Max
            // throws if the list is empty, and an id freed by deleting the top record is used
            // again.
            var dtoDoc = new DocumentListModel()
            {
                FileId = _documents.Max(d => d.FileId) + 1,
                Category = category,
                DocumentType = DocumentType.User,
                FolderId = folderId,
                Size = doc.Size,
                UploadDate = DateTimeOffset.Now,
                FileName = doc.FileName
            };

            // The guard skips reading data when bytes already exist under this id, since
            // Dictionary.Add would throw on a duplicate key.
            if (!_uploadedFiles.ContainsKey(dtoDoc.FileId))
            {
                var bytes = doc.ReadData();

                _uploadedFiles.Add(dtoDoc.FileId, bytes);
            }

            // The record is added last, so if ReadData throws, no record appears.
            _documents.Add(dtoDoc);
        }

        /// <summary>
        /// Applies the same size limit and duplicate filtering as UploadDocuments, but stores each
        /// file through UploadSyncDocument.
        /// </summary>
        public async Task UploadSyncDocuments(int moveId, int folderId, string category, IEnumerable<DocumentForUploadListModel> docs)
        {
            await Task.Delay(2000);

            foreach (var item in docs)
            {
                if (item.Size > 52428800)
                {
                    throw new OutOfMemoryException("Max. file size 50Mb.");
                }
            }

            var toUpload = docs.ToList();

            var folderFiles = _documents.Where(s => s.FolderId == folderId).ToList();

            for (int i = 0; i < toUpload.Count; i++)
            {
                var doc = toUpload[i];
                var exists = folderFiles.FirstOrDefault(s => doc.FileName?.ToLower() == s.FileName?.ToLower()) != null;

                if (exists)
                {
                    toUpload.RemoveAt(i);
                    i--;
                }
            }

            foreach (var doc in toUpload)
            {
                await UploadSyncDocument(moveId, folderId, category, doc);
            }
        }

        /// <summary>
        /// Builds the record and keeps the bytes exactly as UploadDocument does.
        /// </summary>
        public async Task UploadSyncDocument(int moveId, int folderId, string category, DocumentForUploadListModel doc)
        {
            await Task.Delay(300);

            var dtoDoc = new DocumentListModel()
            {
                FileId = _documents.Max(d => d.FileId) + 1,
                Category = category,
                DocumentType = DocumentType.User,
                FolderId = folderId,
                Size = doc.Size,
                UploadDate = DateTimeOffset.Now,
                FileName = doc.FileName
            };

            if (!_uploadedFiles.ContainsKey(dtoDoc.FileId))
            {
                var bytes = doc.ReadData();

                _uploadedFiles.Add(dtoDoc.FileId, bytes);
            }

            _documents.Add(dtoDoc);
        }

        private void SetupMockData()
        {
            // Starts empty because no seeded record has uploaded bytes.
            _uploadedFiles = new Dictionary<int, byte[]>();

            _categories = new List<FileCategory>
            {
                new FileCategory { FileCategoryId = "1", Name = "Agreement"},
                new FileCategory { FileCategoryId = "2", Name = "PRA"},
                new FileCategory { FileCategoryId = "3", Name = "Forms"},
            };

            _folders = new List<FolderListModel>
            {
                new FolderListModel{ FolderId = 1, Name = "Origin documents"},
                new FolderListModel{ FolderId = 2, Name = "Destination Documents"},
                new FolderListModel{ FolderId = 3, Name = "Form"},
                new FolderListModel{ FolderId = 4, Name = "Personal"},
            };

            // Seeded ids run from 1 to 27 without gaps, which sets where upload ids begin; names
            // repeat across folders 3 and 4, which the duplicate check allows since it compares
            // within one folder.
            _documents = new List<DocumentListModel>
            {
                new DocumentListModel{ FileId = 1, FolderId = 1, Category = "Agreement", Size = 153000, FileName = "Home Sale Agreement.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 2, FolderId = 1, Category = "Agreement", Size = 192999, FileName = "Car Sale Agreement.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 3, FolderId = 1, Category = "Agreement", Size = 235999, FileName = "Car Sale Agreement2.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 4, FolderId = 1, Category = "Agreement", Size = 456999, FileName = "Car Sale Agreement3.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 5, FolderId = 1, Category = "Agreement", Size = 2359999, FileName = "Car Sale Agreement4.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },

                new DocumentListModel{ FileId = 6, FolderId = 3, Category = "PRA", Size = 9000, FileName = "PRA Form.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 7, FolderId = 3, Category = "Forms", Size = 290, FileName = "System Form.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 8, FolderId = 3, Category = "Forms", Size = 390, FileName = "System Form2.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 9, FolderId = 3, Category = "Forms", Size = 490, FileName = "System Form3.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 10, FolderId = 3, Category = "Forms", Size = 590, FileName = "System Form4.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 11, FolderId = 3, Category = "Forms", Size = 690, FileName = "System Form5.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },

                new DocumentListModel{ FileId = 12, FolderId = 4, Category = "Forms", Size = 1190, FileName = "System Form1.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 13, FolderId = 4, Category = "Forms", Size = 1290, FileName = "System Form2.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 14, FolderId = 4, Category = "Forms", Size = 1390, FileName = "System Form3.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 15, FolderId = 4, Category = "Forms", Size = 1490, FileName = "System Form4.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 16, FolderId = 4, Category = "Forms", Size = 1590, FileName = "System Form5.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 17, FolderId = 4, Category = "Forms", Size = 1690, FileName = "System Form6.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 18, FolderId = 4, Category = "Forms", Size = 1790, FileName = "System Form7.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 19, FolderId = 4, Category = "Forms", Size = 1890, FileName = "System Form8.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },

                new DocumentListModel{ FileId = 20, FolderId = 2, Category = "Forms", Size = 1490, FileName = "System Form11.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 21, FolderId = 2, Category = "Forms", Size = 1390, FileName = "System Form12.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 22, FolderId = 2, Category = "Forms", Size = 1950, FileName = "System Form13.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 23, FolderId = 2, Category = "Forms", Size = 5390, FileName = "System Form14.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 24, FolderId = 2, Category = "Forms", Size = 1290, FileName = "System Form15.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 25, FolderId = 2, Category = "Forms", Size = 1390, FileName = "System Form16.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 26, FolderId = 2, Category = "Forms", Size = 6790, FileName = "System Form17.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
                new DocumentListModel{ FileId = 27, FolderId = 2, Category = "Forms", Size = 8790, FileName = "System Form18.pdf", UploadDate = new DateTimeOffset(DateTime.Now), DocumentType = DocumentType.System },
            };
        }
    }
}
