/*
 * Describes one document of an advance by its file id, file name and category name.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceDocumentModel
    {
        public int FileId { get; set; }
        public string FileName { get; set; }
        public string CategoryName { get; set; }
    }
}
