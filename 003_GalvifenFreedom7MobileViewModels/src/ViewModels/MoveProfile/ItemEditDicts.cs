using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System;
using System.Linq.Expressions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile
{
    public class ItemEditDicts<T> : ItemBase, ISelectableTableViewItem, IEditableTableViewItem where T : SelectableItemModel
    {
        public override bool IsEditable { get; }

        string _question;
        Func<SelectableListModel<T>> _getDicts;

        /// <summary>
        /// Fetched through the delegate on each access, so SelectableList and Clear act on the
        /// current list.
        /// </summary>
        public SelectableListModel<T> Dicts => _getDicts();
        public string Question => _question;
        public ISelectableListModel SelectableList => Dicts;

        public ItemEditDicts(int groupId, bool isEditable, Func<SelectableListModel<T>> getDicts, IValidatorOwner parent, string key = null, string title = null, string question = null) : base(groupId, title, parent, key)
        {
            _question = question;
            IsEditable = isEditable;
            _getDicts = getDicts;
        }

        /// <summary>
        /// The row form of the vehicle sections, always editable: the list comes from
        /// selectableFunc and its errors from propertyedItem under propertyName. commandFunc is
        /// not used: the row opens its list.
        /// </summary>
        public ItemEditDicts(int rowType, bool isRequred, Func<SelectableListModel<T>> selectableFunc, IValidatorOwner propertyedItem, string propertyName, string title, Func<System.Windows.Input.ICommand> commandFunc)
            : this(rowType, true, selectableFunc, propertyedItem, propertyName, title)
        {
            IsRequired = isRequred;
        }

        public override void Clear()
        {
            // Clearing resets the list to its default selection instead of emptying it.
            Dicts.SelectDefault();
        }
    }
}
