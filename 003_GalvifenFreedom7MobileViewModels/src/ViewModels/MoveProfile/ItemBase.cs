/*
 * Abstract base for question rows, holding a group id and list title that are fixed at
 * construction and handing parent and key to the validated-model base. Each subclass decides
 * IsEditable and Clear, and no row reports a page preview title.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public abstract class ItemBase : ValidatedItemModel, IEditableTableViewItem, ITitledList
    {
        public int GroupId { get; }
        public string ListTitle { get; }
        public bool HasPagePreviewTitle => false;

        public abstract bool IsEditable { get; }

        /// <summary>
        /// The row must be answered; the view marks it so.
        /// </summary>
        public bool IsRequired { get; protected set; }

        /// <summary>
        /// Subclasses pass their optional title straight through, so ListTitle may be null.
        /// </summary>
        public ItemBase(int groupId, string listTitle, IValidatorOwner parent, string key) : base(parent, key, false)
        {
            GroupId = groupId;
            ListTitle = listTitle;
        }

        public abstract void Clear();
    }
}
