using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// A selectable dictionary entry with a number id; it can be a row of an editable table.
    /// </summary>
    public class DictionaryItemModel : SelectableItemModel, IEditableTableViewItem
    {
        public int Id { get; }

        public override string Title { get; }

        public DictionaryItemModel(int id, string title)
        {
            Id = id;
            Title = title;
        }

        /// <summary>
        /// The item's id must be a number.
        /// </summary>
        public DictionaryItemModel(DictionaryItem item)
            : this(int.Parse(item.Id), item.Title)
        {
        }
    }

    /// <summary>
    /// A selectable dictionary entry with a text id, as the dictionary service returns it; it can
    /// be a row of an editable table.
    /// </summary>
    public class DictionaryItemStringModel : SelectableItemModel, IEditableTableViewItem
    {
        public string Id { get; }

        public override string Title { get; }

        public DictionaryItemStringModel(string id, string title)
        {
            Id = id;
            Title = title;
        }

        public DictionaryItemStringModel(DictionaryItem item)
            : this(item.Id, item.Title)
        {
        }
    }
}

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    public static class DictionaryItemListExtensions
    {
        extension(SelectableListModel<DictionaryItemModel> list)
        {
            /// <summary>
            /// The selected item's id; set, it selects the item with that id, or the first item
            /// when none has it.
            /// </summary>
            public int? SelectedId
            {
                get => list.Selected?.Id;
                set => list.Selected = System.Linq.Enumerable.FirstOrDefault(list, i => i.Id == value) ?? System.Linq.Enumerable.FirstOrDefault(list);
            }
        }
    }
}
