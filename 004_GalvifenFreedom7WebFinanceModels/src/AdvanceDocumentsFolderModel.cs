/*
 * Groups AdvanceDocumentModel entries under a named folder with its own id; Documents stays null
 * until assigned.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceDocumentsFolderModel
    {
        public int FolderId { get; set; }
        public string Name { get; set; }
        public List<AdvanceDocumentModel> Documents { get; set; }
    }
}
