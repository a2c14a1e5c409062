/*
 * One stored value of a dynamic field as text, keyed by its own id and by the field id.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class DynamicFieldValue
    {
        public int FieldValueId { get; set; }
        public int FieldId { get; set; }
        public string FieldValue { get; set; }
    }
}
