/*
 * Documents attached to an advance, each a file id and name tagged with a category name, and a
 * named folder grouping such documents. Documents has no initializer, so it is null until
 * assigned.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceDocumentModel
    {
        public int FileId { get; set; }
        public string FileName { get; set; }

        public string CategoryName { get; set; }
    }

    public class AdvanceDocumentsFolderModel
    {
        public int FolderId { get; set; }
        public string Name { get; set; }

        public List<AdvanceDocumentModel> Documents { get; set; }
    }
}
