using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// The list that keeps which of its items is selected.
    /// </summary>
    public interface ISelectableListModel
    {
        SelectableItemModel Selected { get; }

        bool IsSelected(SelectableItemModel item);

        void Select(SelectableItemModel item);

        void SelectDefault();
    }

    /// <summary>
    /// An item of a picker.
    /// </summary>
    public interface IPickerViewItem
    {
    }

    /// <summary>
    /// An item of a SelectableListModel; its selection is kept by that list (Collection).
    /// </summary>
    public abstract class SelectableItemModel : MvxNotifyPropertyChanged
    {
        public abstract string Title { get; }

        public ISelectableListModel Collection { get; set; }

        public bool IsSelected => Collection != null && Collection.IsSelected(this);

        public void Select()
        {
            Collection?.Select(this);
        }

        public void RaiseIsSelectedChanged()
        {
            RaisePropertyChanged(() => IsSelected);
        }
    }
}
