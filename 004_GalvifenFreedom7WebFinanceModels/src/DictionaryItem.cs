/*
 * An Id and Title pair. Clone returns a shallow MemberwiseClone, and because both members are
 * immutable strings the copy can change independently.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class DictionaryItem
    {
        public string Id { get; set; }
        public string Title { get; set; }
        
        public DictionaryItem Clone()
        {
            return (DictionaryItem)this.MemberwiseClone();
        }
    }
}
