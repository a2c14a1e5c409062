/*
 * Holds one expense category offered for an advance: its id and name, whether comments are
 * required, and a validation result.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceCategoryInfoModel
    {
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public bool IsCommentsRequired { get; set; }
        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; }
    }
}
