/*
 * An expense sub type id and name, with a flag that says whether a receipt is required.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ExpenseSubTypeModel
    {
        public int ExpenseSubTypeId { get; set; }
        public string Name { get; set; }
        public bool IsReceiptRequired { get; set; }
    }
}
