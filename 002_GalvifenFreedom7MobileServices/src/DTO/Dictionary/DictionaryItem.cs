/*
 * Item with a string id and title that can be copied through Clone.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Dictionary
{
    public class DictionaryItem
    {
        public string Id { get; set; }
        public string Title { get; set; }



        /// <summary>
        /// MemberwiseClone makes a shallow copy; both members are immutable strings, so changing
        /// the copy's Id or Title leaves the source unchanged.
        /// </summary>
        public DictionaryItem Clone()
        {
            return (DictionaryItem)MemberwiseClone();
        }
    }
}
